/*
 * Models a front door unit's call buttons and sends it XML commands. Button slots live in one
 * sorted map from key to callable container: in normal mode the keys are button numbers whose
 * empty slots are created from the button units the device reports, and in AddressBook mode the
 * keys are container UniqueIDs added on assignment. A configuration upload sends get requests,
 * then waits on pending flags that ReadFromXMLNode clears as replies arrive. Button rows from a
 * reply are only linked to apartments or guards when assignUnknownApartment runs, from WriteXml or
 * ButtonsCount. Download deletes the device's buttons, then resends each linked slot between begin
 * and end commands, configuring the linked units as it goes.
 */
using Pelledor.BoardsManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Dynamic;
using System.Threading;
using System.Security;

namespace DigitalIntercomLib.Units
{
    public class FrontDoorUnit : DigitalIntercomUnit
    {
        /// <summary>
        /// Keys per external button unit. 32 / 4 gives 8 unit indices, 0 to 7, and index 8 stands
        /// for the two internal buttons in addButtonUnit and removeButtonUnit.
        /// </summary>
        private const int BUTTON_UNIT_KEYS_COUNT = 4;

        /// <summary>
        /// Wrap the buttons messages built by SendButtonsCommand and sendButtonsConfig.
        /// </summary>
        private const String XML_PREFIX                  = "<FDUMainHandler>";
        private const String XML_POSTFIX                 = "</FDUMainHandler>";

        /// <summary>
        /// The button element is left open so sendButtonsConfig can append one ip child per unit,
        /// then close it with &lt;/button&gt;.
        /// </summary>
        private const String BUTTON_XML_ELEMENT                  = "<button num=\"{0}\" l_name=\"{1}\" f_name=\"{2}\" building=\"{3}\" floor=\"{4}\" apartment_num=\"{5}\">";
        private const String SHOW_UPDATE_LED                     = "<FDUMainHandler reset_leds=\"\"/>";
        private const String OPEN_RELAY                          = "<FDUMainHandler test_relays= \"{0}\"  relay_state=\"start\"/>";
        private const String CLOSE_RELAY                         = "<FDUMainHandler test_relays= \"{0}\"  relay_state=\"stop\"/>";
        private const String DOOR_STATUS                         = "<FDUMainHandler door_status= \"\" />";
        private const String BELL_IN                             = "<FDUMainHandler bell_in= \"\" />";
        private const String APARTMENT_IPS                       = "<FDUMainHandler><outercom num =\"{0}\"><ip>{1}</ip></outercom></FDUMainHandler>";
        private const String DIPSWITCH_STATE                     = "<FDUMainHandler dips_state= \"\" />";
        private const String CALL_SELECTED_AU                    = "<FDUMainHandler make_call= \"\" ip=\"{0}\"/>";
        private const String PRESSED_RELEASE_DOOR_START          = "<FDUMainHandler release_door= \"start\"/>";
        private const String PRESSED_RELEASE_DOOR_STOP           = "<FDUMainHandler release_door= \"stop\"/>";
        /// <summary>
        /// {1} takes the AnswerCallCommandType name and {0} the IP, in the order
        /// SendAnswerCallCommand passes them.
        /// </summary>
        private const String ANSWER_CALL_COMMAND                 = "<FDUMainHandler answer_call =\"{1}\" ip=\"{0}\" port= \"8554\" stream_name=\"audio\"/>";
        private const String ANSWER_CALL_START                   = "<FDUMainHandler answer_call =\"start\" ip=\"{0}\" port= \"8554\" stream_name=\"audio\"/>";
        private const String ANSWER_CALL_STOP                    = "<FDUMainHandler answer_call =\"stop\" ip=\"{0}\" port= \"8554\" stream_name=\"audio\"/>";
        private const String BUSINESS_OFFICE_ANSWER              = "<FDUMainHandler answer_call =\"business_office\" ip=\"{0}\" port= \"8554\" stream_name=\"audio\"/>";
        private const String NOT_AVALIABLE_TO_ANSWER             = "<FDUMainHandler answer_call= \"not_possible\"  ip = \"0\" />";
        private const String AU_PRIVACY_STATUS                   = "<ApartmentUnitMainHandler privacy= \"{0}\" ip = \"{1}\" id= \"{2}\"/>";
        private const String NAME_RESIDENT_CHANGED               = "<ApartmentUnitMainHandler ip = \"{0}\" f_name = \"{1}\" l_name = \"{2}\" />";
        private const String CALL_TRANSFER_STATUS                = "<ApartmentUnitMainHandler call_transfer = \"{0}\" ip = \"{1}\"  master_ip = \"{2}\" />";
        private const String VIDEO_MAIL_STATUS                   = "<FDUMainHandler video_mail = \"{0}\" ip = \"{1}\" />";
        private const String WAITING_START_RECORD                = "<FDUMainHandler record = \"ready_record\" apartment_num = \"{0}\"  ip = \"{1}\" />";
        private const String RECORD_STATUS                       = "<FDUMainHandler  pass_rec_time=\"{0}\" total_rec_time= \"{1}\" />";
        private const String STOP_RECORD                         = "<FDUMainHandler record = \"stop\" apartment_num = \"{0}\"  ip = \"{1}\" />";

        /// <summary>
        /// Button slots, where a null value is a free button. In normal mode keys are button
        /// numbers: 0 and 1 are internal, and unit u uses 2 + 4 * u + key, so unit 3 gives 14 to
        /// 17. In AddressBook mode keys are container UniqueIDs. Because the list is sorted, Keys
        /// and Values share positional indices.
        /// </summary>
        private SortedList<int, ICallableUnitsContainer> buttonsLink;
        
        /// <summary>
        /// Reads back the enum name. Setting "primary" in any letter case gives Primary, and any
        /// other value gives Secondary.
        /// </summary>
        public String FduType
        {
            get { return (fduType).ToString(); }
            set { fduType = value.ToLower() == "primary" ? FDU_TYPE_E.Primary : FDU_TYPE_E.Secondary;}
        }

        public int DoorStatus { get; private set; }

        public int BellIn { get; private set; }

        /// <summary>
        /// One button row from a device reply, held until assignUnknownApartment can map it onto
        /// the building tree.
        /// </summary>
        private struct ButtonDetails
        {
            internal int button_idx;
            internal int building_idx;
            internal int floor_idx;
            internal int apartment_idx;
            internal string apartment_name;
            internal String type;

            /// <summary>
            /// The num attribute is required. name defaults to empty, building, floor and
            /// apartment_num default to 0, and type defaults to "Apartment". A present numeric
            /// value that does not parse makes the constructor throw.
            /// </summary>
            public ButtonDetails(XmlNode node)
            {
                button_idx        = Convert.ToInt32(node.Attributes["num"].Value);
                apartment_name    = node.Attributes["name"] != null ? node.Attributes["name"].Value : "";

                building_idx      = node.Attributes["building"] != null ? int.Parse(node.Attributes["building"].Value) : 0;
                floor_idx         = node.Attributes["floor"] != null ? int.Parse(node.Attributes["floor"].Value) : 0;
                apartment_idx     = node.Attributes["apartment_num"] != null ? int.Parse(node.Attributes["apartment_num"].Value) : 0;
               
                type              = node.Attributes["type"] == null ? "Apartment" : node.Attributes["type"].Value;
            }
        }

        /// <summary>
        /// Stays Secondary until the FduType setter or a type attribute in a reply changes it.
        /// </summary>
        private FDU_TYPE_E fduType = FDU_TYPE_E.Secondary;

        /// <summary>
        /// Bit set of the reported button units, or AddressBook; it decides which key scheme
        /// buttonsLink uses.
        /// </summary>
        private FduUnits_E connectedUnits = FduUnits_E.None;
        /// <summary>
        /// These flags are set by the upload Begin methods and cleared by ReadFromXMLNode when the
        /// matching reply is parsed; the End methods poll them.
        /// </summary>
        private bool getButtonConfigPending = false;
        private bool getFduTypeRequestPending = false;
        private bool getButtonUnitRequestPending = false;

        /// <summary>
        /// Button rows from the last buttons reply that are not yet linked. ReadFromXMLNode fills
        /// the list and assignUnknownApartment drains it.
        /// </summary>
        private List<ButtonDetails> unassignedButton;

        /// <summary>
        /// All three constructors set the same stream name, empty collections and 16 dip switches;
        /// only the base call differs.
        /// </summary>
        public FrontDoorUnit(RemotableIPBoard board) : base(board)
        {
            rtspStreamName = "AV";
            buttonsLink = new SortedList<int, ICallableUnitsContainer>();
            unassignedButton = new List<ButtonDetails>();

            DipSwitchCount = 16;
        }

        public FrontDoorUnit(String ip) : base(ip, "FDU")
        {
            rtspStreamName = "AV";
            buttonsLink = new SortedList<int, ICallableUnitsContainer>();
            unassignedButton = new List<ButtonDetails>();

            DipSwitchCount = 16;
        }

        public FrontDoorUnit() : base("FDU")
        {
            rtspStreamName = "AV";
            buttonsLink = new SortedList<int, ICallableUnitsContainer>();
            unassignedButton = new List<ButtonDetails>();

            DipSwitchCount = 16;
        }

        /// <summary>
        /// Saves the type, then the button units, then one button element per slot with num and the
        /// linked container's details. Pending rows are resolved first so the output includes them.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteAttributeString("type", FduType);

            //ButtonUnits
            assignUnknownApartment();

            writer.WriteStartElement("buttonUnits");
            int i;
            if (connectedUnits == FduUnits_E.AddressBook)
            {
                writer.WriteStartElement("ButtonUnit");
                    writer.WriteAttributeString("id", "Addressbook");
                writer.WriteEndElement();
            }
            else if (connectedUnits != FduUnits_E.None)
            {
                // i runs from 0 to 8 inclusive, and an id is written for each of these nine bits
                // that is set in connectedUnits.
                for (i = 0; i <= 32 / BUTTON_UNIT_KEYS_COUNT; i++)
                {
                    if ((connectedUnits & ((FduUnits_E)(1 << i))) == (FduUnits_E)(1 << i))
                    {
                        writer.WriteStartElement("ButtonUnit");
                        writer.WriteAttributeString("id", i.ToString());
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
            //Button links
            writer.WriteStartElement("buttons");
            for (i = 0; i < buttonsLink.Count; i++)
            {
                writer.WriteStartElement("button");
                writer.WriteAttributeString("num", buttonsLink.Keys[i].ToString());
                if (buttonsLink.Values[i] != null)
                {
                    Apartment apartment = buttonsLink.Values[i] as Apartment;
                    if (apartment != null)
                    {
                        writer.WriteAttributeString("name", apartment.Label);
                        writer.WriteAttributeString("building", apartment.Floor.Building.IndexInCompound.ToString());
                        writer.WriteAttributeString("floor", apartment.Floor.BuildingIndexNo.ToString());
                        writer.WriteAttributeString("apartment_num", apartment.BuildingIndexNo.ToString());
                        // Only AddressBook mode adds EAB_num.
                        if (connectedUnits == FduUnits_E.AddressBook)
                            writer.WriteAttributeString("EAB_num", apartment.UniqueAddressBookButtonID.ToString());
                    }
                    else
                    {
                        Guard guardUnit = buttonsLink.Values[i] as Guard;
                        if (guardUnit != null)
                        {
                            writer.WriteAttributeString("name", guardUnit.Label);
                            writer.WriteAttributeString("type", "Guard");
                        }
                    }
                }
                else
                {
                    // A free slot is saved with an empty name.
                    writer.WriteAttributeString("name", "");
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Counts every slot, free ones included, after resolving pending rows.
        /// </summary>
        public int ButtonsCount
        {
            get
            {
                assignUnknownApartment();
                return buttonsLink.Count;
            }
        }

        /// <summary>
        /// AddressBook mode rebuilds the map without the container, calling RemoveUnit on it and
        /// re-adding the others under their UniqueIDs. Normal mode frees the first slot holding the
        /// container but keeps its key, so the button shows in getAvailableButtons. A container
        /// that is not linked is ignored.
        /// </summary>
        public void unassignButton(ICallableUnitsContainer apartment)
        {
            if (connectedUnits == FduUnits_E.AddressBook)
            {
                List<ICallableUnitsContainer> values = new List<ICallableUnitsContainer>(buttonsLink.Values);
                buttonsLink.Clear();
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i] == apartment) 
                       values[i].RemoveUnit(this);
                    else
                        buttonsLink.Add(values[i].UniqueID, values[i]);
                }
            }
            else
            {
                int idx = buttonsLink.IndexOfValue(apartment);
                if (idx < 0)
                    return;
                int button = buttonsLink.Keys[idx];
                buttonsLink[button].RemoveUnit(this);
                buttonsLink[button] = null;
            }
        }

        public void unassignButton(int no)
        {
            if (buttonsLink[no] != null)
            {
                buttonsLink[no].RemoveUnit(this);
                buttonsLink[no] = null;

                if (connectedUnits == FduUnits_E.AddressBook)
                {
                    // In AddressBook mode keys are UniqueIDs, so the entry is removed, as
                    // unassignButton(ICallableUnitsContainer) leaves it out.
                    buttonsLink.Remove(no);
                }
            }
        }

        /// <summary>
        /// Links a container to a button, or spreads a Floor or Building over consecutive buttons
        /// starting at no. Other object types are ignored.
        /// </summary>
        public void assignButtons(int no, object o)
        {
            
            if (o == null)
            {
                // Clears the slot as unassignButton does, telling the container that was there; an
                // unknown button number is skipped.
                if (buttonsLink.ContainsKey(no)) unassignButton(no);
                return;
            }
            ICallableUnitsContainer containter = o as ICallableUnitsContainer;
            if (containter != null)
            {
                {

                    if (connectedUnits == FduUnits_E.AddressBook)
                    {
                        // SortedList.Add throws ArgumentException if the UniqueID is already a
                        // key; no is not used in this mode.
                        buttonsLink.Add(containter.UniqueID, containter);
                    }
                    else {
                        // In normal mode only an existing slot takes the container, replacing any
                        // current link; an unknown number is skipped.
                        if (buttonsLink.ContainsKey(no))
                            buttonsLink[no] = containter;
                    }
        
                    // The link is made in both directions, but only when a button holds the
                    // container.
                    if (buttonsLink.ContainsValue(containter)) containter.AddFrontDoorUnit(this);
                }
            }
            else
            {
                Floor floor = o as Floor;
                if (floor != null)
                {
                    if (connectedUnits != FduUnits_E.AddressBook)
                    {
                        // Example: a floor of 3 apartments at no = 10 fills buttons 10, 11 and 12.
                        for (int i = 0; i < floor.Count; i++, no++)
                            assignButtons(no, floor[i]);
                    }
                    else
                    {
                        // Keys come from UniqueID, so the counted no only feeds the recursive
                        // calls.
                        no = buttonsLink.Count;
                        for (int i = 0; i < floor.Count; i++, no++)
                            assignButtons(no, floor[i]);
                    }
                }
                else
                {
                    Building building = o as Building;
                    if (building != null)
                    {
                        // Example: floors of 3 and 2 apartments starting at no = 10 take buttons
                        // 10 to 12 and 13 to 14.
                        if (connectedUnits != FduUnits_E.AddressBook)
                        {
                            // Each floor starts right after the buttons of the floor before, as
                            // isButtonAvailable(Building, int) checks them.
                            for (int i = 0; i < building.Count; no += building[i].Count, i++)
                                assignButtons(no, building[i]);
                        }
                        else
                        {
                            // Each floor goes to the Floor branch, which sets its own no from the
                            // count.
                            no = buttonsLink.Count;
                            for (int i = 0; i < building.Count; i++, no++)
                                assignButtons(no, building[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Download hook of the base class: replaces the device's button table.
        /// </summary>
        override protected void DownloadConfigurationImpl()
        {
            sendButtonsConfig();
        }

        /// <summary>
        /// Reset hook: it only clears the buttons on the device.
        /// </summary>
        override protected void ResetConfigurationImpl()
        {
            SendButtonsCommand("delete");
        }

        public void SendButtonsCommand(String command)
        {
            // Example: "delete" becomes <FDUMainHandler><buttons
            // command="delete"></buttons></FDUMainHandler> once wrapped.
            String s = string.Format("<buttons command=\"{0}\"></buttons>", command);
            s = XML_PREFIX + s + XML_POSTFIX;
            SendXmlSetCommand(s);
        }

        /// <summary>
        /// Sends delete. If any slot exists, it blocks two seconds, then sends begin, one buttons
        /// message per linked apartment or guard, and end. Free slots and other container types are
        /// skipped.
        /// </summary>
        private void sendButtonsConfig()
        {

            SendButtonsCommand("delete");

            if (buttonsLink.Count == 0)
                return;

            Thread.Sleep(2000);

            SendButtonsCommand("begin");
            {
                String xmlString;
                int num;
                for (int i = 0; i < buttonsLink.Count; i++)
                {
                    Apartment apartment = buttonsLink.Values[i] as Apartment;
                    if (apartment != null)
                    {
                        // The device button number is the map key in normal mode and the
                        // apartment's UniqueID in AddressBook mode.
                        num = connectedUnits != FduUnits_E.AddressBook ? buttonsLink.Keys[i] : apartment.UniqueID;
                        // Resident names are XML-escaped. The location fields are the building's
                        // index in the compound, the floor index and the apartment index.
                        xmlString = string.Format(BUTTON_XML_ELEMENT, num, SecurityElement.Escape(apartment.ResidentLastName), SecurityElement.Escape(apartment.ResidentFirstName), apartment.Floor.Building.IndexInCompound, apartment.Floor.BuildingIndexNo, apartment.BuildingIndexNo);

                        for (int j = 0; j < apartment.Count; j++)
                        {
                            xmlString = xmlString + "<ip>" + apartment[j].IP + "</ip>";
                            // Every apartment unit is listed by IP. Only units that connect also
                            // get their intercom, FDU and name settings and are told to save.
                            if (apartment[j].Connect())
                            {
                                apartment[j].SendIntercomsXmlCommand();
                                apartment[j].SendFduXmlCommad(this);
                                apartment[j].SendSetResidentNameCommand();
                                apartment[j].SendXmlSaveConfigCommand();
                            }
                        }

                        // Closes the element that BUTTON_XML_ELEMENT leaves open.
                        xmlString = XML_PREFIX + "<buttons>" + xmlString + "</button></buttons>" + XML_POSTFIX;
                        SendXmlSetCommand(xmlString);
                    }
                    else
                    {
                        Guard guardUnit = buttonsLink.Values[i] as Guard;
                        if (guardUnit == null)
                            continue;

                        num = connectedUnits != FduUnits_E.AddressBook ? buttonsLink.Keys[i] : guardUnit.UniqueID;

                        // Guards send a fixed "Guard" last name, with empty first name and
                        // location fields.
                        xmlString = string.Format(BUTTON_XML_ELEMENT, num, "Guard", "", "", "", "");

                        foreach (GuardUnit item in guardUnit)
                        {
                            xmlString = xmlString + "<ip>" + item.IP + "</ip>";
                            if (item.Connect())
                            {
                                item.SendFduXmlCommad(this);
                                item.SendXmlSaveConfigCommand();
                            }
                        }
                        xmlString = XML_PREFIX + "<buttons>" + xmlString + "</button></buttons>" + XML_POSTFIX;
                        SendXmlSetCommand(xmlString);
                    }
                }
            }

            SendButtonsCommand("end");
        }

        /// <summary>
        /// Marks the buttons reply as pending and asks for the device's button table.
        /// </summary>
        public void UploadButtonsConfigurationBegin()
        {
            getButtonConfigPending = true;
            SendXmlGetCommand("<FDUMainHandler><buttons></buttons></FDUMainHandler>");
        }

        /// <summary>
        /// Polls every 100 ms for at most 30 rounds, about 3 seconds. It then returns whether or
        /// not the reply came, and nothing signals a timeout.
        /// </summary>
        public void UploadButtonsConfigurationEnd()
        {
            int counter = 0;
            while (getButtonConfigPending && counter++ < 30)
                Thread.Sleep(100);
        }

        /// <summary>
        /// Requests the buttons, the button units and the type in one pass. The type request here
        /// does not set getFduTypeRequestPending.
        /// </summary>
        public override void UploadConfigurationBegin()
        {
            base.UploadConfigurationBegin();
            UploadButtonsConfigurationBegin();
            UploadUnitButtonsBegin();
            SendXmlGetCommand("<FDUMainHandler type=\"\"></FDUMainHandler>");
        }

        /// <summary>
        /// Waits on the base first, then the button units, then the buttons; each wait has its own
        /// 3-second limit.
        /// </summary>
        public override void UploadConfigurationEnd()
        {
            base.UploadConfigurationEnd();
            UploadUnitButtonsEnd();
            UploadButtonsConfigurationEnd();
        }

        public void UploadFDUTypeBegin()
        {
            getFduTypeRequestPending = true;
            SendXmlGetCommand("<FDUMainHandler type=\"\"></FDUMainHandler>");
        }

        public void UploadFDUTypeEnd()
        {
            int counter = 0;
            while (getFduTypeRequestPending && counter++ < 30)
                Thread.Sleep(100);            
        }

        /// <summary>
        /// Clears connectedUnits before asking, so the reply rebuilds it from nothing.
        /// cleanExtraButtons then drops the slots of units the device no longer reports.
        /// </summary>
        public void UploadUnitButtonsBegin()
        {
            getButtonUnitRequestPending = true;
            connectedUnits = FduUnits_E.None;
            SendXmlGetCommand("<FDUMainHandler><buttonUnits></buttonUnits></FDUMainHandler>");
        }

        public void UploadUnitButtonsEnd()
        {
            int counter = 0;
            while (getButtonUnitRequestPending && counter++ < 30)
                Thread.Sleep(100);
        }

        /// <summary>
        /// idx is a position in the sorted map, from 0 to Count - 1, not a button number; a value
        /// out of range throws.
        /// </summary>
        public int getButtonByIdx(int idx)
        {
           return buttonsLink.Keys[idx];
        }

        /// <summary>
        /// Returns the key of the first slot holding the container, or -1. That key is a UniqueID
        /// in AddressBook mode.
        /// </summary>
        public int GetApartmentButton(ICallableUnitsContainer apartment)
        {
            int idx = buttonsLink.IndexOfValue(apartment);
            if (idx >= 0)
                return buttonsLink.Keys[idx];
            else
                return -1;
        }

        public ICallableUnitsContainer getContainerByIdx(int idx)
        {
            return buttonsLink.Values[idx];
        }

        public bool isApartmentConnected(Apartment apartment)
        {
            return buttonsLink.ContainsValue(apartment);
        }

        /// <summary>
        /// Returns the free slots in ascending key order.
        /// </summary>
        public IList<int> getAvailableButtons()
        {
            IList<int> l = new List<int>();
            for (int i=0; i<buttonsLink.Count; i++)
                if (buttonsLink.Values[i] == null)
                    l.Add(buttonsLink.Keys[i]);
            return l;
        }

        /// <summary>
        /// In AddressBook mode any container not yet linked is available, whatever no is. A linked
        /// container falls through and fails the ContainsValue test.
        /// </summary>
        public bool isButtonAvailable(ICallableUnitsContainer container, int no)
        {
            if (ConnectedUnits == FduUnits_E.AddressBook && buttonsLink.IndexOfValue(container) == -1)
                return true;

            // Normal mode: the container is not linked elsewhere and the slot is free; a no that is
            // not a key, such as a floor's apartment past the last button, is not available.
            return !buttonsLink.ContainsValue(container) && buttonsLink.ContainsKey(no) && buttonsLink[no] == null;
        }

        /// <summary>
        /// Apartments need consecutive free buttons from no, matching the Floor branch of
        /// assignButtons.
        /// </summary>
        public bool isButtonAvailable(Floor floor, int no)
        {
            for (int i = 0; i < floor.Count; i++)
            {
                Apartment apartment = floor[i];
                if (!isButtonAvailable(apartment, no))
                    return false;
                no++;
            }
            return true;
        }

        /// <summary>
        /// Each floor starts where the previous one ended, mirroring the Building branch of
        /// assignButtons.
        /// </summary>
        public bool isButtonAvailable(Building building, int no)
        {
            for (int i = 0; i < building.Count; i++)
            {
                Floor floor = building[i];
                if (!isButtonAvailable(floor, no))
                    return false;

                no += floor.Count;
            }
            return true;
        }

        public FduUnits_E ConnectedUnits 
        {
            get
            {
                return connectedUnits;
            }
        }

        public void sendChangeToUpdateLeds()
        {
            SendXmlSetCommand(SHOW_UPDATE_LED);
        }

        /// <summary>
        /// Units 0 to 7 remove their four keys and their bit. Index 8 removes keys 0 and 1 and the
        /// InternalButtons flag. Other values do nothing.
        /// </summary>
        private void removeButtonUnit(int no)
        {
            if (no < 32 / BUTTON_UNIT_KEYS_COUNT && no >= 0)
            {
                
                for (int i = 0; i < BUTTON_UNIT_KEYS_COUNT; i++)
                    if (buttonsLink.ContainsKey(2 + BUTTON_UNIT_KEYS_COUNT * no + i))
                        buttonsLink.Remove(2 + BUTTON_UNIT_KEYS_COUNT * no + i);
                connectedUnits = (FduUnits_E)((int)connectedUnits & ~(1 << no));
            }
            else if (no == 32/BUTTON_UNIT_KEYS_COUNT)
            {
                for (int i = 0; i < 2; i++)
                    if (buttonsLink.ContainsKey(i))
                        buttonsLink.Remove(i);
                connectedUnits &= ~FduUnits_E.InternalButtons;
            }

        }


        /// <summary>
        /// Inverse of removeButtonUnit: it adds free slots only where keys are missing, so links on
        /// a unit already known are kept. Example: unit 1 adds keys 6 to 9.
        /// </summary>
        private void addButtonUnit(int no)
        {
            if (no == 32 / BUTTON_UNIT_KEYS_COUNT)
            {
                connectedUnits |= FduUnits_E.InternalButtons;
                for (int i = 0; i < 2; i++)
                    if(!buttonsLink.ContainsKey(i))
                        buttonsLink.Add(i, null);
            }
            else if (no < 32/BUTTON_UNIT_KEYS_COUNT)
            {
                for (int i = 0; i < BUTTON_UNIT_KEYS_COUNT; i++)
                    if (!buttonsLink.ContainsKey(2 + BUTTON_UNIT_KEYS_COUNT * no + i))
                        buttonsLink.Add(2 + BUTTON_UNIT_KEYS_COUNT * no + i ,null);
                connectedUnits = (FduUnits_E)((int)connectedUnits | (1 << no));
            }
        }

        public void sendOpenRelayCommand(int numRelay)
        {
            SendXmlSetCommand(string.Format(OPEN_RELAY, numRelay));
        }

        public void sendCloseRelayCommand(int numRelay)
        {
            SendXmlSetCommand(string.Format(CLOSE_RELAY, numRelay));
        }

        public void sendDoorStatusCommand()
        {
            SendXmlGetCommand(DOOR_STATUS);
        }

        public void sendBellInStatusCommand()
        {
            SendXmlGetCommand(BELL_IN);
        }


        /// <summary>
        /// Raised from ReadFromXMLNode with the parsed door_status value that sendDoorStatusCommand
        /// asks for.
        /// </summary>
        public event FduGetResponseDelegate FduDoorStatusHandler = null;

        public event FduGetResponseDelegate FduBellInHandler = null;

        public void SendGetIpsCommand(int apartmentNumSet, string masterIp)
        {
            SendXmlGetCommand(string.Format(APARTMENT_IPS, apartmentNumSet, masterIp));
        }

        public override void sendDipswitchStateCommand()
        {
            SendXmlGetCommand(DIPSWITCH_STATE);
        }

        public void sendCallSelectedAuCommand(String auIp)
        {
            SendXmlSetCommand(string.Format(CALL_SELECTED_AU, auIp));
        }

        /// <summary>
        /// Parses a reply or a saved node, stepping into a "get" wrapper first. Attributes update
        /// the type or raise the door and bell events. Child elements rebuild the button units or
        /// refresh the button rows.
        /// </summary>
        public override void ReadFromXMLNode(XmlNode node)
        {
            base.ReadFromXMLNode(node);
            XmlNode attributeNode = node;
            if (attributeNode.Name == "get")
                attributeNode = attributeNode.FirstChild;

            foreach (XmlAttribute attribute in attributeNode.Attributes)
            {
                if (attribute.Name == "type")
                {
                    // An unrecognised type value leaves fduType unchanged, but the pending flag is
                    // still cleared.
                    if (attribute.Value.ToLower() == "primary")
                    {
                        fduType = FDU_TYPE_E.Primary;
                    }
                    else if (attribute.Value.ToLower() == "secondary")
                    {
                        fduType = FDU_TYPE_E.Secondary;
                    }
                    getFduTypeRequestPending = false;
                }
                else if (attribute.Name == "door_status")
                {
                    // The value must be an integer or int.Parse throws. With no subscriber the
                    // status is dropped.
                    if (FduDoorStatusHandler != null)
                        FduDoorStatusHandler(int.Parse(attribute.Value));
                }
                else if (attribute.Name == "bell_in")
                {
                    if (FduBellInHandler != null)
                        FduBellInHandler(int.Parse(attribute.Value));
                }
            }
            for (int i = 0; i < attributeNode.ChildNodes.Count; i++)
            {
                switch (attributeNode.ChildNodes[i].Name)
                {
                    case "buttonUnits":
                        {
                            foreach (XmlNode node1 in attributeNode.ChildNodes[i])
                            {
                                if (node1.Name == "ButtonUnit")
                                {
                                    // The id attribute is required. An Addressbook entry switches
                                    // to AddressBook mode and stops reading further ButtonUnit
                                    // entries.
                                    String s  = node1.Attributes["id"].Value;
                                    if (s == "Addressbook")
                                    {
                                        connectedUnits = FduUnits_E.AddressBook;
                                        break;
                                    }

                                    int ui_idx = int.Parse(s);
                                    addButtonUnit(ui_idx);

                                }
                            }
                            getButtonUnitRequestPending = false;
                            // Drops the slots of any unit whose bit is not set after this reply.
                            cleanExtraButtons();
                        }
                        break;
                    case "buttons":
                        {
                            // AddressBook keys are UniqueIDs, which the rows below add again.
                            if (connectedUnits == FduUnits_E.AddressBook) buttonsLink.Clear();
                            // In normal mode the slots are kept but every link is emptied, so only
                            // the rows below can fill them again.
                            for (int j = 0; j < buttonsLink.Count; j++)
                            {
                                buttonsLink[buttonsLink.Keys[j]] = null;
                            }

                            unassignedButton.Clear();

                            foreach (XmlNode node2 in attributeNode.ChildNodes[i])
                            {
                                if (node2.Name == "button")
                                {
                                    // Only rows with a non-negative apartment_num or a Guard type
                                    // are kept. A non-numeric apartment_num makes int.Parse throw.
                                    if (node2.Attributes["apartment_num"] != null && int.Parse(node2.Attributes["apartment_num"].Value) >= 0)
                                    {
                                        unassignedButton.Add(new ButtonDetails(node2));
                                    }
                                    else if (node2.Attributes["type"] != null && node2.Attributes["type"].Value == "Guard")
                                    {
                                        unassignedButton.Add(new ButtonDetails(node2));
                                    }
                                }
                            }
                            getButtonConfigPending = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Works on a copy of the bits, so removals inside the loop do not change which units are
        /// checked. Does nothing in AddressBook mode.
        /// </summary>
        private void cleanExtraButtons()
        {
            int connectedUnits = (int)this.connectedUnits;
            if ((connectedUnits & (int)FduUnits_E.AddressBook) == 0)
            {
                if ((connectedUnits & (int)FduUnits_E.InternalButtons) == 0)
                    removeButtonUnit(32/BUTTON_UNIT_KEYS_COUNT);
                for (int i = 0; i < 32/BUTTON_UNIT_KEYS_COUNT; i++)
                {
                    if ((connectedUnits & 1<<i) == 0)
                        removeButtonUnit(i);
                }
            }
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift rows still to be visited. Rows that cannot be
        /// placed yet stay for a later call.
        /// </summary>
        public void assignUnknownApartment()
        {
            for (int i = unassignedButton.Count - 1; i >= 0; i--)
            {
                if (assignButtons(unassignedButton[i]))
                    unassignedButton.RemoveAt(i);
            }
        }

        /// <summary>
        /// Returns false while the building tree lacks the row's building, floor or apartment.
        /// Guard rows link to Root.Guards[0] and always return true.
        /// </summary>
        private bool assignButtons(ButtonDetails details)
        {
            if (details.type == "Guard")
            {
                assignButtons(details.button_idx, Root.Guards[0]);
                return true;                
            }
            
            // Building indices count guard entries first: with one guard, building_idx 1 maps to
            // Root[0].
            if (details.building_idx >= Root.Count + Root.Guards.Count)
                return false;

            Building building = Root[details.building_idx - Root.Guards.Count];
            if (details.floor_idx >= building.Count)
                return false;

            Floor floor = building[details.floor_idx];

            // apartment_idx counts apartments across the whole building, not within the floor.
            if (details.apartment_idx >= building.ApartmentsCount)
                return false;
            
            Apartment apartment = building.ApartmentAtIndex(details.apartment_idx);


            // Returns true even when no slot takes the apartment, so the caller drops the row.
            assignButtons(details.button_idx, apartment);
            return true;
        }

        public void SendPressedDoorLockStart()
        {
            SendXmlSetCommand(PRESSED_RELEASE_DOOR_START);
        }

        public void SendPressedDoorLockStop()
        {
            SendXmlSetCommand(PRESSED_RELEASE_DOOR_STOP);
        }

        public override void SendAnswerCallCommand(String ip, AnswerCallCommandType type)
        {
            // The enum's name becomes the answer_call value.
            SendXmlSetCommand(string.Format(ANSWER_CALL_COMMAND, ip, type.ToString()));
        }

        public override void SendStartAnswerCallCommand(string ip)
        {
            SendXmlSetCommand(string.Format(ANSWER_CALL_START, ip));
        }

        public override void SendStopAnswerCallCommand(string ip)
        {
            SendXmlSetCommand(string.Format(ANSWER_CALL_STOP, ip));
        }

        public void SendBusinessOfficeCommand(String ip)
        {
            SendXmlSetCommand(string.Format(FrontDoorUnit.BUSINESS_OFFICE_ANSWER, ip));   
        }

        public override void SendNotAvailableForAnswerCommand(string ip)
        {
            SendXmlSetCommand(string.Format(NOT_AVALIABLE_TO_ANSWER, ip));
        }

        public void SendPrivacyStatusCommand(Boolean privacy, String ip, Int32 id)
        {
            // The Boolean is sent as "on" or "off" for the privacy attribute.
            if (privacy)
                SendXmlSetCommand(string.Format(AU_PRIVACY_STATUS, "on", ip, id));
            else
                SendXmlSetCommand(string.Format(AU_PRIVACY_STATUS, "off", ip, id));
        }

        public void SendNameResidentCommand(String ip, String firstName, String lastName)
        {
            SendXmlSetCommand(string.Format(NAME_RESIDENT_CHANGED, ip, firstName, lastName));
        }

        public void SendCallTransderStatusCommand(Int32 callTransferStatus, String ip, String masterIp)
        {
            SendXmlSetCommand(string.Format(CALL_TRANSFER_STATUS, callTransferStatus, ip, masterIp));
        }
        public override void SendVideoMailStatus(Int32 videoMail, String ip)
        {
            SendXmlSetCommand(string.Format(VIDEO_MAIL_STATUS, videoMail, ip));
        }

        public override void SendWaitingRecord(Int32 apartmentNum, String ip)
        {
            SendXmlSetCommand(string.Format(WAITING_START_RECORD, apartmentNum, ip));
        }

        public void SendRecordStatus(Int32 status, Int32 totalTime )
        {
            // status fills pass_rec_time and totalTime fills total_rec_time.
            SendXmlSetCommand(string.Format(RECORD_STATUS, status, totalTime));
        }

        public void SendStopRecord(Int32 numApartment, String ip)
        {
            SendXmlSetCommand(string.Format(STOP_RECORD, numApartment, ip));
        }



    }
}
