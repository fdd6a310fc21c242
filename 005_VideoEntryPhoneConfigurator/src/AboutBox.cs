/*
 * Builds the About dialog in code: the title, the product name, the version caption and the OK
 * text come from the shared LanguageManager string table, and the version number comes from this
 * program's assembly.
 */
using System.Reflection;
using System.Windows.Forms;
using Pelledor.CSharpCommon;

namespace VideoEntryPhoneConfigurator
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            LanguageManager lm = Singleton<LanguageManager>.Instance;
            Text = lm["About"];
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
            panel.Controls.Add(new Label { Text = lm["ProductName"], AutoSize = true });
            panel.Controls.Add(new Label { Text = lm["Version"] + " " + Assembly.GetExecutingAssembly().GetName().Version, AutoSize = true });
            // With DialogResult set to OK, a click closes a modal dialog; AcceptButton lets Enter
            // do the same.
            Button okButton = new Button { Text = lm["OK"], DialogResult = DialogResult.OK };
            panel.Controls.Add(okButton);
            Controls.Add(panel);
            AcceptButton = okButton;
        }
    }
}
