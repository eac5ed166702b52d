/*
 * Accepts a TCP client on port 9898 at the local address that matches the configured sIPAdress,
 * and moves bytes between that socket and the shared GlobalVariables receive and send buffers.
 * StartListening runs Listener on its own thread. Listener resets the connection state, binds a
 * listener, then loops: first it waits for a connection, and once one is accepted it polls the
 * client to copy received bytes in and queued bytes out. eEthernetStatus picks the loop's mode,
 * and bKillListenThread ends it. CloseARClientConnection and the zero-byte receive path tear the
 * connection down, set the status back to disconnected, empty the send buffer and clear the gun
 * status bit.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Threading;
namespace WeldMonitoringModule
{
    /// <summary>
    /// Each instance owns a socket list and drives one listener thread. The status, kill flag and
    /// byte buffers the thread works on are GlobalVariables members, so other code sees and
    /// controls the connection through those.
    /// </summary>
    class ARClientEthernet
    {
        // note: static member will hopefully fix issue of accept ASSERTS and exception
        private static Socket _listener = null;
        internal Thread _listThread = null;
        /// <summary>
        /// Holds the listener at index 0 once Bind succeeds, with the accepted client after it; the
        /// connected branch of Listener relies on that order when it drops index 0 from its copies.
        /// </summary>
        private System.Collections.Generic.List<Socket> _sockets = null;
        StateObject state = new StateObject();

        public ARClientEthernet()
        {
            GlobalVariables.bEthernetErrorState = 0;
            this._sockets = new System.Collections.Generic.List<Socket>();
        }

        public void StartListening()
        {
            // Listener blocks in a poll loop, so it gets its own thread; the Thread object is kept
            // in _listThread, which other code in the assembly can reach.
            this._listThread = new Thread(new ThreadStart(Listener));
            this._listThread.Start();
        }

        private void Listener()
        {
            Thread.CurrentThread.Name = "Listener Thread";
            // Starting state for a run: the kill flag is cleared so the loop can run, the
            // sent-byte total is zeroed and the status is set to disconnected, the same values a
            // teardown leaves behind.
            GlobalVariables.bKillListenThread = false;
            GlobalVariables.iCountOfEthernetBytesSent = 0;
            GlobalVariables.eEthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
            Program.dNet1.WMM_Status(0);
            Program.ClearUserLoginArray(); 
            if ((GlobalVariables.objActiveGeneralTable.bAdvanceSettings & (byte)GlobalVariables.SIGNAL_AVAILABLE.Gun_Trigger) != 0)
            {
                Program.dNet1.TriggerControl((byte)GlobalVariables.RTA_eIP_CONTROL_STATE.RTA_EIP_RESET_ESTOP_STATE);  //EIP coms timeout E-stop case
            }

            byte bTemp = (byte)GlobalVariables.RTA_eIP_CONTROL1.RTA_EIP_GUNSTATUS_BIT;
            // ANDing with the inverted bit clears only the gun status bit and leaves every other
            // bit of bControlByte1 unchanged.
            GlobalVariables.sRTAtEIPStruct.bControlByte1 &= (byte)~bTemp;		//Clear Gun status bit

            IPHostEntry ipHost = Dns.GetHostEntry(Dns.GetHostName());
            System.Diagnostics.Debug.WriteLine("Host name : " + ipHost.HostName);
            System.Diagnostics.Debug.WriteLine("IP address List : ");

            for (int i = 0; i < ipHost.AddressList.Length; i++)
            {
                System.Diagnostics.Debug.WriteLine(ipHost.AddressList[i]);
            }

            // Looks for the first local address whose four parts equal those of the configured
            // sIPAdress; that address is the one the listener binds to.
            for (int i = 0; i < ipHost.AddressList.Length; i++)
            {
                string address = ipHost.AddressList[i].ToString();
                char[] delimiterChars = { '.' };
                char[] trimChar = { '0' };		//TrimStart could accept any number of values, so we will use '0'
                string[] words = address.Split(delimiterChars);		// Check the IP address against the eelection CE settings
                string[] words1 = GlobalVariables.sIPAdress.Split(delimiterChars);		//Split the XXX.XXX.XXX.XXX string into XXX, XXX, XXX, XXX
                string str1 = words1[0];
                string str2 = words1[1];
                string str3 = words1[2];
                string str4 = words1[3];
                // TrimStart runs only on parts longer than one character, so a single "0" stays
                // "0". A zero-padded part such as "010" becomes "10", which matches the way
                // IPAddress.ToString writes the local address.
                if (words1[0].Length > 1)		// the element configurator stores any number between 0 - 255 (not as XXX)
                {													// but the IP address is written in big endian form, so we will remove any leading 0's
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
                    GlobalVariables.bKillListenThread = false;
                    // The listener takes TCP port 9898 on the matched address only, not on every
                    // interface.
                    IPEndPoint localEndPoint = new IPEndPoint(ipHost.AddressList[i], 9898);
                    System.Diagnostics.Debug.WriteLine("Local address and port:" + localEndPoint.ToString());

                    _listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // ReuseAddress lets Bind take the port again while an earlier socket on it is
                    // still closing.
                    _listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

                    try
                    {
                        // The status is set before Bind so the loop starts in its accept branch.
                        // If Bind or Listen throws, the close below resets the status to
                        // disconnected and raises the kill flag, so the loop never runs.
                        GlobalVariables.eEthernetStatus = GlobalVariables.ETHERNET_STATUS.listening;
                        _listener.Bind(localEndPoint);
                        _listener.Listen(10);
                        _sockets.Add(_listener);
                        state.listener = _listener;
                    }
                    catch (SocketException listenerror)
                    {
                        this.CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                        System.Diagnostics.Debug.WriteLine("Init Listen Exception" + listenerror.ErrorCode.ToString());
                    }
                    System.Diagnostics.Debug.WriteLine("Start new Listen...");
                    // Stops at the first match and leaves bKillListenThread false from above, so
                    // the poll loop runs.
                    break;
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("No Valid IP Address");
                    // Raised for each address that does not match, but the loop only reaches a
                    // later address after a mismatch. The flag therefore ends true when no local
                    // address matches, and the poll loop is skipped.
                    GlobalVariables.bKillListenThread = true;
                }
            }

            // The flag is tested only at the top of each pass, so a teardown partway through a
            // pass takes effect at the next check.
            while (GlobalVariables.bKillListenThread != true)
            {
                {
                    System.Collections.Generic.List<Socket> readList = new System.Collections.Generic.List<Socket>(_sockets);
                    // read all the sockets that are available (from the copied List), but the select function modifies the list, so 
                    // we make a copy, select each available socket (note: for only ONE connection was is the use for) then perform the 
                    // select in the copied array.

                    if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.listening)
                    {
                        try{
                             // The timeout is in microseconds: 1000 * 10000 is 10,000,000, a 10
                             // second wait. On return the copy holds only sockets ready to read,
                             // and for a listener that means a connection is waiting, so the
                             // Accept below does not block.
                             Socket.Select(readList, null, null, (1000 * 10000));
                        }
                        catch(SocketException ListenError) 
                        {
                            // Passing listening makes the close take the listener off the list
                            // before it shuts the other sockets down.
                            this.CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.listening);// EthernetStatus.connected);
                            System.Diagnostics.Debug.WriteLine("Listen Exception" + ListenError.ErrorCode.ToString());
                            break; 
                        }
                        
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
                                    this.CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                                    System.Diagnostics.Debug.WriteLine("Accept Exception:" + EAcceptError.ErrorCode.ToString());
                                }
                                // The send buffer is emptied on connect, so bytes queued before
                                // the connection are not sent to the new client. The new status
                                // sends the next pass into the connected branch.
                                GlobalVariables.bEthernetSendBuffer.Clear();
                                GlobalVariables.eEthernetStatus = GlobalVariables.ETHERNET_STATUS.connected_send_alive;
                            }
                        }
                        
                    }
                    else
                    {					// create a new connected copy list without the _listener socket
                        System.Collections.Generic.List<Socket> readConnectedList = new System.Collections.Generic.List<Socket>(_sockets);
                        System.Collections.Generic.List<Socket> writeConnectedList = new System.Collections.Generic.List<Socket>(_sockets);

                        // Index 0 is the listener, so the copies hold only client sockets. While
                        // connected the listener is not polled, and further connection attempts
                        // wait in its backlog of 10.
                        readConnectedList.RemoveAt(0);
                        writeConnectedList.RemoveAt(0);
                        try
                        {
                            // 100 * 1000 microseconds is a 0.1 second wait. Afterwards the two
                            // copies hold the sockets that have data to read and those that can
                            // accept a send.
                            Socket.Select(readConnectedList, writeConnectedList, null, 100*1000);// wait for 2 with 1 responding
                        }
                        catch (SocketException SelectError) 
                        {
                            this.CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                            System.Diagnostics.Debug.WriteLine("Select Exception" + SelectError.ErrorCode.ToString());
                            break; 
                        }
                        foreach (Socket availableSocket in readConnectedList)		// readlist is connected sockets.
                        {
                            byte[] buf = new byte[1024];                  
                           
                            try
                            {
                                // Select reported this socket readable, so Receive returns without
                                // waiting: up to 1024 bytes, or 0 if the client has closed.
                                int byteCount = availableSocket.Receive(buf);
                                // Zero bytes means the client closed its end. The teardown is done
                                // here: the listener is closed, the list is emptied, the startup
                                // reset is repeated and the kill flag is raised. The break leaves
                                // only the receive loop, so the send loop still runs over its copy
                                // before the while test ends the thread.
                                if (byteCount == 0)
                                {
                                    _listener.Close();
                                    this._sockets.Clear();
                                    GlobalVariables.eEthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
                                    Program.dNet1.WMM_Status(0);
                                    Program.ClearUserLoginArray();
                                    if ((GlobalVariables.objActiveGeneralTable.bAdvanceSettings & (byte)GlobalVariables.SIGNAL_AVAILABLE.Gun_Trigger) != 0)
                                    {
                                        Program.dNet1.TriggerControl((byte)GlobalVariables.RTA_eIP_CONTROL_STATE.RTA_EIP_RESET_ESTOP_STATE);  //EIP coms timeout E-stop case
                                    }

                                    bTemp = (byte)GlobalVariables.RTA_eIP_CONTROL1.RTA_EIP_GUNSTATUS_BIT;
                                    GlobalVariables.sRTAtEIPStruct.bControlByte1 &= (byte)~bTemp;		//Clear Gun status bit
                                    GlobalVariables.bEthernetSendBuffer.Clear();
                                    GlobalVariables.bKillListenThread = true;
                                    break;
                                }

                                // Only the first byteCount entries of buf are valid; they enter
                                // the shared receive buffer one at a time, in arrival order.
                                for (int i = 0; i < byteCount; i++)
                                {
                                    Byte bTemp1 = buf[i];

                                    GlobalVariables.bEthernetReceiveBuffer.Value = bTemp1;
                                    GlobalVariables.bEthernetReceiveBuffer.NextWrite();			// update the next free location
                                }
                            }
                            catch (SocketException Receive_ex)
                            {
                                this.CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                                System.Diagnostics.Debug.WriteLine("Receive Exception:" + Receive_ex.ErrorCode.ToString());
                            }
                        }                       
                        foreach (Socket writableSocket in writeConnectedList)
                        {
                            byte[] bufOut = new byte[2048];
                            int count = GlobalVariables.bEthernetSendBuffer.Count;		// check for data in the Send Byte Buffer

                            if (count > 0)
                            {
                                // At most 2048 bytes go out per pass, the size of bufOut. With
                                // 5000 bytes queued, this pass sends 2048 and the rest wait for
                                // later passes.
                                if (count > 2048)
                                {
                                    count = 2048;
                                }

                                GlobalVariables.iCountOfEthernetBytesSent = GlobalVariables.iCountOfEthernetBytesSent + count;
                                // Copies count bytes from the shared send buffer and moves
                                // CurrentReadIndex one place per byte through NextTempIndex, so
                                // the next pass starts after them.
                                for (int i = 0; i < count; i++)
                                {
                                    int temp = GlobalVariables.bEthernetSendBuffer.CurrentReadIndex;// read location from the current buffer index
                                    bufOut[i] = GlobalVariables.bEthernetSendBuffer.GetDataAtLocation(temp);       // read the value from the buffer
                                    temp = GlobalVariables.bEthernetSendBuffer.NextTempIndex(temp);                    // update the next free location
                                    GlobalVariables.bEthernetSendBuffer.CurrentReadIndex = temp;			// update the new location
                                }
                                  
                                try
                                {
                                    writableSocket.Send(bufOut, count, SocketFlags.None);

                                }                                
                                catch (SocketException SendError) 
                                {
                                    this.CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                                    System.Diagnostics.Debug.WriteLine("Send Exception:" + SendError.ErrorCode.ToString());
                                    break; 
                                }
                            }
                        }
    
                    }
                    // The 10 ms sleep limits how fast the loop spins when Select returns at once,
                    // as it does whenever a socket is writable.
                    Thread.Sleep(10);
                }
            }

            System.Diagnostics.Debug.WriteLine("Listener Thread While Loop Exit");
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
                System.Diagnostics.Debug.WriteLine("Accept Exception:" + AcceptError.ErrorCode.ToString());
            }
            
        }
        
        /// <summary>
        /// Shuts down and closes the sockets in the list and the listener, then empties the list
        /// and resets the shared state to disconnected, including the login array, the gun status
        /// bit and the send buffer. It ends by raising the kill flag, which stops the poll loop at
        /// its next check.
        /// </summary>
        public void CloseARClientConnection(GlobalVariables.ETHERNET_STATUS iTemp)
        {
            // With listening, index 0 (the listener) is taken out first, so the loop below covers
            // only clients; the listener is still closed afterwards through _listener.
            if (this._sockets != null && iTemp == GlobalVariables.ETHERNET_STATUS.listening)
            {
                this._sockets.RemoveAt(0);  //disconnectes listening socket
            }
            // Shutdown can throw for the listener or an unconnected socket; the socket is still
            // closed and the loop goes on to the next.
            foreach (Socket closeSocket in _sockets)
            {
                try
                {
                    closeSocket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException CloseSocketError)
                {
                    System.Diagnostics.Debug.WriteLine("Close Socket Exception:" + CloseSocketError.ErrorCode.ToString());
                }
                closeSocket.Close();
            }
   
            // Closed through the static field as well, because the list may no longer hold it.
            // Closing a socket that is already closed has no further effect.
            if (_listener != null)
            {
                try
                {
                    _listener.Close();
                }
                catch (SocketException CloseSocketError)
                {
                    System.Diagnostics.Debug.WriteLine("Close Socket Exception:" + CloseSocketError.ErrorCode.ToString());
                }
            }
            this._sockets.Clear();
            GlobalVariables.eEthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
            Program.dNet1.WMM_Status(0);
            Program.ClearUserLoginArray();
            if ((GlobalVariables.objActiveGeneralTable.bAdvanceSettings & (byte)GlobalVariables.SIGNAL_AVAILABLE.Gun_Trigger) != 0)
            {
                Program.dNet1.TriggerControl((byte)GlobalVariables.RTA_eIP_CONTROL_STATE.RTA_EIP_RESET_ESTOP_STATE);  //EIP coms timeout E-stop case
            }
            byte bTemp = (byte)GlobalVariables.RTA_eIP_CONTROL1.RTA_EIP_GUNSTATUS_BIT;
            GlobalVariables.sRTAtEIPStruct.bControlByte1 &= (byte)~bTemp;		//Clear Gun status bit
            Program.objRTA460MessageHandler.BuildRTAtEIPMessage();      //make sure this message gets sent if not already
            GlobalVariables.bEthernetSendBuffer.Clear();
            // Stops the poll loop; a new connection needs another StartListening call, which
            // resets these flags again.
            GlobalVariables.bKillListenThread = true;
            GlobalVariables.iHeartBeatPolling = 3;
        }
    }
}
