/*
 * Client side of a TCP link to one IP address: Connect pings the host, then opens sendClient and
 * its stream, which SendMessage writes and the Recieve methods read by polling. startTcpRecive
 * runs a reader thread that hands each chunk to Parser and ends on disconnect or stopTcpRecive;
 * Close stops that thread before closing the send stream. Connect and Close are serialized by
 * lock_connection_obj, while sends and reads take no lock.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using Pelledor.CSharpCommon.Loggers;
using System.Net.NetworkInformation;
using System.Net;

namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// One device connection: sendClient carries outgoing data and, once startTcpRecive runs, the
    /// reader thread reads from it too, or from the socket adopted through SetRecieverSocket.
    /// </summary>
    public class TCPConnection : IDisposable
    {
        public string RemainMessage { get; set; }
        private string ip;
        public string IP { get { return ip; } }
        private ILogger logger;
        /// <summary>
        /// Serializes Connect and Close, so a reconnect cannot interleave with a close.
        /// </summary>
        object lock_connection_obj = new object();

        /// <summary>
        /// Loop condition for the reader thread; set by startTcpRecive, cleared by stopTcpRecive
        /// and by the thread itself when it ends.
        /// </summary>
        private bool listenerEnabled;

        /// <summary>
        /// -1 until the first Connect; Connect compares it to skip reconnecting to the same port.
        /// </summary>
        private int port;

        #region Sender
        //Sender
        private TcpClient receiverClient;
        NetworkStream receiverClientStream;


        private NetworkStream stream;

        private TcpClient sendClient;
        #endregion

        #region Reciever
        //Reciever
        private Thread boardRecieverThread;
        # endregion         

        public ITcpMessageParser Parser { internal get; set; }
           

        public TCPConnection(string ip)
        {
            port = -1;
            this.ip = ip;
            logger = ApplicationLoggers.Instance;
            RemainMessage = string.Empty;
        }

        internal void SetRecieverSocket(Socket socket)
        {
            // A new client for each adopted socket, as a client keeps the stream of its first
            // socket; the socket the client makes for itself is closed.
            receiverClient = new TcpClient();
            receiverClient.Client.Close();

            // Adopts a socket accepted elsewhere; SendDataToReceiver and startTcpRecive use it.
            receiverClient.Client = socket;
            receiverClientStream = receiverClient.GetStream();

        }

        /// <summary>
        /// TcpClient.Connected reflects the last socket operation, so a peer that has dropped still
        /// reads as connected until a send or read fails.
        /// </summary>
        public bool Connected { get { return sendClient != null && sendClient.Connected; } }

        public bool PingSuccess(int timeout)
        {
            using (Ping myPing = new Ping())
            try
            {
                // timeout is in milliseconds; any exception, such as an unresolvable host name,
                // counts as a failed ping.
                PingReply reply = myPing.Send(ip, timeout);
                return (reply.Status == IPStatus.Success);
            }
            catch
            {
                return false;
            }

        }

        public bool Connect(int port)
        {
            return Connect(port, 100);
        }

        public bool Connect(int port, int timeout)
        {
            lock (lock_connection_obj)
            {

                if (Connected)
                {
                    // Same port: the open connection is reused without a new ping; another port
                    // closes it first.
                    if (this.port == port)
                    {
                        return true;
                    }
                    else
                    {
                        sendClient.Close();
                        stream.Close();
                    }
                }
                this.port = port;

                // A host that does not answer the ping is reported as unreachable without a TCP
                // attempt, and any old client is dropped.
                if (!PingSuccess(timeout))
                {
                    if (sendClient != null)
                        sendClient.Close();
                    sendClient = null;
                    stream = null;
                    return false;
                }

                try
                {
                    if (sendClient != null)
                        sendClient.Close();

                    sendClient = new TcpClient();
                    IPEndPoint localEp = new IPEndPoint(IPAddress.Any, 0);
                    // Binding to any local address and port 0 lets the system choose the interface
                    // and an ephemeral port before connecting.
                    sendClient.Client.Bind(localEp);

                    sendClient.Client.Connect(ip, port);

                    stream = sendClient.GetStream();

                    stream.WriteTimeout = 30000;

                    return Connected;
                }
                catch (Exception)
                {
                    if (sendClient != null)
                        sendClient.Close();
                    sendClient = null;
                    stream = null;
                    logger.WriteError(string.Format("Failed to connect IP: {0} , port: {1} thread {2}", ip, port, Thread.CurrentThread.Name));
                    return false;
                }
            }
        }

        public void Close()
        {
            lock (lock_connection_obj)
            {
                if (sendClient == null && !listenerEnabled)
                    return;

                try
                {
                    // The reader is stopped and joined before the send stream closes, since it may
                    // be reading the same client.
                    stopTcpRecive();
                    if (stream != null)
                        stream.Close();
                    stream = null;

                    if (sendClient != null)
                        sendClient.Close();
                    sendClient = null;
                }
                catch (Exception ee)
                {
                    ApplicationLoggers.Instance.WriteError(ee);
                }
            }
        }

        public bool SendMessage(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return SendMessage(data, data.Length);
        }


        public bool SendMessage(Byte[] data, int length)
        {
            // Not being connected and a failed write both log and return false rather than throw.
            if (!Connected)
            {
                logger.WriteWarning(string.Format("SendMessage : Failed to connect. ip: {0}, port: {1}, Message : {2}", ip, port, Encoding.ASCII.GetString(data, 0, length)));
                return false;
            }
            try
            {
                stream.Write(data, 0, length);
            }
            catch (Exception eee)
            {
                logger.WriteError(string.Format("Send message to ip: {0} failed. Message : {1}", ip, Encoding.ASCII.GetString(data, 0, length)));
                logger.WriteError(eee);
                return false;
            }
            return true;
        }



        public void SendDataToReceiver(Byte[] data, int length)
        {
            // Writes only to a socket adopted through SetRecieverSocket; without one, or once it
            // disconnects, the data is dropped, and a failing write throws to the caller.
            if (receiverClientStream != null && receiverClient.Connected)
                receiverClientStream.Write(data, 0, length);
        }

        /// <summary>
        /// bufferSize is the capacity on entry and the byte count on return: for 1024 and 10
        /// waiting bytes, the array has length 1024 and bufferSize returns as 10. Nothing waiting
        /// gives null and 0 without blocking.
        /// </summary>
        public Byte[] RecieveData(ref int bufferSize)
        {
            if (stream.DataAvailable)
            {
                Byte[] data = new byte[bufferSize];
                bufferSize = stream.Read(data, 0, data.Length);
                return data;
            }
            else
            {
                bufferSize = 0;
                return null;
            }
        }

        public byte[] RecieveAvailableData(int maxBufferSize, int timeout )
        {
            Byte[] data = new byte[maxBufferSize];
            int length = 0;
            DateTime start = DateTime.Now;
            // Reads byte by byte while data waits and room remains, else sleeps 100 ms; timeout is
            // in seconds and only its expiry ends the loop. With maxBufferSize 4, timeout 2 and 6
            // bytes arriving, 4 bytes return after about 2 s and 2 stay in the stream.
            while (true)
            {
                TimeSpan period = DateTime.Now - start;
                if (stream != null && stream.DataAvailable && length < maxBufferSize)
                {
                    data[length] = (Byte)stream.ReadByte();                   
                    length = length + 1;
                    continue;
                }
                if (period.TotalSeconds < timeout)
                {
                    Thread.Sleep(100);
                }
                else
                    break;
            }
            if (length == maxBufferSize)
                return data;
            else
            {
                Byte[] tmp = new byte[length];
                Array.Copy(data, tmp, length);
                return tmp;
            }


        }

        public Byte[] RecieveAllData(int bufferSize, int timeout)
        {
            int size = 0;
            Byte[] data = new byte[bufferSize];
            if (stream != null)
            {
                // timeout is in seconds, so 5 becomes 5000 ms. A single Read may return fewer
                // bytes than bufferSize, and one that times out throws rather than returning
                // empty.
                stream.ReadTimeout = (int) TimeSpan.FromSeconds( timeout).TotalMilliseconds;
                 size = stream.Read(data, 0, bufferSize);
            }

            if (size == bufferSize)
                return data;
            else
            {
                Byte[] tmp = new byte[size];
                Array.Copy(data, tmp, size);
                return tmp;
            }
        }

        public void startTcpRecive()
        {
            if (listenerEnabled)
            {
                throw new Exception("Listner already enabled");
            }

            // Reads the socket adopted through SetRecieverSocket, or else shares the send
            // connection; starting twice throws while a listener is active.
            if (receiverClientStream == null)
                receiverClient = sendClient;
     
            boardRecieverThread = new Thread(new ParameterizedThreadStart(TcpRecieverThreadFunc));
            // Set before Start so the new thread enters its loop.
            listenerEnabled = true;
            // The client is passed in, so the thread keeps reading it even if receiverClient is
            // later replaced.
            boardRecieverThread.Start(receiverClient);
        }

        /**
         * This will stop the listner on the board socket
         */
        public void stopTcpRecive()
        {
            if (listenerEnabled)
            {
                try
                {
                    // Closing the stream makes the blocked Read fail, so the thread leaves its
                    // loop and the Join below can return.
                    if (receiverClient != null)
                        receiverClient.GetStream().Close();
                }
                catch (Exception ee)
                {
                    ApplicationLoggers.Instance.WriteError(ee);
                }
                listenerEnabled = false;
                boardRecieverThread.Join();
            }
        }

        private void TcpRecieverThreadFunc(object param)
        {
            // param is the client that this thread reads.
            TcpClient client = (TcpClient)param;
            NetworkStream strm = client.GetStream();

            // One 4096-byte buffer is reused for every read, so the parser must copy what it keeps
            // before returning; only the first i bytes are valid.
            Byte[] bytes = new Byte[4096];
            int i = 0;
            while (listenerEnabled)
            {
                i = 0;
                try
                {
                    i = strm.Read(bytes, 0, bytes.Length);
                }
                catch (Exception)
                {
                    break;
                }
                // A 0-byte read means the peer closed the connection.
                if (i == 0)
                {
                    break;
                }
                if (Parser != null)
                    Parser.parseTCPMessage(bytes, i, this);
            }
            // The reader thread closes its own client, so Connected turns false once the device
            // disconnects, while a client that Connect opened since stays open.
            strm.Close();
            client.Close();
            listenerEnabled = false;
            // i stays 0 after the peer closes and after any failed read, including one caused by
            // stopTcpRecive, so the parser then gets a single length-0 call; a loop ended by
            // listenerEnabled after a successful read gives none.
            if (i == 0 && Parser != null)
                Parser.parseTCPMessage(bytes, i, this);
        }

        public void Dispose()
        {
            Close();
        }

    }
}
