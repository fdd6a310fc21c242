// Stand-in for Windows' WMI network adapter list (Win32_NetworkAdapterConfiguration), which Mono
// does not implement. Only the members NetworkConfig uses are here. The adapters are read from this
// machine's own interfaces; methods that change an adapter change this in-memory copy only and are
// never applied to the machine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { object value; return properties.TryGetValue(propertyName, out value) ? value : null; }
            set { properties[propertyName] = value; }
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            this[propertyName] = propertyValue;
        }
    }

    public class InvokeMethodOptions
    {
    }

    public class ManagementObject : ManagementBaseObject
    {
        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject();
        }

        /// <summary>
        /// Copies the parameters of EnableStatic and SetGateways into this adapter's properties;
        /// other methods keep their parameters under the method's name. Returns ReturnValue 0.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            if (methodName == "EnableStatic")
            {
                this["IPAddress"] = inParameters["IPAddress"];
                this["IPSubnet"] = inParameters["SubnetMask"];
            }
            else if (methodName == "SetGateways")
                this["DefaultIPGateway"] = inParameters["DefaultIPGateway"];
            else
                this[methodName] = inParameters;
            ManagementBaseObject result = new ManagementBaseObject();
            result["ReturnValue"] = 0u;
            return result;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementClass : ManagementObject
    {
        private ManagementObjectCollection instances;

        /// <summary>
        /// Only the Win32_NetworkAdapterConfiguration class is served, whatever the path.
        /// </summary>
        public ManagementClass(string path)
        {
        }

        /// <summary>
        /// The adapters are read once; later calls return the same objects.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            if (instances == null)
                instances = new ManagementObjectCollection(NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(ReadAdapter).ToList());
            return instances;
        }

        private static ManagementObject ReadAdapter(NetworkInterface adapter, int index)
        {
            IPInterfaceProperties properties = adapter.GetIPProperties();
            UnicastIPAddressInformation[] addresses = properties.UnicastAddresses
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).ToArray();
            string[] gateways = properties.GatewayAddresses
                .Where(g => g.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(g => g.Address.ToString()).ToArray();
            ManagementObject adapterObject = new ManagementObject();
            adapterObject["Caption"] = string.Format("[{0:D8}] {1}", index, adapter.Description);
            adapterObject["IPEnabled"] = adapter.OperationalStatus == OperationalStatus.Up && addresses.Length > 0;
            adapterObject["MacAddress"] = string.Join(":", adapter.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
            adapterObject["IPAddress"] = addresses.Length > 0 ? addresses.Select(a => a.Address.ToString()).ToArray() : null;
            adapterObject["IPSubnet"] = addresses.Length > 0 ? addresses.Select(a => a.IPv4Mask == null ? "0.0.0.0" : a.IPv4Mask.ToString()).ToArray() : null;
            adapterObject["DefaultIPGateway"] = gateways.Length > 0 ? gateways : null;
            return adapterObject;
        }
    }
}
