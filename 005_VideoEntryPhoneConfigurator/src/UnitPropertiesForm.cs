using System;
using System.Windows.Forms;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;

namespace VideoEntryPhoneConfigurator
{
    /// <summary>
    /// Shows a found unit's type, addresses and firmware version, and the state of its DIP switches
    /// as the unit reports it.
    /// </summary>
    public class UnitPropertiesForm : Form
    {
        private readonly DigitalIntercomUnit unit;
        private readonly Label properties = new Label { AutoSize = true, Padding = new Padding(12) };
        private readonly LanguageManager lm = Singleton<LanguageManager>.Instance;

        public UnitPropertiesForm(DigitalIntercomUnit unit)
        {
            this.unit = unit;
            Text = lm["UnitProperties"];
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(properties);
        }

        /// <summary>
        /// The DIP switch state is asked for first, then the version: the unit answers in order, so
        /// once the version has come the state has too.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            unit.sendDipswitchStateCommand();
            unit.UploadVersionBegin();
            unit.UploadVersionEnd();

            AddRow(lm["Type"], lm[unit.Type]);
            AddRow(lm["Mac"], unit.Mac);
            AddRow(lm["IP"], unit.IP);
            AddRow(lm["SubnetMask"], unit.SubnetMask);
            AddRow(lm["DefaultGateway"], unit.DefaultGateway);
            AddRow(lm["FWVersion"], unit.Version);
            if (unit.DipSwitchCount > 0)
            {
                // Switch 1 is the lowest bit, e.g. state 5 of 4 switches reads "ON OFF ON OFF".
                string switches = "";
                for (int i = 0; i < unit.DipSwitchCount; i++)
                    switches += ((unit.DipSwitchState & (1 << i)) != 0 ? "ON" : "OFF") + " ";
                AddRow(lm["DipSwitches"], switches.Trim());
            }
            base.OnLoad(e);
        }

        private void AddRow(string caption, string value)
        {
            properties.Text += caption + ": " + value + Environment.NewLine;
        }
    }
}
