/*
 * IConsole implementation that discards every message passed to AppendText.
 */
using Pelledor.CSharpCommon;

namespace Pelledor.CSharpCommon
{
    public class DummyIConsole : IConsole
    {
        public void AppendText(string message)
        {
            // Do nothing!
        }
    }
}
