using System;
using System.Windows.Forms;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;

namespace VideoEntryPhoneConfigurator
{
    /// <summary>
    /// Lets the user pick a firmware file and uploads it to the unit, showing the progress and the
    /// status messages the update reports.
    /// </summary>
    public class UpdateFirmwareForm : Form, IProgress
    {
        private readonly DigitalIntercomUnit unit;
        private readonly TextBox fileTextBox = new TextBox { Width = 300 };
        private readonly Button browseButton = new Button { Text = "..." };
        private readonly Button updateButton = new Button();
        private readonly ProgressBar progressBar = new ProgressBar { Width = 380 };
        private readonly TextBox statusTextBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Width = 380, Height = 120 };

        public UpdateFirmwareForm(DigitalIntercomUnit unit)
        {
            LanguageManager lm = Singleton<LanguageManager>.Instance;
            this.unit = unit;
            Text = lm["UpdateFirmware"] + " - " + unit.Mac;
            updateButton.Text = lm["Update"];
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(424, 260);

            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(12) };
            panel.Controls.AddRange(new Control[] { fileTextBox, browseButton, updateButton, progressBar, statusTextBox });
            Controls.Add(panel);

            browseButton.Click += browseButton_Click;
            updateButton.Click += updateButton_Click;
            unit.UnitFirmwareUpdate += OnUnitFirmwareUpdate;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    fileTextBox.Text = dialog.FileName;
        }

        /// <summary>
        /// The update runs on the unit's worker thread; this returns at once.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            updateButton.Enabled = browseButton.Enabled = false;
            unit.UpdateFirmware(fileTextBox.Text, this);
        }

        private void OnUnitFirmwareUpdate(DigitalIntercomUnit updatedUnit, string message)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UnitFirmwareUpdateStatus(OnUnitFirmwareUpdate), updatedUnit, message);
                return;
            }
            statusTextBox.AppendText(message.Replace("\n", Environment.NewLine));
            // The update ends with "Update Succeed" or "Update Failed"; then another can start.
            if (message.StartsWith("Update ")) updateButton.Enabled = browseButton.Enabled = true;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            unit.UnitFirmwareUpdate -= OnUnitFirmwareUpdate;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The update sets its progress from its worker thread, so the bar is changed on this
        /// form's thread; nothing is shown once the form is closed.
        /// </summary>
        private void Post(MethodInvoker action)
        {
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke(action);
        }

        #region IProgress Members

        private int progressValue;

        public int Value
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                Post(() => progressBar.Value = Math.Min(Math.Max(value, 0), progressBar.Maximum));
            }
        }

        public int Max
        {
            get { return progressBar.Maximum; }
            set { Post(() => progressBar.Maximum = value); }
        }

        public void OnProcessDone()
        {
            Post(() => updateButton.Enabled = browseButton.Enabled = true);
        }

        #endregion
    }
}
