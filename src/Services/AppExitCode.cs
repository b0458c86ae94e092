/*
 * Exit codes visible only inside this assembly; the one member is negative.
 */
namespace OmmBase.Services
{
    enum AppExitCode
    {
        QueueLimitationError = -2

    }
}
