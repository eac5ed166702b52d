using System;
using OpenNETCF.WindowsCE.Messaging;

namespace WeldMonitoringModule
{
    /// <summary>
    /// The module's link to the welding power source (Program.dNet1). Each method sends one of
    /// the ItAxE_* messages of GlobalVariables through the power source's message queue: two bytes
    /// of message ID (little-endian), then the message's data. The power source takes no answer
    /// back on this queue; a message sent while nothing reads the queue is lost, as a device that
    /// is off would lose it.
    /// </summary>
    internal class PowerSourceInterface
    {
        private P2PMessageQueue qPowerSource;

        /// <summary>
        /// Opens the writing end of the queue the power source reads.
        /// </summary>
        public PowerSourceInterface(string sQueueName)
        {
            qPowerSource = new P2PMessageQueue(false, sQueueName);
        }

        /// <summary>
        /// ItAxE_WMM_StatusID: the module's status; 0 when the PC client's link is down.
        /// </summary>
        public void WMM_Status(int iStatus)
        {
            Send(GlobalVariables.ItAxE_WMM_StatusID, new byte[] { (byte)iStatus });
        }

        /// <summary>
        /// ItAxE_TorchControl: the torch state the power source applies to its trigger.
        /// </summary>
        public void TriggerControl(byte bState)
        {
            Send(GlobalVariables.ItAxE_TorchControl, new byte[] { bState });
        }

        /// <summary>
        /// ItAxE_WeldFileSetting: the weld file number of the active weld's first schedule.
        /// </summary>
        public void SendWeldFileNumber()
        {
            byte bWeldFileNumber = GlobalVariables.objCurrentPart.lWeldList[GlobalVariables.usActiveWeldIndex].lScheduleList[0].bWeldFileNumber;
            Send(GlobalVariables.ItAxE_WeldFileSetting, new byte[] { bWeldFileNumber });
        }

        /// <summary>
        /// ItAxE_WeldResult: the weld number just judged (iWorkingWeldNumber, a marker for false
        /// starts, ignored, extra and unclamped arcs), then the weld's fault words:
        /// usProcessFault, usSAProcessFault (little-endian), bSPProcessFault, bSPProcessFault2.
        /// </summary>
        public void ReportWeldResult()
        {
            WeldProcess objWP = GlobalVariables.objWeldProcess;
            SendWeldResult((ushort)GlobalVariables.iWorkingWeldNumber, objWP.usProcessFault, objWP.usSAProcessFault, objWP.bSPProcessFault, objWP.bSPProcessFault2);
        }

        /// <summary>
        /// ItAxE_WeldResult with no faults for the selected weld number, before the next weld.
        /// </summary>
        public void ClearWeldResult()
        {
            SendWeldResult(GlobalVariables.usWeldNumber, 0, 0, 0, 0);
        }

        /// <summary>
        /// ItAxE_PartResult: the current part's ID and the part fault bits (PT_*), each
        /// little-endian 16 bits. At part start the bits are 0, a cleared result.
        /// </summary>
        public void ReportPartResult()
        {
            ushort usPartID = GlobalVariables.objCurrentPart.usPartID;
            ushort usPartError = (ushort)GlobalVariables.objPartTracking.iPartError;
            Send(GlobalVariables.ItAxE_PartResult, new byte[] { (byte)usPartID, (byte)(usPartID >> 8), (byte)usPartError, (byte)(usPartError >> 8) });
        }

        /// <summary>
        /// ItAxE_AckJobID: the job ID the PC client set, little-endian.
        /// </summary>
        public void SendJobID(ushort usJobID)
        {
            Send(GlobalVariables.ItAxE_AckJobID, new byte[] { (byte)usJobID, (byte)(usJobID >> 8) });
        }

        /// <summary>
        /// ItAxE_SetCapabilityKey: the CAPABILITY_KEY_LENGTH characters of bCapabilityKey, one byte
        /// each.
        /// </summary>
        public void SetCapabilityKey()
        {
            byte[] bData = new byte[GlobalVariables.CAPABILITY_KEY_LENGTH];
            for (int i = 0; i < bData.Length; i++)
            {
                bData[i] = (byte)GlobalVariables.bCapabilityKey[i];
            }
            Send(GlobalVariables.ItAxE_SetCapabilityKey, bData);
        }

        private void SendWeldResult(ushort usWeld, ushort usProcessFault, ushort usSAProcessFault, byte bSPProcessFault, byte bSPProcessFault2)
        {
            Send(GlobalVariables.ItAxE_WeldResult, new byte[] { (byte)usWeld, (byte)(usWeld >> 8),
                (byte)usProcessFault, (byte)(usProcessFault >> 8), (byte)usSAProcessFault, (byte)(usSAProcessFault >> 8),
                bSPProcessFault, bSPProcessFault2 });
        }

        private void Send(int iMessageID, byte[] bData)
        {
            byte[] bMessage = new byte[2 + bData.Length];
            bMessage[0] = (byte)iMessageID;
            bMessage[1] = (byte)(iMessageID >> 8);
            Array.Copy(bData, 0, bMessage, 2, bData.Length);
            qPowerSource.Send(new Message(bMessage));
        }
    }
}
