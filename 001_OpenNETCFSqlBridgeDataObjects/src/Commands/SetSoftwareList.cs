using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
    /// <summary>
    /// Adds one installed software package to SoftwareVersions from the SoftwareVersion record in
    /// the view: part number, revision letter and name. ClearSoftwareList empties the list first.
    /// </summary>
    internal class SetSoftwareList : Command
    {
        const string INSERT_SQL = @"INSERT INTO SoftwareVersions ([Name], [Part Number], [Revision Letter]) VALUES (@name, @partNumber, @revisionLetter)";

        public SetSoftwareList(Message msg) : base(msg.MessageBytes) { }

        public override int GetViewNameOffset()
        {
            // The message carries no fields before the view name, so it starts at byte 4.
            return 4;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            MemoryMappedFile file;
            result.viewNumber = ViewManager.GetView(ViewName, out file);

            byte[] data = new byte[SoftwareVersion.Length];
            file.Read(data, 0, data.Length);
            SoftwareVersion version = SoftwareVersion.Deserialize(data);

            using (SqlCeCommand cmd = new SqlCeCommand(INSERT_SQL, DataStore.Connection))
            {
                // The name is read at its full width, so its NUL padding is trimmed off; a NUL
                // revision letter is stored as an empty string.
                cmd.Parameters.AddWithValue("@name", version.SoftwarePackageName.Trim(new char[] { '\0' }));
                cmd.Parameters.AddWithValue("@partNumber", version.SoftwareMillerNumber);
                cmd.Parameters.AddWithValue("@revisionLetter", version.SoftwareRevisionLetter.ToString().Trim(new char[] { '\0' }));
                result.recordsAffected = cmd.ExecuteNonQuery();
            }

            return result;
        }
    }
}
