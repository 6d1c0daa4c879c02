/*
 * Opens a TCP connection to a module on port 502 with a bounded wait. TCP_connection builds the
 * endpoint, calls ConnectToserver with 5000 ms and records the result in bConnected, returning
 * false when connecting fails. An unparsable address string is not caught and still throws.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace WF2KUtility
{
    public class TCPSocket
    {
        public IPEndPoint TcpEndPoint;
        public Socket TcpSocket;
        public byte[] SendBufer;
        public byte[] ReceiveBufer;
        public bool bConnected = false;
        public bool DirectConfig = false;

        /// <summary>
        /// Tcp連線
        /// </summary>
        /// <param name="IPAddr"></param>
        /// <returns></returns>
        public bool TCP_connection(string IPAddr)
        {
            //TCP
            TcpEndPoint = new IPEndPoint(IPAddress.Parse(IPAddr), 502);

            try
            {
                // The 5000 ms become 5,000,000 microseconds for Poll inside ConnectToserver.
                TcpSocket = ConnectToserver(TcpEndPoint, 5000);
                bConnected = true;

                return true;

            }
            catch
            {
                bConnected = false;

                return false;

            }
        }

        /// <summary>
        /// 加入timeout的建立WIFI連線功能,避免無回應時會造成軟體HANG住
        /// </summary>
        /// <param name="endPoint"></param>
        /// <param name="timeoutMs"></param>
        /// <returns></returns>
        public static Socket ConnectToserver(IPEndPoint endPoint, int timeoutMs)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Blocking reads on the returned socket give up after 100 ms.
            socket.ReceiveTimeout = 100;
            int outtime;
            try
            {
                socket.Blocking = false;
                socket.Connect(endPoint);
            }
            catch (SocketException exc)
            {
                // A nonblocking Connect normally throws WouldBlock while the handshake is under
                // way. Only that case goes on to wait, and any other error closes the socket and
                // rethrows.
                if (exc.ErrorCode != (int)SocketError.WouldBlock)    // if it is not a BlockingOperationInProgress, then rethrow the exception. 
                {
                    socket.Close();
                    throw;
                }

                // wait a specified amount of time for it to connect 
                outtime = timeoutMs * 1000;   // timeout in microseconds 
                // Becoming writable within the timeout marks a finished connection; otherwise the
                // socket is closed.
                if (!socket.Poll(outtime, SelectMode.SelectWrite))   // wait until timeout for writable 
                {
                    socket.Close();
                    throw new Exception("Fail to connect with the module.");
                }
                // Restores blocking mode so that later sends and receives wait normally.
                socket.Blocking = true;
                return socket;
            }

            return socket;
        }


    }
}
