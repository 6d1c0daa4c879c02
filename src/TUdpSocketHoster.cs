using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace WF2KUtility
{
    /// <summary>
    /// Sends a search request and collects every reply datagram that arrives on the local port until Stop()
    /// </summary>
    public class TUdpSocketHoster
    {
        private int udpPort;

        private UdpClient udpClient;

        private List<byte[]> udpBuffers = new List<byte[]>();

        public TUdpSocketHoster(int port)
        {
            udpPort = port;
        }

        public int GetBufferCount
        {
            get { lock (udpBuffers) return udpBuffers.Count; }
        }

        public byte[][] GetBufferDArray
        {
            get { lock (udpBuffers) return udpBuffers.ToArray(); }
        }

        public void Start(UDPPacketBuffer packet)
        {
            // Closing any previous client first frees the local port, which the new bind below
            // needs.
            Stop();
            lock (udpBuffers) udpBuffers.Clear();
            // The socket is bound before sending, so replies that arrive early are queued.
            udpClient = new UdpClient(new IPEndPoint(IPAddress.Any, udpPort));
            // Lets Send target a broadcast address.
            udpClient.EnableBroadcast = true;
            udpClient.BeginReceive(ReceiveCallback, udpClient);
            udpClient.Send(packet.Data, packet.Data.Length, packet.Host, packet.Port);
        }

        public void GetSSID()
        {
            byte[] tByte = Encoding.ASCII.GetBytes("LANNOTRA7188E,60\r");
            // The host comes from the SearchAddress app setting, and replies are gathered until
            // Stop.
            Start(new UDPPacketBuffer(tByte, ConfigurationManager.AppSettings["SearchAddress"], 57188));
        }

        public void Stop()
        {
            if (udpClient != null)
            {
                // Closing makes the pending EndReceive throw ObjectDisposedException, which ends
                // the receive loop.
                udpClient.Close();
                udpClient = null;
            }
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            // Uses the client this receive was started on, so a callback from an old client never
            // touches a newer one.
            UdpClient client = (UdpClient)ar.AsyncState;
            try
            {
                IPEndPoint remote = null;
                byte[] data = client.EndReceive(ar, ref remote);
                // The lock is shared with the getters because this callback runs on a pool thread.
                lock (udpBuffers) udpBuffers.Add(data);
                // The receive is re-armed after each datagram. Any socket error stops collection
                // until the next Start.
                client.BeginReceive(ReceiveCallback, client);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
            }
        }
    }
}
