using Pelledor.BoardsManager;

namespace DigitalIntercomLib.Units
{
    /// <summary>
    /// Base of the units that can be called: it sends a unit the front door units, cameras, relays
    /// and apartments it may call, as entries of the XML lists the unit keeps.
    /// </summary>
    public abstract class CallableUnit : DigitalIntercomUnit
    {
        protected const string XML_PREFIX = "<ApartmentUnitMainHandler>";
        protected const string XML_POSTFIX = "</ApartmentUnitMainHandler>";
        /// <summary>
        /// num, name, resident first and last name, then one AU_SET_OUTERCOM_IP_FORMAT per unit.
        /// </summary>
        protected const string AU_SET_OUTERCOM_FORMAT = "<outercom num=\"{0}\" name=\"{1}\" residentFirstName=\"{2}\" residentLastName=\"{3}\">{4}</outercom>";
        protected const string AU_SET_OUTERCOM_IP_FORMAT = "<ip>{0}</ip>";
        private const string FDU_FORMAT = "<FDU ip=\"{0}\" type=\"{1}\" name=\"{2}\" />";
        private const string CAMERA_FORMAT = "<cam ip=\"{0}\" name=\"{1}\" />";
        private const string RELAY_FORMAT = "<relayUnit ip=\"{0}\" name=\"{1}\">{2}</relayUnit>";
        private const string RELAY_NAME_FORMAT = "<name>{0}</name>";
        /// <summary>
        /// An entry with the IP NONE empties the unit's list of that kind.
        /// </summary>
        private const string CLEAR_LISTS = "<FDU ip=\"NONE\" type=\"\" /><cam ip=\"NONE\" /><relayUnit ip=\"NONE\" /><outercom ip=\"NONE\" />";

        /// <summary>
        /// The apartment or guard the unit belongs to.
        /// </summary>
        protected ICallableUnitsContainer container;

        public int ID { get; set; }

        protected CallableUnit(RemotableIPBoard board) : base(board)
        {
        }

        protected CallableUnit(string type) : base(type)
        {
        }

        protected CallableUnit(string ip, string type) : base(ip, type)
        {
        }

        public void SendFduXmlCommad(FrontDoorUnit fdu)
        {
            SendXmlSetCommand(XML_PREFIX + string.Format(FDU_FORMAT, fdu.IP, fdu.FduType, fdu.Name) + XML_POSTFIX);
        }

        public void SendCameraXmlCommad(CameraUnit camera)
        {
            SendXmlSetCommand(XML_PREFIX + string.Format(CAMERA_FORMAT, camera.IP, camera.Name) + XML_POSTFIX);
        }

        public void SendRelayXmlCommand(RelayUnit relay)
        {
            string names = "";
            for (int i = 0; i < RelayUnit.NUM_RELAYS; i++)
                names += string.Format(RELAY_NAME_FORMAT, relay.getRelayName(i));
            SendXmlSetCommand(XML_PREFIX + string.Format(RELAY_FORMAT, relay.IP, relay.Name, names) + XML_POSTFIX);
        }

        /// <summary>
        /// Sends the apartment as outercom number id, with the IPs of all its units.
        /// </summary>
        public void SendApartmentXmlCommand(int id, Apartment apartment)
        {
            string ips = "";
            foreach (ApartmentUnit unit in apartment)
                ips += string.Format(AU_SET_OUTERCOM_IP_FORMAT, unit.IP);
            SendXmlSetCommand(XML_PREFIX + string.Format(AU_SET_OUTERCOM_FORMAT, id, apartment.Label, System.Security.SecurityElement.Escape(apartment.ResidentFirstName), System.Security.SecurityElement.Escape(apartment.ResidentLastName), ips) + XML_POSTFIX);
        }

        /// <summary>
        /// Empties the unit's lists, then sends the front door units, cameras and relays linked to
        /// its container.
        /// </summary>
        protected override void DownloadConfigurationImpl()
        {
            SendClearListsCommand();
            for (int i = 0; i < container.UnitCount(typeof(FrontDoorUnit)); i++)
                SendFduXmlCommad((FrontDoorUnit)container.UnitAtIndex(typeof(FrontDoorUnit), i));
            for (int i = 0; i < container.UnitCount(typeof(CameraUnit)); i++)
                SendCameraXmlCommad((CameraUnit)container.UnitAtIndex(typeof(CameraUnit), i));
            for (int i = 0; i < container.UnitCount(typeof(RelayUnit)); i++)
                SendRelayXmlCommand((RelayUnit)container.UnitAtIndex(typeof(RelayUnit), i));
        }

        protected override void ResetConfigurationImpl()
        {
            SendClearListsCommand();
        }

        private void SendClearListsCommand()
        {
            SendXmlSetCommand(XML_PREFIX + CLEAR_LISTS + XML_POSTFIX);
        }
    }
}
