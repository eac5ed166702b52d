/*
 * Returns the newest row of the secondary historical log. It first finds the highest LogIndex,
 * then selects the row with that index. The row's timestamp and twelve numeric columns are mapped
 * onto a LatestSecondaryLog entity, and the serialized entity is written into a shared memory
 * view. When no positive index exists, nothing is selected, no view is acquired and the default
 * result is returned.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	/// <summary>
	/// Having no access modifier, the class is internal to its assembly, unlike the public
	/// commands.
	/// </summary>
	class GetLatestSecondaryLog : Command
	{
		#region Query
		/// <summary>
		/// {0} receives the maximum LogIndex found in Process; LogIndex is matched exactly, so
		/// every row sharing that maximum would be written.
		/// </summary>
		const string SQL = @"SELECT     [Time Stamp], MeasuredTorchVoltage, MeasuredCurrent, MeasuredTorchResistance, 
           MeasuredCableVoltage, MeasuredCableResistance, PassFail, 
           InductanceCompVoltsErr, InductanceCompRamprate, DacCalLowCurrent, DacCalHighCurrent, 
           DacCalLowDacTicks, DacCalHighDacTicks
FROM       SecondaryHistoricalLog
WHERE     ([LogIndex] = {0})";
		#endregion

		public GetLatestSecondaryLog(Message msg) : base(msg.MessageBytes) { }

		public override int GetViewNameOffset()
		{
			// No parameter precedes the view name, so it starts at byte 4.
			return 4;
		}

		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
			short lastLogIndex;

            using (SqlCeCommand command = new SqlCeCommand("SELECT MAX(LogIndex) FROM SecondaryHistoricalLog", DataStore.Connection))
            {
                // MAX over an empty table returns a single NULL rather than no row, hence the
                // DBNull check; a maximum above 32767 makes Convert.ToInt16 throw
                // OverflowException.
                object maxIndex = command.ExecuteScalar();
                lastLogIndex = maxIndex is DBNull ? (short)0 : Convert.ToInt16(maxIndex);
            }

			// Only a positive maximum triggers the select: an empty log gives 0, and a largest
			// index of 0 or below is handled the same way, so viewNumber and recordsAffected keep
			// their defaults.
			if (lastLogIndex>0)
			{
				string sql = string.Format(SQL, lastLogIndex);

                using (SqlCeCommand selCommand = new SqlCeCommand(sql, DataStore.Connection))
                {
                    using (SqlCeResultSet resultSet = selCommand.ExecuteResultSet(ResultSetOptions.Insensitive))
                    {

                        MemoryMappedFile rowView;
                        result.viewNumber = ViewManager.GetView(ViewName, out rowView);

                        while (resultSet.Read())
                        {

                            object val;
                            LatestSecondaryLog entity = new LatestSecondaryLog();
                            val = resultSet["Time Stamp"];
                            // The stored value is cast straight to DateTime before conversion, and
                            // NULL gives a newly constructed SystemTime.
                            entity.TimeStamp = val is System.DBNull ? new OpenNETCF.Win32.SystemTime() : OpenNETCF.Win32.SystemTime.FromDateTime((DateTime)val);
                            val = resultSet["MeasuredTorchVoltage"];
                            // Each numeric column goes through Convert.ToUInt32, so NULL becomes 0
                            // while a negative stored value throws OverflowException.
                            entity.MeasuredTorchVoltage = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["MeasuredCurrent"];
                            entity.MeasuredCurrent = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["MeasuredTorchResistance"];
                            entity.MeasuredTorchResistance = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["MeasuredCableVoltage"];
                            entity.MeasuredCableVoltage = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["MeasuredCableResistance"];
                            entity.MeasuredCableResistance = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["PassFail"];
                            entity.PassFail = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["InductanceCompVoltsErr"];
                            entity.InductanceCompVoltsErr = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["InductanceCompRamprate"];
                            entity.InductanceCompRamprate = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["DacCalLowCurrent"];
                            entity.DacCalLowCurrent = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["DacCalHighCurrent"];
                            entity.DacCalHighCurrent = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["DacCalLowDacTicks"];
                            entity.DacCalLowDacTicks = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);
                            val = resultSet["DacCalHighDacTicks"];
                            entity.DacCalHighDacTicks = val is System.DBNull ? 0 : System.Convert.ToUInt32(val);

                            byte[] bytes = entity.Serialize();
                            // Exactly 64 bytes of the serialized entity are written for each row,
                            // so the LatestSecondaryLog layout and this count must stay in step.
                            rowView.Write(bytes, 0, 64);

                            result.recordsAffected++;
                        }

                        resultSet.Close();
                    }
                }
				
			}
			return result;
		}

	}
}
