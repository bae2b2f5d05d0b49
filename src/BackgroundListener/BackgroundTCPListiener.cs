/*
 * Accepts TCP connections on port 12013, keeping only the most recent accepted socket and closing
 * the one before it. Start blocks its thread until Exit is called or a socket error occurs. Exit
 * sets the stop flag and closes both sockets. Closing the server socket makes a pending Accept
 * throw, which ends Start.
 */
using System;
using System.Net;
using System.Net.Sockets;
using EvlaZo.Common;

namespace EvlaZo.BackgroundListener
{
    /// <summary>
    /// Listens on the background TCP port and keeps only the latest accepted connection.
    /// </summary>
    internal class BackgroundTCPListiener
    {
        private Socket serverSocket;

        /// <summary>
        /// Holds the latest accepted connection; replaced, after closing the old one, each time a
        /// new client connects.
        /// </summary>
        private Socket socketChannelCur;

        private bool isExit = false;

        public BackgroundTCPListiener()
        {
        }

        /// <summary>
        /// Setting isExit before closing keeps Start's loops from continuing once Accept fails on
        /// the closed socket.
        /// </summary>
        public void Exit()
        {
            isExit = true;
            CloseConnectedSocket();
            CloseSocket();
        }

        public void CloseConnectedSocket()
        {
            try
            {
                if (socketChannelCur != null)
                {
                    socketChannelCur.Close();
                }
            }
            catch (Exception closeEx)
            {
                Log.UserErr("Close current connected socket" + closeEx.Message);
            }
            socketChannelCur = null;
        }

        /// <summary>
        /// The finally clears serverSocket even if Close throws, so later calls see no socket.
        /// </summary>
        public void CloseSocket()
        {
            if (serverSocket != null)
            {
                try
                {
                    try
                    {
                        serverSocket.Close();
                    }
                    catch (Exception closeEx)
                    {
                        Log.UserErr("Socket close: " + closeEx.Message);
                    }
                }
                finally
                {
                    serverSocket = null;
                }
            }
        }

        /// <summary>
        /// Binds port 12013 with a backlog of 100. Any exception, whether from binding or from
        /// Accept after Exit, calls Exit and returns. So the outer loop body runs once per call.
        /// </summary>
        public void Start()
        {
            while (!isExit)
            {
                try
                {
                    serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, 12013);
                    serverSocket.Bind(localEndPoint);
                    serverSocket.Listen(100);
                    while (!isExit)
                    {
                        Socket accepted = serverSocket.Accept();
                        // Keep only the newest connection.
                        CloseConnectedSocket();
                        socketChannelCur = accepted;
                        Log.UserInfo("New TCP connect coming:" + socketChannelCur);
                    }
                }
                catch (Exception bindEx)
                {
                    Log.UserErr("Bind [" + 12013 + "]: " + bindEx.Message);
                    Exit();
                    return;
                }
            }
        }
    }
}
