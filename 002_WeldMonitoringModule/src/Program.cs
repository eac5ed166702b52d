using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.IO.Ports;
using System.Threading;
using OpenNETCF.SqlBridge.DataObjects;

namespace WeldMonitoringModule
{
    /// <summary>
    /// The module's start. It reads its settings from the environment:
    /// WMM_LISTEN_ADDRESS (the local address the three listeners bind, GlobalVariables.sIPAdress;
    /// default 127.0.0.1), WMM_DATABASE (the module's SQLite database; made from schema.sql when it
    /// does not exist; default wmm.sqlite), WMM_PANEL_PORT (the operator panel's serial port; no
    /// panel when unset) and WMM_POWER_SOURCE_QUEUE (the power source's message queue; default
    /// PowerSource). It loads the configuration, starts the PC client (9898), PLC gateway (9897)
    /// and OPC gateway (9899) listeners, and runs the main loop.
    /// </summary>
    internal static class Program
    {
        internal static PowerSourceInterface dNet1;
        internal static ARClientMessageHandler objARClientMessageHandler;
        internal static RTA460MessageHandler objRTA460MessageHandler;
        internal static MWCIHandler objMWCI;
        internal static OPCMessageHandler objOPCMessageHandler;

        /// <summary>
        /// Milliseconds between alive requests on the PC client and OPC links. A link whose peer
        /// answers none of three requests in a row is closed.
        /// </summary>
        private const int ALIVE_PERIOD_MS = 2000;
        private const int USER_NAME_LENGTH = 40;
        private const int BADGE_ID_LENGTH = 20;
        /// <summary>
        /// Milliseconds of one count of the scheduler's periods (GlobalVariables.TENTH_OF_SECOND
        /// to HOUR count tenths of a second).
        /// </summary>
        private const int SCHEDULER_COUNT_MS = 100;

        private static ARClientEthernet objARClientEthernet;
        private static RTA_Ethernet objRTA_Ethernet;
        private static OPC_Ethernet objOPC_Ethernet;
        private static SerialPort spPanel;
        private static bool bARClientAliveSent;
        private static bool bOPCAliveSent;
        private static int iLastPass;
        private static int iLastScreenToggle;

        public static int Main(string[] args)
        {
            GlobalVariables.sIPAdress = Setting("WMM_LISTEN_ADDRESS", "127.0.0.1");
            string sDatabase = Setting("WMM_DATABASE", "wmm.sqlite");
            string sPanelPort = Setting("WMM_PANEL_PORT", "");
            string sPowerSourceQueue = Setting("WMM_POWER_SOURCE_QUEUE", "PowerSource");

            if (!OpenDatabase(sDatabase))
            {
                Console.Error.WriteLine("WMM: cannot open the database {0}", sDatabase);
                return 1;
            }
            LoadConfiguration();

            dNet1 = new PowerSourceInterface(sPowerSourceQueue);
            objARClientMessageHandler = new ARClientMessageHandler();
            objRTA460MessageHandler = new RTA460MessageHandler();
            objOPCMessageHandler = new OPCMessageHandler();
            objMWCI = new MWCIHandler();
            ClearUserLoginArray();

            if (sPanelPort.Length > 0)
            {
                spPanel = new SerialPort(sPanelPort, 9600, Parity.None, 8, StopBits.One);
                spPanel.Open();
            }

            objARClientEthernet = new ARClientEthernet();
            objRTA_Ethernet = new RTA_Ethernet();
            objOPC_Ethernet = new OPC_Ethernet();
            objARClientEthernet.StartListening();
            objRTA_Ethernet.StartListening();
            objOPC_Ethernet.StartListening();
            Console.Error.WriteLine("WMM {0}.{1}: listening on {2} (PC client 9898, PLC gateway 9897, OPC 9899)",
                GlobalVariables.ProgramVersion, GlobalVariables.ProgramRevision, GlobalVariables.sIPAdress);

            int iLastAlive = Environment.TickCount;
            iLastPass = iLastScreenToggle = iLastAlive;
            while (true)
            {
                RestartEndedListeners();
                bool bPanel = spPanel != null && PanelScreensLoaded();
                if (bPanel)
                {
                    MovePanelBytes();
                }

                objARClientMessageHandler.ProcessARClientMessage();
                objRTA460MessageHandler.ProcessRTA460Message();
                objOPCMessageHandler.ProcessOPCMessage();
                GlobalVariables.objWeldProcess.ProcessWeld();
                RunScheduler();
                if (bPanel)
                {
                    objMWCI.MWCIMessageHandler();
                    objMWCI.MWCIScreenNavigator();
                }

                CompleteLinks();
                if (Environment.TickCount - iLastAlive >= ALIVE_PERIOD_MS)
                {
                    iLastAlive = Environment.TickCount;
                    SendAliveRequests();
                }
                Thread.Sleep(10);
            }
        }

        private static string Setting(string sName, string sDefault)
        {
            string sValue = Environment.GetEnvironmentVariable(sName);
            return string.IsNullOrEmpty(sValue) ? sDefault : sValue;
        }

        /// <summary>
        /// Opens the module's database through DataStore; a missing file is made from schema.sql,
        /// which ships beside the program.
        /// </summary>
        private static bool OpenDatabase(string sDatabase)
        {
            bool bNew = !File.Exists(sDatabase);
            if (bNew)
            {
                File.Create(sDatabase).Dispose();
            }
            if (!DataStore.OpenConnection(sDatabase))
            {
                return false;
            }
            if (bNew)
            {
                string sSchema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
                using (SqlCeCommand cmd = new SqlCeCommand(sSchema, DataStore.Connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the stored settings, parts (with their welds and first schedules) and weld
        /// classes into GlobalVariables. Settings never stored keep their start values.
        /// </summary>
        private static void LoadConfiguration()
        {
            GlobalVariables.objActiveGeneralTable.ReadGeneralTable();
            GlobalVariables.objActivePartGeneralTable.ReadTablePartGeneral();
            if (GlobalVariables.objActiveGeneralStuffTable.ReadGeneralStuffTable())
            {
                GlobalVariables.usJobID = GlobalVariables.objActiveGeneralStuffTable.JobID;
            }

            string[] sPartKey = { "usPartID" };
            string[] sWeldKey = { "usPartID", "usWeldID" };
            foreach (PartClass objPart in TableRecord.ReadAll<PartClass>("tblPart", new string[0], new object[0]))
            {
                objPart.lWeldList = TableRecord.ReadAll<Weld>("tblWeld", sPartKey, new object[] { objPart.usPartID });
                foreach (Weld objWeld in objPart.lWeldList)
                {
                    objWeld.lScheduleList = TableRecord.ReadAll<WeldSchedule>("tblWeldSchedule", sWeldKey, new object[] { objPart.usPartID, objWeld.usWeldID });
                }
                GlobalVariables.lActivePartList.Add(objPart);
            }

            string[] sClassKey = { "bWeldClassID" };
            foreach (WeldClass objClass in TableRecord.ReadAll<WeldClass>("tblWeldClass", new string[0], new object[0]))
            {
                TableRecord.Read("tblWeldClass", sClassKey, new object[] { objClass.bWeldClassID }, objClass.objWeldClassSchedule);
                GlobalVariables.lActiveWeldClassList.Add(objClass);
            }

            // The part names and bar code are written and read character by character
            // (sActivePartName[i] = ..., sPartName[i]), so before any part is selected they hold
            // WELD_STRING_LENGTH spaces.
            GlobalVariables.sActivePartName.Append(GlobalVariables.emptystring);
            GlobalVariables.objCurrentPart.sPartName.Append(GlobalVariables.emptystring);
            GlobalVariables.objCurrentPart.sPartBarCode.Append(GlobalVariables.emptystring);

            // In operational mode 1 the one part that BuildNonPT_PartandWelds built is the current
            // part, as it is right after the switch to that mode, under the ID a download gave it.
            if (GlobalVariables.objActiveGeneralTable.bOperationalMode == 1 && GlobalVariables.lActivePartList.Count != 0)
            {
                GlobalVariables.usCurrentPartID = GlobalVariables.lActivePartList[0].usPartID;
                GlobalVariables.objCurrentPart.CopyPartFromListToCurrentPart(GlobalVariables.usCurrentPartID);
            }
            // The PLC gateway's part strings are blank (spaces, as ParseRTAtEIPMessage pads them)
            // until the PLC sends one, so a part start keeps the name the PC client selected.
            for (int i = 0; i < GlobalVariables.RTA_PART_STRING_LENGTH; i++)
            {
                GlobalVariables.bEIPtRTA_ASCIIString[i] = 0x20;
                GlobalVariables.bRTAtEIP_ASCIIString[i] = 0x20;
            }
            // Every path that sets the current part leaves it at least one weld (a part with none
            // gets the temporary weld and schedule); the panel's status screen reads it.
            GeneralStatic.TemporaryWeldandSchedule();
        }

        /// <summary>
        /// A listener thread ends after a disconnect, a socket error or a failed bind; it is
        /// started again, and binds and listens anew. The kill flags alone are not enough: a
        /// listener sets its flag for a while during its bind, so only a thread that has ended is
        /// started again, and never two at once. A listener that the heartbeat stopped while its
        /// peer was still connected is closed here first, once no other thread uses its sockets.
        /// </summary>
        private static void RestartEndedListeners()
        {
            if (!objARClientEthernet._listThread.IsAlive)
            {
                if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
                {
                    objARClientEthernet.CloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                }
                Thread.Sleep(100);
                objARClientEthernet.StartListening();
            }
            if (!objRTA_Ethernet._listThread.IsAlive)
            {
                Thread.Sleep(100);
                objRTA_Ethernet.StartListening();
            }
            if (!objOPC_Ethernet._listThread.IsAlive)
            {
                if (GlobalVariables.eOPCEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
                {
                    objOPC_Ethernet.OPCCloseARClientConnection(GlobalVariables.ETHERNET_STATUS.connected_complete);
                }
                Thread.Sleep(100);
                objOPC_Ethernet.StartListening();
            }
        }

        /// <summary>
        /// The panel's screens show the configured parts, and building them reads the first part
        /// (the weld-count screen), so they are built, and the power-up report sent, once a part
        /// is configured: at the start when the database holds parts, else when the PC client
        /// downloads the first one. Until then the panel's bytes wait in the port.
        /// </summary>
        private static bool PanelScreensLoaded()
        {
            if (GlobalVariables.lMWCIScreenList.Count == 0 && GlobalVariables.lActivePartList.Count != 0)
            {
                objMWCI.MWCILoadScreens();
                objMWCI.BuildMWCIPowerUpReport();
            }
            return GlobalVariables.lMWCIScreenList.Count != 0;
        }

        /// <summary>
        /// Moves the bytes the panel sent into bMWCIReceiveBuffer and the bytes queued in
        /// bMWCISendBuffer out to the panel.
        /// </summary>
        private static void MovePanelBytes()
        {
            int iCount = spPanel.BytesToRead;
            if (iCount > 0)
            {
                byte[] bIn = new byte[iCount];
                iCount = spPanel.Read(bIn, 0, iCount);
                for (int i = 0; i < iCount; i++)
                {
                    GlobalVariables.bMWCIReceiveBuffer.Value = bIn[i];
                    GlobalVariables.bMWCIReceiveBuffer.NextWrite();
                }
            }
            iCount = GlobalVariables.bMWCISendBuffer.Count;
            if (iCount > 0)
            {
                byte[] bOut = new byte[iCount];
                int iIndex = GlobalVariables.bMWCISendBuffer.CurrentReadIndex;
                for (int i = 0; i < iCount; i++)
                {
                    bOut[i] = GlobalVariables.bMWCISendBuffer.GetDataAtLocation(iIndex);
                    iIndex = GlobalVariables.bMWCISendBuffer.NextTempIndex(iIndex);
                }
                GlobalVariables.bMWCISendBuffer.CurrentReadIndex = iIndex;
                spPanel.Write(bOut, 0, iCount);
            }
        }

        /// <summary>
        /// The periodic work of each pass: while the part is clamped its clamp time grows by the
        /// seconds since the last pass, and while it is unclamped no weld of the next part is done
        /// yet; every TWO_SECOND the panel's real-time views flip and its part-tracking pages step on.
        /// </summary>
        private static void RunScheduler()
        {
            int iNow = Environment.TickCount;
            if (GlobalVariables.objPartTracking.bClampState)
            {
                GlobalVariables.objPartTracking.fClampTime += (iNow - iLastPass) / 1000f;
            }
            else
            {
                GlobalVariables.objPartTracking.bFirstWeldDone = false;
            }
            iLastPass = iNow;
            if (iNow - iLastScreenToggle >= GlobalVariables.TWO_SECOND * SCHEDULER_COUNT_MS)
            {
                iLastScreenToggle = iNow;
                GlobalVariables.bScreenToggle = !GlobalVariables.bScreenToggle;
                GlobalVariables.bPTScreenToggle = true;
            }
        }

        /// <summary>
        /// A new link (connected_send_alive) gets an alive request at once, with its heartbeat at
        /// 0 so that only the peer's answer (the handler sets the heartbeat to 3) completes it
        /// (connected_complete). Once the PC client's link is complete the PLC gateway hears that
        /// the PC client is connected.
        /// </summary>
        private static void CompleteLinks()
        {
            if (GlobalVariables.eEthernetStatus != GlobalVariables.ETHERNET_STATUS.connected_send_alive)
            {
                bARClientAliveSent = false;
            }
            else if (!bARClientAliveSent)
            {
                bARClientAliveSent = true;
                GlobalVariables.iHeartBeatPolling = 0;
                objARClientMessageHandler.BuildPCAliveRequestMessage();
            }
            else if (GlobalVariables.iHeartBeatPolling == 3)
            {
                GlobalVariables.eEthernetStatus = GlobalVariables.ETHERNET_STATUS.connected_complete;
                objRTA460MessageHandler.RTA_EthernetReconnect();
            }

            if (GlobalVariables.eOPCEthernetStatus != GlobalVariables.ETHERNET_STATUS.connected_send_alive)
            {
                bOPCAliveSent = false;
            }
            else if (!bOPCAliveSent)
            {
                bOPCAliveSent = true;
                GlobalVariables.iOPCHeartBeatPolling = 0;
                objOPCMessageHandler.BuildPCAliveRequestMessageOLD();
            }
            else if (GlobalVariables.iOPCHeartBeatPolling == 3)
            {
                GlobalVariables.eOPCEthernetStatus = GlobalVariables.ETHERNET_STATUS.connected_complete;
            }
        }

        /// <summary>
        /// Every ALIVE_PERIOD_MS: a link still waiting for its answer is asked again; on a complete
        /// link each request counts the heartbeat down, an answer sets it back to 3, and at 0 the
        /// link's listener thread is stopped (RestartEndedListeners closes and restarts it).
        /// </summary>
        private static void SendAliveRequests()
        {
            if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_send_alive)
            {
                objARClientMessageHandler.BuildPCAliveRequestMessage();
            }
            else if (GlobalVariables.eEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
            {
                GlobalVariables.iHeartBeatPolling--;
                if (GlobalVariables.iHeartBeatPolling <= 0)
                {
                    GlobalVariables.bKillListenThread = true;
                }
                else
                {
                    objARClientMessageHandler.BuildPCAliveRequestMessage();
                }
            }

            if (GlobalVariables.eOPCEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_send_alive)
            {
                objOPCMessageHandler.BuildPCAliveRequestMessageOLD();
            }
            else if (GlobalVariables.eOPCEthernetStatus == GlobalVariables.ETHERNET_STATUS.connected_complete)
            {
                GlobalVariables.iOPCHeartBeatPolling--;
                if (GlobalVariables.iOPCHeartBeatPolling <= 0)
                {
                    GlobalVariables.bOPCKillListenThread = true;
                }
                else
                {
                    objOPCMessageHandler.BuildPCAliveRequestMessageOLD();
                }
            }
        }

        /// <summary>
        /// Logs every user out: login slots 1 to 4 are emptied, with their name and badge arrays
        /// ready for the next login. Slot 0 stays unused, but its arrays give the logout the name
        /// and badge lengths.
        /// </summary>
        public static void ClearUserLoginArray()
        {
            for (int i = 0; i < GlobalVariables.sUserLoginStruct.Length; i++)
            {
                GlobalVariables.sUserLoginStruct[i].bStatus = false;
                GlobalVariables.sUserLoginStruct[i].bUserName = new byte[USER_NAME_LENGTH];
                GlobalVariables.sUserLoginStruct[i].uiAccessLevel = 0;
                GlobalVariables.sUserLoginStruct[i].bBadgeId = new byte[BADGE_ID_LENGTH];
                GlobalVariables.sUserLoginStruct[i].bRole = GlobalVariables.CP_PERSONA.Unknown;
            }
        }

        /// <summary>
        /// The capability level a key gives for a power source serial number. The algorithm that
        /// binds the key to the serial number is not part of this code, so no key is accepted:
        /// every key gets the invalid level 0xFF, which refuses part tracking and the torch buttons.
        /// </summary>
        public static int SecureCodeLevel(char[] bSerialNumber, char[] bKey)
        {
            return 0xFF;
        }
    }
}
