using System;
using System.Data.SqlServerCe;
using OpenNETCF.IO;
using OpenNETCF.WindowsCE.Messaging;

namespace OpenNETCF.SqlBridge.DataObjects
{
    //[Application || PLC] ==> [Controller]
    //Byte # Contents
    //4 - 5 PCode - Short
    //6 -   View Name

    /// <summary>
    /// Mirror of SetPCode: writes the stored Value of the PCode given in the message to the view
    /// as a 16-bit value, one record per matching row; no row writes nothing and returns 0.
    /// </summary>
    public class GetPCode : Command
    {
        private const int c_pcodeOffset = 4;

        private const string SELECT_SQL =
@"SELECT Value
FROM   PCodes
WHERE  PCode = @pcode";

        public short PCode
        {
            get { return BitConverter.ToInt16(MessageBytes, c_pcodeOffset); }
        }

        public GetPCode(Message msg)
            : base(msg.MessageBytes)
        {
        }

        public override int GetViewNameOffset()
        {
            return 6;
        }

        public override ProcessResult Process()
        {
            ProcessResult result = new ProcessResult();

            using (SqlCeCommand cmd = new SqlCeCommand(SELECT_SQL, DataStore.Connection))
            {
                cmd.Parameters.AddWithValue("@pcode", PCode);
                using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Insensitive))
                {
                    MemoryMappedFile theView;
                    result.viewNumber = ViewManager.GetView(ViewName, out theView);

                    while (rs.Read())
                    {
                        object o = rs["Value"];
                        // A null Value is sent as 0.
                        byte[] data = BitConverter.GetBytes(o is DBNull ? (short)0 : Convert.ToInt16(o));
                        theView.Write(data, 0, data.Length);
                        theView.Flush();
                        result.recordsAffected++;
                    }
                    rs.Close();
                }
            }

            return result;
        }
    }
}
