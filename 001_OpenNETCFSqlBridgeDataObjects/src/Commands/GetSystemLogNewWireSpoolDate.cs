/*
 * Reads every SystemChangeLog row whose log type is 11, turns each row into a
 * SystemLogNewWireSpoolDate entity, and writes the serialized entity into a memory-mapped view
 * obtained from ViewManager. Process returns the view number and how many records it wrote.
 */
using System;
using System.Data.SqlServerCe;

using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    class GetSystemLogNewWireSpoolDate : Command
    {
        const string SQL = "SELECT [TimeStamp], [Bank Number], [Weld File Number], [Sequence State], [System Log Type] FROM   SystemChangeLog WHERE  ([System Log Type] = 11)";

        public GetSystemLogNewWireSpoolDate(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult retVal = new ProcessResult();

            // An insensitive result set does not see changes made to the table while the loop
            // runs.
            using (SqlCeCommand command = new SqlCeCommand(SQL, DataStore.Connection))
            using (SqlCeResultSet rs = command.ExecuteResultSet(ResultSetOptions.Insensitive))
            {
                MemoryMappedFile mmFile;
                // The view is opened before any row is read, so the view number is returned even
                // when no rows match.
                retVal.viewNumber = ViewManager.GetView(ViewName, out mmFile);

                     while(rs.Read())
                     {
                   
                        OpenNETCF.SqlBridge.DataObjects.Entities.SystemLogNewWireSpoolDate entity = new OpenNETCF.SqlBridge.DataObjects.Entities.SystemLogNewWireSpoolDate(); 

                        object rsItem;

                        rsItem = rs["TimeStamp"];
                        // A null timestamp becomes a default SystemTime instead of failing the
                        // DateTime cast.
                        entity.TimeStamp = rsItem is System.DBNull ? new SystemTime() : SystemTime.FromDateTime((System.DateTime)rsItem);

               
                        rsItem = rs["Bank Number"];
                        // Null numeric columns become 0; values outside -32768 to 32767 make
                        // Convert.ToInt16 throw.
                        entity.BankNumber = rsItem is System.DBNull ? (Int16)0: Convert.ToInt16(rsItem);


                        rsItem = rs["Weld File Number"];
                        entity.WeldFileNumber = rsItem is System.DBNull ? (Int16)0: Convert.ToInt16(rsItem);


                        rsItem = rs["Sequence State"];
                        entity.SequenceState = rsItem is System.DBNull ? (Int16)0: Convert.ToInt16(rsItem);


                        rsItem = rs["System Log Type"];
                        entity.SystemLogType = rsItem is System.DBNull ? (Int16)0: Convert.ToInt16(rsItem);

                        byte[] data = entity.Serialize();
                        // Each row takes exactly 24 bytes, so Serialize must return at least that
                        // many.
                        mmFile.Write(data,0,24);
                        retVal.recordsAffected ++;
        
                    }

                rs.Close();
            }

            return retVal;
        }
    }
}
