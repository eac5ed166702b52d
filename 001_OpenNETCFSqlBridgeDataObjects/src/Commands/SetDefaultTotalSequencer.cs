/*
 * Resets the SequenceStateList rows of several sequence states to fixed default settings, running
 * six UPDATE statements one after another on the shared DataStore connection. Only the pulse
 * stitch (state 8) and AccuPulse (state 16) updates take a value from the message: the default
 * wire feed speed read from the message bytes. Process returns the sum of rows changed by all six
 * statements. It never opens a memory-mapped view, so the result's view number is left as
 * ProcessResult sets it.
 */
using System;
using System.Data.SqlServerCe;
using OpenNETCF;
using OpenNETCF.WindowsCE.Messaging;
using OpenNETCF.SqlBridge.DataObjects.Entities;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects.Commands
{
	public class SetDefaultTotalSequencer : Command
	{
		/// <summary>
		/// Byte offset in MessageBytes of the two-byte default WFS; bytes 0–3 are not read by this
		/// command.
		/// </summary>
		private const int c_defaultWFSOffset = 4;

        /// <summary>
        /// Matches three sequence states in one statement, so it alone can change several rows.
        /// </summary>
        private const string SQL1 = "UPDATE SequenceStateList " +
                                    "SET    SmartEnable = 0, TBDEnable = 0, SimpleEnable = 0, ManualEnable = 0, " +
									"       Timeout = 20 " +
                                    "WHERE  SequenceState = 3 OR SequenceState = 15 OR SequenceState = 18";

		// CO2 & DIP
        private const string SQL2 = "UPDATE SequenceStateList " +
									"SET    SmartEnable = 0, TBDEnable = 0, SimpleEnable = 0, ManualEnable = 0, " +
									"       Volts = 210, VoltsMin = 100, VoltsMax = 440, " +
									"       Trim = 50, TrimMin = 0, TrimMax = 99, " +
									"       WFS = 100, WFSMin = 40, WFSMax = 1000, " +
									"       Inductance = 30, InductanceMin = 0, InductanceMax = 99, " +
									"       SharpArc = 25, SharpArcMin = 0, SharpArcMax = 50, " +
									"       Timeout = 20, TimeoutMin = 1, TimeoutMax = 1000 " +
                                    "WHERE SequenceState = 6";

		// Short Circuit
        private const string SQL3 = "UPDATE SequenceStateList " +
                                    "SET    SmartEnable = 0, TBDEnable = 0, SimpleEnable = 0, ManualEnable = 0, " +
									"       Timeout = 20 " +
                                    "WHERE  SequenceState = 7";

		// Pulse Stitch, Externally Triggered Pulse Stitch
        private const string SQL4 = "UPDATE SequenceStateList " +
                                    "SET    Volts = 210, VoltsMin = 100, VoltsMax = 440, " +
									"       Trim = 50, TrimMin = 0, TrimMax = 99, " +
									"       WFS = {0}, WFSMin = 40, WFSMax = 1000, " + 
									"       Inductance = 12830, InductanceMin = 0, InductanceMax = 99, " +
									"       SharpArc = 25, SharpArcMin = 0, SharpArcMax = 50, " +
									"       Timeout = 0, TimeoutMin = 0, TimeoutMax = 32000 " +
                                    "WHERE  SequenceState = 8";

		// AccuPulse
        private const string SQL5 = "UPDATE SequenceStateList " +
                                    "SET    SmartEnable = 0, TBDEnable = 0, SimpleEnable = 0, ManualEnable = 0, " +
									"       Volts = 210, VoltsMin = 100, VoltsMax = 440, " +
									"       Trim = 50, TrimMin = 0, TrimMax = 99, " +
									"       WFS = {0}, WFSMin = 40, WFSMax = 1000, " + 
									"       Inductance = 30, InductanceMin = 0, InductanceMax = 99, " +
									"       SharpArc = 25, SharpArcMin = 0, SharpArcMax = 50, " +
									"       Timeout = 20, TimeoutMin = 1, TimeoutMax = 1000 " +
                                    "WHERE  SequenceState = 16";

		// 332
        private const string SQL6 = "UPDATE SequenceStateList " +
                                    "SET    WFS = 0, " +
                                    "       Timeout = 20 " +
                                    "WHERE  SequenceState = 17";

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Command Helper reflection constructor.  Since this was loaded by a CommandHelper assembly, the Message type that was passed
		/// in is whatever type the originating assembly uses.  So we can't convert our Message type to our original message type.  
		/// So I'll just pull the messages bytes into a byte array and pass that byte array into a new message that our OpenNETCF.SqlBridge.DataObjects uses.
		/// </summary>
		/// <param name="msg"></param>
		//------------------------------------------------------------------------------------
		public SetDefaultTotalSequencer (Message msg) : base(msg.MessageBytes) { }

		public override int GetViewNameOffset()
		{
			// Six is the first byte after the WFS value, which takes bytes 4 and 5.
			return 6;
		}
		
		//------------------------------------------------------------------------------------
		/// <summary>
		/// Read the default WFS from the sqlBridgeMessage.
		/// </summary>
		//------------------------------------------------------------------------------------
		private ushort DefaultWFS
		{
			get
			{
				// BitConverter uses the host byte order, so on a little-endian device bytes C8 00
				// give 200. Any value from 0 to 65535 is passed on unchanged, even outside the
				// 40–1000 range the same updates store.
				return BitConverter.ToUInt16(this.MessageBytes, c_defaultWFSOffset);
			}
		}
		

		//------------------------------------------------------------------------------------
		/// <summary>
		/// Processes the command
		/// </summary>
		//------------------------------------------------------------------------------------
		public override ProcessResult Process()
		{
			ProcessResult result = new ProcessResult();
            
			// update state machine exceptions and ...
            string sql = SQL1;
			using (SqlCeCommand cmd = new SqlCeCommand(SQL1, DataStore.Connection))
			{
				// Plain assignment starts the running total; each later statement adds its own
				// count to it.
				result.recordsAffected = cmd.ExecuteNonQuery();
			}

			// ... co2 & dip
            sql = SQL2;
            using (SqlCeCommand cmd = new SqlCeCommand(SQL2, DataStore.Connection))
			{
				// Also clears the four enable flags and writes a full set of values and limits for
				// state 6.
				result.recordsAffected = result.recordsAffected + cmd.ExecuteNonQuery();
			}

			// ... & short circuit
            sql = SQL3;
            using (SqlCeCommand cmd = new SqlCeCommand(SQL3, DataStore.Connection))
			{
				// Only the enable flags and timeout change for state 7; its other settings keep
				// their stored values.
				result.recordsAffected = result.recordsAffected + cmd.ExecuteNonQuery();
			}

			// ... & pulse stitch & externally triggered pulse stitch
            sql = String.Format(SQL4, DefaultWFS);
            // With a WFS of 200, the formatted text contains "WFS = 200". Unlike the other updates
            // except the last, this one leaves the four enable flags as they are.
            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
			{
				result.recordsAffected = result.recordsAffected + cmd.ExecuteNonQuery();
			}

			// ... & accupulse
            sql = String.Format(SQL5, DefaultWFS);
            // Reuses the same message WFS as state 8, with timeout limits of 1 to 1000 instead of
            // 0 to 32000.
            using (SqlCeCommand cmd = new SqlCeCommand(sql, DataStore.Connection))
			{
				result.recordsAffected = result.recordsAffected + cmd.ExecuteNonQuery();
			}

			// ... & 332
            sql = SQL6;
            // Sets WFS to 0 whatever the message holds, and leaves the enable flags untouched.
            using (SqlCeCommand cmd = new SqlCeCommand(SQL6, DataStore.Connection))
			{
				result.recordsAffected = result.recordsAffected + cmd.ExecuteNonQuery();
			}

			// If each of states 3, 6, 7, 8, 15, 16, 17 and 18 has exactly one row, the total is 8;
			// a state with no row adds 0.
			return result;
		}
		
	}
}
