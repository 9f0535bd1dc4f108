/*
 * Holds a pump group regulator's setpoint, starting from the setting's default mode and carrying
 * its list of modes, and adds the pumping scale to the equality check.
 */
using System.Collections.ObjectModel;

namespace FendaVia.Influx.GlobalControl.Execution
{
	internal class PumpGroupRegulatorSetpoint : RegulatorSetpoint<PumpGroupRegulator>
	{
		public PumpGroupRegulatorSetpoint(GlobalControlModelPumpGroupSetting regulator)
			: base(regulator.PumpGroupRegulator)
		{
			this.OperatingMode = regulator.DefaultMode;
			this.Modes = regulator.Modes;
		}

		public PumpGroupRegulatorOperatingMode OperatingMode { get; set; }

		public double ControlPumpingScaleValue { get; set; }

		public Collection<GlobalControlModelPumpGroupSettingMode> Modes { get; private set; }

		/// <summary>
		/// Operating mode is not compared, so a change of mode alone leaves two setpoints equal.
		/// obj is cast to this type once the base comparison passes.
		/// </summary>
		public override bool ValuesAreEquals(RegulatorSetpoint obj)
		{
			// Comparaison de la base
			if (!base.ValuesAreEquals(obj))
			{
				return false;
			}

			// Comparaison des valeurs
			if (this.ControlPumpingScaleValue != ((PumpGroupRegulatorSetpoint)obj).ControlPumpingScaleValue)
			{
				return false;
			}

			return true;
		}
	}
}
