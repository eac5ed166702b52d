/*
 * Holds one settings record built from value-type structs: an arc-start count, a low and high pair
 * of wire-used floats, and two mode records of the same shape for program A and program B.
 */
using System;

namespace WeldMonitoringModule
{
    public class WPTIniClass
    {
        /// <summary>
        /// As a struct field, sIniDefinition starts zeroed with each WPTIniClass instance and is
        /// copied whole on assignment.
        /// </summary>
        public INI_STRUCT sIniDefinition;

        public struct INI_STRUCT
        {
            public UInt16 usArcStarts;
            public UInt16 usPad1;
            public float fWireUsedLow;
            public float fWireUsedHigh;
            public MODE_STRUCT sModeProgramA;
            public MODE_STRUCT sModeProgramB;

        }


        /// <summary>
        /// Each lone UInt16 is followed by a usPad UInt16, so every float lands on an offset that
        /// is a multiple of four bytes.
        /// </summary>
        public struct MODE_STRUCT
        {
            public UInt16 usMode;
            public UInt16 usWfs;

            public float fVolts;
            public float fPreflowTime;
            public float fStartTime;
            public UInt16 usStartWFS;
            public UInt16 usPad1;
            public float fStartVolts;
            public float fCraterTime;
            public UInt16 usCraterWFS;
            public UInt16 usPad2;
            public float fCraterVolts;
            public float fBurnbackTime;
            public float fPostflowTime;
            public UInt16 usRuninWFS;
            public UInt16 usPad3;

            public UInt16 usPad4;
        }
    }
}
