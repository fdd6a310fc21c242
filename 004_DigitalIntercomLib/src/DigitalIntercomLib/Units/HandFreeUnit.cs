/*
 * An apartment unit of type HFU with eight dip switches, whose state it can request.
 */
namespace DigitalIntercomLib.Units
{
    using Pelledor.BoardsManager;

    public class HandFreeUnit : ApartmentUnit
    {
        /// <summary>
        /// Sent as a get request with an empty dips_state attribute to ask for the switch state.
        /// </summary>
        private const string DIPSWITCH_STATE = "<ApartmentUnitMainHandler dips_state= \"\" />";

        public HandFreeUnit(RemotableIPBoard board) : base(board)
        {
            this.Type = "HFU";
            base.DipSwitchCount = 8;
        }

        public HandFreeUnit()
        {
            this.Type = "HFU";
            base.DipSwitchCount = 8;
        }

        public HandFreeUnit(string ip) : base(ip)
        {
            this.Type = "HFU";
            base.DipSwitchCount = 8;
        }

        public override void sendDipswitchStateCommand()
        {
            SendXmlGetCommand(DIPSWITCH_STATE);
        }
    }
}
