/*
 * Runs a second TCP bridge like ARClientEthernet, on port 9899, using its own OPC set of globals:
 * eOPCEthernetStatus, bOPCKillListenThread and the bOPCEthernetReceiveBuffer and
 * bOPCEthernetSendBuffer buffers. StartListening puts Listener on its own thread. Listener binds
 * to the local address that matches sIPAdress and waits up to 10 seconds at a time for a
 * connection. After that it polls the client every 0.1 seconds, copying received bytes into the
 * receive buffer and sending up to 2048 queued bytes per pass from the send buffer. Teardown here
 * touches only the sockets and the OPC globals, with no login, trigger or gun-bit handling.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Text;		// for the sb object used on read data (ASCII DATA)
using System.Threading;

namespace WeldMonitoringModule
{
    /// <summary>
    /// Keeps its own socket list and listener, apart from ARClientEthernet's, so the two
    /// connections open and close independently.
    /// </summary>
    class OPC_Ethernet
    {
        // note: static member will hopefully fix issue of accept ASSERTS and exception
        private static Socket _listener = null;
        internal Thread _listThread = null;
        /// <summary>
        /// Index 0 holds the listener after a successful Bind and the accepted client follows it;
        /// the connected branch drops index 0 on that basis.
        /// </summary>
        private System.Collections.Generic.List<Socket> _sockets = null;
        StateObject state = new StateObject();

        public OPC_Ethernet()
        {
            GlobalVariables.bOPCEthernetErrorState = 0;
            this._sockets = new System.Collections.Generic.List<Socket>();
        }

        public void StartListening()
        {
            this._listThread = new Thread(new ThreadStart(Listener));
            this._listThread.Start();
        }

        private void Listener()
        {
            Thread.CurrentThread.Name = "OPC Listener Thread";
            // Resets the OPC flag, byte total and status before the address search, so each run
            // starts from disconnected.
            GlobalVariables.bOPCKillListenThread = false;
            GlobalVariables.iOPCCountOfEthernetBytesSent = 0;
            GlobalVariables.eOPCEthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
            IPHostEntry ipHost = Dns.GetHostEntry(Dns.GetHostName());
            System.Diagnostics.Debug.WriteLine("OPC Host name : " + ipHost.HostName);
            System.Diagnostics.Debug.WriteLine("OPC IP address List : ");

            for (int i = 0; i < ipHost.AddressList.Length; i++)
            {
                System.Diagnostics.Debug.WriteLine(ipHost.AddressList[i]);
            }

            // Uses the same configured sIPAdress as the other listener, so both bind to one
            // interface and differ only in port.
            for (int i = 0; i < ipHost.AddressList.Length; i++)
            {
                string address = ipHost.AddressList[i].ToString();
                char[] delimiterChars = { '.' };
                char[] trimChar = { '0' };
                string[] words = address.Split(delimiterChars);
                string[] words1 = GlobalVariables.sIPAdress.Split(delimiterChars);
                string str1 = words1[0];
                string str2 = words1[1];
                string str3 = words1[2];
                string str4 = words1[3];
                // A part longer than one character loses its leading zeros, so "010" compares as
                // "10" while a lone "0" stays "0".
                if (words1[0].Length > 1)
                {
                    str1 = words1[0].TrimStart(trimChar);
                }
                if (words1[1].Length > 1)
                {
                    str2 = words1[1].TrimStart(trimChar);
                }
                if (words1[2].Length > 1)
                {
                    str3 = words1[2].TrimStart(trimChar);
                }
                if (words1[3].Length > 1)
                {
                    str4 = words1[3].TrimStart(trimChar);
                }

                if (((str1 == words[0]) && (str2 == words[1]) && (str3 == words[2]) && (str4 == words[3])))
                {
                    GlobalVariables.bOPCKillListenThread = false;
                    // Port 9899 keeps this listener apart from the 9898 one on the same address.
                    IPEndPoint localEndPoint = new IPEndPoint(ipHost.AddressList[i], 9899);
                    System.Diagnostics.Debug.WriteLine("OPC Local address and port:" + localEndPoint.ToString());

                    _listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    _listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

                    try
                    {
                        // Set before Bind so the first pass accepts. A failed Bind or Listen goes
                        // through the close instead, which sets the status to disconnected and the
                        // kill flag to true, so the loop is skipped.
                        GlobalVariables.eOPCEthernetStatus = GlobalVariables.ETHERNET_STATUS.listening;
                        _listener.Bind(localEndPoint);
                        _listener.Listen(10);
                        _sockets.Add(_listener);
                        state.listener = _listener;
                    }
                    catch (SocketException listenerror)
                    {
                        this.OPCCloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                        System.Diagnostics.Debug.WriteLine("OPC Init Listen Exception" + listenerror.ErrorCode.ToString());
                    }
                    System.Diagnostics.Debug.WriteLine("OPC Start new Listen...");
                    // Leaves at the first matching address with the kill flag still false.
                    break;
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("OPC No Valid IP Address");
                    // Stays true only while no address has matched; a match clears it and breaks
                    // out, so it ends true when none matches.
                    GlobalVariables.bOPCKillListenThread = true;
                }
            }

  
            while (GlobalVariables.bOPCKillListenThread != true)
            {
                // Select removes the sockets that are not ready from the list it is given, so it
                // works on a copy and _sockets keeps every socket.
                System.Collections.Generic.List<Socket> readList = new System.Collections.Generic.List<Socket>(_sockets);
                if (GlobalVariables.eOPCEthernetStatus == GlobalVariables.ETHERNET_STATUS.listening)
                {
                    try
                    {
                        // Waits up to 10 seconds, 1000 * 10000 microseconds, for the listener to
                        // become readable, which means a connection is pending.
                        Socket.Select(readList, null, null, (1000 * 10000));
                    }
                    catch (SocketException ListenError)
                    {
                        this.OPCCloseARClientConnection(GlobalVariables.ETHERNET_STATUS.listening);// EthernetStatus.connected);
                        System.Diagnostics.Debug.WriteLine("OPC Listen Exception" + ListenError.ErrorCode.ToString());
                        break;
                    }

                    // After a timeout the list is empty and the pass only sleeps before waiting
                    // again.
                    if (readList.Count != 0)
                    {
                        if (readList[0] == _listener)
                        {
                            try
                            {
                                Socket acceptSocket = _listener.Accept();
                                this._sockets.Add(acceptSocket);
                            }
                            catch (SocketException EAcceptError)
                            {
                                this.OPCCloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                                System.Diagnostics.Debug.WriteLine("OPC Accept Exception:" + EAcceptError.ErrorCode.ToString());
                            }
                            // Drops anything queued before the client connected; the new status
                            // moves the next pass to the connected branch.
                            GlobalVariables.bOPCEthernetSendBuffer.Clear();
                            GlobalVariables.eOPCEthernetStatus = GlobalVariables.ETHERNET_STATUS.connected_send_alive;
                        }
                    }
                }
                else
                {
                    // create a new connected copy list without the _listener socket
                    System.Collections.Generic.List<Socket> readConnectedList = new System.Collections.Generic.List<Socket>(_sockets);
                    System.Collections.Generic.List<Socket> writeConnectedList = new System.Collections.Generic.List<Socket>(_sockets);

                    // Removes the listener at index 0, so only the client is polled and no further
                    // connection is accepted while connected.
                    readConnectedList.RemoveAt(0);
                    writeConnectedList.RemoveAt(0);
                    try
                    {
                        // A 0.1 second wait, 1000 * 100 microseconds; the copies come back holding
                        // only the sockets ready to read or to write.
                        Socket.Select(readConnectedList, writeConnectedList, null, (1000 * 100));// wait for 2 with 1 responding
                    }
                    catch (SocketException SelectError)
                    {
                        this.OPCCloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                        System.Diagnostics.Debug.WriteLine("OPC Select Exception" + SelectError.ErrorCode.ToString());
                        break;
                    }
                    foreach (Socket availableSocket in readConnectedList)		// readlist is connected sockets.
                    {
                        byte[] buf = new byte[1024];

                        try
                        {
                            // Returns up to 1024 bytes without blocking, since Select found the
                            // socket readable; 0 means the peer closed.
                            int byteCount = availableSocket.Receive(buf);
                            // On a peer close the listener is closed and the list emptied here,
                            // and the kill flag is raised. The break ends only the receive loop,
                            // and the while test ends the thread after this pass.
                            if (byteCount == 0)
                            {
                                _listener.Close();
                                this._sockets.Clear();
                                GlobalVariables.eOPCEthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
                                GlobalVariables.bOPCEthernetSendBuffer.Clear();
                                GlobalVariables.bOPCKillListenThread = true;
                                break;
                            }

                            // Only buf[0] to buf[byteCount - 1] came from this Receive, and they
                            // are appended in order.
                            for (int i = 0; i < byteCount; i++)
                            {
                                Byte bTemp = buf[i];

                                GlobalVariables.bOPCEthernetReceiveBuffer.Value = bTemp;
                                GlobalVariables.bOPCEthernetReceiveBuffer.NextWrite();			// update the next free location
                            }
                        }
                        catch (SocketException Receive_ex)
                        {
                            this.OPCCloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                            System.Diagnostics.Debug.WriteLine("OPC Receive Exception:" + Receive_ex.ErrorCode.ToString());
                        }
                    }
                    foreach (Socket writableSocket in writeConnectedList)
                    {
                        byte[] bufOut = new byte[2048];
                        // Read once for this socket; bytes queued later go out on a following
                        // pass.
                        int count = GlobalVariables.bOPCEthernetSendBuffer.Count;		// check for data in the Send Byte Buffer

                        if (count > 0)
                        {
                            // Caps one send at bufOut's 2048 bytes; with 3000 queued, 2048 go now
                            // and 952 wait.
                            if (count > 2048)
                            {
                                count = 2048;
                            }

                            // Counts bytes handed to Send since Listener last started and zeroed
                            // it.
                            GlobalVariables.iOPCCountOfEthernetBytesSent = GlobalVariables.iOPCCountOfEthernetBytesSent + count;
                            for (int i = 0; i < count; i++)
                            {
                                int temp = GlobalVariables.bOPCEthernetSendBuffer.CurrentReadIndex;// read location from the current buffer index
                                bufOut[i] = GlobalVariables.bOPCEthernetSendBuffer.GetDataAtLocation(temp);       // read the value from the buffer
                                temp = GlobalVariables.bOPCEthernetSendBuffer.NextTempIndex(temp);                    // update the next free location
                                GlobalVariables.bOPCEthernetSendBuffer.CurrentReadIndex = temp;			// update the new location
                            }

                            try
                            {
                                writableSocket.Send(bufOut, count, SocketFlags.None);

                            }
                            catch (SocketException SendError)
                            {
                                this.OPCCloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                                System.Diagnostics.Debug.WriteLine("OPC Send Exception:" + SendError.ErrorCode.ToString());
                                break;
                            }
                        }
                    }

                }
                // Sleeps 10 ms between passes, which keeps the connected branch from spinning when
                // the socket is always writable.
                Thread.Sleep(10);
            }

            System.Diagnostics.Debug.WriteLine("OPC Listener Thread While Loop Exit");
        }

        private void DoAccept()
        {
            try
            {
                Socket acceptSocket = _listener.Accept();
                this._sockets.Add(acceptSocket);
            }
            catch (SocketException AcceptError)
            {
                System.Diagnostics.Debug.WriteLine("OPC Accept Exception:" + AcceptError.ErrorCode.ToString());
            }

        }

        /// <summary>
        /// Closes the sockets in the list, then the listener through the static field, empties the
        /// list and resets the OPC globals to disconnected. The raised kill flag stops the poll
        /// loop at its next check.
        /// </summary>
        public void OPCCloseARClientConnection(GlobalVariables.ETHERNET_STATUS iTemp)
        {
            // With listening, the listener is taken out at index 0 so the loop below shuts down
            // only client sockets.
            if (this._sockets != null && iTemp == GlobalVariables.ETHERNET_STATUS.listening)
            {
                this._sockets.RemoveAt(0);  //disconnectes listening socket
            }
            // Shutdown on a listener or an unconnected socket can throw; the socket is still
            // closed and the loop goes on to the next.
            foreach (Socket closeSocket in _sockets)
            {
                try
                {
                    closeSocket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException CloseSocketError)
                {
                    System.Diagnostics.Debug.WriteLine("OPC Close Socket Exception:" + CloseSocketError.ErrorCode.ToString());
                }
                closeSocket.Close();
            }

            // The listener may already be closed by the loop above. It is closed again separately
            // because a close while listening takes it out of the list first.
            if (_listener != null)
            {
                try
                {
                    _listener.Close();
                }
                catch (SocketException CloseSocketError)
                {
                    System.Diagnostics.Debug.WriteLine("OPC Close Socket Exception:" + CloseSocketError.ErrorCode.ToString());
                }
            }
            // After this the list is empty, so a later Listener run starts it again with the new
            // listener at index 0.
            this._sockets.Clear();
            GlobalVariables.eOPCEthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
            GlobalVariables.bOPCEthernetSendBuffer.Clear();
            GlobalVariables.bOPCKillListenThread = true;
            // The OPC loop stops and iOPCHeartBeatPolling is set to 3; another StartListening call
            // is needed to listen again.
            GlobalVariables.iOPCHeartBeatPolling = 3;
        }
    }
    // State object for reading client data asynchronously<br>
    public class StateObject
    {
        // Client socket.<br>
        public Socket workSocket = null;
        /// <summary>
        /// The only field here that the two Ethernet classes set; each stores its bound listener in
        /// it.
        /// </summary>
        public Socket listener = null;
        // Size of receive buffer.<br>
        public const int BufferSize = 1024;
        // Receive buffer.<br>
        public byte[] buffer = new byte[BufferSize];
        // Received data string.<br>
        public StringBuilder sb = new StringBuilder();
    }
}
