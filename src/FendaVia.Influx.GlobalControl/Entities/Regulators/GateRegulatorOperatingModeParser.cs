/*
 * Converts between GateRegulatorOperatingMode and its integer, and reads a mode from a data
 * sample.
 */
using FendaVia.Em2s.TimeSeries;
using System;

namespace FendaVia.Influx.GlobalControl
{
    public static class GateRegulatorOperatingModeParser
    {
        public static int ToInt(GateRegulatorOperatingMode mode)
        {
            return (int)mode;
        }

        public static GateRegulatorOperatingMode ToOperatingMode(int value)
        {
            return (GateRegulatorOperatingMode)value;
        }

        public static GateRegulatorOperatingMode ToOperatingMode(this DataSample<double> dataSample)
        {
            if (dataSample == null || dataSample.IsMissing)
            {
                return GateRegulatorOperatingMode.None;
            }

            // Convert.ToInt32 rounds to nearest, halves to even, so 2.5 gives 2; any integer is
            // cast, even one no mode defines.
            return ToOperatingMode(Convert.ToInt32(dataSample.Value));
        }
    }
}
