// Stand-in of the FendaVia Influx host platform (not the real one): the configurator's form
// metadata service and configuration tree service, which record what the builders declare.
using System.Linq.Expressions;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Configuration.Services
{
    using Lordetro.Em2s.Configuration.Services.ConfigurationTree;

    public enum AllFieldsBehavior
    {
        Show,
        Hide,
    }

    public interface IFormMetadataBuilder
    {
        void Configure(IFormMetadataService metadataService);
    }

    public interface IConfigurationTreeServiceBuilder
    {
        void Configure(IConfigurationTreeService treeService);
    }

    public interface IFormMetadataService
    {
        FormTypeMetadataBuilder<T> ForType<T>(AllFieldsBehavior allFieldsBehavior);
    }

    public class FormMetadataService : IFormMetadataService
    {
        public Dictionary<Type, FormTypeMetadata> Types { get; } = new Dictionary<Type, FormTypeMetadata>();

        public FormTypeMetadataBuilder<T> ForType<T>(AllFieldsBehavior allFieldsBehavior)
        {
            var metadata = new FormTypeMetadata(typeof(T), allFieldsBehavior);
            Types[typeof(T)] = metadata;
            return new FormTypeMetadataBuilder<T>(metadata);
        }
    }

    public record FormFieldMetadata(string Name, bool Visible, bool Required, string Group);

    public record FormGroupMetadata(string Name, bool ExpandedWhenNotCurrent);

    public class FormTypeMetadata
    {
        public FormTypeMetadata(Type type, AllFieldsBehavior allFieldsBehavior)
        {
            Type = type;
            AllFieldsBehavior = allFieldsBehavior;
        }

        public Type Type { get; }

        public AllFieldsBehavior AllFieldsBehavior { get; }

        public List<FormFieldMetadata> Fields { get; } = new List<FormFieldMetadata>();

        public List<FormGroupMetadata> Groups { get; } = new List<FormGroupMetadata>();

        public bool TableModeInArray { get; set; } = true;
    }

    public class FormTypeMetadataBuilder<T>
    {
        public const string ComputedSeriesGroupName = "Computed Series";

        private readonly FormTypeMetadata metadata;
        private string currentGroup;

        public FormTypeMetadataBuilder(FormTypeMetadata metadata)
        {
            this.metadata = metadata;
        }

        public FormTypeMetadataBuilder<T> Show(Expression<Func<T, object>> field) => Add(field, true, false);

        public FormTypeMetadataBuilder<T> ShowRequired(Expression<Func<T, object>> field) => Add(field, true, true);

        public FormTypeMetadataBuilder<T> Hide(Expression<Func<T, object>> field) => Add(field, false, false);

        public FormTypeMetadataBuilder<T> BeginGroup(string name, bool expandedWhenNotCurrent)
        {
            metadata.Groups.Add(new FormGroupMetadata(name, expandedWhenNotCurrent));
            currentGroup = name;
            return this;
        }

        public FormTypeMetadataBuilder<T> BeginComputedSeriesGroup() => BeginGroup(ComputedSeriesGroupName, false);

        public FormTypeMetadataBuilder<T> EndGroup()
        {
            currentGroup = null;
            return this;
        }

        public FormTypeMetadataBuilder<T> UseTableModeInArray(bool useTableMode)
        {
            metadata.TableModeInArray = useTableMode;
            return this;
        }

        private FormTypeMetadataBuilder<T> Add(Expression<Func<T, object>> field, bool visible, bool required)
        {
            var body = field.Body is UnaryExpression unary ? unary.Operand : field.Body;
            metadata.Fields.Add(new FormFieldMetadata(((MemberExpression)body).Member.Name, visible, required, currentGroup));
            return this;
        }
    }
}

namespace Lordetro.Em2s.Configuration.Services.ConfigurationTree
{
    public abstract class ConfigurationTreeNode
    {
        public Guid Id { get; } = Guid.NewGuid();

        public string Name { get; init; }

        public Guid? ParentId { get; internal set; }
    }

    public class NodeContainerNode : ConfigurationTreeNode
    {
    }

    public class EntityContainerNode : ConfigurationTreeNode
    {
        public List<Type> EntityTypes { get; } = new List<Type>();

        public bool HierarchicalMode { get; init; } = true;

        public LocalizableString DisplayName { get; init; }

        public static EntityContainerNodeBuilder Create<T>() => new EntityContainerNodeBuilder(typeof(T));
    }

    public class EntityContainerNodeBuilder
    {
        private readonly List<Type> entityTypes = new List<Type>();
        private bool hierarchicalMode = true;
        private LocalizableString displayName;
        private string name;

        public EntityContainerNodeBuilder(Type entityType)
        {
            entityTypes.Add(entityType);
        }

        public EntityContainerNodeBuilder WithEntityType(Type entityType)
        {
            entityTypes.Add(entityType);
            return this;
        }

        public EntityContainerNodeBuilder WithHierarchicalMode(bool hierarchical)
        {
            hierarchicalMode = hierarchical;
            return this;
        }

        public EntityContainerNodeBuilder WithDisplayName(LocalizableString value)
        {
            displayName = value;
            return this;
        }

        public EntityContainerNodeBuilder WithName(string value)
        {
            name = value;
            return this;
        }

        public EntityContainerNode Build()
        {
            var node = new EntityContainerNode { Name = name, HierarchicalMode = hierarchicalMode, DisplayName = displayName };
            node.EntityTypes.AddRange(entityTypes);
            return node;
        }
    }

    public interface IConfigurationTreeService
    {
        IReadOnlyList<ConfigurationTreeNode> Nodes { get; }

        void AddNode(ConfigurationTreeNode node, Guid parentId);

        HierarchyTypeBuilder HierarchyForType<T>();
    }

    public class HierarchyTypeBuilder
    {
        private readonly List<Type> childTypes;

        public HierarchyTypeBuilder(List<Type> childTypes)
        {
            this.childTypes = childTypes;
        }

        public HierarchyTypeBuilder AddChildInHierarchy(Type childType)
        {
            childTypes.Add(childType);
            return this;
        }

        public HierarchyTypeBuilder AddChildInHierarchy<TChild>() => AddChildInHierarchy(typeof(TChild));
    }

    /// <summary>The configurator tree: nodes under their parent, and the child types allowed per type.</summary>
    public class ConfigurationTreeService : IConfigurationTreeService
    {
        private readonly List<ConfigurationTreeNode> nodes = new List<ConfigurationTreeNode>();

        public ConfigurationTreeService()
        {
            nodes.Add(new NodeContainerNode { Name = FendaVia.Influx.Configuration.ConfigurationTreeBuilderExtensions.ModelsNodeName });
        }

        public IReadOnlyList<ConfigurationTreeNode> Nodes => nodes;

        public Dictionary<Type, List<Type>> ChildTypes { get; } = new Dictionary<Type, List<Type>>();

        public void AddNode(ConfigurationTreeNode node, Guid parentId)
        {
            if (nodes.All(n => n.Id != parentId))
            {
                throw new InvalidOperationException($"Unknown parent node {parentId}.");
            }

            node.ParentId = parentId;
            nodes.Add(node);
        }

        public HierarchyTypeBuilder HierarchyForType<T>()
        {
            if (!ChildTypes.TryGetValue(typeof(T), out var children))
            {
                ChildTypes[typeof(T)] = children = new List<Type>();
            }

            return new HierarchyTypeBuilder(children);
        }
    }
}
