// STAND-IN, not the real product: the WF-20xx Wi-Fi modules and the EIP modules are outside hardware.
// This program answers, on the loopback addresses it is given, what the WF-20xx Client sends:
// UDP search and SSID list (port 57188, replies to the sender's port 54321), Modbus TCP on port 502
// for WF modules, EtherNet/IP encapsulation on ports 502 and 44818 for EIP modules.
// It only ever replies to the address a request came from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WFModuleStandIn
{
    public class Network
    {
        public string Ssid, Security, Rssi;
    }

    public class Module
    {
        public const int BLOCK = 0x80;               // network block 0x80..0xEA, one register per byte
        public readonly string Model;
        public IPAddress Address;
        public readonly ushort[] Holding = new ushort[256];
        public readonly ushort[] Input;
        public byte[] ConfigureData;                 // EIP modules: the configure data with its CRC
        public int Saves, Reboots;
        public bool Locked;                          // a locked module refuses every write (exception 4)
        internal readonly List<TcpListener> Listeners = new List<TcpListener>();

        public Module(string model, IPAddress address, ushort[] ai, bool differential)
        {
            Model = model;
            Address = address;
            byte[] ip = address.GetAddressBytes();
            int channels = model == "WF-2017" ? 16 : 10;
            Input = new ushort[channels + (model == "WF-2017" ? 1 : 2)];
            Holding[62] = 1;                         // CJC enable (a WF-2017's channel 11 type is there too)
            for (int ch = 0; ch < channels; ch++)
            {
                Input[ch] = ch < ai.Length ? ai[ch] : (ushort)(1000 * (ch + 1));
                Holding[51 + ch] = 8;                // -10 ~ +10 V
            }
            if (model == "WF-2017")
                Input[16] = (ushort)(differential ? 0 : 1);
            else
                Input[10] = 253;                     // CJC temperature x10
            Holding[50] = (ushort)((1 << channels) - 1);
            Holding[246] = 35;                       // RSSI
            byte[] block = new byte[107];
            block[0] = 1;                            // Net ID
            for (int i = 0; i < 4; i++)
            {
                block[2 + i] = ip[3 - i];            // IP, last octet first
                block[6 + i] = i == 0 ? (byte)254 : ip[3 - i];
                block[10 + i] = i == 0 ? (byte)0 : (byte)255;
            }
            new byte[] { 0x1C, 0x95, 0x5D, 0x00, ip[2], ip[3] }.CopyTo(block, 14);
            block[20] = 1; block[21] = 3; block[22] = 6; // Wi-Fi mode, encryption, channel
            Encoding.ASCII.GetBytes("12345678").CopyTo(block, 23);
            Encoding.ASCII.GetBytes(model).CopyTo(block, 87);
            for (int i = 0; i < block.Length; i++)
                Holding[BLOCK + i] = block[i];
            if (!IsWF)
                ConfigureData = DefaultConfigureData(model, ip);
        }

        public bool IsWF { get { return Model.StartsWith("WF-"); } }

        public byte Block(int i) { return (byte)Holding[BLOCK + i]; }

        string Dotted(int at) { return Block(at + 3) + "." + Block(at + 2) + "." + Block(at + 1) + "." + Block(at); }

        public string SearchReply()
        {
            string mac = string.Join(":", Enumerable.Range(14, 6).Select(i => Block(i).ToString("X2")));
            return "LANNOTRA7188E,80,NAME=" + Model + ",ALIAS=WF7188,LOCK=" + (Locked ? 1 : 0) + ",DHCP=" + Block(1) + ",IP=" + Dotted(2)
                + ",MASK=" + Dotted(10) + ",GATEWAY=" + Dotted(6) + ",MAC=" + mac + ",MBID=" + Block(0) + "\r\n";
        }

        public IPAddress BlockAddress()
        {
            return IPAddress.Parse(Dotted(2));
        }

        static byte[] DefaultConfigureData(string model, byte[] ip)
        {
            bool is2042 = model == "EIP_2042";
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((ushort)2021); w.Write((byte)12); w.Write((byte)10);
            w.Write((uint)(20420000 + ip[3]));
            w.Write(new byte[] { 0x1C, 0x95, 0x5D, 0x01, ip[2], ip[3] });
            w.Write(ip);
            w.Write(new byte[] { 255, 255, 255, 0 });
            w.Write(new byte[] { ip[0], ip[1], ip[2], 254 });
            w.Write((byte)0);                            // DHCP
            w.Write((ushort)(is2042 ? 2 : 4));           // EIP input length: 2 marks the 2042
            w.Write((ushort)(is2042 ? 2 : 1));           // EIP output length
            w.Write((byte)0); w.Write((byte)0);          // hardware mode, byte order
            for (int i = 0; i < 3; i++)                  // DO current, power-on and safe values
            {
                if (is2042) w.Write((ushort)0); else w.Write((byte)0);
            }
            w.Write((byte)5);                            // safe delay
            byte[] data = ms.ToArray();
            ushort crc = StandIn.Crc(data, data.Length);
            return data.Concat(new byte[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
        }
    }

    public class StandIn : IDisposable
    {
        public const int SEARCH_PORT = 57188, REPLY_PORT = 54321;
        public readonly List<Module> Modules = new List<Module>();
        public readonly List<Network> Networks = new List<Network>();
        readonly List<UdpClient> searchSockets = new List<UdpClient>();
        readonly List<TcpClient> clients = new List<TcpClient>();
        volatile bool running;

        // args: MODEL@ADDRESS ... [--networks SSID/SECU/RSSI,...] [--ai v0,v1,...] [--differential] [--locked]
        public StandIn(string[] args)
        {
            ushort[] ai = new ushort[0];
            bool differential = false, locked = false;
            List<string> modules = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--networks")
                    Networks.AddRange(args[++i].Split(',').Select(n => n.Split('/'))
                        .Select(p => new Network { Ssid = p[0], Security = p[1], Rssi = p[2] }));
                else if (args[i] == "--ai")
                    ai = args[++i].Split(',').Select(v => ushort.Parse(v)).ToArray();
                else if (args[i] == "--differential")
                    differential = true;
                else if (args[i] == "--locked")
                    locked = true;
                else
                    modules.Add(args[i]);
            }
            if (Networks.Count == 0)
            {
                Networks.Add(new Network { Ssid = "Office-AP", Security = "WPA2", Rssi = "38" });
                Networks.Add(new Network { Ssid = "Lab-WiFi", Security = "WPA", Rssi = "55" });
                Networks.Add(new Network { Ssid = "Guest", Security = "OPEN", Rssi = "72" });
            }
            foreach (string m in modules)
            {
                string[] p = m.Split('@');
                IPAddress address = IPAddress.Parse(p[1]);
                if (!IPAddress.IsLoopback(address))
                    throw new ArgumentException(p[1] + " is not a loopback address");
                Modules.Add(new Module(p[0], address, ai, differential) { Locked = locked });
            }
        }

        public void Start()
        {
            running = true;
            foreach (Module m in Modules)
            {
                if (m.IsWF && !searchSockets.Any(s => ((IPEndPoint)s.Client.LocalEndPoint).Address.Equals(m.Address)))
                {
                    UdpClient udp = new UdpClient(new IPEndPoint(m.Address, SEARCH_PORT));
                    searchSockets.Add(udp);
                    Run(() => ServeSearch(udp));
                }
                Listen(m);
            }
        }

        void Listen(Module m)
        {
            foreach (int port in m.IsWF ? new[] { 502 } : new[] { 502, 44818 })
            {
                TcpListener listener = new TcpListener(m.Address, port);
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
                lock (m.Listeners) m.Listeners.Add(listener);
                Run(() =>
                {
                    while (running)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        lock (clients) clients.Add(client);
                        Run(() =>
                        {
                            using (client)
                            using (NetworkStream stream = client.GetStream())
                            {
                                if (m.IsWF) ServeModbus(m, stream); else ServeEip(m, stream);
                            }
                        });
                    }
                });
            }
        }

        static void Run(Action action)
        {
            Thread t = new Thread(() => { try { action(); } catch (Exception) { } });
            t.IsBackground = true;
            t.Start();
        }

        public void Dispose()
        {
            running = false;
            foreach (UdpClient udp in searchSockets) udp.Close();
            lock (clients) clients.ForEach(c => c.Close());
            foreach (Module m in Modules)
                lock (m.Listeners) { m.Listeners.ForEach(l => l.Stop()); m.Listeners.Clear(); }
        }

        void ServeSearch(UdpClient udp)
        {
            while (running)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                string request = Encoding.ASCII.GetString(udp.Receive(ref from));
                List<string> replies = new List<string>();
                if (request.StartsWith("LANNOTRA7188E,00"))
                    replies.AddRange(Modules.Where(m => m.IsWF).Select(m => { lock (m) return m.SearchReply(); }));
                else if (request.StartsWith("LANNOTRA7188E,60"))
                    replies.AddRange(Modules.Where(m => m.IsWF).Select(m => "LANNOTRA7188E,60,SSIDNum=" + Networks.Count
                        + ";SSID=" + string.Concat(Networks.Select(n => n.Ssid + ";"))
                        + "RSSI=" + string.Concat(Networks.Select(n => n.Rssi + ";"))
                        + "SECU=" + string.Concat(Networks.Select(n => n.Security + ";"))));
                foreach (string reply in replies)
                {
                    byte[] data = Encoding.ASCII.GetBytes(reply);
                    udp.Send(data, data.Length, new IPEndPoint(from.Address, REPLY_PORT));
                }
            }
        }

        static bool ReadFully(Stream stream, byte[] buf, int count)
        {
            for (int got = 0, n; got < count; got += n)
            {
                n = stream.Read(buf, got, count - got);
                if (n <= 0) return false;
            }
            return true;
        }

        // The client sends every request as a whole 255-byte buffer; the MBAP length says how much is the request
        void ServeModbus(Module m, NetworkStream stream)
        {
            byte[] f = new byte[255];
            while (running && ReadFully(stream, f, f.Length))
            {
                int len = (f[4] << 8) | f[5], fc = f[7];
                int addr = (f[8] << 8) | f[9], qty = (f[10] << 8) | f[11];
                byte[] pdu;
                lock (m)
                {
                    ushort[] table = fc == 4 ? m.Input : m.Holding;
                    if (fc != 3 && fc != 4 && fc != 16)
                        pdu = new byte[] { (byte)(fc | 0x80), 1 };
                    else if (len < 6 || 6 + len > f.Length || qty < 1 || qty > 125
                             || (fc == 16 && (f[12] != 2 * qty || len != 7 + 2 * qty)))
                        pdu = new byte[] { (byte)(fc | 0x80), 3 };
                    else if (addr + qty > table.Length)
                        pdu = new byte[] { (byte)(fc | 0x80), 2 };
                    else if (fc == 16 && m.Locked)
                        pdu = new byte[] { (byte)(fc | 0x80), 4 };
                    else if (fc == 16)
                    {
                        for (int i = 0; i < qty; i++)
                            m.Holding[addr + i] = (ushort)((f[13 + 2 * i] << 8) | f[14 + 2 * i]);
                        if (addr + qty > 255 && m.Holding[255] == 0x504A)
                            Save(m);
                        pdu = new byte[] { (byte)fc, f[8], f[9], f[10], f[11] };
                    }
                    else
                    {
                        pdu = new byte[2 + 2 * qty];
                        pdu[0] = (byte)fc;
                        pdu[1] = (byte)(2 * qty);
                        for (int i = 0; i < qty; i++)
                        {
                            pdu[2 + 2 * i] = (byte)(table[addr + i] >> 8);
                            pdu[3 + 2 * i] = (byte)table[addr + i];
                        }
                    }
                }
                byte[] reply = new byte[7 + pdu.Length];
                reply[0] = f[0]; reply[1] = f[1];
                reply[4] = (byte)((pdu.Length + 1) >> 8); reply[5] = (byte)(pdu.Length + 1);
                reply[6] = f[6];
                pdu.CopyTo(reply, 7);
                stream.Write(reply, 0, reply.Length);
            }
        }

        // Saving takes the network block in force: a new loopback IP moves the module's Modbus listener there
        void Save(Module m)
        {
            m.Holding[255] = 0;
            m.Saves++;
            IPAddress address = m.BlockAddress();
            if (address.Equals(m.Address) || !IPAddress.IsLoopback(address))
                return;
            lock (m.Listeners) { m.Listeners.ForEach(l => l.Stop()); m.Listeners.Clear(); }
            m.Address = address;
            Listen(m);
        }

        void ServeEip(Module m, NetworkStream stream)
        {
            byte[] header = new byte[24];
            while (running && ReadFully(stream, header, 24))
            {
                ushort command = BitConverter.ToUInt16(header, 0);
                byte[] data = new byte[BitConverter.ToUInt16(header, 2)];
                if (!ReadFully(stream, data, data.Length))
                    return;
                byte[] body;
                if (command == 0x65)                           // RegisterSession
                {
                    Array.Copy(BitConverter.GetBytes((uint)new Random().Next(1, int.MaxValue)), 0, header, 4, 4);
                    body = new byte[] { 1, 0, 0, 0 };
                }
                else if (command == 0x6F && data.Length >= 24)  // SendRRData
                {
                    byte[] cip = data.Skip(16).Take(BitConverter.ToUInt16(data, 14)).ToArray();
                    byte[] answer = Cip(m, cip);
                    MemoryStream ms = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(ms);
                    w.Write((uint)0); w.Write((ushort)0);        // interface handle, timeout
                    w.Write((ushort)2);                          // item count
                    w.Write((ushort)0); w.Write((ushort)0);      // null address item
                    w.Write((ushort)0xB2); w.Write((ushort)answer.Length);
                    w.Write(answer);
                    body = ms.ToArray();
                }
                else
                    continue;                                    // UnRegisterSession and others: no reply
                Array.Copy(BitConverter.GetBytes((ushort)body.Length), 0, header, 2, 2);
                Array.Clear(header, 8, 4);                       // status
                Array.Clear(header, 20, 4);                      // options
                stream.Write(header.Concat(body).ToArray(), 0, 24 + body.Length);
            }
        }

        // CIP services: 0x32 get configure data, 0x33 set it (CRC checked), 0x99 reboot; the request path is 8 bytes
        static byte[] Cip(Module m, byte[] cip)
        {
            byte service = cip.Length > 0 ? cip[0] : (byte)0;
            byte[] payload = cip.Skip(8).ToArray();
            lock (m)
            {
                int size = m.ConfigureData.Length;
                if (service == 0x32)
                    return new byte[] { 0xB2, 0, 0, 0 }.Concat(m.ConfigureData).ToArray();
                if (service == 0x33)
                {
                    if (payload.Length < size || Crc(payload, size) != 0)
                        return new byte[] { 0xB3, 0, 0x09, 0 };
                    m.ConfigureData = payload.Take(size).ToArray();
                    return new byte[] { 0xB3, 0, 0, 0 };
                }
                if (service == 0x99)
                {
                    m.Reboots++;
                    return new byte[] { 0x99, 0, 0, 0 };
                }
                return new byte[] { (byte)(service | 0x80), 0, 0x08, 0 };
            }
        }

        // CRC-16/MODBUS
        public static ushort Crc(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            return crc;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            StandIn standIn = new StandIn(args);
            standIn.Start();
            foreach (Module m in standIn.Modules)
                Console.WriteLine("stand-in " + m.Model + " on " + m.Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
