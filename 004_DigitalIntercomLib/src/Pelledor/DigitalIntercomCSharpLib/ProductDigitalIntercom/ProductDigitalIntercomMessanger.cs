using System;
using System.Linq;
using System.Net.Sockets;
using DigitalIntercomLib;
using Pelledor.CSharpCommon;

namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    /**
     * <summary>
     * Class for handling data from ProductDigitalIntercom.
     * </summary>
     */
    public class ProductDigitalIntercomMessanger : TCPMessanger
    {
        /**
         * <value>
         * A private field that defines a reference to the ProductDigitalIntercom class.
         * </value>
         */
        private readonly ProductDigitalIntercom pdi;

        /**
         * <summary>
         * A method that takes a ProductDigitalIntercom as a parameter to create a new class instance.
         * </summary>
         */
        public ProductDigitalIntercomMessanger(ProductDigitalIntercom pdi)
        {
            this.pdi = pdi;
        }

        /**
         * <summary>
         * A method for creating a new connection.
         * </summary>
         * <param name="ip"> IP address </param>
         * <returns> returns a new connection </returns>
         */
        protected override TCPConnection createConnection(string ip)
        {
            TCPConnection tcpConnection = base.createConnection(ip);
            // Every new connection parses its data through the product, so incoming configuration
            // messages reach setConfig.
            tcpConnection.Parser = pdi;
            return tcpConnection;
        }

        /**
         * <summary>
         * A method for closing the connection.
         * </summary>
         * <param name="ip"> IP address </param>
         */
        protected override void CloseConnection(String ip)
        {
            // The base connection is closed first, then the matching unit is told to disconnect.
            base.CloseConnection(ip);
            pdi.CloseConnection(ip);
        }
    }
}
