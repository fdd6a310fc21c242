using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using ElteDor.Infrastructure.CSharpProductFeatures;
using Pelledor.CSharpCommon;
using DigitalIntercomLib.Units;
using DigitalIntercomLib;

namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
     /**
     * <summary>
     * Abstract Base class for the DigitalIntercom product.
     * </summary>
     */
    public abstract class ProductDigitalIntercom : Product
    {
        /**
        * <value>
        * a protected field that defines an instance of the graphic interface.
        * </value>
        */
        protected IDigitalIntercomGUI gui;

        /**
        * <value>
        * a protected field that contains a collection of apartments.
        * </value>
        */
        protected Dictionary<int, Apartment> apartments;

        /**
        * <value>
        * A protected field that defines a reference to the ProductDigitalIntercomMessanger class.
        * </value>
        */
        protected ProductDigitalIntercomMessanger messanger;

        /**
        * <value>
        * A private field that defines a reference to the CallHandler class instance.
        * </value>
        */
        private CallHandler callHandler;

        /**
         * <summary>
         * Abstract method for adding a DigitalIntercomUnit in a list.
         * </summary>
         * <param name="digitalIntercomUnit"> Digital Intercom Unit </param>
         */
         protected abstract void AddToList(DigitalIntercomUnit digitalIntercomUnit);

         /**
         * <summary>
         * Abstract method for finding the the DigitalIntercomUnit from the list.
         * </summary>
         * <param name="callerType"> type of place </param>
         * <param name="ip"> IP address </param>
         * <returns> returns DigitalIntercomUnit </returns>
         */
        public abstract DigitalIntercomUnit FindInList(BoardType_E callerType, String ip);

        /**
         * <summary>
         * Abstract method for finding the the DigitalIntercomUnit from the list.
         * </summary>
         * <param name="ip"> IP address </param>
         * <returns> returns DigitalIntercomUnit </returns>
         */
        public abstract DigitalIntercomUnit FindInList(String ip);

        /**
         * <summary>
         * Abstract method for finding the the DigitalIntercomUnit by a given type of list from the list.
         * </summary>
         * <param name="listType"> List type </param>
         * <param name="ip"> IP address </param>
         * <returns> returns DigitalIntercomUnit </returns>
         */
        protected abstract DigitalIntercomUnit FindInList(Type listType, String ip);

        /**
         * <summary>
         * Abstract method for clearing a given list.
         * </summary>
         * <param name="listType"> List type </param>
         */
        protected abstract void ClearList(Type listType);

        /**
         * <summary>
         * The Property defines the version of the working environment.
         * </summary>
         */
        public string FirmwareVersion
        {
            get
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                System.Reflection.AssemblyName assemblyName = assembly.GetName();
                Version version = assemblyName.Version;
                return version.ToString();
            }
        }

        /**
         * <summary>
         * The Property defines the state of the digital Intercom.
         * </summary>
         */
        public DigitalIntercomState State
        {
            get
            {
                // Throws if CallHandler has not been set by a derived class.
                return CallHandler.State;
            }
        }

        /**
         * <value>
         * The Property defines the local IP address for this product.
         * </value>
         */
        protected string LocalIP
        {
            get
            {
                // Read on every access, so a change in the network configuration is picked up
                // without restarting.
                return Singleton<NetworkConfig>.Instance.IP;
            }
        }

        /**
         * <value>
         * Property that sets or gets the reference to the CallHandler class instance.
         * </value>
         */
        public CallHandler CallHandler
        {
            get { return callHandler; }
            protected set { callHandler = value; }
        }

        /**
         * <value>
         * A private field that defines a reference to a delegate for processing the event when adding the Unit.
         * </value>
         */
        private OnUnitAddedDel onUnitAdded;

        /**
         * <delegate>
         * A delegate for handling the OnUnitAdded event.
         * </delegate>
         */
        public delegate void OnUnitAddedDel();

        /**
         * <summary>
         * A method that binds its own logic to the OnUnitAdded event.
         * </summary>
         */
        public event OnUnitAddedDel OnUnitAdded
        {
            // Synchronized accessors lock the instance so concurrent subscribe and unsubscribe
            // calls do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                onUnitAdded += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                onUnitAdded -= value;
            }
        }

        /**
         * <summary>
         * A method that triggers an event upon the addition of a Unit.
         * </summary>
         */
        public void UnitAdded()
        {
            // Handlers are invoked on the caller's thread; an exception from one stops the rest.
            // The field is read once, so an unsubscribe on another thread cannot null it between.
            OnUnitAddedDel handler = onUnitAdded;
            if (handler != null)
            {
                handler();
            }
        }

        /**
         * <summary>
         * A method that takes the string broadcastAlias as a parameter to create a new class instance.
         * </summary>
         * <param name="broadcastAlias"> broadcast alias</param>
         */
        protected ProductDigitalIntercom(string broadcastAlias)
            : base(broadcastAlias)
        {
            // The messenger is created and listens on port 2008 during construction, before Init
            // has supplied a GUI or call handler.
            messanger = new ProductDigitalIntercomMessanger(this);
            messanger.StartListen(2008, true);
        }

        /**
         * <summary>
         * A method for disposing resources.
         * </summary>
         */
        public override void Dispose()
        {
            base.Dispose();
            // The listener is stopped after the base disposal, so messages may still arrive while
            // the base is being torn down.
            messanger.StopListen();
        }

        /**
         * <summary>
         * A method for initializing the graphic interface variable file.
         * </summary>
         * <param name="gui"> graphic interface </param>
         */
        public virtual void Init(IDigitalIntercomGUI gui)
        {
            this.gui = gui;
            // CallHandler must be assigned by the derived class before Init, otherwise this
            // throws.
            CallHandler.Init(gui);
        }

        /**
         * <summary>
         * A method for setting a configuration.
         * </summary>
         * <param name="main_node"> root node of an XML document or document fragment </param>
         * <param name="connection"> TCP connection </param>
         */
        public override void setConfig(XmlNode main_node, TCPConnection connection)
        {
            foreach (XmlNode child in main_node)
            {
                // Unit lists are loaded before call attributes are handled, so
                // parseCallHandlerMessages can find the calling unit by IP.
                if (child.Name == "ApartmentUnitMainHandler" || child.Name == "FDUMainHandler")
                {
                    foreach (XmlNode c in child.ChildNodes)
                    {
                        UnitsListHandler(c);
                    }

                    if (child.Attributes == null)
                    {
                        continue;
                    }

                    // ip, port and stream_name are collected first because each call attribute
                    // needs all three regardless of attribute order.
                    string ip = null;
                    string port = null;
                    string streamName = null;

                    if (child.Attributes.GetNamedItem("ip") != null) ip = child.Attributes.GetNamedItem("ip").Value;
                    if (child.Attributes.GetNamedItem("port") != null) port = child.Attributes.GetNamedItem("port").Value;
                    if (child.Attributes.GetNamedItem("stream_name") != null) streamName = child.Attributes.GetNamedItem("stream_name").Value;

                    foreach (XmlAttribute attribute in child.Attributes)
                    {
                        {
                            switch (attribute.Name)
                            {
                                case "incoming_call":
                                case "answer_call":
                                case "door_bell":
                                    // One element may carry several call attributes; each is
                                    // handled in document order.
                                    parseCallHandlerMessages(attribute, ip, port, streamName);
                                    continue;
                            }
                        }
                    }
                }
                else if (child.Name == "RtspServer")
                {
                    // Requires CallHandler to be set; RtspServer reads its own settings from the
                    // node.
                    CallHandler.RtspServer.setConfig(child);
                }
            }
            base.setConfig(main_node, connection);
        }

        /**
         * <summary>
         * A method for getting a configuration from XML node.
         * </summary>
         * <param name="mainNode"> Main node of XML tree </param>
         * <param name="connection"> TCP connection </param>
         */
        protected override void getConfig(XmlNode mainNode, TCPConnection connection)
        {
            foreach (XmlNode child in mainNode)
            {
                if ((child.Name != "ApartmentUnitMainHandler") && (child.Name != "FDUMainHandler"))
                { continue; }

                if (child.Attributes == null)
                { continue; }
            }
        }

        /**
         * <summary>
         * A method for processing data on incoming, outgoing calls and calls at the door.
         * </summary>
         * <param name="attribute"> Attribute of XML tree </param>
         * <param name="ip"> IP address </param>
         * <param name="port"> port </param>
         * <param name="stream_name"> stream name </param>
         */
        protected void parseCallHandlerMessages(XmlAttribute attribute, string ip, string port, string stream_name)
        {
            XmlNode child = attribute.OwnerElement;
            if (child == null) return;
            // The unit may be null when no configured unit has this IP; the caller is still built
            // with that null unit.
            DigitalIntercomUnit unit = this.FindInList(ip);
            Caller caller = new Caller() { IP = ip, Unit = unit };
            switch (attribute.Name)
            {
                case "incoming_call":
                    if (attribute.Value == "start")
                    {
                            // A start without port, stream name or id is ignored silently.
                            if ((port != null) && (stream_name != null) && (child.Attributes.GetNamedItem("id") != null))
                            {
                                // A start message without caller_type gives a null type, which
                                // recognizeBoardType maps to UNKNOWN_PLACE.
                                string boardType = child.Attributes.GetNamedItem("caller_type")?.Value;
                                // A non-numeric id throws a FormatException from Convert.ToInt32.
                                caller.ID = Convert.ToInt32(child.Attributes.GetNamedItem("id").Value);
                                caller.BoardType = recognizeBoardType(boardType);

                                CallHandler.HandleIncomingCall(caller);
                            }
                            
                    }
                    else
                    {
                        if (attribute.Value == "stop")
                        {
                            if (ip != null)
                            {
                                // The stop is forwarded only when an IP was given, though the unit
                                // itself may still be null.
                                CallHandler.StopCall(unit, AnswerCallCommandType.stop);
                            }
                        }
                    }
                    break;

                case "answer_call":
                    if (attribute.Value == "start")
                    {
                        if ((port != null) && (stream_name != null))
                        {
                            CallHandler.HandleOutgoingCallReply(ip, port, stream_name, apartments);
                        }
                    }
                    else
                    {
                        // Stop, timeout and not_possible replies all end the call with the timeout
                        // type; any other value is ignored.
                        if ((attribute.Value == "stop") || (attribute.Value == "timeout") || (attribute.Value == "not_possible"))
                        {
                            CallHandler.StopCall(unit, AnswerCallCommandType.timeout);
                        }
                    }
                    break;

                case "door_bell":
                    break;
            }            
        }

        /**
         * <summary>
         * A method for handling the list of units from XML tree.
         * </summary>
         * <param name="child"> the invoked node </param>
         */
        protected virtual void UnitsListHandler(XmlNode child)
        {
            // Text and comment nodes have no attributes and are skipped here, so they do not
            // trigger UnitAdded.
            if (child.Attributes == null)
                return;
            String ip;
            switch (child.Name)
            {
                case "FDU":
                    // The ip attribute is required for FDU, intercom, cam and relayUnit elements;
                    // reading it when absent throws.
                    ip = child.Attributes["ip"].Value;
                    // The value NONE clears all units of this kind instead of adding one.
                    if (ip != "NONE")
                    {
                        FrontDoorUnit u = new FrontDoorUnit(ip);

                        // type is required for FDU elements, while name defaults to empty.
                        u.FduType = child.Attributes["type"].Value;
                        u.Name = ((child.Attributes["name"] != null) ? (child.Attributes["name"].Value) : (""));

                        AddToList(u);
                    }
                    else
                    {
                        ClearList(typeof(FrontDoorUnit));
                    }
                    break;

                case "intercom":
                    ip = child.Attributes["ip"].Value;
                    if (ip != "NONE")
                    {
                        ApartmentUnit au = new ApartmentUnit(ip);
                        au.Name = ((child.Attributes["name"] != null) ? (child.Attributes["name"].Value) : (""));
                        // A missing or non-numeric id throws during parsing.
                        au.ID = int.Parse(child.Attributes["id"].Value);
                        AddToList(au);
                    }
                    else
                    {
                        ClearList(typeof(ApartmentUnit));
                    }
                    break;

                case "cam":
                    ip = child.Attributes["ip"].Value;
                    if (ip != "NONE")
                    {
                        CameraUnit c = new CameraUnit(ip);
                        c.Name = ((child.Attributes["name"] != null) ? (child.Attributes["name"].Value) : (""));
                        AddToList(c);
                    }
                    else
                    {
                        ClearList(typeof(CameraUnit));
                    }
                    break;

                case "relayUnit":
                    ip = child.Attributes["ip"].Value;
                    if (ip != "NONE")
                    {
                        RelayUnit u = new RelayUnit(ip);

                        u.Name = ((child.Attributes["name"] != null) ? (child.Attributes["name"].Value) : (""));
                        // The index counts the name elements only, so text or other elements
                        // between them do not shift later relay positions.
                        int relayIndex = 0;

                        foreach (XmlNode cc in child.ChildNodes)
                        {
                            // Only the first five name elements can set a relay name; later ones
                            // are dropped.
                            if (cc.Name == "name" && relayIndex < RelayUnit.NUM_RELAYS)
                                u.setRelayName(relayIndex++, cc.InnerText);
                        }

                        AddToList(u);
                        break;
                    }
                    else
                    {
                        ClearList(typeof(RelayUnit));
                    }

                    break;

                case "outercom":
                    // An outercom with ip NONE clears the apartment-unit list, the same list
                    // intercom NONE clears.
                    if ((child.Attributes["ip"] != null) && (child.Attributes["ip"].Value == "NONE"))
                    {
                        ClearList(typeof(ApartmentUnit));
                    }
                    if (child.Attributes["num"] != null)
                    {
                        int apartmentNumber = Convert.ToInt32(child.Attributes["num"].Value);
                        // Assigning by key replaces any earlier apartment with the same number,
                        // discarding its units.
                        apartments[apartmentNumber] = 
                            new Apartment() {
                                                Label = (child.Attributes["name"] != null) ? child.Attributes["name"].Value : string.Empty,
                                                ResidentFirstName = (child.Attributes["residentFirstName"] != null) ? child.Attributes["residentFirstName"].Value : string.Empty, 
                                                ResidentLastName = (child.Attributes["residentLastName"] != null) ? child.Attributes["residentLastName"].Value : string.Empty 
                                                };

                        foreach (XmlNode auChild in child.ChildNodes)
                        {
                            // Child element names are matched case-insensitively, so ip, IP and Ip
                            // are treated alike.
                            switch (auChild.Name.ToLower())
                            {
                                case "ip":
                                    //skip if elements with the same IP already exists
                                    bool skip = false;

                                    // Duplicate IPs within one apartment are added only once.
                                    if (apartments[apartmentNumber].Where(au => au.IP == auChild.InnerText).FirstOrDefault() != null) skip = true;

                                    if(!skip)
                                        apartments[apartmentNumber].Add(new ApartmentUnit(auChild.InnerText));

                                    break;
                            }
                        }
                    }
                    break;  
            }
            // Raised for every element with attributes, even unknown names or a NONE that only
            // cleared a list.
            UnitAdded();
        }

        /**
         * <summary>
         * A method for recognizing the type of board on which the device is registered.
         * </summary>
         * <param name="callerType"> type of board </param>
         * <returns> returns a type of place </returns>
         */
        private BoardType_E recognizeBoardType(string callerType)
        {
            switch (callerType)
            {
                case "primary":
                    return BoardType_E.PRIMARY_FDU;
                case "secondary":
                    return BoardType_E.SECONDARY_FDU;
                case "internal_au":
                    return BoardType_E.INTERNAL_AU;
                case "external_au":
                    return BoardType_E.EXTERNAL_AU;
                default:
                    // Any unrecognised or absent value maps to UNKNOWN_PLACE rather than throwing.
                    return BoardType_E.UNKNOWN_PLACE;
            }
        }

        /** <summary>
         * A method for closing the connection.
         * </summary>
         * <param name="ip"> IP address </param>
         */
        public void CloseConnection(string ip)
        {
            DigitalIntercomUnit unit = FindInList(ip);
            // An IP with no configured unit is ignored.
            if (unit != null)
                unit.Disconnect();
        }
    }
}
