using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Influx.Entities;
using System.Runtime.Serialization;

namespace FendaVia.Influx.GlobalControl;

[DataContract(Namespace = Consts.DataContractNamespace)]
[LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.CollectionSystem))]
public class CollectionSystem : Container,
    ICollectionSystem
{
    /// <summary>
    /// constructeur
    /// </summary>
    public CollectionSystem()
    {
        // Both references are created here so the WeatherContext and GlobalControlState accessors
        // can reach Instance without a null check on a newly constructed object.
        WeatherContextReference = new EntityReference<WeatherContext>();
        GlobalControlStateReference = new EntityReference<GlobalControlState>();
    }

    /// <summary>
    /// Gets or sets the enable global control for the collection system
    /// </summary>
    [DataMember]
    [ConfigurationPersistableAttribute]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.EnableGlobalControl))]
    public bool EnableGlobalControl { get; set; }

    /// <summary>
    /// Weather Context associated with the collection system
    /// </summary>
    [DataMember(Name = nameof(WeatherContext))]
    [ConfigurationPersistableAttribute]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.WeatherContext))]
    private EntityReference<WeatherContext> WeatherContextReference { get; set; }

    /// <summary>
    /// Weather Context associated with the collection system
    /// </summary>
    public WeatherContext WeatherContext
    {
        // This property has no DataMember, so the weather context is serialized only through the
        // private reference, under the name WeatherContext.
        get { return this.WeatherContextReference.Instance; }
        set { this.WeatherContextReference.Instance = value; }
    }

    /// <summary>
    /// Global control State associated with the collection system
    /// </summary>
    [DataMember(Name = nameof(GlobalControlState))]
    [ConfigurationPersistableAttribute]
    [LocalizableDisplayName(typeof(EntitiesResources), nameof(EntitiesResources.GlobalControlState))]
    private EntityReference<GlobalControlState> GlobalControlStateReference { get; set; }

    /// <summary>
    /// Global control State associated with the collection system
    /// </summary>
    public GlobalControlState GlobalControlState
    {
        // Like WeatherContext, this value is serialized only through the private reference, under
        // the name GlobalControlState.
        get { return this.GlobalControlStateReference.Instance; }
        set { this.GlobalControlStateReference.Instance = value; }
    }

    /// <summary>
    /// Weather Context associated with the collection system
    /// </summary>
    IWeatherContext ICollectionSystem.WeatherContext => this.WeatherContext;

    /// <summary>
    /// Global Control State associated with the collection system
    /// </summary>
    IGlobalControlState ICollectionSystem.GlobalControlState => this.GlobalControlState;

    /// <summary>
    /// Executes Validations
    /// </summary>
    /// <param name="context"></param>
    protected override void OnValidate(IObjectValidationContext context)
    {
        // The base checks run first; each entity reference is then checked for null.
        base.OnValidate(context);
        context.CheckEntityReferenceIsNotNull(this, this.WeatherContextReference);
        context.CheckEntityReferenceIsNotNull(this, this.GlobalControlStateReference);
    }
}
