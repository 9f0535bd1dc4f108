/*
 * Declares the actions that update a GlobalControlState entity, such as storing a user-chosen
 * integer strategy.
 */
namespace FendaVia.Influx.GlobalControl.Execution
{
    public interface IGlobalControlStateManager
    {
        void SaveUserStrategy(GlobalControlState entity, int strategy);

        void TurnOnAutomaticSwitch(GlobalControlState entity);

        void TurnOffGlobalControl(GlobalControlState entity);

    }
}
