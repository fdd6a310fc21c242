/*
 * Keeps one TCPConnection per remote IP address in a sorted map and either opens outgoing
 * connections or listens on a port for incoming ones. Outgoing calls go through Connect, which
 * reuses the map's entry for the address. StartListen registers the port in a process-wide map and
 * runs one of two loops on a dedicated thread. One is a blocking accept loop that hands each
 * client socket to its connection's own receive thread; the other is a single Select loop that
 * reads every socket itself and passes the bytes to a parser. StopListen clears the flag both
 * loops poll, waits for the thread and closes the connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Pelledor.CSharpCommon.Loggers;

namespace Pelledor.CSharpCommon
{
    public class TCPMessanger :IDisposable
    {
        #region Manager

        /// <summary>
        /// Maps a remote address string to its connection, so each address has at most one entry;
        /// writers lock on this list itself.
        /// </summary>
        SortedList<string ,TCPConnection> ip2Connection;

        protected SortedList<string, TCPConnection> Ip2Connection
        {
            get { return ip2Connection; }
        }

        public virtual void Add(TCPConnection connection)
        {
            lock (ip2Connection)
            {
                // A connection for an address already present overwrites the earlier entry, and
                // the earlier object is not closed here.
                if (!ip2Connection.ContainsKey(connection.IP))
                    ip2Connection.Add(connection.IP, connection);
                else ip2Connection[connection.IP] = connection;
            }
        }

        public virtual void Remove(string ip)
        {
            lock (ip2Connection)
            {
                if (ip2Connection.ContainsKey(ip))
                    ip2Connection.Remove(ip);
            }
        }

        public TCPConnection this[string ip]
        {
            get
            {
                TCPConnection result;
                // Reads without taking the lock and gives null for an address with no entry.
                if (ip2Connection.TryGetValue(ip, out result))
                    return result;
                else return null;
            }
        }

        /// <summary>
        /// Create a TCP connect with tcp connection. 
        /// This method check if the a connection to this ip already opend and then return this connection.
        /// </summary>
        /// <param name="ip">Remote Ip</param>
        /// <param name="port">Remote Port</param>
        /// <returns>A TCP connection object or null if connection failed.</returns>
        public TCPConnection Connect(string ip, int port)
        {
            TCPConnection conn;
            lock (ip2Connection)
            {
                // Only the first call for an address creates a connection, and later calls for any
                // port reuse it; the entry stays in the map even when the connect below fails and
                // null is returned.
                if (!ip2Connection.TryGetValue(ip, out conn))
                {
                    conn = createConnection(ip);
                    ip2Connection.Add(ip,conn);
                }
            }
            return conn.Connect(port) ? conn : null;
        }

        public TCPMessanger()
        {
            ip2Connection = new SortedList<string, TCPConnection>();
        }

        /// <summary>
        /// Factory hook used by Connect and both listen loops, so a subclass can supply its own
        /// connection type; the Select loop skips a null result.
        /// </summary>
        protected virtual TCPConnection createConnection(string ip)
        {
            return new TCPConnection(ip);
        }

        protected virtual void CloseConnection(string ip)
        {
            TCPConnection connection;
            if (ip2Connection.TryGetValue(ip, out connection))
            {
                // The entry is removed before the close, so the Select loop's end-of-pass sweep
                // also closes any socket still open for this address.
                this.Remove(ip);
                connection.Close();
            }
        }

        /// <summary>
        /// When set, this parser takes every message the Select loop receives, ahead of the
        /// connection's own parser.
        /// </summary>
        ITcpMessageParser parser;

        public ITcpMessageParser Parser
        {
            get { return parser; }
            set { parser = value; }
        }
        #endregion


        /// <summary>
        /// Start Listening on port.
        /// <para>
        /// This method will fail if there is already a listener in this application on the requested port and will throw an exception
        /// </para>
        /// </summary>
        /// <param name="port"></param>
        public void StartListen(int port, bool asyncListen)
        {
            // portMap is static, so the check spans every messenger in the process. The port is
            // claimed before the thread tries to bind, and a bind failure later frees it and
            // clears IsListening from the listener thread.
            if (portMap.ContainsKey(port))
            {
                throw new Exception("Port already in already listening in this application", new SocketException());
            }
            portMap.Add(port, this);
            IsListening = true;
            // True picks the single-thread Select loop; false picks the blocking accept loop,
            // which starts a receive thread per client.
            if (asyncListen)
            {
                listenerThread = new Thread(new ParameterizedThreadStart(AsycListner));

            }
            else listenerThread = new Thread(new ParameterizedThreadStart(MultiThreadedListner));

            listenerThread.Name = "Port " + port + " Listener";
            // The port is passed as the thread's object argument and cast back to int inside the
            // loop.
            listenerThread.Start(port);
        }

        /// <summary>
        /// Stop Listen and close all client connections.
        /// </summary>
        public void StopListen()
        {
            if (IsListening)
            {
                IsListening = false;
                // The entry is found by value because the port is not kept in a field.
                portMap.RemoveAt(portMap.IndexOfValue(this));
                // The async loop notices the flag only after its Select times out, so this can
                // wait up to about 10 ms per pass; the blocking loop's accept returns once its
                // listener is stopped.
                if (listener != null)
                    listener.Stop();
                listenerThread.Join();
            }
            // This also runs when not listening, so outgoing connections are closed too, but the
            // map itself is not emptied.
            foreach (var con in ip2Connection.Values)
                con.Close();
        }

        Thread listenerThread;

        // The blocking loop's listener.
        TcpListener listener;

        /// <summary>
        /// Read by the listener thread on each pass and written by StopListen from the caller's
        /// thread.
        /// </summary>
        bool isListening;

        public bool IsListening
        {
            get { return isListening; }
            private set { isListening = value; }
        }
        
        //Key is port,Value is messanger.
        static SortedList<int, TCPMessanger> portMap = new SortedList<int, TCPMessanger>();

        private void MultiThreadedListner(object port)
        {
            try
            {
                 // Kept in a field so StopListen can stop it and unblock the waiting accept.
                 listener= new TcpListener(IPAddress.Any, (int)port);
                 listener.Start();
            }
            catch (SocketException)
            {
                // A port already in use ends the thread, frees the port's entry and clears
                // IsListening.
                portMap.Remove((int)port);
                IsListening = false;
                return;
            }

            while(IsListening)
            {
                try
                {
                    // Blocks until a client arrives or the listener is stopped.
                    TcpClient connection = listener.AcceptTcpClient();
                    string ip = ((IPEndPoint)connection.Client.RemoteEndPoint).Address.ToString();
                    TCPConnection con;

                    //check if the connection already exist.
                    lock (ip2Connection)
                    {
                        // Reuses the connection already mapped for this address, whether Connect
                        // or an earlier accept made it, so one object serves each remote address.
                        if (!ip2Connection.TryGetValue(ip, out con))
                        {
                            con = createConnection(ip);
                            ip2Connection.Add(ip, con);
                        }
                    }

                    //Start Reicieve messages of the accepted socket in a separated thread, once
                    //the reader of an earlier client from this address has ended
                    con.stopTcpRecive();
                    con.SetRecieverSocket(connection.Client);
                    con.startTcpRecive();

                }
                catch (SocketException)
                {
                    // Any socket error ends the loop, not only the one caused by stopping.
                    break;
                }
                catch (InvalidOperationException)
                {
                    // StopListen stopped the listener just before the accept.
                    break;
                }
            }
            listener.Stop();
        }

        /// <summary>
        /// This is a asycroneous method that pull all users with Socket.Select
        /// </summary>
        private void AsycListner(object port)
        {
            // The sockets to watch: the listening socket plus every accepted client that is still
            // open.
            List<Socket> check_for_read = new List<Socket>(2);
            // Sockets gathered during a pass and closed and dropped together at its end.
            List<Socket> sockets_closed = new List<Socket>(2);
            List<Socket> ready_sockets = new List<Socket>(2);
 
            Socket listen_socket;
            listen_socket = new Socket(
                    AddressFamily.InterNetwork,
                    SocketType.Stream,
                    ProtocolType.Tcp);

            // ReuseAddress lets the bind succeed on a port whose earlier socket is still in a wait
            // state.
            listen_socket.SetSocketOption(SocketOptionLevel.Socket,
                                          SocketOptionName.ReuseAddress, true);
            try
            {
                listen_socket.Bind(new IPEndPoint(IPAddress.Any,(int)port));
                // Allows a backlog of up to 5 pending connections.
                listen_socket.Listen(5);
            }
            catch (SocketException)
            {
                // A port already in use ends the thread as in the blocking loop.
                listen_socket.Close();
                portMap.Remove((int)port);
                IsListening = false;
                return;
            }

            check_for_read.Add(listen_socket);


            while (IsListening)
            {
                // Select trims the list it is given down to the ready sockets, so each pass passes
                // a fresh copy. The timeout is in microseconds, so 10000 is 10 ms; after it the
                // list comes back empty and the flag is checked again.
                ready_sockets = new List<Socket>(check_for_read);
                
                Socket.Select(ready_sockets, null, null, 10000);

                for (int i = 0; i < ready_sockets.Count; i++)
                {
                    if (ready_sockets[i] == listen_socket)
                    {
                        //accept new client
                        Socket new_client = listen_socket.Accept();
                        string ip = ((IPEndPoint)new_client.RemoteEndPoint).Address.ToString();
                        // Any older client socket from the same address is marked for closing, so
                        // at most one socket per address stays open after the pass. The query runs
                        // before new_client is added, which keeps the new socket out of it.
                        sockets_closed.AddRange(
                                    check_for_read.Where(s => s != listen_socket)
                                    .Where(socket => ((IPEndPoint)socket.RemoteEndPoint).Address.Equals(((IPEndPoint)new_client.RemoteEndPoint).Address))
                                );


                        check_for_read.Add(new_client);
                        TCPConnection con;
                        con = createConnection(ip);
                        // Each accept creates a new connection object, and Add replaces any entry
                        // already held for the address.
                        if (con != null) {
                            con.SetRecieverSocket(new_client);
                            this.Add(con);
                        }
                    }
                    else
                    {
                        //recieve data
                        byte[] buffer = new byte[1048576];
                        string ip = "";
                        int received;
                        try
                        {
                            ip = ((IPEndPoint)ready_sockets[i].RemoteEndPoint).Address.ToString();
                            // One Receive reads at most the 1 MiB buffer, and TCP keeps no message
                            // boundaries, so a parser may get part of a message or several at
                            // once.
                            received = ready_sockets[i].Receive(buffer);
                        }
                        catch (SocketException x)
                        {
                            // 10054 is the Winsock code for a connection reset by the peer and
                            // gets a short log line instead of the full exception; either way
                            // received becomes 0 and the socket is treated as closed.
                            if(x.ErrorCode == 10054)
                                ApplicationLoggers.Instance.WriteError(String.Format("TCPMessanger - An existing connection was forcibly closed by the remote IP :{0}.",ip));
                            else ApplicationLoggers.Instance.WriteError(x);
                            received = 0;
                        }
                        
                        
                        TCPConnection con = null;
                        ip2Connection.TryGetValue(ip, out con);

                        // Zero bytes means the peer closed or the read failed, so the socket is
                        // closed at the end of the pass and the address's connection is removed
                        // and closed.
                        if(received == 0)
                        {
                            if (check_for_read.Contains(ready_sockets[i]))
                            {
                                sockets_closed.Add(ready_sockets[i]);
                                CloseConnection(ip);
                            }
                        }
                        else if(con != null)
                        {
                            if (parser != null)
                                parser.parseTCPMessage(buffer, received, con);
                            else if (con.Parser != null)
                                con.Parser.parseTCPMessage(buffer, received, con);
                            else con.Parser = null;
                        }
                        else
                        {
                            // Data from an address without a connection is logged as ASCII text
                            // and then dropped.
                            ApplicationLoggers.Instance.WriteWarning(String.Format("AsycListner connection to {0} is null. message {1}", ip, Encoding.ASCII.GetString(buffer, 0, received)));
                        }
                        
                    }
                }

                lock (ip2Connection)
                {
                    TCPConnection existing;
                    // The sweep also closes any client socket whose address no longer has an
                    // entry, for instance after Remove or CloseConnection ran on another thread.
                    sockets_closed.AddRange(check_for_read
                        .Where(s => s != listen_socket)
                        .Select(socket => new {socket = socket,ip= ((IPEndPoint)socket.RemoteEndPoint).Address.ToString()})
                        .Where(a => !ip2Connection.TryGetValue(a.ip,out existing))
                        .Select(a => a.socket));
                }

                foreach (Socket socket in sockets_closed)
                {
                    check_for_read.Remove(socket);
                    socket.Close();
                }

                // Cleared so the next pass starts with an empty list.
                sockets_closed.Clear();
            }
            // On stop, every socket still watched is closed, including the listening socket.
            for (int i = 0; i < check_for_read.Count; i++)
                check_for_read[i].Close();

            listen_socket.Close();
        }

        #region IDisposable Members

        /// <summary>
        /// Does the same as StopListen: stops listening and closes every mapped connection.
        /// </summary>
        public void Dispose()
        {
            StopListen();
        }

        #endregion
    }
}
