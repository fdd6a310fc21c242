/*
 * Abstract transport for a RemoteUnit whose subclasses implement connect, disconnect, send and
 * receive. The base adds a text send that UTF-8 encodes the string and a send-then-receive helper.
 * The constructor records the owning unit and a type string, and creates an empty property bag
 * that subclasses fill through AddProperty.
 */
using System;

namespace Pelledor
{
    public abstract class UnitConnection
    {
        protected RemoteUnit Unit { get; private set; }

        public UnitConnectionProperties Properties { get; private set; }
        
        public string Type { get; private set; }

        public abstract bool Connect();
        public abstract void Disconnect();
        public abstract byte[] RecieveAllData(int bufferSize, int timeout);
        public abstract bool SendMessage(byte[] data, int length);
        public abstract bool Connected { get; }

        protected void AddProperty(string key, object value)
        {
            Properties[key] = value;
        }

        public bool SendMessage(string text)
        {
            var data = System.Text.Encoding.UTF8.GetBytes(text);
            return SendMessage(data, data.Length);
        }

        public virtual byte[] SendRecieveData(string send_data, int recieve_buffer_size, int timeout)
        {
            if (SendMessage(send_data))
                return RecieveAllData(recieve_buffer_size, timeout);
            // A failed send returns an empty array rather than null and does not attempt to
            // receive.
            return new byte[0];
        }

        protected UnitConnection(string type,RemoteUnit unit)
        {
            Unit = unit;
            Properties = new UnitConnectionProperties();
            Type = type;
        }
    }
}
