using System;
using System.Data;
using System.Linq;

namespace Pelledor.CSharpCommon
{
    public partial class SqlServerInstaceControl
    {
        /// <summary>
        /// Fills the server list with the SQL Server instances found on the network, as
        /// "server" or "server\instance". The network is searched once for all controls; each
        /// control adds the names to its list once.
        /// </summary>
        private void SetServersNames()
        {
            if (ServersNamesIntilized)
                return;

            if (serverNames == null)
                serverNames = SqlServerInstance.GetNetworkServers().Rows.Cast<DataRow>()
                    .Select(row => String.IsNullOrEmpty(row["InstanceName"].ToString())
                        ? row["ServerName"].ToString()
                        : row["ServerName"] + "\\" + row["InstanceName"])
                    .ToArray();

            foreach (String name in serverNames)
                if (!comboBoxServers.Items.Contains(name)) comboBoxServers.Items.Add(name);

            ServersNamesIntilized = true;
        }
    }
}
