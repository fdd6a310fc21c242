// Stand-in for the IPAddressControlLib control library, which no registry serves: an IPv4
// address box with only the members the configurator uses. Text is the address as "a.b.c.d".
using System.Windows.Forms;

namespace IPAddressControlLib
{
    public class IPAddressControl : TextBox
    {
        public IPAddressControl()
        {
            MaxLength = 15;
        }

        /// <summary>
        /// Whether Tab moves between the four parts of the address; this box has a single part, so
        /// Tab always leaves it.
        /// </summary>
        public bool AllowInternalTab { get; set; }

        /// <summary>
        /// Whether the height follows the font, as a single-line text box's always does.
        /// </summary>
        public bool AutoHeight { get; set; }

        /// <summary>
        /// Only digits, dots and editing keys reach the box.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = !(char.IsDigit(e.KeyChar) || e.KeyChar == '.' || char.IsControl(e.KeyChar));
            base.OnKeyPress(e);
        }
    }
}
