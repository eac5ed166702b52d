/*
 * Looks up one WeldList row by bank number and weld number, read as 32-bit values from message
 * bytes 4 and 8. It copies the row's columns into a WeldList entity and writes the serialized
 * entity into the memory-mapped view whose name starts at byte 12. When no row matches, Process
 * returns at once with recordsAffected 0 and never asks ViewManager for a view. The view is
 * fetched only after every column is read, so a failing conversion leaves the view untouched.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Gets a weld list entry by bank number and weld number
    /// </summary>
    public class GetWeldList : Command
    {
        private const int BANK_NUMBER_ID_OFFSET = 4;
        private const int WELD_NUMBER_OFFSET = 8;
        /// <summary>
        /// The first twenty selected columns, StandByID through ErrorID, are sequence-state IDs
        /// that Process copies by position. Their order must stay in step with the loop over
        /// indexes 0 to 19; the remaining columns are read by name.
        /// </summary>
        private const string SEQ_STATE_ID_SQL = @"SELECT StandByID, TouchSenseID, TweenerID, PreflowID, TrigProgSelID, ArcStartID, StartPowerID,        StartPowerRampID, Weld1ID, Weld2ID, Weld3ID, Weld4ID, Weld5ID, Weld6ID, Weld7ID, CraterRampID,        CraterID, StopRetractID, PostflowID, ErrorID, WeldConfigID, [Weld ID], [Bank Number ID],        Weld_Number, WeldComboNum, FileEnable, RetractStart, WeldTAG FROM   WeldList WHERE  [Bank Number ID] = {0} AND    Weld_Number = {1}";

        public GetWeldList(OpenNETCF.WindowsCE.Messaging.Message msg)
            : base(msg.MessageBytes)
        {
        }

        /// <summary>
        /// Gets the view name offset.
        /// </summary>
        /// <returns></returns>
        public override int GetViewNameOffset()
        {
            // The bank number (bytes 4 to 7) and weld number (bytes 8 to 11) come first, so the
            // view name starts at byte 12.
            return 12;
        }

        private int BankNumberID
        {
            get
            {
                return BitConverter.ToInt32(this.MessageBytes, BANK_NUMBER_ID_OFFSET);
            }
        }

        private int WeldNumber
        {
            get
            {
                return BitConverter.ToInt32(this.MessageBytes, WELD_NUMBER_OFFSET);
            }
        }

        public override ProcessResult Process()
        {            
            ProcessResult res = new ProcessResult();
            Entities.WeldList data = new Entities.WeldList();
            object val = null;

            using (SqlCeCommand command = new SqlCeCommand(string.Format(SEQ_STATE_ID_SQL, this.BankNumberID, this.WeldNumber), DataStore.Connection))
            {
                using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Scrollable))
                {
                    // Only the first matching row is used; any further rows for the same bank and
                    // weld number are ignored.
                    if (!rs.Read())
                    {
                        res.recordsAffected = 0;
                        return res;
                    }

                    val = rs["Weld ID"];
                    // A NULL column becomes 0. Otherwise Convert.ToInt16 narrows the stored value
                    // and throws OverflowException if it lies outside -32768 to 32767. The same
                    // pattern holds for each short field below.
                    data.WeldFileID = (val is DBNull
                        ? data.WeldFileID = 0
                        : Convert.ToInt16(val));

                    val = rs["Weld_Number"];
                    data.WeldNumber = (val is DBNull
                        ? data.WeldNumber = 0
                        : Convert.ToInt16(val));

                    val = rs["WeldComboNum"];
                    data.WeldComboNumber = (val is DBNull
                        ? data.WeldComboNumber = 0
                        : Convert.ToInt16(val));

                    val = rs["Bank Number ID"];
                    data.BankID = (val is DBNull
                        ? data.BankID = 0
                        : Convert.ToInt16(val));

                    // Indexes 0 to 19 map to SequenceStates slots in SELECT order; for example,
                    // rs[8] (Weld1ID) goes to SequenceStates[8]. A NULL column leaves that slot at
                    // whatever value the new entity already holds.
                    for (int i = 0; i < 20; i++)
                    {
                        if (!(rs[i] is DBNull))
                        {
                            data.SequenceStates[i] = rs.GetInt16(i);
                        }
                    }

                    val = rs["WeldConfigID"];
                    data.WeldFileConfig = (val is DBNull
                        ? data.WeldFileConfig = 0
                        : Convert.ToInt16(val));

                    val = rs["FileEnable"];
                    data.FileEnable = (val is DBNull
                        ? data.FileEnable = 0
                        : Convert.ToInt16(val));

                    val = rs["RetractStart"];
                    data.RetractStart = (val is DBNull
                        ? data.RetractStart = 0
                        : Convert.ToInt16(val));
                    
                    // A NULL tag becomes an empty string rather than null, so the entity never
                    // holds a null tag.
                    val = rs["WeldTAG"];
                    data.WeldTag = (val is DBNull
                        ? string.Empty
                        : val.ToString());

                    MemoryMappedFile mmf;
                    res.viewNumber = ViewManager.GetView(this.ViewName, out mmf);

                    byte[] buff = data.Serialize();
                    mmf.Write(buff, 0, buff.Length);

                    // Exactly one entry is written per request, so the count ends at 1 on this
                    // path.
                    res.recordsAffected++;

                    rs.Close();
                }
            }            
            return res;
        }       
    }
}
