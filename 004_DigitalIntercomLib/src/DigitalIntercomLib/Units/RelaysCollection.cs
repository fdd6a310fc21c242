using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Pelledor.CSharpCommon;

namespace DigitalIntercomLib.Units
{
    /**
     * <summary>
     * The base class of the collection of relays.
     * </summary>
     */
    public class RelaysCollection : Singleton<RelaysCollection>, IUdpBroadcastMessageParser
    {
        /**
         * <value>
         * Constant defining the value of the relay port.
         * </value>
         */
        private const int RECIEVE_STATUS_SWITCH_PORT = 1441;

        /**
         * <value>
         * Relays
         * </value>
         */
        private SortedList<string, RelayUnit> relays;

        /**
         * <value>
         * Defines a reference to a delegate that handles the event of the status of the relay being switched.
         * </value>
         */
        RelaySwitchedStatusEvent onRelaySwitchedStatus;

        /**
         * <value>
         * Defines a reference to a method that processes the event of the relay lock status.
         * </value>
         */
        RelayDoorLockStatusEvent onRelayDoorLockStatus;

        /**
         * <value>
         * Defines a reference to a method that processes the event of opening the relay.
         * </value>
         */
        RelayOpenAckEvent onRelayOpenAck;

        /**
         * <value>
         * Defines the local IP address.
         * </value>
         */
        internal byte[] LocalIP
        {
            get
            {
                // The address is computed once and cached; later changes to the network
                // configuration are not seen.
                if (localIP == null)
                {
                    IPAddress address;
                    if (IPAddress.TryParse(Singleton<NetworkConfig>.Instance.IP, out address))
                        localIP = address.GetAddressBytes();
                    else
                        localIP = new byte[] { 255, 255, 255, 255 };
                };

                return localIP;
            }
        }

        //local IP
        private byte[] localIP = null;

        /**
         * <value>
         * Defines a reference to the UDP broadcast messenger instance.
         * </value>
         */
        internal UDPBroadcastMessanger UdpMessanger { get { return udpMessanger; } }

        /**
         * <value>
         * A non-public field that defines a reference to the UDP broadcast messenger instance.
         * </value>
         */
        private UDPBroadcastMessanger udpMessanger = new UDPBroadcastMessanger();
     
        /**
         * <summary>
         * A method for creating a new class instance.
         * </summary>
         */
        private RelaysCollection()
        {
            relays = new SortedList<string, RelayUnit>();
            // Listening starts when the singleton is first created, so the first access opens port
            // 1441.
            udpMessanger.StartListen(RECIEVE_STATUS_SWITCH_PORT, this);
        }

        /**
         * <summary>
         * A method for adding a new element to the collection.
         * </summary>
         * <param name="ip"> IP address </param>
         * <param name="unit"> relay Unit </param>
         */
        internal void AddUnit(string ip, RelayUnit unit)
        {
            // A repeated IP replaces the earlier unit, so each IP maps to the most recently added
            // relay.
            if (!relays.ContainsKey(ip))
                relays.Add(ip, unit);
            else
                relays[ip] = unit;
        }

        /**
         * <summary>
         * A method that processes the event of the relay's switching status.
         * </summary>
         * <value>
         * Defines a new instance of the event binding to a method.
         * </value>
         */
        public event RelaySwitchedStatusEvent relaySwitchedStatusEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.onRelaySwitchedStatus += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.onRelaySwitchedStatus -= value;
            }
        }
        
        /**
         * <summary>
         * A method that processes the event of the relay's lock status.
         * </summary>
         * <value>
         * Defines a new instance of the event binding to a method.
         * </value>
         */
        public event RelayDoorLockStatusEvent relayDoorLockStatusEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.onRelayDoorLockStatus += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.onRelayDoorLockStatus -= value;
            }

        }

        /**
         * <summary>
         *  A method that processes the event of opening the relay.
         * </summary>
         * <value>
         * Defines a new instance of the event binding to a method.
         * </value>
         */
        public event RelayOpenAckEvent relayOpenAckEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.onRelayOpenAck += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.onRelayOpenAck -= value;
            }
        }

        /**
         * <summary>
         * A method for parsing a UDP message.
         * </summary>
         * <param name="source_ip"> Source IP </param>
         * <param name="data"> Incoming data </param>
         */
        public void ParseUdpBroadcastMessage(string source_ip, byte[] data)
        {
            RelayUnit relay;
            // Messages from IPs with no registered relay are dropped.
            if (relays.TryGetValue(source_ip, out relay))
            {
                //message from relay for it's switch status
                if (data.Length == 10 && Encoding.UTF8.GetString(data, 0, 4) == "SWAK")
                {
                    // Copies as many bytes as SwitchStatus holds; an array longer than six would
                    // read past the message and throw.
                    for (int i = 0; i < relay.SwitchStatus.Length; i++)
                        relay.SwitchStatus[i] = data[i + 4];
                    if (onRelaySwitchedStatus != null)
                    {
                        // Subscribers get the relay's own array, so later messages overwrite what
                        // they received.
                        onRelaySwitchedStatus(relay, relay.SwitchStatus);
                    }
                }
                //relay door lock status
                else if (data.Length == 8 && Encoding.UTF8.GetString(data, 0, 2) == "DL")
                {
                    // Only OP marks the door as open; any other state code clears the flag.
                    if (Encoding.UTF8.GetString(data, 2, 2) == "OP")
                        relay.DoorOpen5Min = true;
                    else
                        relay.DoorOpen5Min = false;
                    if (onRelayDoorLockStatus != null)
                    {
                        onRelayDoorLockStatus(relay, relay.DoorOpen5Min);
                    }
                }
                //relay door relay open ack
                else if (data.Length > 3 && Encoding.UTF8.GetString(data, 0, 3) == "RAK")
                {                    
                    int id;
                    // A non-digit in the fourth byte means no event is raised.
                    if (Int32.TryParse(Encoding.UTF8.GetString(data, 3, 1), out id))
                    {
                        if (onRelayOpenAck != null)
                        {
                            onRelayOpenAck(relay, id);
                        }
                    }
                }

            }
        }
    }
}
