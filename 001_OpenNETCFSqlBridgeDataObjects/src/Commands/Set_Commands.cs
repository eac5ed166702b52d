using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    //[Application || PLC] ==> [Controller]
    //iE3: 0x0801
    //Type: 4
    //Length: 8 Bytes
    //Byte # Contents
    //0 - 3 PCode - Short
    //4 - 7 Value - Short

    //If an updated value for the PCode is available then it
    //will be included in the payload of this message.
    //If the update succeeds then the same message should
    //be returned.
    //If the update fails then a message with the same iE3
    //should be returned but without the body of the
    //message.

    public class SetPCode : Command
    {
        /// <summary>
        /// The PCode short sits at message byte 4 and the value right after at 6, so both share the
        /// 8-byte slot before the view name.
        /// </summary>
        private const int c_pcodeOffset = 4;
        private const int c_valueOffset = 6;

        private const string SELECT_SQL =
@"SELECT PCode
FROM   PCodes
WHERE  PCode = {0}";

        private const string UPDATE_SQL =
@"UPDATE PCodes
SET    Value = {1}
WHERE  PCode = {0}";

        private const string INSERT_SQL =
@"INSERT INTO PCodes (PCode, Value)
                               VALUES      ({0},{1})";

        // typed accessors for message fields
        public short PCode
        {
            get { return BitConverter.ToInt16(MessageBytes, c_pcodeOffset); }
        }

        public short Value
        {
            get { return BitConverter.ToInt16(MessageBytes, c_valueOffset); }
        }

        public SetPCode(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 8;
        }

        public override ProcessResult Process()
        {
            bool pcodeFound = false;
            string sqlCommand = string.Empty;

            ProcessResult result = new ProcessResult();

            // look for existing PCode
            SqlCeCommand data = new SqlCeCommand(string.Format(SELECT_SQL, PCode), DataStore.Connection);
            using (data)
            {
                // ExecuteScalar returns the matched PCode, not a row count; null from no match
                // becomes 0.
                int count = Convert.ToInt32(data.ExecuteScalar() ?? 0);
                // Matching the returned code against the request decides between update and
                // insert; PCode 0 with no row reads as found, so an update touches nothing and
                // returns 0.
                if (count == PCode)
                {
                    pcodeFound = true;
                }
            }

            // update or insert
            if (pcodeFound)
            {
                sqlCommand = string.Format(UPDATE_SQL, PCode, Value);
            }
            else
            {
                sqlCommand = string.Format(INSERT_SQL, PCode, Value);
            }

            data = new SqlCeCommand(sqlCommand, DataStore.Connection);
            using (data)
            {
                // Execute the SQL
                result.recordsAffected = data.ExecuteNonQuery();
            }
            // recordsAffected is 1 on success; the caller uses it to decide whether to echo the
            // message or reply without a body.
            return result;
        }
    }

    /// <summary>
    /// Sets the RetractStart flag of one weld using a 4-byte record read from the shared view, not
    /// from the message body.
    /// </summary>
    public class SetRetractStartEnable : Command
    {
        //[Application || PLC] ==> [Controller]
        //iE3: 0x0802
        //Length: 6 Bytes
        //Byte # Contents
        //0 - 3  Weld Number
        //4 - 5  View Name

        //If an updated value for the weld is updated then the PLC
        //should request all the required data if the new value 
        //is different.
        //If the update succeeds then the same message should
        //be returned.
        //If the update fails then a message with the same iE3
        //and the body of the message without the view name
        //should be returned.

        //////////    Set Retract Start Enable
        //[PLC] ==> [Application]
        private const int WELD_NUMBER_ID_OFFSET = 4;

        private const string UPDATE_SQL =
@"UPDATE    WeldList
SET       RetractStart = {1}
WHERE     (Weld_Number = {0})";

        public SetRetractStartEnable(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // The view name comes after the 4-byte header and a 2-byte field, at byte 6.
            return 6;
        }

        private short WeldNumberID
        {
            get { return BitConverter.ToInt16(MessageBytes, WELD_NUMBER_ID_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile memoryMapFile;

            // get the view name
            result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

            // read the data with the value in it
            byte[] data = new byte[4];
            // The weld number and new value both come from the view; WeldNumberID from the message
            // is not used here.
            memoryMapFile.Read(data, 0, data.Length);

            // deserialize it
            WeldListTouchStart retractstart = WeldListTouchStart.Deserialize(data);

            // the string to execute
            string sqlCommand = string.Empty;

            sqlCommand = string.Format(UPDATE_SQL, retractstart.WeldNumber, retractstart.WeldFileTouchStart);

            // newId echoes the weld number so the reply names the weld changed.
            result.newId = retractstart.WeldNumber;

            // excute on the databse.
            using (SqlCeCommand command = new SqlCeCommand(sqlCommand, DataStore.Connection))
            {
                result.recordsAffected = command.ExecuteNonQuery();
            }

            return result;
        }
    }


    /// <summary>
    /// Saves a weld's short tag and long description from a 64-byte record in the shared view.
    /// </summary>
    public class SetCustomNameDesc : Command
    {
        //[Application || PLC] ==> [Controller]
        //iE3: 0x0804

        //If an updated value for the weld is updated then the PLC
        //should request all the required data if the new value 
        //is different.
        //If the update succeeds then the same message should
        //be returned.
        //If the update fails then a message with the same iE3
        //and the body of the message without the view name
        //should be returned.

        //////////Set Short Name and Long Description
        //[PLC] ==> [Application]
        private const int PROCESS_PROGRAM_ID_OFFSET = 4;

        private const string UPDATE_SQL =
@"UPDATE       WeldList
SET          WeldTAG = @shortName, WeldDescription = @longDescription
WHERE       (WeldList.Weld_Number = {0})";

        public SetCustomNameDesc(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private short ProcessProgramID
        {
            get { return BitConverter.ToInt16(MessageBytes, PROCESS_PROGRAM_ID_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile memoryMapFile;

            // get the view name
            result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

            // read it
            byte[] data = new byte[64];
            // 64 bytes must cover the whole CustomNameDesc record, which Deserialize reads from
            // this buffer.
            memoryMapFile.Read(data, 0, data.Length);
            // deserialize
            CustomNameDesc namedesc = CustomNameDesc.Deserialize(data);

            // the string to execute
            string sqlCommand = string.Empty;

            // Only the weld number is formatted in; the two texts go in as parameters so user text
            // is never parsed as SQL.
            sqlCommand = string.Format(UPDATE_SQL, namedesc.ProcessProgramIDent);

            result.newId = namedesc.ProcessProgramIDent;
            // execute the command
            using (SqlCeCommand command = new SqlCeCommand(sqlCommand, DataStore.Connection))
            {
                // Strips the NUL padding of the fixed-width text field so the stored tag holds
                // only the typed characters.
                command.Parameters.AddWithValue("@shortName", namedesc.ShortName.Trim(new char[] { '\0' }));
                command.Parameters.AddWithValue("@longDescription", namedesc.LongDescription.Trim(new char[] { '\0' }));
                result.recordsAffected = command.ExecuteNonQuery();
            }

            return result;
        }
    }

    /// <summary>
    /// Fills in the custom text of one combination and makes it visible, using the combo id from
    /// the message and the texts from the view.
    /// </summary>
    public class SetCustomText : Command
    {
        //[Application || PLC] ==> [Controller]
        //iE3: 0x0805
        //Byte # Contents
        //0 - 3  Fixed Reference Number
        //4 - 133   Description of custom text
        //134 - 145   Author is the logged in user
        //146 - 151   Time Stamp for when the custom text was entered.

        //If an updated value for the weld is updated then the PLC
        //should request all the required data if the new value 
        //is different.
        //If the update succeeds then the same message should
        //be returned.
        //If the update fails then a message with the same iE3
        //and the body of the message without the view name
        //should be returned.

        //////////Set Custom Text
        //[PLC] ==> [Application]

        private const int FIXED_REF_NUMBER_OFFSET = 4;

        private const string UPDATE_SQL =
@"UPDATE     Combinations
SET        ShortDescription = @shortDescription, Date = @date, Visible = 1, Author = @author, LongDescription = @longDescription
WHERE      (ComboID = {0})";

        public SetCustomText(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private short FixedRefNumber
        {
            get { return BitConverter.ToInt16(MessageBytes, FIXED_REF_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile memoryMapFile;

            // get the view name
            result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

            // read it
            byte[] data = new byte[152];
            // Reads 150 of the 152 bytes, leaving the last two zero, so Deserialize still gets a
            // full-length buffer.
            memoryMapFile.Read(data, 0, data.Length - 2);
            // deserialize
            CustomText custom = CustomText.Deserialize(data);

            // the string to execute
            string sqlCommand = string.Empty;

            // The combo id comes from the message, not from the record read out of the view.
            sqlCommand = string.Format(UPDATE_SQL, FixedRefNumber);

            // execute the command
            using (SqlCeCommand command = new SqlCeCommand(sqlCommand, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@shortDescription", custom.ShortDescription.Trim(new char[] { '\0' }));
                // The timestamp is stored as a text date like 2024-03-05 14:07:09 with 24-hour
                // time.
                command.Parameters.AddWithValue("@date", custom.TimeStamp.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
                command.Parameters.AddWithValue("@author", custom.Author.Trim(new char[] { '\0' }));
                command.Parameters.AddWithValue("@longDescription", custom.LongDescriptionBlob.Trim(new char[] { '\0' }));
                result.recordsAffected = command.ExecuteNonQuery();
            }

            return result;
        }
    }


    //[Application || PLC] ==> [Controller]
    //iE3: 0x0808
    //Byte # Contents
    //0 - 1  Fixed Reference Number

    //If an updated value for the weld is updated then the PLC
    //should request all the required data if the new value 
    //is different.
    //If the update succeeds then the same message should
    //be returned.
    //If the update fails then a message with the same iE3
    //and the body of the message without the view name
    //should be returned.
    public class DeleteCustomText : Command
    {
        //////////Delete Custom Text
        //[PLC] ==> [Application]
        private const int FIXED_REF_NUMBER_OFFSET = 4;

        // Delete Custom text sets all the fields of the begin
        // day Shorter, Longer, Author and Time stamp to nulls.
        private const string DELETE_SQL =
@"UPDATE     Combinations
SET        ShortDescription = NULL, Date = NULL, Visible = 0, Author = NULL, LongDescription = NULL
WHERE      (ComboID = {0})";

        /// <summary>
        /// Clears a combination's custom text to NULL and hides it; a missing combo id updates no
        /// rows.
        /// </summary>
        public DeleteCustomText(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private short FixedRefNumber
        {
            get { return BitConverter.ToInt16(MessageBytes, FIXED_REF_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile memoryMapFile;

            // get the view name
            result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

            // read it
            byte[] data = new byte[152];
            // The view is read and deserialized the same way as a set, though only the message's
            // combo id is used here.
            memoryMapFile.Read(data, 0, data.Length - 2);
            // deserialize
            CustomText custom = CustomText.Deserialize(data);

            // the string to execute
            string sqlCommand = string.Empty;

            sqlCommand = string.Format(DELETE_SQL, FixedRefNumber);

            // execute the command
            using (SqlCeCommand command = new SqlCeCommand(sqlCommand, DataStore.Connection))
            {
                result.recordsAffected = command.ExecuteNonQuery();
            }

            return result;
        }
    }

    /// <summary>
    /// Finds the weld configuration ids that match four trigger and sequence selectors, one record
    /// per matching row.
    /// </summary>
    public class GetWeldConfigIDA : Command
    {

        //[Application || PLC] ==> [Controller]
        //iE3: 0x080b
        //Length: 20 Bytes
        //Byte # Contents
        //0 - 3 Trigger Program Select - Integer
        //4 - 7 Trigger Dual Schedule - Integer
        //8 - 11 Dual Schedule - Integer
        //12 - 15 Sequencer - Integer
        //16 - 19  View Name

        private const int TRIGGER_PROGRAM_SELECT = 4;
        /// <summary>
        /// Each selector is 4 bytes after the 4-byte header, so they sit at 4, 8, 12 and 16, and
        /// the view name at 20.
        /// </summary>
        private const int TRIGGER_DUAL_SCHEDULE = 8;
        private const int DUAL_SCHEDULE = 12;
        private const int SEQUENCER = 16;

        /// <summary>
        /// Placeholders are numbered by the Format argument order: {0} program select, {1} dual
        /// trigger, {2} dual schedule, {3} sequencer.
        /// </summary>
        private const string SQL = @"SELECT     WeldConfigID
FROM       WeldConfig
WHERE      (SeqSel = {3}) AND
        (TrigDualSched = {1}) AND
        (DualSchedule = {2}) AND
        (TrigProgSel = {0})";

        public GetWeldConfigIDA(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 20;
        }

        private int TriggerProgramSelect
        {
            get { return BitConverter.ToInt32(MessageBytes, TRIGGER_PROGRAM_SELECT); }
        }

        private int TriggerDualSchedule
        {
            get { return BitConverter.ToInt32(MessageBytes, TRIGGER_DUAL_SCHEDULE); }
        }

        private int DualSchedule
        {
            get { return BitConverter.ToInt32(MessageBytes, DUAL_SCHEDULE); }
        }

        private int Sequencer
        {
            get { return BitConverter.ToInt32(MessageBytes, SEQUENCER); }
        }

        public override ProcessResult Process()
        {

            ProcessResult result = new ProcessResult();

            // execute query
            using (SqlCeCommand command = new SqlCeCommand(string.Format(SQL, TriggerProgramSelect, TriggerDualSchedule, DualSchedule, Sequencer), DataStore.Connection))
            using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile memoryMapFile;

                // get the view name
                result.viewNumber = ViewManager.GetView(ViewName, out memoryMapFile);

                // for each matching configuration
                while (rs.Read())
                {
                    // make a new entity
                    WeldConfigIDA wcida = new WeldConfigIDA();

                    object tempValue = rs["WeldConfigID"]; wcida.ConfigID = (tempValue is DBNull ? (short)0 : Convert.ToInt16(tempValue));

                    // serialize
                    byte[] data = wcida.Serialize();

                    // wrte the data to the map
                    memoryMapFile.Write(data, 0, data.Length);
                    memoryMapFile.Flush();

                    // Zero means no configuration matched and the view was not written.
                    result.recordsAffected++;
                }
                rs.Close();
            }
            return result;
        }
    }
}
