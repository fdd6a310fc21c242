namespace Pelledor.CSharpCommon
{
    /// <summary>
    /// Parses a datagram received by UDPBroadcastMessanger, with the sender's address.
    /// </summary>
    public interface IUdpBroadcastMessageParser
    {
        void ParseUdpBroadcastMessage(string sourceIp, byte[] data);
    }
}
