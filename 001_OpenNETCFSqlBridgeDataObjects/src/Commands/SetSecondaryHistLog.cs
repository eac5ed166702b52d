/*
 * Reads one SecondaryHistLog record that the caller wrote into the view, inserts it as a new
 * SecondaryHistoricalLog row, then trims the table. The steps run in order: open the view, read
 * exactly SecondaryHistLog.Length bytes, deserialize, insert, find the highest LogIndex and delete
 * every row 100 or more below it. recordsAffected reports only the insert, not the deleted rows,
 * and newId is not set.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Inserts the secondary-circuit measurement that the caller wrote into the view, in the
    /// columns GetLatestSecondaryLog and GetSecondaryLogNoBlob read, then keeps the latest 100
    /// LogIndex values as SetSecondaryLogConfigOnly does.
    /// </summary>
    public class SetSecondaryHistLog : Command
    {
        private const string INSERT_SQL = @"INSERT INTO    SecondaryHistoricalLog
                           ([Time Stamp], MeasuredTorchVoltage, MeasuredCurrent, MeasuredTorchResistance, 
                           MeasuredCableVoltage, MeasuredCableResistance, PassFail, 
                           InductanceCompVoltsErr, InductanceCompRamprate, DacCalLowCurrent, DacCalHighCurrent, 
                           DacCalLowDacTicks, DacCalHighDacTicks)
VALUES         (@timeStamp, @torchVoltage, @current, @torchResistance, @cableVoltage, @cableResistance, @passFail, 
                @voltsErr, @ramprate, @lowCurrent, @highCurrent, @lowDacTicks, @highDacTicks)";

        public SetSecondaryHistLog(Message msg) : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            // Nothing else is in the request, so the view name starts at byte 4.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile f;
            result.viewNumber = ViewManager.GetView(ViewName, out f);

            byte[] serializedData = new byte[SecondaryHistLog.Length];
            // Only the first SecondaryHistLog.Length bytes of the view are read. The caller must
            // have written the record there before sending the command.
            f.Read(serializedData, 0, serializedData.Length);
            SecondaryHistLog row = SecondaryHistLog.Deserialize(serializedData);

            using (SqlCeCommand cmd = new SqlCeCommand(INSERT_SQL, DataStore.Connection))
            {
                // The timestamp is written as yyyy-MM-dd HH:mm:ss text, as the other log writers do.
                cmd.Parameters.AddWithValue("@timeStamp", row.TimeStamp.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.Parameters.AddWithValue("@torchVoltage", row.MeasuredTorchVoltage);
                cmd.Parameters.AddWithValue("@current", row.MeasuredCurrent);
                cmd.Parameters.AddWithValue("@torchResistance", row.MeasuredTorchResistance);
                cmd.Parameters.AddWithValue("@cableVoltage", row.MeasuredCableVoltage);
                cmd.Parameters.AddWithValue("@cableResistance", row.MeasuredCableResistance);
                cmd.Parameters.AddWithValue("@passFail", row.PassFail);
                cmd.Parameters.AddWithValue("@voltsErr", row.InductanceCompVoltsErr);
                cmd.Parameters.AddWithValue("@ramprate", row.InductanceCompRamprate);
                cmd.Parameters.AddWithValue("@lowCurrent", row.DacCalLowCurrent);
                cmd.Parameters.AddWithValue("@highCurrent", row.DacCalHighCurrent);
                cmd.Parameters.AddWithValue("@lowDacTicks", row.DacCalLowDacTicks);
                cmd.Parameters.AddWithValue("@highDacTicks", row.DacCalHighDacTicks);
                // 1 when the row is inserted. A failure throws, so the service answers with
                // recordsAffected -1 and the trim does not run.
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            int maxId;
            using (SqlCeCommand cmd = new SqlCeCommand("SELECT MAX(LogIndex) FROM SecondaryHistoricalLog", DataStore.Connection))
            {
                // The trim is keyed on the largest index, not on a count of rows.
                maxId = Convert.ToInt32(cmd.ExecuteScalar());
            }

            // With maxId 250 the delete removes every LogIndex up to 150 and keeps 151 to 250, at
            // most 100 rows. With maxId 100 or below, nothing is deleted.
            if (maxId > 100)
            {
                using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM SecondaryHistoricalLog WHERE LogIndex <= @maxIndex", DataStore.Connection))
                {
                    // maxId - 100 is the highest index removed. Gaps in LogIndex mean fewer than
                    // 100 rows may remain.
                    cmd.Parameters.AddWithValue("@maxIndex", maxId - 100);
                    cmd.ExecuteNonQuery();
                }
            }

            return result;
        }
    }
}
