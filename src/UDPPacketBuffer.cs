namespace WF2KUtility
{
    /// <summary>
    /// A UDP packet and where it goes
    /// </summary>
    public class UDPPacketBuffer
    {
        public byte[] Data;
        public string Host;
        public int Port;

        /// <summary>
        /// The array is kept by reference, not copied, so later changes to it show in the packet.
        /// </summary>
        public UDPPacketBuffer(byte[] data, string host, int port)
        {
            Data = data;
            Host = host;
            Port = port;
        }
    }
}
