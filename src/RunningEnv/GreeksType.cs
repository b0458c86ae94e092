/*
 * Three Greeks kinds with fixed values 0 to 2.
 */
namespace OmmBase.RunningEnv
{
    public enum GreeksType
    {
        Market = 0,
        Position = 1,
        Trade = 2,
    }
}
