namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// Receives the text a long task writes while it runs.
    /// </summary>
    public interface IConsole
    {
        void AppendText(string message);
    }
}
