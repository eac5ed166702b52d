/*
 * Holds one weld's identifiers, option bytes, duration and deposition limits and name, and
 * converts them to and from a fixed 50-byte binary record. Serialize writes each field at a fixed
 * offset using BitConverter in the host's byte order. Deserialize reads the same offsets back into
 * a new Weld, so both methods must list the fields in the same order with the same widths.
 * bWeldFileNumber and the schedule list are not part of the record. Clone returns a shallow copy.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WeldMonitoringModule
{
    public class Weld : ICloneable
    {
        /// <summary>
        /// Size of the buffer that Serialize returns. The fixed fields fill bytes 0 to 24, so the
        /// name starts at byte 25 and has 25 bytes before the end of the buffer.
        /// </summary>
        public const int iLength = 50;

        public UInt16 usWeldID;
        public UInt16 usWeldNumber;
        public byte bGeneralWeldOptions;
        public byte bWeldResetEnable;
        public byte bTestEnable;
        public float fDurationUpperLimit;
        public float fDurationLowerLimit;
        public float fDepositionUpperLimit;
        public float fDepositionLowerLimit;
        public byte bWeldClassID;
        public byte bWeldDone;
        public byte bWeldFileNumber;

        public StringBuilder sWeldName = new StringBuilder(20);

        public List<WeldSchedule> lScheduleList = new List<WeldSchedule>();

        /// <summary>
        /// Append adds to any text already in sWeldName rather than replacing it, so calling this
        /// on a weld that already has a name lengthens that name.
        /// </summary>
        public void InitToDefaults()
        {
            usWeldID = 1;
            usWeldNumber = 1;
            bGeneralWeldOptions = 0;
            bWeldResetEnable = 0;
            bTestEnable = 0;
            fDurationUpperLimit = 1000f;
            fDurationLowerLimit = 0f;
            fDepositionUpperLimit = 100000f;
            fDepositionLowerLimit = 0f;
            bWeldClassID = 0;
            bWeldFileNumber = 0;
            sWeldName.Append(GlobalVariables.emptystring);
        }

        /// <summary>
        /// MemberwiseClone copies the value fields, but the copy shares the original's sWeldName
        /// builder and lScheduleList. Editing the name or schedules through either object changes
        /// both.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public byte[] Serialize()
        {
            byte[] bSend = new byte[iLength];
            int iTemp = 0;

            // Layout: the two IDs sit at offsets 0 and 2, the three option bytes at 4 to 6, the
            // four floats at 7, 11, 15 and 19, and the class and done bytes at 23 and 24.
            Buffer.BlockCopy(System.BitConverter.GetBytes(usWeldID), 0, bSend, iTemp, sizeof(ushort)); iTemp += 2;
            Buffer.BlockCopy(System.BitConverter.GetBytes(usWeldNumber), 0, bSend, iTemp, sizeof(ushort)); iTemp += 2;
            bSend[iTemp] = bGeneralWeldOptions; iTemp++;
            bSend[iTemp] = bWeldResetEnable; iTemp++;
            bSend[iTemp] = bTestEnable; iTemp++;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fDurationUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fDurationLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fDepositionUpperLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            Buffer.BlockCopy(System.BitConverter.GetBytes(fDepositionLowerLimit), 0, bSend, iTemp, sizeof(float)); iTemp += 4;
            bSend[iTemp] = bWeldClassID; iTemp++;
            bSend[iTemp] = bWeldDone; iTemp++;

            string s = sWeldName.ToString();
            for (int i = 0 ; i < s.Length ; ++i)
            {
                // Each character is narrowed to its low byte. Buffer bytes after the name stay
                // zero.
                bSend[iTemp] = (byte)s[i];
                ++iTemp;
            }

            return bSend;
        }

        /// <summary>
        /// Returns a new object and leaves the instance it is called on unchanged. data must hold
        /// at least 45 bytes.
        /// </summary>
        public Weld Deserialize(byte[] data)
        {
            Weld weld = new Weld();
            Int32 iPosition = 0;

            weld.usWeldID = System.BitConverter.ToUInt16(data, iPosition); iPosition += 2;
            weld.usWeldNumber = System.BitConverter.ToUInt16(data, iPosition); iPosition += 2;
            weld.bGeneralWeldOptions = data[iPosition]; iPosition++;
            weld.bWeldResetEnable = data[iPosition]; iPosition++;
            weld.bTestEnable = data[iPosition]; iPosition++;
            weld.fDurationUpperLimit = System.BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weld.fDurationLowerLimit = System.BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weld.fDepositionUpperLimit = System.BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weld.fDepositionLowerLimit = System.BitConverter.ToSingle(data, iPosition); iPosition += 4;
            weld.bWeldClassID = data[iPosition]; iPosition++;
            weld.bWeldDone = data[iPosition]; iPosition++;

            // The builder is cleared of its first 20 characters. The name is then rebuilt from the
            // 20 bytes at offsets 25 to 44, each byte widened to a char, so zero padding comes
            // back as '\0' characters.
            weld.sWeldName.Append(GlobalVariables.cEmptyWeld);
            weld.sWeldName.Remove(0, 20);
            for (int i = 0 ; i < 20 ; ++i)
            {
                weld.sWeldName.Append((char)data[iPosition++]);
            }

            return weld;
        }
    }
}
