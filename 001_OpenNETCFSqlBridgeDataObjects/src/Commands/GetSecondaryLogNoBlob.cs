/*
 * Reads the secondary historical log, newest timestamp first, and appends each row to the
 * memory-mapped view named by the message as a SecondaryLogNoBlob record. Process runs the query
 * before it obtains the view, then writes a fixed 40 bytes per row, so records sit at 40-byte
 * steps in the view. Several columns are stored under different member names, such as
 * MeasuredCableVoltage into MeasuredSecondaryVolts. The result carries the view number and the row
 * count.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	internal class GetSecondaryLogNoBlob : Command
	{
		public GetSecondaryLogNoBlob(Message msg) : base(msg.MessageBytes) {}
        const string SQL = @"SELECT     [Time Stamp], [MeasuredTorchVoltage],
           [MeasuredTorchResistance], [MeasuredCableVoltage], [MeasuredCurrent],
           [MeasuredCableResistance], PassFail
FROM       SecondaryHistoricalLog
ORDER BY   [Time Stamp] DESC";


		public override int GetViewNameOffset()
		{
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();

            // next query the database
            using (SqlCeCommand view = new SqlCeCommand(GetSecondaryLogNoBlob.SQL, DataStore.Connection))
            using (SqlCeResultSet rs = view.ExecuteResultSet(ResultSetOptions.Scrollable))
            {
                // get the memory mapped view
                MemoryMappedFile viewFile;
                result.viewNumber = ViewManager.GetView(ViewName, out viewFile);
    			
                // write it to the mm file
                object o;
                while(rs.Read())
                {
                    SecondaryLogNoBlob entity = new SecondaryLogNoBlob();

                    o = rs["Time Stamp"];
					// A null timestamp becomes a default SystemTime. A non-null value is cast
					// straight to DateTime, so the column must hold a datetime, or the cast throws
					// InvalidCastException.
					entity.TimeStamp = o is DBNull ? new OpenNETCF.Win32.SystemTime() : OpenNETCF.Win32.SystemTime.FromDateTime((DateTime)o);

                    o = rs["MeasuredTorchVoltage"];
					entity.MeasuredTorchVolts = o is DBNull ? 0 : Convert.ToUInt32(o);

                    o = rs["MeasuredTorchResistance"];
					entity.MeasuredTorchResistance = o is DBNull ? 0 : Convert.ToUInt32(o);       

                    o = rs["MeasuredCableVoltage"];
					// The cable voltage and current columns fill the members named Secondary, not
					// Cable.
					entity.MeasuredSecondaryVolts = o is DBNull ? 0 : Convert.ToUInt32(o);       

                    o = rs["MeasuredCurrent"];
					entity.MeasuredSecondaryAmps = o is DBNull ? 0 : Convert.ToUInt32(o);       

                    o = rs["MeasuredCableResistance"];
					entity.MeasuredSecondaryResistance = o is DBNull ? 0 : Convert.ToUInt32(o);       

                    o = rs["PassFail"];
					// Convert.ToUInt32 throws OverflowException on negative values, so a PassFail
					// of -1 would stop the loop.
					entity.PassFail = o is DBNull ? 0 : Convert.ToUInt32(o);       

                    byte[] data = entity.Serialize();
                    // Only the first 40 bytes of each serialized record are written: the third
                    // record begins 80 bytes after the first.
                    viewFile.Write(data, 0, 40);
                    result.recordsAffected++;
                }

                rs.Close();
            }

			return result;
		}
	}
}
