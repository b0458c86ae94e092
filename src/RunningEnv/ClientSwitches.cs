/*
 * Holds one process-wide, settable flag, FakeMarketEngine, which is false until set.
 */
namespace OmmBase.RunningEnv
{
    public static class ClientSwitches
    {
        public static bool FakeMarketEngine { get; set; }
    }
}
