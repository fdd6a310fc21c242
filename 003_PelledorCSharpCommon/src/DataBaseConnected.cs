namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// Raised by SqlServerInstaceControl with the result of a connection test, and with false
    /// whenever the chosen server changes.
    /// </summary>
    public delegate void DataBaseConnected(bool connected);
}
