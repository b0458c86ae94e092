/*
 * Event kinds for position and account data, fixed at 0, 1 and 2.
 */
namespace OmmBase.RunningEnv
{
    public enum PositionAndAccountEventDataMethod
    {
        New = 0,
        Update = 1,
        Delete = 2
    }
}
