using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace WF2KUtility
{
    public class TcpSocketHoster
    {

        private byte[] GET_CONFIGURE = new byte[] { 0x32, 0x03, 0x20, 0x64, 0x24, 0x01, 0x30, 0x64 };

        private byte[] SET_CONFIGURE = new byte[] { 0x33, 0x03, 0x20, 0x64, 0x24, 0x01, 0x30, 0x64 };

        private byte[] REBOOT = new byte[] { 0x99, 0x03, 0x20, 0x64, 0x24, 0x01, 0x30, 0x64 };

        public byte[] tcpBuffer;

        public EipEncapsulationPack tcpEipEncapsulationPack;

        private int tcpPort;

        private Socket tcpSocket;

        /// <summary>
        /// This is static, so it is shared by all instances. It is set only when the connect in
        /// TcpGetConfigureDat fails.
        /// </summary>
        public static bool IsIPConflict;

        public TcpSocketHoster(int port)
        {
            tcpPort = port;
        }

        /// <summary>
        /// The session order is RegisterSession, then SendRRData with the request, then
        /// UnRegisterSession. The socket is closed whatever happens, and each failure is shown in a
        /// message box rather than thrown.
        /// </summary>
        public bool TcpGetConfigureDat(uint ip)
        {
            IsIPConflict = false;
            bool result = false;
            IPEndPoint ip_endpoint = new IPEndPoint(ip, 502);
            try
            {
                tcpSocket = ConnectToserver(ip_endpoint, 100);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                IsIPConflict = true;
                return false;
            }
            // A new pack is created for each fetch. TcpSetConfigureDat and TcpReboot reuse this
            // pack, and TcpReboot also reuses this buffer, so this method must run on the instance
            // first.
            tcpEipEncapsulationPack = new EipEncapsulationPack();
            tcpBuffer = new byte[4096];
            bool registerSent = true;
            try
            {
                tcpSocket.Send(tcpEipEncapsulationPack.SendEncapsulation(EipEncapsulationPack.EncapsulationCommands.RegisterSession, null));
                tcpSocket.Receive(tcpBuffer);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                registerSent = false;
            }
            // The request is only sent when ReceiveEncapsulation accepts the register reply.
            if (registerSent && tcpEipEncapsulationPack.ReceiveEncapsulation(tcpBuffer))
            {
                bool requestSent = true;
                try
                {
                    tcpSocket.Send(tcpEipEncapsulationPack.SendEncapsulation(EipEncapsulationPack.EncapsulationCommands.SendRRData, GET_CONFIGURE));
                    tcpSocket.Receive(tcpBuffer);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    requestSent = false;
                }
                if (requestSent)
                {
                    if (tcpEipEncapsulationPack.ReceiveEncapsulation(tcpBuffer))
                    {
                        result = true;
                    }
                    // UnRegisterSession is sent even when the reply was rejected. If sending it
                    // fails, the result becomes false.
                    try
                    {
                        tcpSocket.Send(tcpEipEncapsulationPack.SendEncapsulation(EipEncapsulationPack.EncapsulationCommands.UnRegisterSession, null));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        result = false;
                    }
                }
            }
            // Close errors are reported but do not change the result.
            try
            {
                tcpSocket.Shutdown(SocketShutdown.Both);
                tcpSocket.Disconnect(false);
                tcpSocket.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return result;
        }

        public bool TcpSetConfigureDat(uint ip)
        {
            bool result = false;
            // 44818 is the EtherNet/IP encapsulation port.
            IPEndPoint ip_endpoint = new IPEndPoint(ip, 44818);
            try
            {
                tcpSocket = ConnectToserver(ip_endpoint, 100);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            tcpBuffer = new byte[4096];
            bool registerSent = true;
            try
            {
                tcpSocket.Send(tcpEipEncapsulationPack.SendEncapsulation(EipEncapsulationPack.EncapsulationCommands.RegisterSession, null));
                tcpSocket.Receive(tcpBuffer);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                registerSent = false;
            }
            if (registerSent && tcpEipEncapsulationPack.ReceiveEncapsulation(tcpBuffer))
            {
                bool requestSent = true;
                try
                {
                    tcpSocket.Send(tcpEipEncapsulationPack.SendEncapsulation(EipEncapsulationPack.EncapsulationCommands.SendRRData, SET_CONFIGURE));
                    tcpSocket.Receive(tcpBuffer);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    requestSent = false;
                }
                if (requestSent)
                {
                    if (tcpEipEncapsulationPack.ReceiveEncapsulation(tcpBuffer))
                    {
                        result = true;
                    }
                    try
                    {
                        tcpSocket.Send(tcpEipEncapsulationPack.SendEncapsulation(EipEncapsulationPack.EncapsulationCommands.UnRegisterSession, null));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        result = false;
                    }
                }
            }
            try
            {
                tcpSocket.Shutdown(SocketShutdown.Both);
                tcpSocket.Disconnect(false);
                tcpSocket.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return result;
        }

        private static Socket ConnectToserver(IPEndPoint endPoint, int timeoutMs)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Each Receive on the returned socket waits at most 1000 ms.
            socket.ReceiveTimeout = 1000;
            try
            {
                socket.Blocking = false;
                socket.Connect(endPoint);
            }
            catch (SocketException ex)
            {
                if (ex.ErrorCode != (int)SocketError.WouldBlock)
                {
                    socket.Close();
                    throw;
                }
                // timeoutMs is in milliseconds and Poll takes microseconds, so the 100 ms used by
                // the callers becomes 100,000 µs.
                int microSeconds = timeoutMs * 1000;
                if (!socket.Poll(microSeconds, SelectMode.SelectWrite))
                {
                    socket.Close();
                    throw new Exception("Fail to connect with the module.");
                }
                socket.Blocking = true;
                return socket;
            }
            return socket;
        }

        /// <summary>
        /// Sends the request without registering a session and treats any reply as success; the
        /// reply content is not checked.
        /// </summary>
        public bool TcpReboot(uint ip)
        {
            bool result = false;
            IPEndPoint ip_endpoint = new IPEndPoint(ip, 44818);
            try
            {
                tcpSocket = ConnectToserver(ip_endpoint, 100);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            try
            {
                tcpSocket.Send(tcpEipEncapsulationPack.SendEncapsulation(EipEncapsulationPack.EncapsulationCommands.SendRRData, REBOOT));
                tcpSocket.Receive(tcpBuffer);
                result = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            tcpSocket.Close();
            return result;
        }
    }
}
