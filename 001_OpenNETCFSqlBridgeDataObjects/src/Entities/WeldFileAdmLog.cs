/*
 * Holds one weld's averaged measurements and counters and serializes them into a fixed 64-byte
 * record. A single constructor sets every field, and Serialize writes them in declaration order: a
 * 16-byte SystemTime, an Int32 weld id, then 22 Int16 values. The class has no Deserialize, so the
 * reverse mapping is handled elsewhere.
 */
using System;
using System.Text;

using OpenNETCF.Win32;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
    public class WeldFileAdmLog : IEntity
    {
        /// <summary>
        /// Written as 16 bytes at offset 0.
        /// </summary>
        public SystemTime TimeStamp;
        /// <summary>
        /// The only Int32 field, written to bytes 16–19.
        /// </summary>
        public int WeldID;
        /// <summary>
        /// This is the first of 22 shorts, at offset 20; each following short is 2 bytes further
        /// on.
        /// </summary>
        public short ActualVoltage;
        public short StdDeviationActualVoltage;
        public short ActualCurrent;
        public short StdDeviationActualCurrent;
        public short ActualWFS;
        public short StdDeviationActualWFS;
        public short ActualMotorCurrent;
        public short StdDeviationActualMotorCurrent;
        public short VoltageOrTrimCommand; 
        public short WFSOrCurrentCommand; 
        public short StartCurrent;
        public short StartVoltage;
        public short RunInTime;
        public short StartTime;
        public short WeldTime; 
        public short AmountOfWireUsed;
        public short NumberOfWelds;
        public short Deposition;
        public short HeatInput;
        public short ArcStartErrorCounter;
        public short ArcOutageErrorCounter;
        /// <summary>
        /// This is the last short, at bytes 62–63.
        /// </summary>
        public short ArcEndErrorCounter;

        /// <summary>
        /// 16 + 4 + 22 × 2 = 64, so the record is filled exactly to the end.
        /// </summary>
        private readonly int structLength = 64;          

        #region ctors
        /// <summary>
        /// Parameters follow the field declaration order, which is also the byte order in
        /// Serialize.
        /// </summary>
        public WeldFileAdmLog(SystemTime timeStamp,int weldID, short actualVoltage, short stdDeviationActualVoltage, short actualCurrent, short stdDeviationActualCurrent, short actualWFS, short stdDeviationActualWFS, short actualMotorCurrent, short stdDeviationActualMotorCurrent, short voltageOrTrimCommand, short wFSOrCurrentCommand, short startCurrent, short startVoltage, short runInTime, short startTime, short weldTime, short amountOfWireUsed, short numberOfWelds, short deposition, short heatInput, short arcStartErrorCounter, short arcOutageErrorCounter, short arcEndErrorCounter)
        {
            TimeStamp = timeStamp;
            WeldID = weldID;
            ActualVoltage = actualVoltage;
            StdDeviationActualVoltage = stdDeviationActualVoltage;
            ActualCurrent = actualCurrent;
            StdDeviationActualCurrent = stdDeviationActualCurrent;
            ActualWFS = actualWFS;
            StdDeviationActualWFS = stdDeviationActualWFS;
            ActualMotorCurrent = actualMotorCurrent;
            StdDeviationActualMotorCurrent = stdDeviationActualMotorCurrent;
            VoltageOrTrimCommand = voltageOrTrimCommand;
            WFSOrCurrentCommand = wFSOrCurrentCommand;
            StartCurrent = startCurrent;
            StartVoltage = startVoltage;
            RunInTime = runInTime;
            StartTime = startTime;
            WeldTime = weldTime;
            AmountOfWireUsed = amountOfWireUsed;
            NumberOfWelds = numberOfWelds;
            Deposition = deposition;
            HeatInput = heatInput;
            ArcStartErrorCounter = arcStartErrorCounter;
            ArcOutageErrorCounter = arcOutageErrorCounter;
            ArcEndErrorCounter = arcEndErrorCounter;
        }
        #endregion
        #region IEntity Members

        public byte[] Serialize()
        {
            byte[] logData = new byte[structLength];
            int index = 0;
            // size starts at 16 for the time stamp and is then set to 2 for the shorts.
            int size = 16;
            Buffer.BlockCopy(TimeStamp.ToByteArray(), 0, logData, index, size);
            index += size;
            size = 2;
            // WeldID is copied with a literal 4 rather than size, because it is an Int32.
            Buffer.BlockCopy(BitConverter.GetBytes(WeldID), 0, logData, index, 4);
            index += 4;
            // Starting here, index rises by 2 per field: 20 ActualVoltage, 22 its deviation, 24
            // ActualCurrent, 26 its deviation, 28 ActualWFS, 30 its deviation.
            Buffer.BlockCopy(BitConverter.GetBytes(ActualVoltage), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(StdDeviationActualVoltage), 0, logData, index, size);
            index += size; 
            Buffer.BlockCopy(BitConverter.GetBytes(ActualCurrent), 0, logData, index, size);
            index += size; 
            Buffer.BlockCopy(BitConverter.GetBytes(StdDeviationActualCurrent), 0, logData, index, size);
            index += size; 
            Buffer.BlockCopy(BitConverter.GetBytes(ActualWFS), 0, logData, index, size);
            index += size; 
            Buffer.BlockCopy(BitConverter.GetBytes(StdDeviationActualWFS), 0, logData, index, size);
            index += size; 
            // Bytes 32 and 34 hold motor current and its deviation, and 36 and 38 hold the two
            // commands.
            Buffer.BlockCopy(BitConverter.GetBytes(ActualMotorCurrent), 0, logData, index, size);
            index += size; 
            Buffer.BlockCopy(BitConverter.GetBytes(StdDeviationActualMotorCurrent), 0, logData, index, size); 
            index += size; 
            Buffer.BlockCopy(BitConverter.GetBytes(VoltageOrTrimCommand), 0, logData, index, size);
            index += size; 
            Buffer.BlockCopy(BitConverter.GetBytes(WFSOrCurrentCommand), 0, logData, index, size);
            index += size;
            // Bytes 40–46 hold start current, start voltage, run-in time and start time.
            Buffer.BlockCopy(BitConverter.GetBytes(StartCurrent), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(StartVoltage), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(RunInTime), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(StartTime), 0, logData, index, size);
            index += size;
            // Bytes 48–56 hold weld time, wire used, weld count, deposition and heat input.
            Buffer.BlockCopy(BitConverter.GetBytes(WeldTime), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(AmountOfWireUsed), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(NumberOfWelds), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(Deposition), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(HeatInput), 0, logData, index, size);
            index += size;
            // Bytes 58, 60 and 62 hold the three error counters.
            Buffer.BlockCopy(BitConverter.GetBytes(ArcStartErrorCounter), 0, logData, index, size);
            index += size;
            Buffer.BlockCopy(BitConverter.GetBytes(ArcOutageErrorCounter), 0, logData, index, size);
            index += size;
            // This write fills bytes 62–63, the last two bytes of the 64-byte array.
            Buffer.BlockCopy(BitConverter.GetBytes(ArcEndErrorCounter), 0, logData, index, size);
            
            // All values are in the machine's byte order, because BitConverter.GetBytes produced
            // them.
            return logData;

        }

        #endregion
    }
}
