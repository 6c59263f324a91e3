/*
 * Holds one time span as a start DateTime and an end DateTime.
 */
using System;

namespace Mobile.VELTALOR.Common
{
    public class Schedule
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
