namespace Pelledor.CSharpCommon.Loggers
{
    /// <summary>
    /// Lower levels are more verbose: a logger writes the messages at or above its level.
    /// </summary>
    public enum LogVerbosityLevel
    {
        Info = 0,
        Warning = 1
    }
}
