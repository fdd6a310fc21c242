/*
 * Sends UDP datagrams, by broadcast or to one address, and receives them along two paths.
 * StartListen keeps one asynchronous receive pending on a bound UdpClient and queues each datagram
 * with its sender and parser; a background thread started by the constructor dequeues and parses
 * them. SendAndReceive broadcasts once and starts a thread that reads replies on the same socket
 * and calls the parser directly. Dispose stops both paths and waits for the parsing thread.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Pelledor.CSharpCommon.Loggers;
using Pelledor.CSharpCommon.Collections;

namespace Pelledor.CSharpCommon
{
    public class UDPBroadcastMessanger : IDisposable
    {
        /// <summary>
        /// Snapshot of one datagram with its sender and the parser current at receipt, so a later
        /// parser change does not affect queued items.
        /// </summary>
        private class ParserParams
        {
            public string IP { get; private set; }
            public byte[] Data { get; private set; }
            public IUdpBroadcastMessageParser Parser { get; private set; }
            public ParserParams(byte[] data, string ip, IUdpBroadcastMessageParser parser)
            {
                IP = ip;
                Data = data;
                Parser = parser;
            }
        }

        /// <summary>
        /// Where a message without an address goes: the BroadcastAddress application setting, or
        /// the broadcast address when it is not set.
        /// </summary>
        private static readonly IPAddress broadcastAddress = IPAddress.Parse(ConfigurationManager.AppSettings["BroadcastAddress"] ?? IPAddress.Broadcast.ToString());

        private UdpClient udpClient;

        /// <summary>
        /// Stops re-arming receives and also makes the parsing thread drop queued items.
        /// </summary>
        private bool stopUdpListen;

        /// <summary>
        /// Holds up to 5000 datagrams; when full, Enqueue blocks the receive callback, so no new
        /// receive starts until the parser catches up.
        /// </summary>
        private ConcurrentQueue<ParserParams> parserQueue;
        private Thread ParseUdpBroadcastMessageThread;
        /// <summary>
        /// Shared by both receive paths: SendAndReceive replaces the parser that StartListen
        /// callbacks use.
        /// </summary>
        IUdpBroadcastMessageParser parser;
        private bool isRunning;
        private IAsyncResult currentAynchResult;
        private Socket sock;
        private int rcvPort;
        private bool receiving;

        public UDPBroadcastMessanger()
        {
            isRunning = true;
            stopUdpListen = false;
            // Dequeue gives up after 1000 ms, letting the parsing thread recheck isRunning at
            // least once a second.
            parserQueue = new ConcurrentQueue<ParserParams>(5000, 1000);
            ParseUdpBroadcastMessageThread = new Thread(ParseUdpBroadcastMessageFunc)
            {
                IsBackground = true
            };
            ParseUdpBroadcastMessageThread.Name = "UdpBroadcastMessageParser";
            ParseUdpBroadcastMessageThread.Start();
        }

        public void StartListen(int port, IUdpBroadcastMessageParser parser)
        {
            this.parser = parser;

            udpClient = new UdpClient();
            IPEndPoint localEp = new IPEndPoint(IPAddress.Any, port);
            // ReuseAddress must be set before Bind; it lets other sockets bind the same port.
            udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udpClient.Client.Bind(localEp);
            stopUdpListen = false;
            BeginReceive();
        }

        private void BeginReceive()
        {
            currentAynchResult = udpClient.BeginReceive(new AsyncCallback(this.recieveBoardPacket), udpClient);
        }

        private void recieveBoardPacket(IAsyncResult res)
        {
            if (stopUdpListen)
                return;

            // Ignores completions from an earlier client, such as one still pending on a client
            // that was closed and replaced, and issues no receive for them. A datagram already
            // waiting completes the receive before BeginReceive returns, so the client, not
            // currentAynchResult, tells them apart.
            if (res.AsyncState == udpClient)
            {
                IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                Byte[] receiveBytes = null;
                try
                {
                    receiveBytes = udpClient.EndReceive(res, ref RemoteIpEndPoint);
                }
                catch (SocketException e)
                {
                    // Error code 995 ends listening; any other socket error leaves receiveBytes
                    // null, drops that datagram and re-arms the receive.
                    if (e.ErrorCode == 995)
                    {
                        receiveBytes = null;
                        stopUdpListen = true;
                    }
                }
                if (receiveBytes != null)
                    if (parser != null)
                        parserQueue.Enqueue(new ParserParams(receiveBytes, RemoteIpEndPoint.Address.ToString(), parser));
            }

            // Re-arming inside the callback keeps one receive at a time pending on the current
            // client.
            if (!stopUdpListen && res.AsyncState == udpClient)
                BeginReceive();
        }


        private void ParseUdpBroadcastMessageFunc()
        {
            while (isRunning)
            {
                ParserParams parserParams = parserQueue.Dequeue();
                // Dequeue returns null after a timeout, which is skipped; items taken after
                // StopListen are discarded.
                if (parserParams != null && parserParams.Parser != null && !stopUdpListen)
                    parserParams.Parser.ParseUdpBroadcastMessage(parserParams.IP, parserParams.Data);
            }           
        }

        public void StopListen()
        {
            // The flag is set before Close so that the callback Close triggers returns without
            // calling EndReceive or re-arming.
            stopUdpListen = true;
            if (udpClient!=null)
            {
                udpClient.Close();
                udpClient = null;
            }
        }

        public void sendMessage(int port, string message)
        {
            sendMessage(port, Encoding.ASCII.GetBytes(message), null);
        }

        public void sendMessage(int port, string message, string ip)
        {
            sendMessage(port, Encoding.ASCII.GetBytes(message), ip);
        }

        public void sendMessage(int port, byte[] data)
        {
            sendMessage(port, data, null);
        }

        /// <summary>
        /// Sends one datagram from each local address an IPv4 socket can bind, skipping those that
        /// fail, such as IPv6 ones. With ip null the target is broadcastAddress with the Broadcast
        /// option set; otherwise ip is parsed and targeted directly.
        /// </summary>
        public void sendMessage(int port, byte[] data, string ip)
        {
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            IPAddress[] iparr = host.AddressList;
            foreach (IPAddress ipaddress in iparr)
            {
                Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                try
                {
                    sock.Bind(new IPEndPoint(ipaddress, 0));
                }
                catch (Exception)
                {
                    sock.Close();
                    continue;

                }


                IPEndPoint remoteendpoint;
                if (ip == null)
                {
                    remoteendpoint = new IPEndPoint(broadcastAddress, port);
                    sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
                }
                else
                {
                    remoteendpoint = new IPEndPoint(IPAddress.Parse(ip), port);
                }

                sock.SendTo(data, remoteendpoint);
                sock.Shutdown(SocketShutdown.Both);
                sock.Close();
            }
        }

        public void SendAndReceive(int port, byte[] data, IUdpBroadcastMessageParser parser)
        {
            rcvPort = port;
            this.parser = parser;
            // A receive still running from an earlier call ends with its socket.
            if (sock != null)
                sock.Close();
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Targets IPAddress.Broadcast on port, not the configured broadcastAddress; SendTo
            // binds the socket to an ephemeral local port, where replies are then read.
            IPEndPoint remoteendpoint = new IPEndPoint(IPAddress.Broadcast, rcvPort);
            sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            sock.SendTo(data, remoteendpoint);
            receiving = true;

            Thread thr = new Thread(new ThreadStart(receiveThreadFunc));
            thr.Start();
        }

        public void StopReceive()
        {
            // Closing the socket makes the blocked ReceiveFrom throw, which ends the receive
            // thread; needs a prior SendAndReceive.
            sock.Close();
            receiving = false;
        }

        private void receiveThreadFunc()
        {

            byte[] rBuf = new byte[1024];

            IPEndPoint iep = new IPEndPoint(IPAddress.Broadcast, rcvPort);

            // ReceiveFrom overwrites ep with each sender's endpoint, whose address goes to the
            // parser.
            EndPoint ep = iep;

            while (receiving)
            {
                int recn;

                try
                {
                    recn = sock.ReceiveFrom(rBuf, ref ep);
                }
                catch
                {
                    // Gettin ready to shut down receiver thread
                    return;
                }

                // Copies just the received bytes, so the parser gets an exact-length array not
                // shared with the next read.
                byte[] msgrcv = new byte[recn];
                Array.Copy(rBuf, msgrcv, recn);
                if (parser != null)
                    parser.ParseUdpBroadcastMessage(((IPEndPoint)ep).Address.ToString(), msgrcv);
            }
        }

        public void Dispose()
        {
            isRunning = false;
            StopListen();
            if (sock != null)
                StopReceive();
            // The parsing thread notices isRunning only after its current Dequeue, so Join can
            // wait about a second plus any parse in progress.
            ParseUdpBroadcastMessageThread.Join();
        }
    }

}
