using System;
using System.Linq;
using System.Text;
using OpenNETCF.WindowsCE.Messaging;
using System.Globalization;

namespace OpenNETCF.SqlBridge.DataObjects
{
    /// <summary>
    /// Represents a command that can be sent between the host and client applications
    /// </summary>
    public abstract class Command : Message
    {
        /// <summary>
        /// Gets the offset (in number of bytes) of the view name in the command message
        /// </summary>
        /// <returns></returns>
        public abstract int GetViewNameOffset();

        /// <summary>
        /// The view of the commands that keep it in a field rather than a local
        /// </summary>
        protected OpenNETCF.IO.MemoryMappedFile view;

        /// <summary>
        /// Performs the processing on the command object
        /// </summary>
        public abstract ProcessResult Process();

        /// <summary>
        /// Gets the name of the SQLCE view in use for this command
        /// </summary>
        protected string ViewName
        {
            get
            {
                // The name is read as UTF-16 from the view-name offset to the end of the message,
                // so every byte after the offset belongs to the name.
                String s = System.Text.Encoding.Unicode.GetString(this.MessageBytes, this.GetViewNameOffset(), 
                    this.MessageBytes.Length - this.GetViewNameOffset());
                // Trailing NUL padding from a fixed-size message buffer is stripped; embedded NULs
                // in the middle stay.
                return s.Trim(new char[] { '\0' });
            }
        }

        /// <summary>
        /// Base constructor for the command object from a byte array
        /// </summary>
        /// <param name="messageBytes"></param>
        protected Command(byte[] messageBytes)
        {
            this.MessageBytes = messageBytes;
        }

        /// <summary>
        /// Gets the command identifier from the message
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static CommandIdentifier GetIdentifier(Message msg)
        {
            // Only the low 16 bits of the first little-endian word form the id; a first word of
            // 0x00050003 yields id 3.
            return (CommandIdentifier)(BitConverter.ToUInt32(msg.MessageBytes, 0) & 0xFFFF);
        }

        // this helper function wasn't necessary on the CF, so MS didn't include a ChangeType that
        // accepts a "defaultValue" parameter when it's DBNull. We'll fix that!
        protected static T ConvertDBNull<T>(object value, T defaultValue)
        {
            // DBNull maps to the caller's default; any other value is converted with the invariant
            // culture, so a value that cannot convert to T throws.
            return (value == DBNull.Value) ? defaultValue : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
