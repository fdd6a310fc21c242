using System;
using System.Net;
using System.Net.Sockets;
using System.Management;
using System.Collections.Generic;

namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// Singleton over the IP-enabled adapters in one WMI instance collection read at construction
    /// and read again after SetIP.
    /// Interface numbers count only IP-enabled adapters, in enumeration order, so 1 means the
    /// second IP-enabled adapter, not the second WMI entry.
    /// </summary>
    public class NetworkConfig : Singleton<NetworkConfig>
    {
        #region ATRIBUTES

        private ManagementClass managementClass;
        private ManagementObjectCollection managementObjectCollection;
        /// <summary>
        /// Stays -1 until InitializeProperties finds an adapter at the requested position.
        /// </summary>
        private int interfaceNumber = -1;

        #endregion

        #region CONSTRUTORS

        private NetworkConfig()
        {
            this.managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            // Every method enumerates this one collection; only SetIP issues a new WMI query.
            this.managementObjectCollection = this.managementClass.GetInstances();
            this.MAC = "00:00:00:00:00:00";
            this.DeafaultGateway = this.SubnetMask = this.IP = IPAddress.Any.ToString();
            // Selects the first IP-enabled adapter.
            this.InitializeProperties(0);
        }
        #endregion

        #region PROPRIEDADES

        public int InterfaceNumber
        {
            get { return this.interfaceNumber; }
            // The setter does not assign the field. If no IP-enabled adapter exists at that
            // position, the number and the cached values stay as they were.
            set { this.InitializeProperties(value); }
        }


        /// <summary>
        /// Inicializa as propriedades com solicitações da placa de Rede especificada.
        /// </summary>
        /// <param name="new_interface_number"></param>
        private void InitializeProperties(int new_interface_number)
        {
            try
            {
                int count = 0;
                // Rebuilt on every call. The loop stops at the selected adapter, so the list holds
                // MACs only up to and including it; selecting 0 leaves one entry. It holds all of
                // them only when the index is past the last adapter.
                MACs = new List<string>();

                foreach (ManagementObject obj in this.managementObjectCollection)
                {
                    if ((bool)obj["IPEnabled"])
                    {
                        string current_mac = (string)obj["MacAddress"];
                        MACs.Add(current_mac);

                        if (count != new_interface_number)
                        {
                            count++;
                            continue;
                        }
                        else
                        {
                            LoadDataFromManagementObject(obj);
                            this.interfaceNumber = new_interface_number;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Retrieves API information about the IP address 
        /// assigned.
        /// </summary>
        public string IP { get; private set; }

        /// <summary>
        /// Retrieves API information about the Local Host IP address 
        /// assigned.
        /// </summary>
        public string getLocalHostIP ()
        {
            string strHostName = Dns.GetHostName();
            string IP = "";

            IPHostEntry ipEntry = Dns.GetHostEntry(strHostName); // Get the DNS host information  
            IPAddress[] addr = ipEntry.AddressList; // Get the IP address list that resolves to the host names contained in the Alias property.  

            foreach (IPAddress address in addr) 
            {
                // Skips IPv6 link-local addresses and the IPv4 loopback text. The first remaining
                // address in resolver order wins, and it may be IPv6. Returns "" when nothing
                // qualifies.
                if (!address.IsIPv6LinkLocal)  
                {
                    if (address.ToString() != "127.0.0.1")
                    {
                        IP = address.ToString();
                        break;
                    }
                }
            }
            return IP;
        }
        /// <summary>
        /// Retrieves API information about the MAC address 
        /// assigned.
        /// </summary>
        public string MAC { get; private set; }

        /// <summary>
        /// Retorna API com endereço na rede de todas as placa de rede 
        /// </summary>
        public IList<string> MACs { get; private set; }
        /// <summary>
        /// Retrieves API information about the IP Gateway address 
        /// assigned.
        /// </summary>
        public string DeafaultGateway { get; private set; }

        /// <summary>
        /// Retrieves API information about the IP Subnet Mask address 
        /// assigned.
        /// </summary>
        public string SubnetMask { get; private set; }
        #endregion

        #region METHOD

        /// <summary>
        /// Sets the IP Address, Subnet Mask, and Gateway enterprises with the network interface.
        /// </summary>
        /// <param name="IPAddress">String containing the address to be assigned.</param>
        /// <param name="SubnetMask">String containing the address to be assigned.</param>
        /// <param name="Gateway">String containing the address to be assigned.</param>
        /// <returns>Returns true for assigned data.</returns>
        public bool SetIP(string IPAddress, string SubnetMask, string Gateway)
        {
            // Only the selected IP-enabled adapter (InterfaceNumber, counted as in
            // InitializeProperties) is changed, because both branches below return.
            int count = 0;
            foreach (ManagementObject obj in managementObjectCollection)
            {
                if (!(bool)obj["IPEnabled"] || count++ < this.interfaceNumber)
                    continue;

                try
                {
                    // Obtem o metodo EnableStatic para a placa de rede atual
                    ManagementBaseObject setIP = null;
                    ManagementBaseObject setGateway = null;
                    ManagementBaseObject response = null;

                    setIP = obj.GetMethodParameters("EnableStatic");
                    setGateway = obj.GetMethodParameters("SetGateways");

                    setGateway["DefaultIPGateway"] = new string[] { Gateway };
                    // One metric per gateway entry, matching the single-element gateway array.
                    setGateway["GatewayCostMetric"] = new int[] { 1 };

                    setIP["IPAddress"] = new string[] { IPAddress };
                    setIP["SubnetMask"] = new string[] { SubnetMask };

                    // ReturnValue 0 and 1 (reboot needed) are success; any other is an error.
                    response = obj.InvokeMethod("EnableStatic", setIP, null);
                    bool done = (uint)response["ReturnValue"] <= 1;
                    response = obj.InvokeMethod("SetGateways", setGateway, null);
                    done = done && (uint)response["ReturnValue"] <= 1;

                    // Reloads the cached IP, mask and gateway for the selected interface so they
                    // reflect the new settings; the objects read before hold the old ones.
                    this.managementObjectCollection = this.managementClass.GetInstances();
                    InitializeProperties(this.interfaceNumber);
                    return done;
                }
                catch (Exception)
                {
                    // Any WMI error ends the method with false, without trying later adapters.
                    return false;
                }    
            }
            return false;
        }

        /// <summary>
        /// Sets the address (DNS) for a network interface.
        /// </summary>
        /// <remarks>
        /// Remember that if you set up more than one primary DNS addresses and secondary should
        /// enter as parameters, for example, "172.20.75.50, 172.20.75.52".
        /// </remarks>
        /// <param name="NIC">Interface to be configured.</param>
        /// <param name="DNS">Address of the new DNS.</param>
        public void setDNS(string NIC, string DNS)
        {
            // Every IP-enabled adapter whose Caption equals NIC exactly is changed. If none match,
            // nothing happens and no error is raised.
            foreach (ManagementObject obj in managementObjectCollection)
            {
                if (!(bool)obj["IPEnabled"])
                {
                    continue;
                }
                if (obj["Caption"].Equals(NIC))
                {
                    try
                    {
                        ManagementBaseObject newDNS = obj.GetMethodParameters("SetDNSServerSearchOrder");
                        // Each comma-separated part, spaces dropped, becomes one server, in order;
                        // the first is the primary.
                        newDNS["DNSServerSearchOrder"] = DNS.Replace(" ", "").Split(',');
                        obj.InvokeMethod("SetDNSServerSearchOrder", newDNS, null);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the address (WINS) interface network.
        /// </summary>
        /// <param name="NIC">Interface to be configured.</param>
        /// <param name="priWINS">Address of the new primary WINS.</param>
        /// <param name="secWINS">Address of the new secondary WINS.</param>
        public void setWINS(string NIC, string priWINS, string secWINS)
        {
            foreach (ManagementObject obj in managementObjectCollection)
            {
                if (!(bool)obj["IPEnabled"])
                {
                    continue;
                }
                // Same Caption matching as setDNS. Both WINS servers are set in one call.
                if (obj["Caption"].Equals(NIC))
                {
                    try
                    {
                        ManagementBaseObject wins = obj.GetMethodParameters("SetWINSServer");
                        wins.SetPropertyValue("WINSPrimaryServer", priWINS);
                        wins.SetPropertyValue("WINSSecondaryServer", secWINS);

                        obj.InvokeMethod("SetWINSServer", wins, null);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }
        #endregion
        #region Utilities Methods

        private void LoadDataFromManagementObject(ManagementObject obj)
        {
            // Only the first entry of each array is kept. An adapter without an IPAddress array
            // makes this throw, while a missing subnet or gateway becomes null.
            string[] address = (string[])obj["IPAddress"];
            this.IP = address[0];
            address = (string[])obj["IPSubnet"];
            this.SubnetMask = address == null ? null : address[0];
            address = (string[])obj["DefaultIPGateway"];
            this.DeafaultGateway = address == null ? null : address[0];
            this.MAC = (string)obj["MacAddress"];
        }

        /// <summary>
        /// Selects the IP enabled interface that has the given MAC address.
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns>false if not found</returns>
        public bool ChooseInterfaceByMAC(string macAddress) 
        {
            // Counts exactly as InitializeProperties does, so the stored index works with
            // InterfaceNumber. MACs is not rebuilt here.
            int count = 0;
            foreach (ManagementObject obj in this.managementObjectCollection) 
            {
                if(!(bool)obj["IPEnabled"])
                    continue;

                string current_mac = (string)obj["MacAddress"];
                // se nao for a interface solicitada, continua pesquisa
                if (current_mac != macAddress)
                {
                    count++;
                    continue;
                }
                else 
                {
                    this.interfaceNumber = count;
                    this.LoadDataFromManagementObject(obj);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when host resolves to a loopback address or to any address of this machine. Any
        /// resolution failure is treated as not local.
        /// </summary>
        public bool IsLocalIpAddress(string host)
        {
            try
            {
                IPAddress[] hostIPs = Dns.GetHostAddresses(host);
                IPAddress[] localIPs = Dns.GetHostAddresses(Dns.GetHostName());

                foreach (IPAddress hostIP in hostIPs)
                {
                    if (IPAddress.IsLoopback(hostIP)) return true;

                    foreach (IPAddress localIP in localIPs)
                    {

                        if (hostIP.Equals(localIP)) return true;
                    }
                }
            }
            catch
            {
                
            }

            return false;
        }

        #endregion
    }
}
