using System;
using FendaVia.Em2s.TimeSeries;

namespace FendaVia.Influx.GlobalControl;

/// <summary>
/// Conversions of the mode in which the regulator is working.
/// </summary>
public static class PumpGroupRegulatorOperatingModeParser
{
    /// <summary>
    /// Converts a <see cref="PumpGroupRegulatorOperatingMode"/> to an integer.
    /// </summary>
    /// <param name="mode">The operating mode.</param>
    /// <returns>The integer value of the mode.</returns>
    public static int ToInt(PumpGroupRegulatorOperatingMode mode)
    {
        return (int)mode;
    }

    /// <summary>
    /// Converts an integer to a <see cref="PumpGroupRegulatorOperatingMode"/>.
    /// </summary>
    public static PumpGroupRegulatorOperatingMode ToOperatingMode(int value)
    {
        // The cast does not check that the value is a defined mode, so any integer passes through
        // unchanged.
        return (PumpGroupRegulatorOperatingMode)value;
    }

    /// <summary>
    /// Converts a data sample to a valid <see cref="PumpGroupRegulatorOperatingMode"/>.
    /// </summary>
    /// <param name="dataSample">The data sample.</param>
    /// <returns>A valid mode or <see cref="PumpGroupRegulatorOperatingMode.None"/> if the input data sample value is not valid.</returns>
    public static PumpGroupRegulatorOperatingMode ToOperatingMode(this DataSample<double>? dataSample)
    {
        // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 gives 2 and 3.5
        // gives 4. NaN or a value beyond the int range throws OverflowException.
        return dataSample is null || dataSample.IsMissing ? PumpGroupRegulatorOperatingMode.None : ToOperatingMode(Convert.ToInt32(dataSample.Value));
    }
}
