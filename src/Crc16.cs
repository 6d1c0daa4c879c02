namespace WF2KUtility
{
    /// <summary>
    /// CRC-16/MODBUS (init 0xFFFF, reflected polynomial 0xA001) of the configure data
    /// </summary>
    public class Crc16
    {
        /// <summary>
        /// A zero length returns 0xFFFF. The range offset..offset+length must lie inside data, or
        /// indexing throws.
        /// </summary>
        public ushort Start(byte[] data, int offset, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x0001) != 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc = (ushort)(crc >> 1);
                }
            }
            // Running this over a block followed by its own CRC, low byte first, returns 0.
            // Received configure blocks are checked that way.
            return crc;
        }
    }
}
