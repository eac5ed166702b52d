/*
 * Handles a message that selects one WiFi authentication entry. The entry number comes from the
 * message bytes, and two bytes are read from the memory-mapped view that the message names. Every
 * WiFiAuthentication row whose Index differs from that number then has Selected cleared. The
 * result carries the view number and the count of rows updated.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetAuthentication : Command
    {
        private const int AUTHENTICATION_NUMBER_OFFSET = 4;
        private const string UPDATE_SQL = "UPDATE       WiFiAuthentication " +
                                        "SET          Selected = 0 " +
                                       "WHERE        ([Index] <> @index) ";

        public SetAuthentication(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private UInt16 AuthenticationNumber
        {
            get 
            {
                // Bytes 4 and 5 of the message hold the entry number, in the byte order that the
                // platform's BitConverter uses.
                return BitConverter.ToUInt16(this.MessageBytes, AUTHENTICATION_NUMBER_OFFSET);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile file;

            result.viewNumber = ViewManager.GetView(ViewName, out file);

            byte[] array = new byte[2];

            file.Read(array, 0, array.Length);

            Authentication authentication = Authentication.Deserialize(array);

            using (System.Data.SqlServerCe.SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                // The unsigned 16-bit number is widened to int before binding, and the row whose
                // Index equals it keeps its Selected value.
                cmd.Parameters.AddWithValue("@index", (int)AuthenticationNumber);
                result.recordsAffected = cmd.ExecuteNonQuery();
            }
            return result;
        }
    }
}
