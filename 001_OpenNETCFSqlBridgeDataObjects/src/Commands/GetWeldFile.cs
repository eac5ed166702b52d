using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Gets a whole weld file by bank number and weld number: the WeldList row, its 20 sequence
    /// states and its weld file configuration, as one 1378-byte WeldFile record.
    /// </summary>
    public class GetWeldFile : Command
    {
        private const int BANK_NUMBER_ID_OFFSET = 4;
        private const int WELD_NUMBER_OFFSET = 8;

        /// <summary>
        /// The first 20 selected columns, StandByID through ErrorID, are read by index in the
        /// order of WeldFile.SequenceStates.
        /// </summary>
        private const string SQL = "SELECT StandByID, TouchSenseID, TweenerID, PreflowID, TrigProgSelID, ArcStartID, StartPowerID, " +
            "       StartPowerRampID, Weld1ID, Weld2ID, Weld3ID, Weld4ID, Weld5ID, Weld6ID, Weld7ID, CraterRampID, " +
            "       CraterID, StopRetractID, PostflowID, ErrorID, WeldConfigID, [Weld ID], [Bank Number ID], " +
            "       Weld_Number, WeldComboNum " +
            "FROM   WeldList " +
            "WHERE  [Bank Number ID] = @bankNumberID AND Weld_Number = @weldNumber";

        public GetWeldFile(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // The view name follows the bank number at byte 4 and the weld number at byte 8.
            return 12;
        }

        private int BankNumberID
        {
            get { return BitConverter.ToInt32(this.MessageBytes, BANK_NUMBER_ID_OFFSET); }
        }

        private int WeldNumber
        {
            get { return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET); }
        }

        public override ProcessResult Process()
        {
            ProcessResult res = new ProcessResult();
            WeldFile weldFile = new WeldFile();
            int[] sequenceStateIDs = new int[20];
            int weldConfigID;
            object val;

            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            {
                command.Parameters.AddWithValue("@bankNumberID", this.BankNumberID);
                command.Parameters.AddWithValue("@weldNumber", this.WeldNumber);

                using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // When no row matches, the view is never opened.
                    if (!rs.Read())
                    {
                        res.recordsAffected = 0;
                        return res;
                    }

                    val = rs["Weld ID"];
                    weldFile.WeldFileID = val is DBNull ? (short)0 : Convert.ToInt16(val);
                    val = rs["Bank Number ID"];
                    weldFile.BankID = val is DBNull ? (short)0 : Convert.ToInt16(val);
                    val = rs["Weld_Number"];
                    weldFile.WeldNumber = val is DBNull ? (short)0 : Convert.ToInt16(val);
                    val = rs["WeldComboNum"];
                    weldFile.WeldComboNumber = val is DBNull ? (short)0 : Convert.ToInt16(val);

                    for (int i = 0; i < 20; i++)
                    {
                        sequenceStateIDs[i] = rs.IsDBNull(i) ? 0 : rs.GetInt16(i);
                    }

                    val = rs["WeldConfigID"];
                    weldConfigID = val is DBNull ? 0 : Convert.ToInt32(val);
                    rs.Close();
                }
            }

            // A sequence state ID with no SequenceStateList row leaves its slot zero-filled.
            for (int i = 0; i < 20; i++)
            {
                weldFile.SequenceStates[i] = GetSequenceState.GetState(sequenceStateIDs[i]);
            }

            // A configuration ID with no WeldConfig row is sent as a zero-filled configuration.
            WeldFileConfig[] configs = GetWeldFileConfig.GetConfig(weldConfigID);
            weldFile.WeldFileConfig = configs.Length > 0 ? configs[0] : new WeldFileConfig();

            MemoryMappedFile mmf;
            res.viewNumber = ViewManager.GetView(this.ViewName, out mmf);
            byte[] buff = weldFile.Serialize();
            mmf.Write(buff, 0, buff.Length);
            mmf.Flush();
            res.recordsAffected++;

            return res;
        }
    }
}
