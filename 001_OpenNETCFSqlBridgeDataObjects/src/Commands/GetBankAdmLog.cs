/*
 * Returns the bank ADM log rows whose time stamp equals a 16-byte SystemTime taken from the
 * request bytes at offset 4. Each BankADM row is copied field by field into a BankAdmLog entity,
 * with NULL columns falling back to zero or an empty SystemTime. The entity is then serialized and
 * written to the view that ViewManager hands back for the request's view name. The result carries
 * that view number and how many rows were written.
 */
using System;
using OpenNETCF.Win32;
using System.Data.SqlServerCe;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class GetBankAdmLog : Command
    {
        public GetBankAdmLog(Message msg)
            : base(msg.MessageBytes)
        {
        } 
 
        private const Int32 c_timeStampOffset = 4;

        public override Int32 GetViewNameOffset()
        {
            // The SystemTime time stamp occupies bytes 4-19, giving 4 + 16 = 20 as the first byte
            // after the parameters.
            return 4 + 16;
        }

        private const String SQL =
            @"SELECT [Time Stamp], [Time Ended], [Bank Number ID], [Weld Time], [Wire Used], [Idle Time], Utilization,        Welds, Parts, WeldsPerPart, ErrorTime, NumErrors FROM   BankADM WHERE  [Time Stamp] = @timeStamp";

        private SystemTime TimeStamp
        {
            get { return new SystemTime(this.MessageBytes, c_timeStampOffset); }
        }

        public override ProcessResult Process()
        {
            ProcessResult results = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SQL, DataStore.Connection))
            {
                // The comparison is an exact match, so only rows stored with precisely the
                // converted DateTime are returned.
                cmd.Parameters.AddWithValue("@timeStamp", this.TimeStamp.ToDateTime());

                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    // The view is fetched before reading, so zero matching rows still yield a view
                    // number and a recordsAffected of 0.
                    results.viewNumber = ViewManager.GetView(this.ViewName, out this.view);
                    while (rs.Read())
                    {

                        Entities.BankAdmLog bankAdmLog;
                        Object oVal;
                        byte[] buffer;

                        bankAdmLog = new Entities.BankAdmLog();

                        oVal = rs["Time stamp"];
                        // Date columns are cast straight to DateTime, so a non-NULL value of any
                        // other type throws InvalidCastException.
                        bankAdmLog.TimeStamp = oVal is DBNull ? new SystemTime() : SystemTime.FromDateTime((DateTime)oVal);

                        oVal = rs["Time ended"];
                        bankAdmLog.TimeEnded= oVal is DBNull ? new SystemTime() : SystemTime.FromDateTime((DateTime)oVal);

                        oVal = rs["Bank Number ID"];
                        bankAdmLog.BankID = oVal is DBNull ? (UInt16)0 : Convert.ToUInt16(oVal);

                        oVal = rs["Weld Time"];
                        // Counters go through Convert.ToUInt32, which throws OverflowException for
                        // negative values; NULL maps to 0.
                        bankAdmLog.WeldTime = oVal is DBNull ? 0 : Convert.ToUInt32(oVal);

                        oVal = rs["Wire Used"];
                        bankAdmLog.WireUsed  = oVal is DBNull ? 0 : Convert.ToUInt32(oVal);

                        oVal = rs["Idle Time"];
                        bankAdmLog.IdleTime = oVal is DBNull ? 0 : Convert.ToUInt32(oVal);

                        oVal = rs["Utilization"];
                        bankAdmLog.Utilization = oVal is DBNull ? 0 : Convert.ToUInt32(oVal);

                        oVal = rs["Welds"];
                        bankAdmLog.Welds = oVal is DBNull ? 0 : Convert.ToUInt32(oVal);

                        oVal = rs["Parts"];
                        // Parts, WeldsPerPart, BankID and NumErrors are narrowed to UInt16, so
                        // values above 65535 throw rather than wrap.
                        bankAdmLog.Parts = oVal is DBNull ? (UInt16)0 : Convert.ToUInt16(oVal);

                        oVal = rs["WeldsPerPart"];
                        bankAdmLog.WeldsPerPart = oVal is DBNull ? (UInt16)0 : Convert.ToUInt16(oVal);

                        oVal = rs["ErrorTime"];
                        // ErrorTime is handled as a date/time column, unlike the counters around
                        // it, and is converted to a SystemTime.
                        bankAdmLog.ErrorTime = oVal is DBNull ? new SystemTime() : SystemTime.FromDateTime((DateTime)oVal);

                        oVal = rs["NumErrors"];
                        bankAdmLog.NumErrors = oVal is DBNull ? (UInt16)0 : Convert.ToUInt16(oVal);

                        buffer = bankAdmLog.Serialize();
                        this.view.Write(buffer, 0, buffer.Length);
                        this.view.Flush();

                        results.recordsAffected++;
                    }

                    rs.Close();
                    
                    return results;
                }
            }
        }       
    }
}
