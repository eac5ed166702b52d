using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// The write side of GetWeldList: stores a whole 63-byte WeldList record from the view on the
    /// WeldList row with the record's weld file ID.
    /// </summary>
    public class SetWeldList : Command
    {
        /// <summary>
        /// The 20 sequence state IDs come first, in the order of WeldList.SequenceStates (the
        /// SELECT order of GetWeldList).
        /// </summary>
        private const string UPDATE_SQL = "UPDATE WeldList " +
        "SET    StandByID = @s0, TouchSenseID = @s1, TweenerID = @s2, PreflowID = @s3, " +
        "       TrigProgSelID = @s4, ArcStartID = @s5, StartPowerID = @s6, StartPowerRampID = @s7, " +
        "       Weld1ID = @s8, Weld2ID = @s9, Weld3ID = @s10, Weld4ID = @s11, Weld5ID = @s12, " +
        "       Weld6ID = @s13, Weld7ID = @s14, CraterRampID = @s15, CraterID = @s16, " +
        "       StopRetractID = @s17, PostflowID = @s18, ErrorID = @s19, " +
        "       WeldConfigID = @weldConfigID, [Bank Number ID] = @bankID, Weld_Number = @weldNumber, " +
        "       WeldComboNum = @comboNumber, FileEnable = @fileEnable, RetractStart = @retractStart, " +
        "       WeldTAG = @weldTag " +
        "WHERE  [Weld ID] = @weldFileID";

        public SetWeldList(Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// The request carries no parameters before the view name; the keys are in the record.
        /// </summary>
        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile mmf;
            result.viewNumber = ViewManager.GetView(this.ViewName, out mmf);

            byte[] buff = new byte[WeldList.Length];
            mmf.Read(buff, 0, buff.Length);

            WeldList data = WeldList.Deserialize(buff);

            result.newId = data.WeldFileID;
            using (SqlCeCommand command = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                for (int i = 0; i < 20; i++)
                {
                    command.Parameters.AddWithValue("@s" + i, (int)data.SequenceStates[i]);
                }
                command.Parameters.AddWithValue("@weldConfigID", (int)data.WeldFileConfig);
                command.Parameters.AddWithValue("@bankID", (int)data.BankID);
                command.Parameters.AddWithValue("@weldNumber", (int)data.WeldNumber);
                command.Parameters.AddWithValue("@comboNumber", (int)data.WeldComboNumber);
                command.Parameters.AddWithValue("@fileEnable", (int)data.FileEnable);
                command.Parameters.AddWithValue("@retractStart", (int)data.RetractStart);
                // The tag comes from a fixed-width field, so its padding NULs are trimmed.
                command.Parameters.AddWithValue("@weldTag", data.WeldTag.Trim('\0'));
                command.Parameters.AddWithValue("@weldFileID", (int)data.WeldFileID);
                result.recordsAffected = command.ExecuteNonQuery();
            }
            return result;
        }
    }
}
