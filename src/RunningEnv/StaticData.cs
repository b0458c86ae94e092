/*
 * Caches reference data and option underlyings per integer day key in process-wide concurrent
 * dictionaries. LastDayInt chooses which day LastRefData and LastProductGroup read, and both
 * return null until that key has been loaded. The dictionary instances can't be replaced from
 * outside, but any caller can change their contents.
 */
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using OmmModels.Models.QuantLibrary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace OmmBase.RunningEnv
{
    public static class StaticData
    {
        public static int LastDayInt { get; set; }

        public static ConcurrentDictionary<int, List<RefData>> RefData { get; private set; } = new ConcurrentDictionary<int, List<RefData>>();

        public static ConcurrentDictionary<int, List<QueryOptionUnderlyingsResponse>> Underlyings { get; private set; } = new ConcurrentDictionary<int, List<QueryOptionUnderlyingsResponse>>();
        public static ConcurrentDictionary<string, string> OptionUnderlyingMapping { get;private set; } = new ConcurrentDictionary<string, string>();
        public static ConcurrentDictionary<string, RefData> LastRefDataDict { get; private set; } = new ConcurrentDictionary<string, RefData>();

        /// <summary>
        /// True once any day is stored, even if LastDayInt points to a key that is absent.
        /// </summary>
        public static bool HasData => RefData.Count != 0;

        public static List<RefData> LastRefData
        {
            get
            {
                // On a hit this returns the stored list itself, so callers share it with the
                // cache.
                if (!RefData.ContainsKey(LastDayInt))
                    return null;
                else
                    return RefData[LastDayInt];
            }
        }

        public static IEnumerable<ProductGroup> LastProductGroup
        {
            get
            {
                // Flattens the productGroups of every response for the day into one lazy sequence,
                // which is evaluated only when it is enumerated.
                if (!Underlyings.ContainsKey(LastDayInt))
                    return null;
                else
                    return Underlyings[LastDayInt].SelectMany(c => c.productGroups);
            }
        }
    }
}
