/*
 * An immutable record of one debugging value: its category, name, value, detail and time, all set
 * once by the constructor.
 */
using System;

namespace OmmBase.Utils
{
    public class DebuggingDataInfo
    {
        public DebuggingDataInfo(string category, string name, string value, string detail, DateTime time)
        {
            Category = category;
            Name = name;
            Value = value;
            Detail = detail;
            Time = time;
        }

        public string Category { get; }
        public string Name { get; }
        public string Value { get; }
        public string Detail { get; }
        public DateTime Time { get; }
    }
}
