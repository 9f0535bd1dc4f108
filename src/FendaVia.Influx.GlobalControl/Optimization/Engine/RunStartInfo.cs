/*
 * Holds a run's UTC start and end times and its time step, and produces the step times from the
 * start up to the end.
 */
namespace FendaVia.Influx.GlobalControl.Optimization.Engine
{
    using FendaVia.Em2s;
    using System;
    using System.Collections.Generic;

    public class RunStartInfo
    {
        private readonly TimeSpan timeStep;

        public RunStartInfo(DateTime startTime, DateTime endTime, TimeSpan timeStep)
        {
            ValidationHelper.IsUtcDateTime(startTime);
            ValidationHelper.IsUtcDateTime(endTime);

            this.StartTime = startTime;
            this.EndTime = endTime;
            this.timeStep = timeStep;
        }

        public DateTime StartTime
        {
            get;
            private set;
        }

        public DateTime EndTime
        {
            get;
            private set;
        }

        public IEnumerable<DateTime> TimeSteps
        {
            get
            {
                // A new list is built on every read of this property.
                var times = new List<DateTime>();
                var time = this.StartTime;
                // The end time is excluded: start 0 h, end 3 h and step 1 h give 0 h, 1 h and 2 h.
                while (time < this.EndTime)
                {
                    times.Add(time);
                    time = time + this.timeStep;
                }

                return times;
            }
        }
    }
}
