/*
 * Applies a gun-load setting to one BankConfig row. The message names a memory-mapped view, and
 * six bytes read from that view are deserialized as a GunLoad record. The record's identifier,
 * length and WFS values then drive a parameterized UPDATE. The identifier is also returned as
 * newId, alongside the view number and the updated-row count, which is zero when no row matches.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    public class SetGunLoad : Command
    {
        private const int c_bankConfigOffset = 4;
        private const string UPDATE_SQL = "UPDATE BankConfig SET " +
                                          "   GunLoadLen = @gunLoadLen, GunLoadWFS = @gunLoadWFS " +
                                          "WHERE  BankConfigID = @bankConfigID";


        public SetGunLoad(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        private Int16 BankConfigID
        {
            get
            {
                return BitConverter.ToInt16(this.MessageBytes, c_bankConfigOffset);
            }
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();
            MemoryMappedFile file;

            result.viewNumber = ViewManager.GetView(ViewName, out file);

            // The buffer size has to match the number of bytes that GunLoad.Deserialize reads from
            // the array.
            byte[] array = new byte[6];

            file.Read(array, 0, array.Length);
            GunLoad bank = GunLoad.Deserialize(array);

            // The row key comes from the record read out of the view, not from the message bytes.
            result.newId = bank.BankConfIDent;
            using (SqlCeCommand cmd = new SqlCeCommand(UPDATE_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@bankConfigID", bank.BankConfIDent);
                cmd.Parameters.AddWithValue("@gunLoadLen", bank.GunLoadLength);
                cmd.Parameters.AddWithValue("@gunLoadWFS", bank.GunLoadWFS);
                result.recordsAffected = cmd.ExecuteNonQuery();
            }
            return result;
        }
    }
}
