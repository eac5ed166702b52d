using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Answers a weld-number request with the post-flow enable flags, one serialized
    /// PostflowEnables record per matching sequence state row, written to the caller's shared view.
    /// </summary>
    public class GetPostflowEnables : Command
    {
        //[Application || PLC] ==> [Controller]
        //iE3: 0x1102
        //Length: 8 Bytes
        //Byte # Contents
        //0 - 3 Weld Number - Integer
        //4 - 7  View Name

        private const int WELD_NUMBER_OFFSET = 4;

        // Used to Get WeldPost Flow looking for Smart, Manual, TBD, and Simple on off status.
        //    Inner Join with postflow to get the SequenceStateID to see if its smart manual or tbd or simple.

        private const string SQL = @"SELECT        SequenceStateList.SequenceStateID, SequenceStateList.SmartEnable, SequenceStateList.TBDEnable,
               SequenceStateList.SimpleEnable, SequenceStateList.ManualEnable
FROM          WeldList INNER JOIN
                         SequenceStateList ON WeldList.PostFlowID = SequenceStateList.SequenceStateID
WHERE        (WeldList.Weld_Number = {0})";

        public GetPostflowEnables(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // The view name follows the 4-byte header and the 4-byte weld number, so it starts at
            // byte 8.
            return 8;
        }

        private int Weld_Number
        {
            // Reads bytes 4 to 7 of the raw message, after the 4-byte header, so the payload's
            // byte 0 is message byte 4.
            get { return BitConverter.ToInt32(MessageBytes, WELD_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {

            ProcessResult result = new ProcessResult();

            // execute query
            using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL, Weld_Number), DataStore.Connection))
            using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                // Each record is written at the map's current position, so several rows land back
                // to back in the one view.
                MemoryMappedFile memoryMapFile;

                // get the view name
                result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

                // for each sequenceStateID
                while (rs.Read())
                {
                    // make a new entity
                    PostflowEnables enable = new PostflowEnables();

                    // save off the smart, tbd, simple, manual values. Ok it is 4 bytes for alignment.  1 byte is to big on pocket pc.
                    object tempValue = rs["SequenceStateID"]; enable.SequenceID = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));
                    // A NULL column is sent as 0, so the reader cannot tell a NULL flag from a
                    // cleared one.
                    tempValue = rs["SmartEnable"]; enable.SmartEnable = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));
                    tempValue = rs["TBDEnable"]; enable.TBDEnable = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));
                    tempValue = rs["SimpleEnable"]; enable.SimpleEnable = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));
                    tempValue = rs["ManualEnable"]; enable.ManualEnable = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));

                    // serialize
                    byte[] data = enable.Serialize();

                    // wrte the data to the map
                    memoryMapFile.Write(data, 0, data.Length);
                    // Flushing after every record lets the reader see rows written so far, even if
                    // a later row throws.
                    memoryMapFile.Flush();

                    // The reader learns how many records to read from this count; zero means no
                    // weld matched and nothing was written.
                    result.recordsAffected++;
                }
                rs.Close();
            }
            return result;
        }
    }


    /// <summary>
    /// Returns the CompareStatus of every WebPageAuthentication row, 0 for fail and 1 for pass, one
    /// record per row.
    /// </summary>
    public class GetPasswordPassFail : Command
    {
        //[Application || PLC] ==> [Controller]
        //iE3: 0x1103

        // Used to Get the fields checking for password correctness
        //    returns 0 = fail 1 = pass

        private const string SQL = @"SELECT        CompareStatus FROM          WebPageAuthentication";

        public GetPasswordPassFail(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // No payload precedes the view name, so it starts right after the 4-byte header.
            return 4;
        }

        public override ProcessResult Process()
        {

            ProcessResult result = new ProcessResult();

            // execute query
            using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL), DataStore.Connection))
            using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile memoryMapFile;

                // get the view name
                result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

                // for each row
                while (rs.Read())
                {
                    // make a new entity
                    PasswordPassFail pa = new PasswordPassFail();

                    // A NULL status becomes 0, which the reader takes as fail.
                    object tempValue = rs["CompareStatus"]; pa.status = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));


                    // serialize
                    byte[] data = pa.Serialize();

                    // wrte the data to the map
                    memoryMapFile.Write(data, 0, data.Length);
                    memoryMapFile.Flush();

                    result.recordsAffected++;
                }
                rs.Close();
            }
            return result;
        }
    }


    /// <summary>
    /// Lists every combo number and weld tag stored for one bank, one record per combo.
    /// </summary>
    public class GetBankComboWeldTag : Command
    {
        //[Application || PLC] ==> [Controller]
        //iE3: 0x1104
        //Length: 8 Bytes
        //Byte # Contents
        //0 - 3 Bank_Number_id - Integer
        //4 - 7  View Name

        private const int BANK_NUMBER_ID_OFFSET = 4;

        // Get Number and Weld Tags for Combos of a Specific Bank.

        private const string SQL = @"SELECT     ComboNumber, WeldTAG
FROM       BankCombos
WHERE      (BankNumber = {0})";



        public GetBankComboWeldTag(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // Header 4 bytes plus the 4-byte bank number puts the view name at byte 8.
            return 8;
        }

        private int BankNumberID
        {
            get { return BitConverter.ToInt32(MessageBytes, BANK_NUMBER_ID_OFFSET); }
        }

        public override ProcessResult Process()
        {

            ProcessResult result = new ProcessResult();

            // execute query
            using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL, BankNumberID), DataStore.Connection))
            using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile memoryMapFile;

                // get the view name
                result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

                // for each
                while (rs.Read())
                {
                    // make a new entity
                    BankComboWeldTag bc = new BankComboWeldTag();

                    object tempValue = rs["ComboNumber"]; bc.ComboNumber = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));
                    // A NULL tag is sent as an empty name, not skipped.
                    tempValue = rs["WeldTAG"]; bc.Name = (tempValue is DBNull ? string.Empty : tempValue.ToString());

                    // serialize
                    byte[] data = bc.Serialize();

                    // wrte the data to the map
                    memoryMapFile.Write(data, 0, data.Length);
                    memoryMapFile.Flush();

                    result.recordsAffected++;
                }
                rs.Close();
            }
            return result;
        }
    }
}
