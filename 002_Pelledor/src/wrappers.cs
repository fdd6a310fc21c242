namespace Pelledor
{
    public enum ResetLevel_E { Application, Kernel, Hardware}

    /// <summary>
    ///  Define available Logger Instances
    /// </summary>
    public enum LogTypes { System, Application }
}

namespace Pelledor.BoardsManager
{
    /// <summary>
    /// Called with each board found on the network.
    /// </summary>
    public delegate void BoardFound(RemotableIPBoard board);


}
