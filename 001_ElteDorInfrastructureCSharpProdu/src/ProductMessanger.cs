/*
 * Specializes TCPMessanger so that connections built through createConnection share the parser
 * given to the constructor; closing is left to the base class.
 */
using Pelledor.CSharpCommon;

namespace ElteDor.Infrastructure.CSharpProductFeatures
{
    public class ProductMessanger : TCPMessanger
    {
        #region fields
        private ITcpMessageParser parser;
        #endregion

        #region CTORs
        public ProductMessanger(ITcpMessageParser parser)
        {
            this.parser = parser;
        }
        #endregion

        #region overrides
        /// <summary>
        /// The base creates the connection, then the stored parser is assigned before it is
        /// returned, so callers always receive a connection that already has its parser.
        /// </summary>
        protected override TCPConnection createConnection(string ip)
        {
           TCPConnection newConnection = base.createConnection(ip);

           //set the parser for the connection
            newConnection.Parser = parser;
           
            //return the new connection 
            return newConnection;

        }
        /// <summary>
        /// Only forwards to the base implementation, so closing behaves exactly as in TCPMessanger.
        /// </summary>
        protected override void CloseConnection(string ip)
        {
            base.CloseConnection(ip);
        }


        #endregion
    }
}
