using System;

// User includes.
using WeldMonitoringModule;

namespace WeldMonitoringModule
{
    /// <summary>
    /// Class that handles ethernet messages.
    /// Process ethernet messages are then handled by the ValidateMessage
    /// function.  If function is autonomous it does its own processing
    /// than exits.  Messages that must be handed to the user class for
    /// handling are put on the queue and user class calls the 
    /// GetNextMessage function.
    /// </summary>
    partial class ARClientMessageHandler
    {


        #region Member Functions
        /// <summary>
        /// Function that builds a reduced data upload.  *Note this function
        /// uploads only the necessary information that a sequencer requires.
        /// </summary>
        /// <param name="usTempPartID">Part ID.</param>
        /// <param name="usTempWeldID">Weld ID.</param>
        public void BuildWeldConfigReducedUpload(UInt16 usTempPartID, UInt16 usTempWeldID)
        {
            // The checksum is computed from this starting index, so capture it before anything is
            // written. The whole frame is 51 bytes: 2 sync, 1 reserve, 2 length, the 44-byte body,
            // 1 checksum and 1 end byte.
            int iHeaderIndex;   //Holds the index of the packet header used for checkum formation.

            //
            //Build the packet.
            //

            // Store the begining of the header for the checksum
            iHeaderIndex = GlobalVariables.bEthernetSendBuffer.CurrentWriteIndex;

            // Place connected synchronization characters in the Ethernet send buffer.
            byte connectSync1 = 0xAA;    // 170 decimal
            // The two sync bytes mark the start of a frame for the receiver and must come first.
            GlobalVariables.bEthernetSendBuffer.Value = connectSync1;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); 
            byte connectSync2 = 0xF0;    // 240 decimal
            GlobalVariables.bEthernetSendBuffer.Value = connectSync2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();  

            // Place reserve byte place holder.
            byte reserveByte = 0x00;
            // The reserve byte sits in the header between the sync bytes and the length. It keeps
            // the field offsets fixed even though it carries no data.
            GlobalVariables.bEthernetSendBuffer.Value = reserveByte;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); 

            // Place message length place holders.
            int iMessageLength = 44;    // 1 for product ID, 1 for message ID, 1 for File, 2 for Part, 2 for Weld, 1 for Weld Options, 1 for Weld Class,
                                          // 2 for weld number, 20 for name, 1 for test type, 2 for duration lower limit and 2 for duration upper limit and 4 for 
                                          // deposition lower limit, 4 for deposition upper lilmit = 44 bytes.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)iMessageLength;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); 
            // The length goes low byte first, like every 16-bit field here. For 44 the bytes are
            // 0x2C, then 0x00. If a field is added or resized, update iMessageLength to match,
            // since it also bounds the checksum.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)((iMessageLength & 0xFF00) >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Place product ID into memory.
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.bProductID;
            GlobalVariables.bEthernetSendBuffer.NextWrite();  

            // Place message identifier into memory.
            const byte bMsgID = 42;
            // Message ID 42 tells the sequencer how to parse the remaining body bytes.
            GlobalVariables.bEthernetSendBuffer.Value = bMsgID;
            GlobalVariables.bEthernetSendBuffer.NextWrite();   

            // Place schedule file number into memory.
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.lActivePartList[usTempPartID].lWeldList[usTempWeldID].lScheduleList[0].bWeldFileNumber;
            GlobalVariables.bEthernetSendBuffer.NextWrite();  

            // Place Part ID into memory.
            UInt16 usTempData = GlobalVariables.lActivePartList[usTempPartID].usPartID;
            // Low byte first, then high byte. For example, part ID 0x0123 is sent as 0x23, 0x01.
            // The sequencer relies on this order.
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(0xFF & usTempData);
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = (byte)((0xFF00 & usTempData) >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite(); 

            // Place Weld ID into memory.
            usTempData = GlobalVariables.lActivePartList[usTempPartID].lWeldList[usTempWeldID].usWeldID;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(0xFF & usTempData);
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = (byte)((0xFF00 & usTempData) >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite(); 

            // Save off weld for ease of use.
            Weld objWeld;
            // This is the same weld indexed above. usTempPartID and usTempWeldID are list indexes
            // into the active part and weld lists, not the IDs written to the packet.
            objWeld = GlobalVariables.lActivePartList[usTempPartID].lWeldList[usTempWeldID];

            // Write off general weld options byte.
            byte bTempGeneralWeldOptions = objWeld.bGeneralWeldOptions;
            // The fields from here on follow the byte order given in the iMessageLength breakdown:
            // options, class, number, name, test type, durations, then depositions.
            GlobalVariables.bEthernetSendBuffer.Value = bTempGeneralWeldOptions;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Write off the weld class this weld belongs to.
            byte bWeldClass = objWeld.bWeldClassID;
            GlobalVariables.bEthernetSendBuffer.Value = bWeldClass;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); 

            // Write weld number.
            usTempData = objWeld.usWeldNumber;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(0xFF & usTempData);
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = (byte)((0xFF00 & usTempData) >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Write off weld name.
            for(int i = 0; i < 20; i++)  
            {
                // Each character is cast to a byte, which keeps only its low 8 bits. sWeldName
                // must hold at least 20 characters, or the indexing throws partway through the
                // frame and leaves a partial packet in the buffer.
                byte bTempWeldName = (byte)(objWeld.sWeldName[i]);
                GlobalVariables.bEthernetSendBuffer.Value = bTempWeldName;
                GlobalVariables.bEthernetSendBuffer.NextWrite();
            }

            // Write test type enable.
            byte bTempTestEnable = objWeld.bTestEnable;
            GlobalVariables.bEthernetSendBuffer.Value = bTempTestEnable;
            GlobalVariables.bEthernetSendBuffer.NextWrite(); 

            // Write off duration upper and lower limits.
            usTempData = (UInt16)objWeld.fDurationLowerLimit;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(0xFF & usTempData);
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = (byte)((0xFF00 & usTempData) >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            usTempData = (UInt16)objWeld.fDurationUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = (byte)(0xFF & usTempData);
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = (byte)((0xFF00 & usTempData) >> 8);
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Store off deposition limits.
            GlobalVariables.uDummy.fDummy = objWeld.fDepositionLowerLimit;
            // uDummy exposes the float's four raw bytes. They are sent in order bDummy0 to
            // bDummy3, so the receiver must decode the same byte layout. uDummy is shared global
            // state, so the float must be reloaded immediately before its bytes are read.
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3;
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Reload the shared overlay with the upper limit before reading its bytes. Otherwise
            // the lower limit's bytes would be sent again.
            GlobalVariables.uDummy.fDummy = objWeld.fDepositionUpperLimit;
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy0;
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy1;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy2;
            GlobalVariables.bEthernetSendBuffer.NextWrite();               
            GlobalVariables.bEthernetSendBuffer.Value = GlobalVariables.uDummy.bDummy3; 
            GlobalVariables.bEthernetSendBuffer.NextWrite();

            // Place checksum into memory.
            byte bTempChecksum = (byte)Checksum(iHeaderIndex, iMessageLength);
            // Only the low 8 bits of the checksum result are sent.
            GlobalVariables.bEthernetSendBuffer.Value = bTempChecksum;  
            GlobalVariables.bEthernetSendBuffer.NextWrite(); 

            // Put the Disconnect Sync 2 characters in the Ethernet send buffer.
            byte connectEnd = 0x55;    // 85 decimal
            // The end byte comes after the checksum and is not counted in iMessageLength.
            GlobalVariables.bEthernetSendBuffer.Value = connectEnd;
            GlobalVariables.bEthernetSendBuffer.NextWrite();
        }

        #endregion Member Functions

    }
}
