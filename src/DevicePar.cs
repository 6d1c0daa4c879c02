/*
 * Holds one device's parameters as raw byte arrays in three groups: network addressing, Wi-Fi link
 * settings and buffered analog-input settings. Each array gets its fixed length when the object is
 * created.
 */
namespace WF2KUtility
{
    /// <summary> 
    /// 內存儲WF-2000需要的參數 
    /// </summary> 
    public class DevicePar
    {
        //local中取得的 
        public byte[] NetID = new byte[1];                  //1 
        public byte[] DHCP = new byte[1];                   //1 
        /// <summary>
        /// Four bytes hold one IPv4 address, gateway or mask, and the MAC address below takes six.
        /// </summary>
        public byte[] IPaddr = new byte[4];                 //4 
        public byte[] Gateway = new byte[4];                //4 
        public byte[] Netmask = new byte[4];                //4 
        public byte[] MACaddr = new byte[6];                //6 

        //wifi物理層 
        public byte[] WFMode = new byte[1];                 //網絡類型,1個byte 
        public byte[] WLWM = new byte[1];                   //加密方式,1個byte 
        public byte[] WLCH = new byte[1];                   //信道,1個byte 
        public byte[] WLK = new byte[64];                    //密碼是64個Byte 
        public byte[] SSID = new byte[20];                  //20個Byte,ASCII 

        //BS update 
        public byte[] AutoDisCnt = new byte[1];             // Buffered 
        public byte[] AI_CH_Enable = new byte[2]; // Buffered  
        /// <summary>
        /// There are sixteen type-code bytes against two enable bytes, and each code byte can be
        /// read as text through LANNOTRA_TypeCodeString.
        /// </summary>
        public byte[] AI_CH_TypeCode = new byte[16];        // Buffered  
        public byte[] AI_CJC_Enable = new byte[1];          // Buffered  
        public byte[] AI_CJC_OFS = new byte[2];             // Buffered  
        /// <summary>
        /// The array has 32 rows of two bytes each, so [i, 0] and [i, 1] are the two bytes of row
        /// i.
        /// </summary>
        public byte[,] AI_CH_TC_OFS = new byte[32, 2];      // Buffered                       
        public byte[] AI_MOD_FMT = new byte[1];             // Buffered  
        public byte[] AI_ADC_FLT = new byte[1];             // Buffered  
        public byte[] AI_BRK_DET = new byte[1];             // Buffered        
    }

}
