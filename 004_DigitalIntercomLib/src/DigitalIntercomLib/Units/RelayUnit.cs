namespace DigitalIntercomLib.Units
{
    using System;
    using System.Net.NetworkInformation;
    using System.Text;
    using System.Threading;
    using Pelledor.BoardsManager;

    /// <summary>
    /// Represent a relay unit.
    /// </summary>
    public class RelayUnit : DigitalIntercomUnit
    {
        /// <summary>
        /// numTimesOpened holds a count of sends still owed. A negative sign marks a new request
        /// that the timer has not yet taken up.
        /// </summary>
        public struct RelayData
        {
            internal string name;
            internal int numTimesOpened;
        }

        public string getRelayName(int index)
        {
            // An index outside 0..4 returns an empty name, and setRelayName ignores it.
            if (index < 0 || index >= RelayUnit.DOOR_STATUS_NUM)
                return "";

            return this.relay[index].name;
        }

        public void setRelayName(int index, string name)
        {
            if (index < 0 || index >= RelayUnit.DOOR_STATUS_NUM)
                return;

            this.relay[index].name = name;
        }

        private void initRelaysData()
        {
            // The array is sized by DOOR_STATUS_NUM but is also indexed up to NUM_RELAYS. Both are
            // 5.
            this.relay = new RelayData[RelayUnit.DOOR_STATUS_NUM];
            for (int i = 0; i < relay.Length; i++)
            {
                relay[i].name = "";
            }
        }

        private const int SWITCHES_COUNT = 6;
        private const int DOOR_STATUS_NUM = 5;

        public const int NUM_RELAYS = 5;
        public const int NUM_RELAY_INTERFACES = 4;

        RelaysCollection relays = RelaysCollection.Instance;
        RelayData[] relay;
        bool doorOpen5Min;
        /// <summary>
        /// There are six switch bytes. Index 5 is read as the door state.
        /// </summary>
        byte[] switchStatus = new byte[SWITCHES_COUNT];

        private const int CHANGE_MAC_PORT = 1460;
        private const int SEND_OPEN_RELAY_PORT = 1440;

        /// <summary>
        /// Constructor to Board
        /// </summary>
        /// <param name="board">Board of the unit</param>
        public RelayUnit(RemotableIPBoard board)
            : base(board)
        {
            // The unit is registered under its IP. The parameterless constructor does not register
            // it.
            relays.AddUnit(board.IP, this);
            this.initRelaysData();
        }

        /// <summary>
        /// Constructor to unknown unit
        /// </summary>
        public RelayUnit()
            : base("REU")
        {
            this.initRelaysData();
        }

        /// <summary>
        /// Constructor to known unit
        /// </summary>
        /// <param name="ip">IP of the unit</param>
        public RelayUnit(string ip)
            : base(ip, "REU")
        {
            relays.AddUnit(ip, this);
            this.initRelaysData();
        }

        /// <summary>
        /// DoorOpen5Min status
        /// </summary>
        public bool DoorOpen5Min
        {
            get { return doorOpen5Min; }
            internal set { this.doorOpen5Min = value; }
        }

        /// <summary>
        /// Door status: ON=true / OFF=false
        /// </summary>
        public bool DoorOpen
        {
            get { return switchStatus[5] == 1; }
        }

        /// <summary>
        /// Status of all 6 switches in a RE interface unit
        /// </summary>
        public byte[] SwitchStatus
        {
            get { return this.switchStatus; }
        }

        /// <summary>
        /// Change unit MAC
        /// </summary>
        /// <param name="new_mac">New MAC</param>
        public void ChangeMac(string new_mac)
        {
            // The frame is 10 bytes: "MACC" followed by six MAC bytes. For example,
            // "00:1A:2B:3C:4D:5E" fills bytes 4..9 with 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E. A part
            // that is not a valid hex byte throws.
            byte[] data = new byte[10];
            byte[] tempData = Encoding.ASCII.GetBytes("MACC");
            for (int j = 0; j < tempData.Length; j++)
                data[j] = tempData[j];

            string[] sArray = new_mac.Split(':');
            if (sArray.Length != 6)
                throw new ArgumentException("Invalid MacAddress");

            for (int j = 0; j < sArray.Length; j++)
                data[j + 4] = Convert.ToByte(sArray[j], 16);

            relays.UdpMessanger.sendMessage(CHANGE_MAC_PORT, data, this.IP);

        }

        System.Threading.Timer openRelayAckTimer = null;

        /// <summary>
        /// sends a request to open a specific relay
        /// </summary>
        /// <param name="relayNum">the relay number (1..RelaysCollection.NUM_RELAYS)</param>
        public void SendOpenRelayCommand(int relayNum)
        {
            this.SendOpenRelayCommand(relayNum, false);
        }

        /// <summary>
        /// sends a request to open a specific relay, optionally resending it until acknowledged
        /// </summary>
        /// <param name="relayNum">the relay number (1..RelaysCollection.NUM_RELAYS)</param>
        /// <param name="waitForAck">true to resend periodically until the relay acknowledges</param>
        public void SendOpenRelayCommand(int relayNum, bool waitForAck)
        {
            if (relayNum < 1 || relayNum > RelayUnit.NUM_RELAYS)
                throw new ArgumentOutOfRangeException("Invalid relay number");

            // The command is sent once here. Without waitForAck, a second send follows below.
            this.openRelay(relayNum);

             int i = relayNum - 1;
            // Minus sign represent a request to resend if gone missing; the count grows by one
            // whatever its sign.
            this.relay[i].numTimesOpened = (System.Math.Abs(this.relay[i].numTimesOpened) + 1) * -1;

            if (!waitForAck)
                this.openRelay(relayNum);
            else
            {
                // One timer per unit. It is created on the first wait, fires at once and then
                // every 1000 ms, and later calls reuse it.
                if (this.openRelayAckTimer == null)
                {
                    TimerCallback cb = new TimerCallback(this.openRelayAck);
                    this.openRelayAckTimer = new Timer(cb, this, 0, 1000);
                }
            }

            
        }

        public void gotOpenAck(int numRelay)
        {
            if (numRelay >= 1 && numRelay <= RelayUnit.NUM_RELAYS)
            {
                int i = numRelay - 1;
                // An ack lowers the count by one and keeps its sign. For example, -3 becomes -2
                // and 2 becomes 1. Zero stays zero.
                int numTimes = System.Math.Abs( relay[i].numTimesOpened);
                if (numTimes > 0)
                    numTimes--;

                this.relay[i].numTimesOpened = numTimes * ( (this.relay[i].numTimesOpened < 0) ? -1 : 1);
            }
        }

        /// <summary>
        /// Timer callback on a thread-pool thread. A positive count is resent in full on every tick
        /// until acks bring it to zero. A negative count is made positive, and one fewer send goes
        /// out on this tick. For example, -3 becomes 3 and 2 sends go out.
        /// </summary>
        private void openRelayAck(object obj)
        {
            for (int i = 0; i < RelayUnit.NUM_RELAYS; i++)
            {
                int numTimes = 0;  
                int status = this.relay[i].numTimesOpened;
                if (status > 0)
                {
                    numTimes = status;
                }
                else if (status < 0)
                {
                    // This request is closed, the next thread should not resend
                    numTimes = (status * -1) - 1;
                    this.relay[i].numTimesOpened = numTimes + 1;
                }

                for (int j = 0; j < numTimes; j++)
                {
                    this.openRelay(i + 1);
                }
            }
        }

        /// <summary>
        /// Sends an open relay command
        /// </summary>
        /// <param name="relayNum">Relay number</param>
        private void openRelay(int relayNum)
        {
            if (relayNum < 1 || relayNum > RelayUnit.NUM_RELAYS)
                throw new ArgumentOutOfRangeException("Invalid relay number");

            byte[] msg = new byte[8];
            byte[] tempMsg = Encoding.ASCII.GetBytes("ROP");
            for (int i = 0; i < tempMsg.Length; i++)
                msg[i] = tempMsg[i];
            // The relay number is sent as an ASCII digit, so 1 becomes '1' (49).
            msg[3] = (byte)(relayNum + 48);
            // The local IP bytes start at offset 4. Only 4 bytes fit in the 8-byte message, and
            // more would throw.
            for (int i = 0; i < relays.LocalIP.Length; i++)
                msg[i + 4] = relays.LocalIP[i];
            relays.UdpMessanger.sendMessage(SEND_OPEN_RELAY_PORT,
                msg, this.IP);
        }

        /// <summary>
        /// Sends get switched status message
        /// </summary>
        public void SendGetSwitchedStatus()
        {
            byte[] msg = new byte[8];
            byte[] tempMsg = Encoding.ASCII.GetBytes("SWST");
            for (int i = 0; i < tempMsg.Length; i++)
                msg[i] = tempMsg[i];
            for (int i = 0; i < relays.LocalIP.Length; i++)
                msg[i + 4] = relays.LocalIP[i];

            // The switch status request uses the same port as open relay.
            relays.UdpMessanger.sendMessage(SEND_OPEN_RELAY_PORT, msg, this.IP);
        }




        #region DigitalIntercomLib.Unit

// Unit relay uses UDP which doesnt has Connected state, only a ping operation.
        bool connected = false;

        /// <summary>
        /// Connect to device
        /// </summary>
        /// <returns>True if connected</returns>
        public override bool Connect()
        {
            // UDP has no session, so connecting only pings the unit.
            this.connected = this.isRelayConnected();
            return this.connected;
        }

        public override bool Connected
        {
            get
            {
                // Each read pings again. Both the stored flag and a fresh ping must succeed.
                return this.connected && this.isRelayConnected();
            }
        }

        /// <summary>
        /// Disconnects from device
        /// </summary>
        public override void Disconnect()
        {
            this.connected = false;
        }

        /// <summary>
        /// Ping the connection and return true if connected.
        /// </summary>
        /// <returns>True if connected.</returns>
        private bool isRelayConnected()
        {
            Ping pingSender;
            PingReply reply;

            pingSender = new Ping();
            try
            {
                // 50 ms timeout. Any exception counts as unreachable.
                reply = pingSender.Send(IP, 50);
                return (reply.Status == IPStatus.Success);
            }
            catch { }
            finally { pingSender.Dispose(); }

            return false;

        }

        #endregion
    }
}
