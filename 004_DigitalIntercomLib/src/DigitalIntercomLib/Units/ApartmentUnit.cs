/*
 * Builds XML configuration and control commands for in-apartment units and sends them, and
 * MasterChorus adds an internet gateway setting. Each command is a format string filled with
 * values and passed to the inherited SendXmlSetCommand or SendXmlGetCommand. Free text goes
 * through SecurityElement.Escape before it is inserted. The inherited download and reset steps are
 * extended by the overrides, and all of them call the base first except the MasterChorus reset. A
 * unit belongs to an Apartment held in the inherited container field, and its position there
 * becomes its own id and sets the ids of its sibling intercoms.
 */
using System;
using Pelledor.BoardsManager;
using System.Xml;
using Pelledor.CSharpCommon;
using System.Threading;
using System.Security;

namespace DigitalIntercomLib.Units
{
    public class ApartmentUnit : CallableUnit
    {
        /// <summary>
        /// The placeholders are name, ip and id. SendIntercomsXmlCommand fills in one element for
        /// each sibling unit.
        /// </summary>
        private const string INTERCOM_CONFIG_FORMAT = "<intercom name=\"{0}\" stream_name=\"audio\" ip=\"{1}\" id=\"{2}\" />";
        private const string FDU_CONFIG_FORMAT = "<ApartmentUnitMainHandler><FDU type =\"{0}\" ip=\"{1}\" /></ApartmentUnitMainHandler>";
        private const string AU_ID_SET_FORMAT = "<ApartmentUnitMainHandler id= \"{0}\"/>";
        private const string AU_SET_RESIDENT_NAME = "<ApartmentUnitMainHandler residentFirstName= \"{0}\" residentLastName= \"{1}\"/>";
        /// <summary>
        /// The fields are day-month-year, then hour-minute-second, and sendUpdateDateCommand fills
        /// them without padding.
        /// </summary>
        private const string AU_SET_DATE_FORMAT = "<RTC new_time=\"{0}-{1}-{2} {3}-{4}-{5}\"/>";
        private const string SHOW_RECORD = "<ApartmentUnitMainHandler record=\"show\"/>";
        private const string DELETE_ALL_RECORDS = "<ApartmentUnitMainHandler record=\"delete_records\"/>";
        /// <summary>
        /// Step one arms recording from an FDU's AV stream. SendRecordClipFromFDUCommand sends step
        /// two two seconds later.
        /// </summary>
        private const string RECORD_CLIP_STEP1 = "<ApartmentUnitMainHandler record = \"waiting_key\" ip= \"{0}\" port=\"8554\" stream_name=\"AV\"/>";
        private const string RECORD_CLIP_STEP2 = "<ApartmentUnitMainHandler record = \"start\" ip=\"{0}\" port =\"8554\" stream_name=\"AV\" rec_time =\"3\"/>";
        private const string AU_SET_INTERCOMS_NONE = "<ApartmentUnitMainHandler><intercom name=\"XXX\" stream_name=\"audio\" ip=\"NONE\" id=\"0\" /></ApartmentUnitMainHandler>";
        private const string UNIT_RENAMED = "<ApartmentUnitMainHandler type_renamed = \"{0}\" num_unit_renamed = \"{1}\" id = \"{2}\" new_name = \"{3}\" />";
        /// <summary>
        /// Used to set privacy and also, with all three fields empty, as the get request.
        /// </summary>
        private const string AU_PRIVACY_STATUS = "<ApartmentUnitMainHandler privacy= \"{0}\" ip = \"{1}\" id= \"{2}\"/>";
        private const string HANDS_FREE_ON = "<ApartmentUnitMainHandler apartment_hands_free= \"on\" />";
        /// <summary>
        /// Also reused with an empty value as the get request in SendGetRTCTimeCommand.
        /// </summary>
        private const string RTC_TIME = "<RTC new_time= \"{0}\" />";
        private const string RECIEVE_OUTERCOMS_STATE = "<ApartmentUnitMainHandler recieve_outercoms_state = \"{0}\" />";
        private const string OUTERCOMS_IPS = "<ApartmentUnitMainHandler get_ips = \"update\" num_set = \"{0}\" ips=\"{1}\"/>";
        /// <summary>
        /// Carries an on/off flag and two opening windows, each start and end written as
        /// hour-minute.
        /// </summary>
        private const string BUSINESS_OFFICE_STATUS = "<ApartmentUnitMainHandler office_status= \"{0}\" bo_start0=\"{1}-{2}\" bo_end0=\"{3}-{4}\" bo_start1=\"{5}-{6}\" bo_end1=\"{7}-{8}\" />";
        private const string APARTMENT_BUSY_STATUS = "<ApartmentUnitMainHandler apartment_busy= \"{0}\" />";
        private const string AU_RELEASE_DOOR_COMMAND = "<ApartmentUnitMainHandler release_door= \"start\"/>";

        public Apartment Apartment
        {
            get
            {
                // The cast requires container to hold an Apartment. Every constructor starts the
                // unit in a new, empty one.
                return (Apartment)container;
            }
            set { container = value; }
        }

        public ApartmentUnit(RemotableIPBoard board)
            : base(board)
        {
            rtspStreamName = "audio";
            container = new Apartment();
        }

        /// <summary>
        /// Passes the fixed type AU. Subclasses such as PhoneUnit overwrite it afterwards.
        /// </summary>
        public ApartmentUnit() : base("AU")
        {
            rtspStreamName = "audio";
            container = new Apartment();
        }

        public ApartmentUnit(string ip) : base(ip, "AU")
        {
            rtspStreamName = "audio";
            container = new Apartment();
        }

        internal void SendSetResidentNameCommand()
        {
            // Both names are escaped, so characters such as quotes become entities inside the
            // attribute values.
            SendXmlSetCommand(
                string.Format(AU_SET_RESIDENT_NAME, SecurityElement.Escape(Apartment.ResidentFirstName), SecurityElement.Escape(Apartment.ResidentLastName)));
        }

        /// <summary>
        /// Compares each entry of the Apartment with this unit using == and returns the matching
        /// index. It throws InvalidOperationException when the unit is not in its Apartment, so the
        /// unit must be added there before its intercoms are sent.
        /// </summary>
        private int getIdOnApartment()
        {
            for (int i = 0; i < Apartment.Count; i++)
            {
                if (Apartment[i] == this) return i;
            }
            throw new InvalidOperationException("This apartment does no apear in its apartment");
        }

        internal void SendIntercomsXmlCommand()
        {            
            // Sends this unit's index as its id first. It then clears the intercom list with a
            // single NONE entry before the real list is sent.
            string xml=string.Format(AU_ID_SET_FORMAT, getIdOnApartment());
            SendXmlSetCommand(xml);

            xml = XML_PREFIX +
                  string.Format(INTERCOM_CONFIG_FORMAT, "name", "NONE", "0") +
                  XML_POSTFIX;

            SendXmlSetCommand(xml);
            // With only one unit there are no siblings, and just the cleared list remains. For
            // units A, B and C with this unit as B, the id sent is 1, and the list holds A with id
            // 0 and C with id 2, each with an empty name.
            if (Apartment.Count > 1)
            {

                xml = XML_PREFIX;
                for (int i = 0; i < Apartment.Count; i++)
                {
                    if (Apartment[i] != this)
                        xml += string.Format(INTERCOM_CONFIG_FORMAT,
                                             "",
                                             Apartment[i].IP,
                                             i);
                }

                xml += XML_POSTFIX;
                SendXmlSetCommand(xml);
            }
        }

        protected override void DownloadConfigurationImpl()
        {
            base.DownloadConfigurationImpl();
            // Only the first unit of the first guard entry is configured, as outercom slot 4
            // labelled Guard Unit. That first entry must hold at least one unit.
            if (Root.Guards.Count > 0)
            {
                string xml = string.Format(AU_SET_OUTERCOM_FORMAT, 4, "Guard Unit", "", "", string.Format(AU_SET_OUTERCOM_IP_FORMAT, Root.Guards[0][0].IP));
                SendXmlSetCommand(XML_PREFIX + xml + XML_POSTFIX);
            }
            // The resident name and intercoms are sent after the base download and the guard
            // outercom.
            SendSetResidentNameCommand();
            SendIntercomsXmlCommand();
        }

        public void sendUpdateCurrentDateTime()
        {
            // This method and sendUpdateDateCommand both check Connected, so nothing goes to a
            // disconnected unit.
            if(Connected) sendUpdateDateCommand(DateTime.Now);
        }

        public void sendUpdateDateCommand(DateTime dt)
        {
            // Seconds are always sent as 0 and no field is padded, so day 5, month 3 at 14:07
            // fills the template as 5-3-year 14-7-0. SendRTCTimeCommand sends padded values with
            // real seconds instead.
            if (Connected) 
                SendXmlSetCommand(string.Format(AU_SET_DATE_FORMAT, dt.Day, dt.Month, dt.Year, dt.Hour, dt.Minute, 0));
        }


        public void sendShowRecordCommand()
        {
            SendXmlSetCommand(SHOW_RECORD);
        }

        public void sendDeleteAllRecordsCommand()
        {
            SendXmlSetCommand(DELETE_ALL_RECORDS);
        }

        public void SendRecordClipFromFDUCommand(FrontDoorUnit fdu)
        {
            SendXmlSetCommand(string.Format(RECORD_CLIP_STEP1, fdu.IP));
            // Blocks the calling thread for two seconds between the two steps.
            System.Threading.Thread.Sleep(2000);
            SendXmlSetCommand(string.Format(RECORD_CLIP_STEP2, fdu.IP));
        }

        public void SendDeleteIntercomsCommand()
        {
            SendXmlSetCommand(AU_SET_INTERCOMS_NONE);
        }

        public void SendResetIdCommand()
        {
            SendXmlSetCommand(string.Format(AU_ID_SET_FORMAT, 0)); 
        }

        protected override void ResetConfigurationImpl()
        {
            // After the base reset, the intercom list is replaced by the NONE entry and the id is
            // set back to 0.
            base.ResetConfigurationImpl();
            SendDeleteIntercomsCommand();
            SendResetIdCommand();
        }

        public override void ReadFromXMLNode(XmlNode node)
        {
            base.ReadFromXMLNode(node);
            XmlNode cfgNode = node;
            // A get response wraps the configuration in one more element, so its first child is
            // read instead.
            if(cfgNode.Name == "get")
                cfgNode = cfgNode.FirstChild;
            for (int i = 0; i < cfgNode.ChildNodes.Count; ++i)
            {
                switch (cfgNode.ChildNodes[i].Name)
                {
                    case "FDU":
                        break;
                    case "intercom":
                        break;
                    case "outercom":
                        break;
                    case "cam":
                        break;
                }
            }
        }

        public void SendUnitRenamedCommand(int typeRenamed, int group, int id, string newName)
        {
            // Only the new name is escaped. The numbers are written as given.
            SendXmlSetCommand(string.Format(UNIT_RENAMED, typeRenamed, group, id, SecurityElement.Escape(newName)));
        }

        public void SendPrivacyStatusCommand(bool privacy, string ip, int id)
        {
            // true sends on and false sends off, each with the given ip and id.
            if (privacy)
                SendXmlSetCommand(string.Format(AU_PRIVACY_STATUS, "on", ip, id));
            else
                SendXmlSetCommand(string.Format(AU_PRIVACY_STATUS, "off", ip, id));
        }

        public void SendGetPrivacyStatusCommand()
        {
            // The set template with every field empty serves as the get request.
            SendXmlGetCommand(string.Format(AU_PRIVACY_STATUS, "", "", ""));
        }

        public void SendHandFreeOnCommand()
        {
            SendXmlSetCommand(HANDS_FREE_ON);
        }

        public void SendRTCTimeCommand()
        {
            // Uses the local clock with two-digit padding and real seconds, so 9 seconds is
            // written as 09.
            String dateStr = DateTime.Now.ToString("dd-MM-yyyy HH-mm-ss");
            SendXmlSetCommand(string.Format(RTC_TIME, dateStr));
        }

        public void SendGetRTCTimeCommand()
        {
            SendXmlGetCommand(string.Format(RTC_TIME, ""));
        }

        public void SendRecieveOutercomsCommand(bool recieveOutercoms)
        {
            // Convert.ToInt32 turns the flag into 1 or 0.
            SendXmlSetCommand(string.Format(RECIEVE_OUTERCOMS_STATE, Convert.ToInt32(recieveOutercoms).ToString()));
        }

        public void SendOutercomsIpsCommand(int numOutercom, string ips)
        {
            SendXmlSetCommand(string.Format(OUTERCOMS_IPS, numOutercom, ips));
        }

        public void sendBusinessOfficeState(bool businessOffice, DateTime startTime1, DateTime endTime1, DateTime startTime2, DateTime endTime2)
        {
            int state = businessOffice ? 1 : 0;
            // Only the hour and minute of each DateTime are used, without padding, so a start at
            // 08:30 is written as 8-30.
            SendXmlSetCommand(string.Format(BUSINESS_OFFICE_STATUS, state, startTime1.Hour, startTime1.Minute, endTime1.Hour, endTime1.Minute, startTime2.Hour, startTime2.Minute, endTime2.Hour, endTime2.Minute));
        }

        public void SendApartmentBusy(int busy)
        {
            // The value is written as given, with no range check.
            SendXmlSetCommand(string.Format(APARTMENT_BUSY_STATUS, busy)); 
        }

        public void SendReleaseDoorCommand()
        {
            SendXmlSetCommand(AU_RELEASE_DOOR_COMMAND);
        }
    }

    /// <summary>
    /// An apartment unit that also keeps an internet gateway IP and sends it. The field stays null
    /// when the IP is unset or rejected.
    /// </summary>
    public class MasterChorus : ApartmentUnit
    {
        private const string INTERNET_GATEWAY_FORMAT = "<MasterChorusHandler internetGatewayIP=\"{0}\"/>";
        private string internetGatewayIP;

        /// <summary>
        /// This constructor keeps whatever Type the base constructors set, while the other two
        /// overwrite it with MC.
        /// </summary>
        public MasterChorus(RemotableIPBoard board) : base(board)
        {
        }

        public MasterChorus()
        {
            Type = "MC";
        }

        public MasterChorus(string ip) : base(ip)
        {
            Type = "MC";
        }

        private void SendSetInternetGatewayIP()
        {
            // A null gateway is sent as an empty attribute.
            if (internetGatewayIP == null)
                internetGatewayIP = "";

            SendXmlSetCommand(string.Format(INTERNET_GATEWAY_FORMAT, internetGatewayIP));
        }

        protected override void ResetConfigurationImpl()
        {
            // Clears the gateway and sends the empty value before the base reset runs.
            internetGatewayIP = null;
            SendSetInternetGatewayIP();
            base.ResetConfigurationImpl();
        }

        public String InternetGatewayIP
        {
            get { return internetGatewayIP; }
            set
            {

                // The field is cleared first, so any rejected value leaves it null. A null value
                // throws from Split after the field has been cleared.
                internetGatewayIP = null;

                String[] ips = value.Split('.');
                if (ips.Length != 4)
                    return;
                for (int i = 0; i < ips.Length; ++i)
                {
                    int tmp;
                    if (!Int32.TryParse(ips[i], out tmp))
                        return;
                }

                internetGatewayIP = value;
            }
        }

        protected override void DownloadConfigurationImpl()
        {
            base.DownloadConfigurationImpl();
            // The gateway is sent after all of the apartment-unit configuration.
            SendSetInternetGatewayIP();
        }

        public override void ReadFromXMLNode(XmlNode node)
        {
            base.ReadFromXMLNode(node);
            XmlNode cfgNode = node;
            if(node.Name == "get")
                cfgNode = cfgNode.FirstChild;
            foreach (XmlNode xmlNode in cfgNode.ChildNodes)
            {
                switch (xmlNode.Name)
                {
                    case "MasterChorusHandler":
                        // Reads the attribute straight into the field, so the property's format
                        // check does not apply to loaded values.
                        if(xmlNode.Attributes["internetGatewayIP"] != null)
                            internetGatewayIP = xmlNode.Attributes["internetGatewayIP"].Value;
                        break;
                }
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteStartElement("MasterChorusHandler");
            // The element is always written, but the attribute only when a gateway is set,
            // matching the presence check on reading.
            if(internetGatewayIP != null)
                writer.WriteAttributeString("internetGatewayIP", InternetGatewayIP);
            writer.WriteEndElement();
        }
    }
}
