/*
 * Holds the setpoint of one gate regulator. It starts with the gate setting's default operating
 * mode and its list of modes, and adds a position percentage to what the base class compares, so
 * two setpoints that pass the base check still differ when their position values differ.
 */
namespace FendaVia.Influx.GlobalControl.Execution
{
    using System.Collections.ObjectModel;

    internal class GateRegulatorSetpoint : RegulatorSetpoint<GateRegulator>
    {
        #region Constructors

        public GateRegulatorSetpoint(GlobalControlModelGateSetting regulator)
            : base(regulator.GateRegulator)
        {
            OperatingMode = regulator.DefaultMode;
            Modes = regulator.Modes;
        }
        #endregion
        #region Members
        public GateRegulatorOperatingMode OperatingMode { get; set; }

        public double? ControlPositionPercentValue { get; set; }

        public Collection<GlobalControlModelGateSettingMode> Modes { get; private set; }

        #endregion

        public override bool ValuesAreEquals(RegulatorSetpoint obj)
        {
            if (!base.ValuesAreEquals(obj))
            {
                return false;
            }

            var gateSetpoint = (GateRegulatorSetpoint)obj;

            // The comparison is on nullable values: two nulls count as equal, while null against
            // any number counts as different.
            if (this.ControlPositionPercentValue != gateSetpoint.ControlPositionPercentValue)
            {
                return false;
            }

            return true;
        }
    }
}
