namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// Parses the data read from a TCP connection. A length of 0 means the peer closed it.
    /// </summary>
    public interface ITcpMessageParser
    {
        void parseTCPMessage(byte[] data, int length, TCPConnection connection);
    }
}
