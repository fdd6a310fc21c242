/*
 * An apartment unit of type PU with twelve dip switches, whose state it can request.
 */
namespace DigitalIntercomLib.Units
{
    using Pelledor.BoardsManager;

    public class PhoneUnit : ApartmentUnit
    {
        /// <summary>
        /// The same empty dips_state get request that the hands-free unit uses.
        /// </summary>
        private const string DIPSWITCH_STATE = "<ApartmentUnitMainHandler dips_state= \"\" />";

        public PhoneUnit(RemotableIPBoard board) : base(board)
        {
            this.Type = "PU";
            base.DipSwitchCount = 12;
        }

        public PhoneUnit()
        {
            this.Type = "PU";
            base.DipSwitchCount = 12;
        }

        public PhoneUnit(string ip) : base(ip)
        {
            this.Type = "PU";
            base.DipSwitchCount = 12;
        }

        public override void sendDipswitchStateCommand()
        {
            SendXmlGetCommand(DIPSWITCH_STATE);
        }
    }
}
