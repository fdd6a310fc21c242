/*
 * Process-wide registry of intercom unit connections built on TCPMessanger. The instance is
 * created eagerly; DestroyInstance disposes and clears it under a lock, and the next read of
 * Instance builds a fresh one. Units are added or removed only while the messenger is listening,
 * and connections are reused per IP. Subscribers hear of each closed connection through
 * OnUnitDisconnected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Pelledor.BoardsManager;
using System.Net.Sockets;
using Pelledor.CSharpCommon;
namespace DigitalIntercomLib.Units
{
    public class DigitalIntercomUnitsCollection : TCPMessanger
    {
        #region Singleton Stuff
        static DigitalIntercomUnitsCollection instance = new DigitalIntercomUnitsCollection();
        static Object singleton_lock=new Object();
        public static DigitalIntercomUnitsCollection Instance
        {
            get
            {
                lock (singleton_lock)
                {
                    if (instance == null)
                    {
                        instance = new DigitalIntercomUnitsCollection();
                    }
                    return instance;
                }
            }
        }

        OnUnitDisconnected onUnitDisconnected;
        public event OnUnitDisconnected OnUnitDisconnected
        {
            // The synchronized accessors lock on the instance, so concurrent subscribe and
            // unsubscribe calls do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add{onUnitDisconnected += value;}
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove{onUnitDisconnected -= value;}
        }
        
        public static void DestroyInstance()
        {
            lock (singleton_lock)
            {
                if (instance != null)
                {
                    instance.Dispose();
                    instance = null;
                }
            }

        }
        #endregion
        public void Add(DigitalIntercomUnit unit)
        {
            // Units with no IP, or added while not listening, are skipped without any error.
            if (IsListening && unit.IP!=null)
                Add(unit.Connection);
        }
        public override void Remove(string ip)
        {
            if(IsListening)
                base.Remove(ip);
        }
        /// <summary>
        /// The private constructor keeps creation inside Instance and the static initializer.
        /// </summary>
        DigitalIntercomUnitsCollection()
        {              
        }
        #region TCPMessanger overrides
        public void StartListen()
        {
            // Listens on TCP port 2008.
            base.StartListen(2008, true);
        }

        protected override TCPConnection createConnection(string ip)
        {
            TCPConnection connection;
            // An IP that already has a connection gets that same object back instead of a new one.
            if (Ip2Connection.TryGetValue(ip, out connection))
                return connection;
            return base.createConnection(ip);
        }
        protected override void CloseConnection(string ip)
        {
            base.CloseConnection(ip);
            // The handler is fired after the base close has finished. The field is read once, so
            // an unsubscribe on another thread cannot null it between.
            OnUnitDisconnected handler = onUnitDisconnected;
            if (handler != null)
                handler(ip);
        }
        #endregion
    }
}
