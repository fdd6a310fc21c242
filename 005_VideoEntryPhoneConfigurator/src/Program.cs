using System;
using System.Windows.Forms;
using Pelledor.CSharpCommon;

namespace VideoEntryPhoneConfigurator
{
    static class Program
    {
        /// <summary>
        /// Opens the string table, applies the language saved in the settings, and runs the main
        /// window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LanguageManager lm = Singleton<LanguageManager>.Instance;
            lm.OpenResourceManager("VideoEntryPhoneConfigurator.Strings", typeof(Program).Assembly);
            lm.Language = Properties.Settings.Default.Language;
            Application.Run(new MainForm());
        }
    }
}
