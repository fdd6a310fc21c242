/*
 * Represents one network board by its cached IP and MAC, its settings record and a TCP connection
 * opened to the IP given at construction, with the TCP members passing straight through to that
 * connection. SetStaticIP and SetDHCP edit the settings record. updateIP then sends a copy with a
 * SETT header through the BoardsCollection singleton. The cached IP changes only when that call
 * reports an acknowledgement.
 */
using System;
using System.Text;
using Pelledor.CSharpCommon;

namespace Pelledor.BoardsManager
{
    public class RemotableIPBoard
    {
        private string ip;
        private string mac;
        private BoardBroadcastSettings boardBroadcastSetting;
        private TCPConnection tcpConnection;

        /// <summary>
        /// Keeps the record by reference and refreshes the cached MAC and IP from it, so later
        /// setting changes act on this same object.
        /// </summary>
        internal BoardBroadcastSettings BroadcastSetting
        {
          set
          {
              boardBroadcastSetting = value;
              mac = value.Mac;
              ip = value.IP;
          }
        }
        public ITcpMessageParser TcpParser
        {
            private get { return null; }
            set { tcpConnection.Parser = value; }
        }

        public string IP
        {
            get { return this.ip; }
        }
        public string Mac
        {
            get { return this.mac; }
        }
        public string Type
        {
            get { return boardBroadcastSetting.Type; } 
        }
        public string DefaultGateway
        {
            get { return boardBroadcastSetting.DefaultGateway; }
        }
        public string SubnetMask
        {
            get { return boardBroadcastSetting.SubnetMask; }
        }
        public bool DHCP
        {
            get { return boardBroadcastSetting.DHCP; }
        }

        public RemotableIPBoard(string ip)
        {
            this.ip = ip;
            // This constructor leaves mac null. SetStaticIP and SetDHCP need a MAC from the other
            // constructor or from BroadcastSetting, because the Mac setter splits the value.
            this.tcpConnection = new TCPConnection(ip);
        }
        public RemotableIPBoard(string ip, string mac)
        {
            this.tcpConnection = new TCPConnection(ip);
            this.ip = ip;
            this.mac = mac;
        }
        internal TCPConnection TcpConnection
        {
            get
            {
                return tcpConnection;
            }
        }
        public void startTcpRecive()
        {
            this.tcpConnection.startTcpRecive();
        }

        public bool Connected
        {
            get
            {
                return this.tcpConnection.Connected;
            }
        }

        public bool connectTCP(int port)
        {
            return this.tcpConnection.Connect(port);
        }

        public void closeTCP()
        {
            this.tcpConnection.Close();
        }

        public bool sendTCPMsg(string text)
        {
            return this.tcpConnection.SendMessage(text);
        }
        public bool SetStaticIP(string ip, string subnetMask, string defaultGateway)
        {
            // Without a received record a blank one is created, so any field not set below stays
            // zero.
            if (boardBroadcastSetting == null)
                boardBroadcastSetting = new BoardBroadcastSettings();
            boardBroadcastSetting.Mac = this.mac;
            boardBroadcastSetting.IP = ip;
            boardBroadcastSetting.SubnetMask = subnetMask;
            boardBroadcastSetting.DefaultGateway = defaultGateway;
            boardBroadcastSetting.DHCP = false;

            return this.updateIP(boardBroadcastSetting);
        }

        public bool SetDHCP()
        {
            if (boardBroadcastSetting == null)
                boardBroadcastSetting = new BoardBroadcastSettings();
            boardBroadcastSetting.Mac = this.mac;
            boardBroadcastSetting.DHCP = true;

            return this.updateIP(boardBroadcastSetting);
        }

        private bool updateIP(BoardBroadcastSettings boardBroadcastSetting)
        {
            // The getter returns a copy, so overwriting the header here leaves the stored record's
            // header unchanged.
            byte[] output = boardBroadcastSetting.BroadcastSettingBytes;
            output[0] = Encoding.ASCII.GetBytes("S")[0];//00000053 - SETT
            output[1] = Encoding.ASCII.GetBytes("E")[0];//00000045 - SETT
            output[2] = Encoding.ASCII.GetBytes("T")[0];//00000054 - SETT
            output[3] = Encoding.ASCII.GetBytes("T")[0];//00000054 - SETT

            BoardsCollection singleton = Singleton<BoardsCollection>.Instance;
            // The MAC selects the target board; the result of settingAcknowledge decides both the
            // return value and whether ip is replaced.
            if (singleton.settingAcknowledge(mac, output))
            {
                ip = boardBroadcastSetting.IP;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
