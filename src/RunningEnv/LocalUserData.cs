/*
 * Holds a process-wide concurrent map of OptionParameter entries keyed by string, pruned by the
 * greeks loop on failure.
 */
using System.Collections.Concurrent;
using OmmModels.Models.CustomizedFromJava;

namespace OmmBase.RunningEnv
{
    public static class LocalUserData
    {
        public static ConcurrentDictionary<string, OptionParameter> OptionParameters { get; set; } =
            new ConcurrentDictionary<string, OptionParameter>();
    }
}
