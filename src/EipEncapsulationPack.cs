/*
 * Builds and parses EtherNet/IP encapsulation frames for a configuration utility. Every wire
 * layout is a packed struct, turned into bytes by marshaling and joined in order with Combine.
 * Incoming frames are split apart again with BytesToStruct and Separate. SendEncapsulation fills
 * the shared m-fields, wraps the payload from the innermost item outward and returns the frame.
 * ReceiveEncapsulation checks a reply against state left by earlier calls: the session handle from
 * a RegisterSession reply and the sender context made by the last SendEncapsulation. A SendRRData
 * reply must therefore be checked before the next send replaces that context.
 */
using System;
using System.Runtime.InteropServices;
namespace WF2KUtility
{
    public class EipEncapsulationPack
    {
        /// <summary>
        /// Pack=1 leaves no padding, so the marshaled size is the sum of the fields: 2+2+4+4+8+4 =
        /// 24 bytes. ReceiveEncapsulation strips exactly this many bytes before it reads the
        /// command data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct EncapsulationHeader
        {
            public ushort Command;

            //Length = Encapsulation Header Length - 26(bytes) + Encapsulation Data Length.
            public ushort Length;   
            /// <summary>
            /// Zero in RegisterSession and ListIdentity requests. A RegisterSession reply stores it
            /// in mSessionHandle, and later SendRRData, SendUnitData and UnRegisterSession requests
            /// reuse it.
            /// </summary>
            public uint SessionHandle;
            //Status -> 0:Request, 1:Response
            public uint Status;
            /// <summary>
            /// Only SendRRData and SendUnitData requests carry mSenderContext here. Every other
            /// request sends 0, and ReceiveEncapsulation requires a SendRRData reply to echo the
            /// value back.
            /// </summary>
            public ulong SenderContext;
            public uint Options; 
        }
        /// <summary>
        /// Four bytes in total, which is why a valid RegisterSession reply must have a header
        /// Length of 4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct SessionCommandSpecificData
        {
            public ushort ProtocolVersion;
            public ushort OptionFlags;
        }
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct SocketAddressInfo
        {
            public ushort TypeID;
            public ushort Length;   //Always  = 16 (bytes)
            //Big Endian
            public ushort SinFamily;    //Always  = 2
            public ushort SinPort;      //Always  = 0xAF12
            public uint SinAddr;        //Always  = 0
            public ulong SinZero;       //Always  = 0
        }
        /// <summary>
        /// Packed size is 39 bytes. The device name follows it on the wire, with NameLength bytes,
        /// and is not part of the struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ListIdentityData
        {
            public ushort TypeCode;   //0x0C
            public ushort Length;     //Always  = 33 (bytes)
            //Little Endian
            public ushort EncapsulationVersion;
            public ushort SocketAddress;
            //Big Endian
            public ushort SinFamily;    //Always  = 2
            public ushort SinPort;      //Always  = 0xAF12
            public uint SinAddr;        //Always  = 0
            public ulong SinZero;       //Always  = 0
            //Little Endian
            public ushort VendorID;
            public ushort DeviceType;
            public ushort ProductCode;
            public byte MajorRevision;
            public byte MinorRevision;
            public ushort Status;
            public uint SerialNumber;
            /// <summary>
            /// Sets how many bytes ReceiveEncapsulation copies into Data after the struct. Zero
            /// gives an empty Data array.
            /// </summary>
            public byte NameLength;
        }
        /// <summary>
        /// Used twice per SendRRData frame: first as an address item with TypeID 0 and Length 0,
        /// then as a data item that heads the payload.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CommonPacketFormat
        {
            public ushort TypeID;
            public ushort Length;   //Length in byte of the data carried by a Item
        }
        /// <summary>
        /// Six bytes that sit between the encapsulation header and the item count in SendRRData and
        /// SendUnitData frames.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CommandSpecificData
        {
            public uint InterfaceHandle;                        
            public ushort Timeout;
        }
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CIPRequestFormat
        {
            public byte Service;
            public byte PathSize;
            //0x20,n
            //0x25,n
            //0x34
            //Class
            //0x21,n,Instance
            //0x25,n,Instance
            //0x30
            //1W
            //0x24,n,Member
            //0x30
            //1W
        } 
        /// <summary>
        /// Parsed from a SendRRData reply right after the data item header. A reply is accepted
        /// only if GeneralStatus and SizeofAdditionalStatus are both 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CIPResposeFormat
        {
            public byte RService;
            public byte Reserved;               //0x00
            public byte GeneralStatus;          //0x00 Success
            public byte SizeofAdditionalStatus; //0x00
        }
        /*Command Specific ----------------------------------------------------------------------------*/
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ForwardOpenRequestCommandSpecificData
        {
            public byte Time_tick;
            public byte Time_out_tick;

            //Explicit = 501~ 599
            //Static = 601~ 699
            //Id = 1~ 50
            public uint O2TNetworkConnectionID;
            public uint T2ONetworkConnectionID;

            //Part of Connection ID(2 byte)
            public ushort ConnectionSerialNumber;

            //Part of Connection ID(6 byte)
            public ushort OVendorID;
            public uint OSerialNumber;          

            public byte ConnectionTimeoutMultiplier;
            public byte Reserved1;
            public byte Reserved2;
            public byte Reserved3;

            public uint O2TRPI;
            public ushort O2TNetworkConnectionParameters;  
            public uint T2ORPI;
            public ushort T2ONetworkConnectionParameters;
            public byte TransportTypeTrigger;//0x81 0: Cyclic Connection (bit 4 to 6), 2 :COS (Change of state) Connection (bit 4 to 6)
            public byte ConnectionPathSize;
            //0x20,n
            //0x25,n
            //0x1A		
            //Conection Manager 
            //1W
            //0x24,n,Member
            //0x30
            //1W
        }//49byte
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ElectronicKeySegment
        {
            public byte Segment;
            public byte KeyFormat;
            public ushort TVendorID;
            public ushort DeviceType;
            public ushort TProductCode;
            public byte MajorRevision;
            public byte MinorRevision;
        }
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ForwardOpenResponseCommandSpecificData
        {
            public uint O2TNetworkConnectionID;
            public uint T2ONetworkConnectionID;
            public ushort ConnectionSerialNumber;
            public ushort OVendorID;
            public uint OSerialNumber;
            public uint O2TAPI;
            public uint T2OAPI;
            public byte ApplicationReplySize;
            public byte Reserved;
        }
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ForwardCloseRequestCommandSpecificData
        {
            public byte Time_tick;
            public byte Time_out_tick;
            public ushort ConnectionSerialNumber;
            public ushort OVendorID;
            public uint OSerialNumber;          
            public byte ConnectionPathSize;
            public byte Reserved;
            //0x20,n
            //0x25,n
            //0x1A
            //Conection Manager Object
            //1W
            //0x24,n,Member
            //0x30
            //1W
        }
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ForwardCloseResponseCommandSpecificData
        {            
            public ushort ConnectionSerialNumber;
            public ushort OVendorID;
            public uint OSerialNumber;
            public byte ApplicationReplySize;
            public byte Reserved;
        }
        /*Modbus TCP -----------------------------------------------------------------------------*/
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct MBRequestData
        {
            public byte ucId;
            public byte ucFunction;
            public ushort usAddress;
            public ushort usCount;
            public ushort usStartData;		
        }
        /*WF-2000 WF group code---------------------------------------------------------------------*/
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ConfigureData
        {
            /// <summary>
            /// Packed size is 39 bytes, with Crc16 as the last two. SendEncapsulation checksums the
            /// first 37 bytes, and ReceiveEncapsulation runs the same check over all 39 and expects
            /// 0.
            /// </summary>
            public ushort Year;
            public byte Month;
            public byte Day;
            public uint SerialNumber;
            /// <summary>
            /// SizeConst fixes these arrays at 6 and 4 bytes inside the marshaled layout, so they
            /// are part of the 39-byte size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
            public byte[] Mac;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] IPAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] IPNetMask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] IPGWAddr;
            public byte DHCPEnable;
            /// <summary>
            /// Sits at byte offset 27 in both configuration layouts. The value 2 here is what makes
            /// both send and receive pick the ConfigureData_2042 layout.
            /// </summary>
            public ushort EIPInputLength;
            public ushort EIPOutputLength;
            public byte HWMode;
            public byte ByteOrder;
            public byte Current_Value;
            public byte PWR_On_Value;
            public byte Safe_Value;
            public byte Safe_Delay;
            public ushort Crc16;
        }
        /// <summary>
        /// Same fields as ConfigureData through ByteOrder (33 bytes), then three ushort values
        /// where ConfigureData has three bytes. This makes it 42 bytes instead of 39.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ConfigureData_2042
        {
            public ushort Year;
            public byte Month;
            public byte Day;
            public uint SerialNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
            public byte[] Mac;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] IPAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] IPNetMask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
            public byte[] IPGWAddr;
            public byte DHCPEnable;
            public ushort EIPInputLength;
            public ushort EIPOutputLength;
            public byte HWMode;
            public byte ByteOrder;
            public ushort Current_Value; //2042 uses short not byte
            public ushort PWR_On_Value;  //2042 uses short not byte
            public ushort Safe_Value;    //2042 uses short not byte
            public byte Safe_Delay;
            public ushort Crc16;
        }
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct PathData
        {
            public byte Segment;
            public byte Value;
        }
        /// <summary>
        /// Reads the 24-byte header, trims it off, then parses the rest by header Command and
        /// stores every piece in the m-fields. Returns false when a field check fails. Commands not
        /// handled below leave the result true. A buffer shorter than any struct it reads makes
        /// BytesToStruct throw.
        /// </summary>
        public Boolean ReceiveEncapsulation(byte[] rxbuf)
        {
            Boolean Resault;
            Resault = true;
            //Get Encapsulation Header
            mEncapsulationHeader = (EncapsulationHeader)BytesToStruct(rxbuf, mEncapsulationHeader.GetType());
            // Each Separate returns a new array that starts after the bytes just parsed, so every
            // later BytesToStruct reads from offset 0.
            rxbuf = Separate(rxbuf, Marshal.SizeOf(mEncapsulationHeader));
            switch (mEncapsulationHeader.Command)
            {
                case (ushort)EncapsulationCommands.RegisterSession: //----------------            
                    //Get Session Command Specific Data
                    mSessionCommandSpecificData = (SessionCommandSpecificData)BytesToStruct(rxbuf, mSessionCommandSpecificData.GetType());      
                    // Only a reply with Length 4, zero status, context and options, protocol
                    // version 1 and no option flags is accepted. Any other reply leaves the old
                    // mSessionHandle unchanged.
                    if( (mEncapsulationHeader.Command == (ushort)EncapsulationCommands.RegisterSession) && (mEncapsulationHeader.Length ==  4) &&
                        (mEncapsulationHeader.Status == 0) && (mEncapsulationHeader.SenderContext == 0) &&
                        (mEncapsulationHeader.Options == 0) && (mSessionCommandSpecificData.ProtocolVersion == 001) &&
                        (mSessionCommandSpecificData.OptionFlags == 0) )
                    {
                        // The handle is taken from the header, not from the command data, and is
                        // reused by every later session-bound request.
                        mSessionHandle = mEncapsulationHeader.SessionHandle;
                    }
                    else
                    {
                        Resault = false;
                    }
                    break;
                case (ushort)EncapsulationCommands.ListIdentity: //---------------- 
                    mListIdentityData = (ListIdentityData)BytesToStruct(rxbuf, mListIdentityData.GetType());
                    rxbuf = Separate(rxbuf, Marshal.SizeOf(mListIdentityData));
                    
                    // The name bytes right after the 39-byte struct go to Data. The checks below
                    // run only after this copy, so Data is filled even for a reply that is then
                    // rejected.
                    Data = new Byte[mListIdentityData.NameLength];
                    Buffer.BlockCopy(rxbuf, 0, Data, 0, mListIdentityData.NameLength);
                    rxbuf = Separate(rxbuf, mListIdentityData.NameLength);
                    // A ListIdentity reply must carry session handle 0 and zero status, context
                    // and options.
                    if( (mEncapsulationHeader.Command != (ushort)EncapsulationCommands.ListIdentity)
                        || (mEncapsulationHeader.SessionHandle != 0)
                        || (mEncapsulationHeader.Status != 0)
                        || (mEncapsulationHeader.SenderContext != 0)
                        || (mEncapsulationHeader.Options != 0))
                    {
                        Resault = false;
                    }
                    break;
                case (ushort)EncapsulationCommands.SendRRData: //----------------
                    // Get Command Specific Data
                    mCommandSpecificData = (CommandSpecificData)BytesToStruct(rxbuf, mCommandSpecificData.GetType()); 
                    rxbuf = Separate(rxbuf, Marshal.SizeOf(mCommandSpecificData));
                    // The reply must carry the stored session handle and the sender context made
                    // by the last SendEncapsulation call. It must also have zero status, options,
                    // interface handle and timeout, although the request sends a timeout of 0x400.
                    if( (mEncapsulationHeader.Command == (ushort)EncapsulationCommands.SendRRData) && (mEncapsulationHeader.SessionHandle == mSessionHandle) && 
                        (mEncapsulationHeader.Status == 0)  && (mEncapsulationHeader.SenderContext == mSenderContext) &&                        
                        (mEncapsulationHeader.Options == 0) && (mCommandSpecificData.InterfaceHandle == 0) && 
                        (mCommandSpecificData.Timeout == 0))
                    {
                        // Get Item Count
                        mItemCount = (ushort)BytesToStruct(rxbuf, mItemCount.GetType());     
                        // The item count is stored but not checked. Parsing always expects exactly
                        // an address item followed by a data item.
                        rxbuf = Separate(rxbuf, Marshal.SizeOf(mItemCount));
                        // Get Adress Command Packet Format
                        mAdressCommonPacketFormat = (CommonPacketFormat)BytesToStruct(rxbuf, mAdressCommonPacketFormat.GetType());      
                        rxbuf = Separate(rxbuf, Marshal.SizeOf(mAdressCommonPacketFormat));
                        // Get Data Command Packet Format
                        mDataCommonPacketFormat = (CommonPacketFormat)BytesToStruct(rxbuf, mDataCommonPacketFormat.GetType());      
                        rxbuf = Separate(rxbuf, Marshal.SizeOf(mDataCommonPacketFormat));
                        // 178 is 0xB2, the same TypeID SendEncapsulation writes into the data
                        // item. The address item must be empty, with TypeID 0 and Length 0.
                        if( (mAdressCommonPacketFormat.TypeID == 0) && (mAdressCommonPacketFormat.Length == 0) && 
                            (mDataCommonPacketFormat.TypeID == 178))
                        {
                            // Get CIP Response Fromat
                            mCIPResposeFormat = (CIPResposeFormat)BytesToStruct(rxbuf, mCIPResposeFormat.GetType());      
                            rxbuf = Separate(rxbuf, Marshal.SizeOf(mCIPResposeFormat));
                            // A non-zero general status or any additional status words reject the
                            // reply before the service byte is looked at.
                            if((mCIPResposeFormat.GeneralStatus == 0) && (mCIPResposeFormat.SizeofAdditionalStatus == 0))
                            {
                                switch (mCIPResposeFormat.RService)
                                {
                                    // Reply service 0xB3 carries nothing further that is parsed,
                                    // so a good CIP status alone makes it succeed.
                                    case 0xB3:                                    
                                        break;
                                    case 0xB2:
                                        mCrc16 = new Crc16();
                                        // Both layouts are read from the same bytes. Their first
                                        // 33 bytes match, so EIPInputLength has the same value in
                                        // either struct and can pick which one to checksum.
                                        mConfigureData = (ConfigureData)BytesToStruct(rxbuf, mConfigureData.GetType());
                                        mConfigureData_2042 = (ConfigureData_2042)BytesToStruct(rxbuf, mConfigureData_2042.GetType());
                                        // When EIPInputLength is not 2, the first 39 bytes,
                                        // trailing checksum included, must make Start return 0.
                                        if(mConfigureData.EIPInputLength != 2 && mCrc16.Start(rxbuf, 0, Marshal.SizeOf(mConfigureData)) != 0) 
                                            Resault = false;
                                        // When EIPInputLength is 2, the same check covers 42
                                        // bytes, so the reply must hold at least that many bytes
                                        // after the CIP status.
                                        if(mConfigureData.EIPInputLength == 2 && mCrc16.Start(rxbuf, 0, Marshal.SizeOf(mConfigureData_2042)) != 0)
                                            Resault = false;                                        
                                        break;
                                    default:
                                        //Unknow R Service
                                        break;
                                }
                            }
                            else
                            {
                                Resault = false;
                            }                            
                        }
                        else
                        {
                            Resault = false;
                        }
                    }
                    else
                    {
                        Resault = false;
                    }
                    break;
                case (ushort)EncapsulationCommands.ListInterfaces: //----------------
                    break;
            }
            // Returns true for a valid reply. All parsed values stay in the public fields for the
            // caller to read.
            return Resault;
        }
        #region struct and byte array
        /// <summary>
        /// Marshals the struct into unmanaged memory and copies it back as a byte array of
        /// Marshal.SizeOf bytes. The finally block frees that memory even if marshaling throws.
        /// </summary>
        private static byte[] StructToBytes(object structObj)
        {
            int size = Marshal.SizeOf(structObj);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(structObj, buffer, false);
                byte[] bytes = new byte[size];
                Marshal.Copy(buffer, bytes, 0, size);
                //Return the Encapsulation Packet Sturct as byte array------------------------------
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        /// <summary>
        /// Reads the first Marshal.SizeOf(type) bytes of the array into a new boxed struct.
        /// Marshal.Copy throws if the array is shorter than that size, and any extra bytes are
        /// ignored.
        /// </summary>
        private static Object BytesToStruct(byte[] bytes, Type strcutType)
        {
            int size = Marshal.SizeOf(strcutType);
            IntPtr buffer = Marshal.AllocHGlobal(size);            
            try
            {
                Marshal.Copy(bytes, 0, buffer, size);
                //Return the Encapsulation Packet Sturct is Object----------------------------------
                return Marshal.PtrToStructure(buffer, strcutType);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        /// <summary>
        /// Returns the bytes of a followed by the bytes of b. Byte arrays are copied as they are,
        /// and any other value is marshaled first. SendEncapsulation calls it with an outer layer
        /// as a to prepend that layer to the frame built so far.
        /// </summary>
        private static byte[] Combine(object a, object b)
        {
            byte[] s, r;

            // Compares the runtime type name rather than using a type test, so only a plain byte[]
            // skips marshaling.
            if(a.GetType().Name == "Byte[]") 
                s = (byte[])a;
            else
                s = StructToBytes(a);
            if(b.GetType().Name == "Byte[]") 
                r = (byte[])b;
            else
                r = StructToBytes(b);
            byte[] c = new byte[s.Length + r.Length];
            Buffer.BlockCopy(s, 0, c, 0, s.Length);
            Buffer.BlockCopy(r, 0, c, s.Length, r.Length);
            return c;
        }
        /// <summary>
        /// Returns a copy of everything after the first offset bytes. Offset must not exceed
        /// a.Length, or the negative array size throws. When offset equals the length, the result
        /// is empty.
        /// </summary>
        private static byte[] Separate(byte[] a, int offset)
        {
            byte[] o = new byte[a.Length-offset];
            Buffer.BlockCopy(a, offset, o, 0, a.Length - offset);
            return o;
        }
        #endregion
        #region Commands
        /// <summary>
        /// Values are the encapsulation command codes written to and read from the header Command
        /// field.
        /// </summary>
        public enum EncapsulationCommands
        {
            Nop = 0,            
            ListServices = 4,
            ListIdentity = 99,
            ListInterfaces = 100,
            RegisterSession = 101,
            UnRegisterSession =	102,
            SendRRData = 111,
            SendUnitData = 112,
        }
        #endregion
        #region Data

        public EncapsulationHeader mEncapsulationHeader;
        public ushort mItemCount;                           //2 bytes, Count of packets to receive
        public CommonPacketFormat mAdressCommonPacketFormat;
        public CommonPacketFormat mDataCommonPacketFormat;
        public CommandSpecificData mCommandSpecificData;            
        public SessionCommandSpecificData mSessionCommandSpecificData;
        public ListIdentityData mListIdentityData;
        public CIPRequestFormat mCIPRequestFormat;
        public CIPResposeFormat mCIPResposeFormat;
        public ConfigureData mConfigureData;
        public ConfigureData_2042 mConfigureData_2042;
        public Byte[] Data;

        /// <summary>
        /// Set by the constructor and set again on every SendEncapsulation call. It holds a
        /// non-negative int value, below 2^31, widened to ulong.
        /// </summary>
        public ulong mSenderContext;
        /// <summary>
        /// Holds the last frame built. SendEncapsulation returns this same array.
        /// </summary>
        public byte []mSendMsgBufer;
        /// <summary>
        /// Zero until ReceiveEncapsulation accepts a RegisterSession reply.
        /// </summary>
        public uint mSessionHandle;

        public Crc16 mCrc16;
        #endregion
        #region Enter Function

        public EipEncapsulationPack()  //construction
        {
            Random rnd  = new Random();  
            mSenderContext = (uint)rnd.Next();          
        }

        /// <summary>
        /// Resets the header and command data, draws a new sender context, then builds the frame
        /// for the command. SendRRData and SendUnitData need a session handle from an earlier
        /// RegisterSession reply. SendRRData needs a non-empty data array whose first byte chooses
        /// the payload. The other commands ignore data.
        /// </summary>
        public byte[] SendEncapsulation(EncapsulationCommands command, byte[] data)
        {
            //Clear Old data
            mEncapsulationHeader = new EncapsulationHeader();
            mCommandSpecificData = new CommandSpecificData();
            mSessionCommandSpecificData = new SessionCommandSpecificData();

            // A new context is drawn on each call, so only the reply to the latest SendRRData
            // passes the context check in ReceiveEncapsulation.
            Random rnd = new Random();
            mSenderContext = (uint)rnd.Next();
            switch(command)
            {
                case EncapsulationCommands.Nop: //- ? -------------
                    mEncapsulationHeader.Command = (ushort)EncapsulationCommands.Nop;                    
                    mEncapsulationHeader.Length = 0x0000;                    
                    mEncapsulationHeader.SessionHandle = 0;                 
                    mEncapsulationHeader.Status = 0;                        
                    mEncapsulationHeader.SenderContext = 0;                 
                    mEncapsulationHeader.Options = 0;                       
                    // Commands without command data are just the 24-byte header with Length 0.
                    mSendMsgBufer = StructToBytes(mEncapsulationHeader);
                    break;
                case EncapsulationCommands.ListIdentity: //---------------
                    mEncapsulationHeader.Command = (ushort)EncapsulationCommands.ListIdentity;                    
                    mEncapsulationHeader.Length = 0x0000;                   
                    mEncapsulationHeader.SessionHandle = 0;                 
                    mEncapsulationHeader.Status = 0;                      
                    mEncapsulationHeader.SenderContext = 0;                
                    mEncapsulationHeader.Options = 0;                      
                    mSendMsgBufer = StructToBytes(mEncapsulationHeader);
                    break;
                case EncapsulationCommands.RegisterSession: //------------------
                    mSessionCommandSpecificData.ProtocolVersion = 0x0001;
                    mSessionCommandSpecificData.OptionFlags = 0x0000;
                    mEncapsulationHeader.Command = (ushort)EncapsulationCommands.RegisterSession;                    
                    // Length 4 counts the session data appended after the header, giving a 28-byte
                    // frame.
                    mEncapsulationHeader.Length = 0x0004;                   
                    mEncapsulationHeader.SessionHandle = 0;             
                    mEncapsulationHeader.Status = 0;                       
                    mEncapsulationHeader.SenderContext = 0;                
                    mEncapsulationHeader.Options = 0;                       
                    mSendMsgBufer = Combine(mEncapsulationHeader, mSessionCommandSpecificData);
                    break;
                case EncapsulationCommands.UnRegisterSession: //-  ? ------------
                    mEncapsulationHeader.Command = (ushort)EncapsulationCommands.UnRegisterSession;                    
                    mEncapsulationHeader.Length = 0x0000;                   
                    // UnRegisterSession sends whatever handle is stored, which is 0 if no session
                    // was registered.
                    mEncapsulationHeader.SessionHandle = mSessionHandle;    
                    mEncapsulationHeader.Status = 0;                        
                    mEncapsulationHeader.SenderContext = 0;                 
                    mEncapsulationHeader.Options = 0;                       
                    mSendMsgBufer = StructToBytes(mEncapsulationHeader);
                    break;
                case EncapsulationCommands.SendRRData: //--------------
                    // mDataCommonPacketFormat is not cleared at the start of the call. Setting
                    // Length to 8 here is what stops sizes added by an earlier call from carrying
                    // over.
                    mDataCommonPacketFormat.TypeID = 0x00B2;                  
                    mDataCommonPacketFormat.Length = 0x0008; 
                    // Reading data[0] throws if data is null or empty. Only first bytes 0x32, 0x33
                    // and 0x99 build a payload.
                    switch(data[0])
                    {
                        case 0x32:
                            // For 0x32 the data item Length stays 8, whatever data.Length is, and
                            // the payload is the data item header followed by data.
                            mSendMsgBufer = Combine(mDataCommonPacketFormat, data);
                            break;
                        case 0x33:
                        case 0x99:
                            mCrc16 = new Crc16(); 
                            // The layout is chosen by the 2042 struct's EIPInputLength. A caller
                            // that fills only mConfigureData gets the 39-byte layout unless the
                            // 2042 copy already holds 2.
                            if (mConfigureData_2042.EIPInputLength == 2) //for 2042
                            {
                                // The bytes are taken before the checksum field is updated. This
                                // is safe because only the first Size-2 bytes are checksummed, so
                                // the old Crc16 value is never read.
                                byte[] mConfigureData_2042bytes = StructToBytes(mConfigureData_2042);
                                // The result is stored in the struct, and the Combine below
                                // marshals the struct again, so the frame carries the new
                                // checksum.
                                mConfigureData_2042.Crc16 = mCrc16.Start(mConfigureData_2042bytes, 0, Marshal.SizeOf(mConfigureData_2042) - 2);
                                // The data item Length becomes 8 + 42 = 50 here, or 8 + 39 = 47 in
                                // the other branch.
                                mDataCommonPacketFormat.Length += (ushort)Marshal.SizeOf(mConfigureData_2042);
                                mSendMsgBufer = Combine(data, mConfigureData_2042);
                                // The result is the item header, then data, then the configuration
                                // bytes.
                                mSendMsgBufer = Combine(mDataCommonPacketFormat, mSendMsgBufer);
                            }
                            else
                            {
                                byte[] mConfigureDatabytes = StructToBytes(mConfigureData);
                                mConfigureData.Crc16 = mCrc16.Start(mConfigureDatabytes, 0, Marshal.SizeOf(mConfigureData)-2);
                                mDataCommonPacketFormat.Length += (ushort)Marshal.SizeOf(mConfigureData);
                                mSendMsgBufer = Combine(data, mConfigureData);
                                mSendMsgBufer = Combine(mDataCommonPacketFormat, mSendMsgBufer);
                            }
                            break;
                        default:
                            //Unknow command
                            break;
                    }
                    mAdressCommonPacketFormat.TypeID = 0x0000;                
                    mAdressCommonPacketFormat.Length = 0x0000;                
                    // Outer layers are prepended innermost first: the address item, the item
                    // count, the command data, and last the header.
                    mSendMsgBufer = Combine(mAdressCommonPacketFormat, mSendMsgBufer);
                    // Two items: the empty address item and the data item.
                    mItemCount = 0x0002;
                    mSendMsgBufer = Combine(mItemCount, mSendMsgBufer);
                    mCommandSpecificData.InterfaceHandle = 0x00000000;    
                    mCommandSpecificData.Timeout = 0x400;              
                    mSendMsgBufer = Combine(mCommandSpecificData, mSendMsgBufer);
                    mEncapsulationHeader.Command = (ushort)EncapsulationCommands.SendRRData;                    
                    // Worked example: for 0x32 with 8 data bytes, 4 + 8 = 12, plus 4 for the
                    // address item is 16, plus 2 for the count is 18, plus 6 for the command data
                    // is 24. Length is 24 and the full frame is 48 bytes.
                    mEncapsulationHeader.Length = (ushort)mSendMsgBufer.Length;                   
                    mEncapsulationHeader.SessionHandle = mSessionHandle;
                    mEncapsulationHeader.Status = 0x00000000;               
                    mEncapsulationHeader.SenderContext = mSenderContext;   
                    mEncapsulationHeader.Options = 0x00000000;              
                    mSendMsgBufer = Combine(mEncapsulationHeader, mSendMsgBufer);
                    break;
                // SendUnitData wraps data only in the command data and the header, with no item
                // count or items added here.
                case EncapsulationCommands.SendUnitData: // ?----------------
                    mCommandSpecificData.InterfaceHandle = 0x00000000;    
                    mCommandSpecificData.Timeout = 0x400;   	    
                    mSendMsgBufer = Combine(mCommandSpecificData, data);
                    mEncapsulationHeader.Command = (ushort)EncapsulationCommands.SendUnitData;                    
                    mEncapsulationHeader.Length = (ushort)mSendMsgBufer.Length;                    
                    mEncapsulationHeader.SessionHandle = mSessionHandle;    
                    mEncapsulationHeader.Status = 0x00000000;               
                    mEncapsulationHeader.SenderContext = mSenderContext;    
                    mEncapsulationHeader.Options = 0x00000000;              
                    mSendMsgBufer = Combine(mEncapsulationHeader, mSendMsgBufer);
                    break;
                case EncapsulationCommands.ListInterfaces: //- ? ----------
                    break;
            }
            // Returns the shared buffer, which the next call replaces.
            return mSendMsgBufer;
        }
        #endregion
    }
}
