/*
 * Runs a TCP server on port 9897 on a background thread and moves bytes between one connected
 * client and ring buffers held in GlobalVariables. StartListening starts Listener, which first
 * binds to the local address that matches the configured IP, then loops until the shared kill flag
 * is set. While the status is listening, each pass waits up to 10 seconds for a connection. After
 * accepting one, each pass polls the client for readable and writable sockets, appends received
 * bytes to the receive buffer and sends up to 64 queued bytes. RTA460CloseARClientConnection
 * closes every socket, resets the status and buffers, and sets the kill flag that ends the loop.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;

namespace WeldMonitoringModule
{
    class RTA_Ethernet
    {
        public RTA_Ethernet()
        {
            // Clears the error state and creates the socket list before StartListening runs,
            // because Listener adds the bound listener to this list as its first entry.
            GlobalVariables.bRTA460EthernetErrorState = 0;
            _sockets = new List<Socket>();
        }

        public void StartListening()
        {
            // Listener blocks on Select, Accept and Receive, so it runs on its own thread to keep
            // the caller free.
            _listThread = new Thread(Listener);
            _listThread.Start();
        }
        private void Listener()
        {
            Thread.CurrentThread.Name = "RTA460 Listener Thread";
            // Clears any kill flag left from an earlier run so the loop below can start again.
            GlobalVariables.bRTA460KillListenThread = false;
            GlobalVariables.iRTA460CountOfEthernetBytesSent = 0;
            GlobalVariables.eRTA460EthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
            GlobalVariables.iRTA460ListeningCount = 0;
            // Added to find ethernet
            IPHostEntry ipHost = Dns.GetHostEntry(Dns.GetHostName());
            Debug.WriteLine("RTA460 Host name : " + ipHost.HostName);
            Debug.WriteLine("RTA460 IP address List : ");
            for (int ic = 0; ic < ipHost.AddressList.Length; ic++)
            {
                Debug.WriteLine(ipHost.AddressList[ic]);
            }
            // Splits each local address and the configured address into octets and compares them
            // as text; the first full match is used for binding.
            for (int ic = 0; ic < ipHost.AddressList.Length; ic++)
            {
                String sAdress = ipHost.AddressList[ic].ToString();
                char[] delimiterChars = { '.' };
                char[] delimiterChars1 = { '0' };
                String[] sSplit = sAdress.Split(delimiterChars);
                String[] sSplit1 = GlobalVariables.sIPAdress.Split(delimiterChars);
                String sS0, sS1, sS2, sS3;
                sS0 = sSplit1[0];
                sS1 = sSplit1[1];
                sS2 = sSplit1[2];
                sS3 = sSplit1[3];

                if (sSplit1[0].Length > 1)
                {
                    sS0 = sSplit1[0].TrimStart(delimiterChars1); // Remove leading zero t601 does not understand.
                }
                if (sSplit1[1].Length > 1)
                {
                    sS1 = sSplit1[1].TrimStart(delimiterChars1); // Remove leading zero t601 does not understand.
                }
                if (sSplit1[2].Length > 1)
                {
                    sS2 = sSplit1[2].TrimStart(delimiterChars1); // Remove leading zero t601 does not understand.
                }
                if (sSplit1[3].Length > 1)
                {
                    sS3 = sSplit1[3].TrimStart(delimiterChars1); // Remove leading zero t601 does not understand.
                }


                // A mismatch sets the kill flag, but a later matching address clears it again. So
                // the loop stays off only when no address matches.
                if ((sS0 == sSplit[0]) && (sS1 == sSplit[1]) && (sS2 == sSplit[2]) && (sS3 == sSplit[3]))
                {
                    // IP address valid for this unit
                    GlobalVariables.bRTA460KillListenThread = false;
                    IPEndPoint ipEndPoint = new IPEndPoint(ipHost.AddressList[ic], 9897);
                    Debug.WriteLine("RTA460 Local address and port:" + ipEndPoint.ToString());

                    _listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // ReuseAddress lets a new run bind to port 9897 again right after an earlier
                    // listener on it was closed.
                    _listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                    try
                    {
                        GlobalVariables.eRTA460EthernetStatus = GlobalVariables.ETHERNET_STATUS.listening;
                        _listener.Bind(ipEndPoint);
                        _listener.Listen(10);
                        // Keeps the listener at index 0 of _sockets. The client branch below and
                        // the listening case of RTA460CloseARClientConnection both remove index 0
                        // on that basis.
                        _sockets.Add(_listener);	// to hold the listener socket.
                        state.listener = _listener;
                    }
                    catch (SocketException e)
                    {
                        RTA460CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);

                        Debug.WriteLine("RTA460 Init Listen Exception" + e.ErrorCode.ToString());
                    }
                    Debug.WriteLine("RTA460 Start new Listen...");
                    break;
                }
                else // no valid ip address to listen to.
                {
                    Debug.WriteLine("RTA460 No Valid IP Address");

                    // bad ip address put up screen and terminate listen.
                    GlobalVariables.bRTA460KillListenThread = true;
                }
            }


            // Ends when the kill flag is set: by a close, by the peer closing, or because no
            // address matched.
            while (GlobalVariables.bRTA460KillListenThread == false)
            {
                // have to insert a copy of _sockets because select terminates with existing items.
                List<Socket> checkRead = new List<Socket>(_sockets);

                if (GlobalVariables.eRTA460EthernetStatus == GlobalVariables.ETHERNET_STATUS.listening)
                {
                    try
                    {
                        const int MICROSECOND = 1000000;
                        // Select takes its timeout in microseconds, so 10 * 1000000 gives a 10
                        // second wait for a pending connection.
                        const int timeout = 10 * MICROSECOND;	// Wait time 10 seconds
                        Socket.Select(checkRead, null, null, timeout);
                    }
                    catch (SocketException e)
                    {
                        RTA460CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.listening);

                        Debug.WriteLine("RTA460 Listen Exception" + e.ErrorCode.ToString());

                        break;
                    }

                    // After Select, checkRead holds only the ready sockets. A readable listener
                    // means a connection is waiting, so Accept will not block.
                    if ((checkRead.Count != 0) && (checkRead[0] == _listener))	// only item in the group is the listen socket.
                    {
                        try
                        {
                            Socket s = _listener.Accept();	// ready to accept connection.
                            _sockets.Add(s);
                        }
                        catch (SocketException e)
                        {
                            RTA460CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);

                            Debug.WriteLine("RTA460 Accept Exception:" + e.ErrorCode.ToString());
                        }
                        // Drops bytes queued before this client connected. The new status then
                        // sends the next pass into the client branch.
                        GlobalVariables.bRTA460EthernetSendBuffer.Clear();
                        // send socket was established so kick off the automata.
                        GlobalVariables.eRTA460EthernetStatus = GlobalVariables.ETHERNET_STATUS.connected_send_alive;
                    }
                }
                else // connected, yeah. just asking for connections spoil it.
                {
                    List<Socket> checkWrite = new List<Socket>(_sockets);
                    List<Socket> checkError = new List<Socket>(_sockets);
                    // Drops index 0, the listener, from both copies so that only accepted clients
                    // are polled for data.
                    checkRead.RemoveAt(0);	// remove the listen socket.
                    checkWrite.RemoveAt(0);	// remove the listen socket.

                    try
                    {
                        // The 100000 microsecond timeout is 0.1 seconds. Together with the 10 ms
                        // sleep, this keeps the loop quick to react in both directions.
                        Socket.Select(checkRead, checkWrite, null, 100000);// both should be as short as possible.
                    }
                    catch (SocketException e)
                    {
                        RTA460CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);

                        Debug.WriteLine("RTA460 Select Exception" + e.ErrorCode.ToString());
                        break;
                    }

                    //foreach is for multiple sockets resulting from the select. 
                    //Which means only one socket will provide each time through. 
                    foreach (Socket s in checkRead)
                    {
                        // Should not have to loop back for each receive segment.
                        byte[] recByte = new byte[1024];

                        try
                        {
                            // Reads at most 1024 bytes per ready socket in each pass. Any more
                            // data is read on later passes.
                            int ret = s.Receive(recByte);
                            // A zero-byte read means the peer closed the connection. The listener
                            // and list are cleared, and the kill flag ends the thread.
                            if (ret == 0)
                            {
                                _listener.Close();
                                _sockets.Clear();
                                GlobalVariables.eRTA460EthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
                                GlobalVariables.bRTA460EthernetSendBuffer.Clear();
                                GlobalVariables.bRTA460KillListenThread = true;
                                break;
                            }
                            else
                            {
                                // get info from packet into ring buffer and increment head.
                                int iInsert;
                                // Each byte is stored at the ring buffer's write position, then
                                // NextWrite moves the head on by one.
                                for (iInsert = 0; iInsert < ret; iInsert++)
                                {
                                    byte b = recByte[iInsert];
                                    GlobalVariables.bRTA460EthernetReceiveBuffer.Value = b;
                                    GlobalVariables.bRTA460EthernetReceiveBuffer.NextWrite();
                                }
                            }
                        }
                        catch (SocketException e)
                        {
                            RTA460CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);

                            Debug.WriteLine("RTA460 Receive Exception:" + e.ErrorCode.ToString());
                        }

                    }// foreach(Socket s in checkRead)


                    //foreach is for multiple sockets resulting from the select. 
                    //Which means only one socket will provide each time through. 
                    foreach (Socket s in checkWrite)
                    {
                        byte[] send = new byte[64];
                        int iCount;
                        // Count is read once, before the copy. For example, 150 queued bytes go
                        // out as 64, 64 and then 22 over three writable passes.
                        if ((iCount = GlobalVariables.bRTA460EthernetSendBuffer.Count) > 0)
                        {
                            if(iCount > 64)
                            {
                                iCount = 64;
                            }
                            // The byte counter goes up before Send is tried, so it includes bytes
                            // in a batch whose Send threw.
                            GlobalVariables.iRTA460CountOfEthernetBytesSent += iCount;
                            for (int iSendLoad = 0; iSendLoad < iCount; iSendLoad++)
                            {
                                // Walks the read index forward one byte at a time using
                                // NextTempIndex, so the ring buffer's wrap-around logic decides
                                // the next position.
                                int pos = GlobalVariables.bRTA460EthernetSendBuffer.CurrentReadIndex;
                                send[iSendLoad] = GlobalVariables.bRTA460EthernetSendBuffer.GetDataAtLocation(pos);
                                pos = GlobalVariables.bRTA460EthernetSendBuffer.NextTempIndex(pos);
                                GlobalVariables.bRTA460EthernetSendBuffer.CurrentReadIndex = pos;
                            }
                            try
                            {
                                s.Send(send, iCount, SocketFlags.None);
                            }
                            catch (SocketException e)
                            {
                                RTA460CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);

                                Debug.WriteLine("RTA460 Send Exception:" + e.ErrorCode.ToString());
                                break;
                            }
                        }
                    }// foreach(Socket s in checkWrite)
                }
                // Stops the loop from spinning when Select returns with nothing to do.
                Thread.Sleep(10);
            }// while(! GlobalVariables.bRTA460KillListenThread )

            Debug.WriteLine("RTA460 Listener Thread While Loop Exit");

        }
        /// <summary>
        /// Accepts a pending connection and adds it to the polled list. Unlike the accept path in
        /// Listener, a failure here is only logged and does not close anything.
        /// </summary>
        private void DoAccept()
        {
            try
            {
                Socket s = _listener.Accept();
                _sockets.Add(s);
            }
            catch (SocketException e)
            {
                Debug.WriteLine("RTA460 Accept Exception:" + e.ErrorCode.ToString());
            }
        }
        /// <summary>
        /// iTemp tells which phase called. In the listening phase the listener is dropped from the
        /// list first, so the loop below shuts down only accepted clients.
        /// </summary>
        public void RTA460CloseARClientConnection(GlobalVariables.ETHERNET_STATUS iTemp)
        {
            if (_sockets != null && iTemp == GlobalVariables.ETHERNET_STATUS.listening)
            {
                _sockets.RemoveAt(0);
            }
            foreach (Socket s in _sockets)
            {
                try
                {
                    // Shutdown can throw on a socket that is not connected. The exception is
                    // caught so that Close still runs on every socket.
                    s.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException e)
                {
                    Debug.WriteLine("RTA460 Close Socket Exception:" + e.ErrorCode.ToString());
                }
                s.Close();
            }
            if (_listener != null)
            {
                try
                {
                    // The listener is closed separately, since it may have been removed from the
                    // list above or may never have been added if Bind failed.
                    _listener.Close();
                }
                catch (SocketException e)
                {
                    Debug.WriteLine("RTA460 Close Socket Exception:" + e.ErrorCode.ToString());
                }
            }
            _sockets.Clear();

            // Leaves the shared state as Listener sets it at start: disconnected, empty send
            // buffer, and the kill flag set so the loop exits on its next check.
            GlobalVariables.eRTA460EthernetStatus = GlobalVariables.ETHERNET_STATUS.disconnected;
            GlobalVariables.bRTA460EthernetSendBuffer.Clear();
            GlobalVariables.bRTA460KillListenThread = true;
            Program.objRTA460MessageHandler.RTA_ClearOutputSpace();
        }
        // data
        static Socket _listener;
        internal Thread _listThread;
        /// <summary>
        /// Index 0 holds the listener once Bind succeeds; later entries are accepted clients.
        /// </summary>
        private List<Socket> _sockets;
        /// <summary>
        /// Holds a reference to the bound listener, set in Listener after a successful Bind.
        /// </summary>
        StateObject state = new StateObject();
    }// class RTA_Ethernet
}// namespace WeldMonitoringModule
