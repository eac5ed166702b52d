/*
 * Gathers the module's shared definitions in one class: enums, fixed-layout structs and unions,
 * message IDs, lengths and byte offsets for several wire protocols, bit flags and masks,
 * per-sample-rate sizes, padded display strings, and the mutable static state that other code
 * reads and writes as GlobalVariables.Name. Apart from field initializers and an empty constructor
 * there is no logic, so its rules lie in how values line up: flags that must stay distinct within
 * one byte or word, tables whose lengths must match, and constants that echo other constants.
 * Static fields start at their type defaults (zero, false, null, or an enum's zero member) unless
 * an initializer sets them, and static initializers run in the order they appear.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace WeldMonitoringModule
{
// Class Name: GlobalVariables
// Purpose: This is the class that contains all global variable throughout the WMM.
public class GlobalVariables
{
    /// <summary>
    /// Members take 0, 1 and 2 by position, so reordering them changes the number any stored or
    /// sent value maps to.
    /// </summary>
    public enum eCapability
    {
       i100,i1000,i2000
    }; 
    /// <summary>
    /// Implicit values run 0 to 4, so SampleRate1k is 0 and SampleRate20k is 4. The per-rate
    /// constants further down (SAMPLERATE*K, WINDOW_SIZE_AT_*, FRAGMENT_SIZE_AT_*,
    /// GAS_DECIMATION_*, REPACKETIZATION_*) are separate names for the same five rates, not arrays
    /// indexed by this enum, so adding a rate means adding a constant to each family.
    /// </summary>
    public enum SampleRate
    {
        SampleRate1k,SampleRate3k,SampleRate5k,SampleRate10k,SampleRate20k
    };
    /// <summary>
    /// Private, so it cannot be named outside GlobalVariables; its two members are 0 and 1.
    /// </summary>
    private enum SampleSize
    {
        SampleSize8bit,SampleSize16bit
    }; 

    /// <summary>
    /// Stored as one byte. Unknown is pinned at 0, so a zero-initialized field of this type reads
    /// as Unknown; TriggerDisable and FaultState follow as 1 and 2.
    /// </summary>
    public enum WMM_STATE_MAJOR : byte
    {Unknown=0, TriggerDisable,FaultState}

    /// <summary>
    /// Byte-sized role list: Unknown is 0 and OperatorLevel1 is 8. A default USER_LOGIN therefore
    /// carries bRole Unknown until a login fills it in.
    /// </summary>
    public enum CP_PERSONA : byte
    {
        Unknown, Administrator, WeldEngineer, WeldTechnician, Supervisor, Maintenance, OperatorLevel3, OperatorLevel2, OperatorLevel1
    };

    /// <summary>
    /// Nineteen members, 0 to 18: ten plain gases, then nine IMPACT_ entries that repeat the first
    /// nine gas names (all but Air100). This numbering is not the one used by the GAS_* byte
    /// constants below: here Argon100 is 0, there GAS_100_CO2 is 0 and GAS_100_ARGON is 1, so a gas
    /// number only means something together with the scheme it came from.
    /// </summary>
    public enum GasType
    {
        Argon100,CO2_100,Argon75_CO2_25,Argon90_CO2_10,Argon95_CO2_5,Argon98_CO2_2,Argon80_CO2_20,Argon92_CO2_8,Argon83_CO2_17,Air100,
            IMPACT_Argon100,IMPACT_CO2_100,IMPACT_Argon75_CO2_25,IMPACT_Argon90_CO2_10,IMPACT_Argon95_CO2_5,IMPACT_Argon98_CO2_2,IMPACT_Argon80_CO2_20,IMPACT_Argon92_CO2_8,IMPACT_Argon83_CO2_17
    };

//24 bytes
    public struct USER_LOGIN
    {
    /// <summary>
    /// One login record, kept per slot in sUserLoginStruct. The two byte-array fields are
    /// references, so a new record holds null arrays and bStatus false until code allocates and
    /// fills them. Copying the struct copies the array references, not their bytes, so both copies
    /// then share the same name and badge buffers.
    /// </summary>
    public bool bStatus;
    public byte[] bUserName;		// should be 40 bytes.
    public ushort uiAccessLevel;
    public byte[] bBadgeId;		// 20bytes
    public CP_PERSONA bRole;		// 4byte, need to reserve space, even though we only use 1 byte
    }

    // Union and limit definitions
    public struct CurrentGMAW
    {
    /// <summary>
    /// GMAW current limits: each float limit is followed by a one-byte margin. Under the default
    /// sequential layout each byte is padded to the next 4-byte boundary, putting the fields at
    /// offsets 0, 4, 8 and 12 and making the struct 16 bytes, the size of the four-float
    /// CurrentPGMAW it overlays in UnionGMAW_PGMAW1.
    /// </summary>
    public float fCurrentUpperLimit;
    public byte bCurrentUpperLimitMargin;
    public float fCurrentLowerLimit;
    public byte bCurrentLowerLimitMargin;
    }

    public struct CurrentPGMAW
    {
    /// <summary>
    /// Pulsed current limits as four floats at offsets 0, 4, 8 and 12. Overlaid on CurrentGMAW,
    /// fAveragePeakCurrentUpperLimit shares bytes with fCurrentUpperLimit and fPPSUpperLimit with
    /// fCurrentLowerLimit, while each margin byte lands on the first byte of
    /// fAveragePeakCurrentLowerLimit or fPPSLowerLimit.
    /// </summary>
    public float fAveragePeakCurrentUpperLimit;
    public float fAveragePeakCurrentLowerLimit;
    public float fPPSUpperLimit;
    public float fPPSLowerLimit;
    }

    public struct VoltageGMAW
    {
    /// <summary>
    /// Voltage counterpart of CurrentGMAW with the same float/byte/float/byte shape, so it is also
    /// 16 bytes after padding and fits the 16-byte UnionGMAW_PGMAW2.
    /// </summary>
    public float fVoltageUpperLimit;
    public byte bVoltageUpperLimitMargin;
    public float fVoltageLowerLimit;
    public byte bVoltageLowerLimitMargin;
    }

    public struct VoltagePGMAW
    {
    /// <summary>
    /// Pulsed voltage limits, four floats; the PW pair sits at offsets 8 and 12, under
    /// fVoltageLowerLimit and bVoltageLowerLimitMargin of the GMAW view.
    /// </summary>
    public float fAveragePeakVoltageUpperLimit;
    public float fAveragePeakVoltageLowerLimit;
    public float fPWUpperLimit;
    public float fPWLowerLimit;
    }

    /// <summary>
    /// Explicit layout puts both views at offset 0 in one fixed 16-byte block, so the struct holds
    /// one limit set read two ways, not two sets. Writing sCurrentGMAW.fCurrentUpperLimit = 250 and
    /// then reading sCurrentPGMAW.fAveragePeakCurrentUpperLimit returns 250, and writing any field
    /// of one view changes bytes the other sees. Which view holds meaningful data has to be known
    /// from outside the struct, for example from the weld process in use.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct UnionGMAW_PGMAW1
    {
    [FieldOffset(0)] public CurrentGMAW sCurrentGMAW;
    [FieldOffset(0)] public CurrentPGMAW sCurrentPGMAW;
    }

    /// <summary>
    /// Same overlay for voltage: VoltageGMAW and VoltagePGMAW share the same 16 bytes, so setting
    /// one view overwrites the other.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public struct UnionGMAW_PGMAW2
    {
    [FieldOffset(0)] public VoltageGMAW sVoltageGMAW;
    [FieldOffset(0)] public VoltagePGMAW sVoltagePGMAW;
    }

    /// <summary>
    /// Range held as max then min. Nothing here checks that fMaxValue is not below fMinValue.
    /// </summary>
    public struct VariableFloat
    {
    public float fMaxValue;
    public float fMinValue;
    }

    /// <summary>
    /// Integer form of the same range, also max first; two ints make 8 bytes, like VariableFloat.
    /// </summary>
    public struct VariableInt
    {
    public int iMaxValue;
    public int iMinValue;
    }

    /// <summary>
    /// Both views share one 8-byte block, so this reinterprets bits rather than converting numbers.
    /// Storing sVariableInt.iMaxValue = 1 and reading sVariableFloat.fMaxValue gives the float
    /// whose bit pattern is 0x00000001, a tiny subnormal near 1.4e-45, not 1.0. Readers must use
    /// the same view the writer used.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public struct UnionVariableTypes
    {
    [FieldOffset(0)] public VariableFloat sVariableFloat;
    [FieldOffset(0)] public VariableInt sVariableInt;
    }

    /// <summary>
    /// Four-byte scratch block for reinterpreting a value and splitting it into bytes. bDummy0 is
    /// the lowest-addressed byte; on little-endian hardware it is the least significant, so uiDummy
    /// = 0x11223344 gives bDummy0 0x44, bDummy1 0x33, bDummy2 0x22 and bDummy3 0x11. Writing fDummy
    /// and reading the four bytes exposes the float's raw IEEE 754 bits in memory order, which is
    /// how a float can be put into a byte stream and rebuilt on the other side.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct UnionDummy
    {
    [FieldOffset(0)] public float fDummy;
    [FieldOffset(0)] public int iDummy;
    [FieldOffset(0)] public uint uiDummy;
    [FieldOffset(0)] public byte bDummy0;
    [FieldOffset(1)] public byte bDummy1;
    [FieldOffset(2)] public byte bDummy2;
    [FieldOffset(3)] public byte bDummy3;
    }

    // These memory mapped file sizes are set as large as they need to be regardless of MON state. This removes the need for 
    // passing around new memory mapped file sizes and handles between threads and code resides in FileZ.cs
    public const int dsp_mmf_file_size = 50000;
    /// <summary>
    /// Pairs with the SCOPE_DATA and SLOW_DATA names and their ready-event names further down; each
    /// named area and its size have to agree on both sides that open it.
    /// </summary>
    public const int slow_data_mmf_file_size = 5140;

  public const byte bPowerUpKey = 0xAA; // Power up key to store in eeprom.  If eerpom is not this value then eeprom is cleared
 // Version Control here
 public struct VERSION_STRUCT
 {
     /// <summary>
     /// A byte, byte, byte, ushort layout: sequential packing leaves one pad byte at offset 3 so
     /// uiRevisionMinor starts at 4, and it is the only part that can go past 255.
     /// </summary>
     public byte bVersionMajor;
     public byte bVersionMinor;
     public byte bRevisionMajor;
     public ushort uiRevisionMinor;
 };
    
 public const ushort ProgramVersion = 4;
    public const ushort ProgramRevision = 15;
    public const ushort DatabaseVersion = 3;
    public const ushort DatabaseRevision = 4;
  
  /// <summary>
  /// Zero in every part until a received version is stored into it.
  /// </summary>
  public static VERSION_STRUCT sCPReceivedVersionStruct;

  public static byte bTriggerDisableMinorState;
  public static byte bFaultMinorState;

  /// <summary>
  /// A mutable static array, not a const: any code can change its four ushort elements, and every
  /// reader sees the change.
  /// </summary>
  public   static ushort[] bCPVersionSupportingWMM4_06 = { 10,3,3,101 };

    /// <summary>
    /// Five elements created at class load, each a default USER_LOGIN (bStatus false, uiAccessLevel
    /// 0, bRole Unknown, both arrays null), so bUserName and bBadgeId must be allocated before
    /// bytes are written into them. With slot 0 held back, indices 1 to 4 are the usable ones.
    /// </summary>
    public static USER_LOGIN[] sUserLoginStruct = new USER_LOGIN[5]; // we want slot 0 to stay Invalid


// Error flags
    public const byte INVALID_OPERATOR = 0x01;
    /// <summary>
    /// INVALID_OPERATOR to PART_FAULT take bits 0x01 to 0x08 and the source flags below take 0x10
    /// to 0x40, so one byte can hold both an error set and a source: PART_FAULT | PLC_EIP_SOURCED
    /// is 0x28, and masking with 0x0F or 0x70 separates them again.
    /// </summary>
    public const byte NO_USER_LOGGED_IN = 0x02;
    public const byte WELD_FAULT = 0x04;
    public const byte PART_FAULT = 0x08;
 
 // WIDs
    public const byte RTA_SOURCED = 0x10;
    public const byte PLC_EIP_SOURCED = 0x20;
    public const byte WORKFLOW_SOURCED = 0x40;

    /// <summary>
    /// These reuse 0x01 and 0x02, the same bits as INVALID_OPERATOR and NO_USER_LOGGED_IN, so they
    /// cannot share a byte with that set; the field they sit in decides what the bit means.
    /// </summary>
    public const byte ERROR_WELD_FAULT = 0x01;
    public const byte ERROR_PART_FAULT = 0x02;
    
   
   // Beta means don't care or must be zero.
   // Product types
 public const byte AXCESSE_PRODUCT_TYPE = 0x41;
 public const byte CONTINUUM = 0x42;
 public const byte AXCESSE_SP = 0x43;
 public const byte CONTINUUM_SP = 0x44;
 public const byte DYNASTY_SP = 0x45;
 public const byte PIPEWORX_400 = 0x46;  //MDX and Pipeworx are same process type
 public const byte PIPEWORX_400_SP = 0x47;  //Pipeworx software only is a electrical type of 131
 /// <summary>
 /// The AA_ products start at 0x80 while the others run 0x41 to 0x47, so bit 7 alone separates the
 /// two families: (b &amp; 0x80) != 0 is true for AA_WELD_COUNTER, AA_1000 and AA_2000 and for none
 /// of the others.
 /// </summary>
 public const byte AA_WELD_COUNTER = 0x80;
 public const byte AA_1000 = 0x81;
 public const byte AA_2000 = 0x82;

// Weld Process Types
      public const byte MIG = 0;
     /// <summary>
     /// Process numbers run 0 to 15 with no gaps. LOADBANK is 10, the same number as LOADBANK_CC in
     /// the wire-type list below, so a 10 is read according to the field it came from.
     /// </summary>
     public const byte  ACCUSPEED = 1;
    public const byte  RMD =2;
    public const byte  PULSE = 3;
    public const byte  AC_MIG = 4;
    public const byte  STICK = 5;
    public const byte  CARBON_ARC =6;
    public const byte  SOFT_PULSE =7;
    public const byte ACCUPULSE= 8;
    public const byte IQ_PULSE =9;
    public const byte LOADBANK = 10;
    public const byte RMDP = 11;
    public const byte ACCUSPEED_DEMO = 12;
    public const byte DUALPULSE = 13;
    public const byte RMD_DEMO = 14;
    public const byte ACCUPULSEPLUS = 15;

    /// <summary>
    /// Wire types take 0 to 8; LOADBANK_CV and LOADBANK_CC continue the same count at 9 and 10.
    /// </summary>
    public const byte WIRE_TYPE_STEEL = 0;
   public const byte WIRE_TYPE_STAINLESS = 1;
   public const byte WIRE_TYPE_METAL_CORE = 2;
  public const byte WIRE_TYPE_AL = 3;
  public const byte WIRE_TYPE_NA = 4;
  public const byte WIRE_TYPE_INCONEL = 5;
  public const byte WIRE_TYPE_FLUX_CORE = 6;
  public const byte WIRE_TYPE_NONE = 7;
  public const byte WIRE_TYPE_SILICON_BRONZE = 8;

    public const byte LOADBANK_CV = 9;
    public const byte LOADBANK_CC = 10;
   
   //Wire Size Selections
    public const byte WIRE_SIZE_023 = 0;
    /// <summary>
    /// This block (0 to 13) and the WIRESIZE_ block below (14 to 28) form one numbering with no
    /// repeats, so a wire-size byte runs 0 to 28 and the next free number is 29.
    /// </summary>
    public const byte WIRE_SIZE_030 = 1;
    public const byte WIRE_SIZE_035 = 2;
    public const byte WIRE_SIZE_040 = 3;
    public const byte WIRE_SIZE_045 = 4;
    public const byte WIRE_SIZE_047 = 5;
    public const byte WIRE_SIZE_052 = 6;
    public const byte WIRE_SIZE_062 = 7;
    public const byte WIRE_SIZE_1_16 = 8;
    public const byte WIRE_SIZE_5_64 = 9;
    public const byte WIRE_SIZE_1_8 = 10;
    public const byte NA1 = 11;				// Pipeworx Line 4, Wire Size for just a stick setup
    public const byte NA2 = 12;				// Pipeworx Line 8, Wire Size for just a stick setup
    public const byte NA3 = 13;				// Pipeworx Line 10, Wire Size for just a stick setup

   // More Wire Size Selections, some override those above
    public const byte WIRESIZE_024 = 14;
    public const byte WIRESIZE_0pt8mm = 15;
    public const byte WIRESIZE_0pt9mm = 16;
    public const byte WIRESIZE_1pt0mm = 17;
    public const byte WIRESIZE_1pt2mm = 18;
    public const byte WIRESIZE_1pt4mm = 19;
    public const byte WIRESIZE_3_32 = 20;
    public const byte WIRESIZE_1pt6mm = 21;
    public const byte WIRESIZE_063 = 22;
    public const byte WIRESIZE_1_8mm = 23;
    public const byte WIRESIZE_5_32 = 24;
    public const byte WIRESIZE_2pt0mm = 25;
    public const byte WIRESIZE_2pt5mm = 26;
    public const byte WIRESIZE_7_64 = 27;
    public const byte WIRESIZE_3pt0mm = 28;

   //Gas Types
    public const byte GAS_100_CO2 = 0;
   /// <summary>
   /// Byte gas numbers 0 to 20, separate from the GasType enum: here 0 is CO2 and 1 is argon, the
   /// reverse of GasType's first two members.
   /// </summary>
   public const byte GAS_100_ARGON = 1;
   public const byte GAS_75ARGON_25C2 = 2;
  public const byte GAS_80ARGON_20C2 = 3;
    public const byte GAS_85ARGON_15C2 = 4;
   public const byte GAS_90ARGON_10C2 =5;
    public const byte GAS_92ARGON_08C2 =6;
    public const byte GAS_95ARGON_05C2 = 7;
    public const byte GAS_98ARGON_02C2 = 8;
    public const byte GAS_TRI_MIX = 9;
   public const byte GAS_95ARGON_05O2 = 10;
   public const byte GAS_98ARGON_02O2 = 11;
 public const byte GAS_90HEL_7pt5ARG_2pt5CO2 = 12;
    public const byte GAS_75HEL_25ARG = 13;
    public const byte GAS_55HEL_42pt5ARG_2pt5CO2 = 14;
 public const byte GAS_50HEL_50ARG = 15;
   public const byte GAS_25HEL_75ARG = 16;
    public const byte GAS_81ARG_18HEL_1CO2 = 17;
    public const byte NA4 = 18;				// Pipeworx Line 3, Gas Type for just a stick setup
    public const byte NA5 = 19;				// Pipeworx Line 7, Gas Type for just a stick setup
    public const byte NA6 = 20;				// Pipeworx Line 9, Gas Type for just a stick setup

  //Alloy Types
      public const byte STEEL_E70 = 1;
     /// <summary>
     /// Alloy numbers start at 1, so a zero-initialized alloy byte matches no alloy here; the list
     /// runs to 36 with no repeats.
     /// </summary>
     public const byte STEEL_E80 = 2;
    public const byte STEEL_E100 = 3;
   public const byte STEEL_E120 =4;
   public const byte ALUMINUM_4XXX = 5;
  public const byte ALUMINUM_5XXX = 6;
   public const byte ALUMINUM_5554 = 7;
   public const byte STAINLESS_308 = 8;
   public const byte STAINLESS_309 = 9;
  public const byte STAINLESS_312 = 10;
   public const byte STAINLESS_316 = 11;
   public const byte STAINLESS_410 = 12;
   public const byte STAINLESS_409 = 13;
   public const byte STAINLESS_439 = 14;
   public const byte METAL_CORE_E70C = 15;
  public const byte METAL_CORE_3XX = 16;
    public const byte METAL_CORE_409 = 17;
   public const byte METAL_CORE_439 = 18;
   public const byte METAL_CORE_E100C = 19;
    public const byte NA7 = 20;				// Pipeworx Line 5, Alloy Type for just a stick setup
    public const byte NA8 = 21;				// Pipeworx Line 6, Alloy Type for just a stick setup
   public const byte SILICON_BRONZE = 22;
    public const byte INCONEL_622 = 23;
  public const byte INCONEL_625 = 24;
  public const byte ALUM_BRONZE = 25;
  public const byte STEEL_EXX		=26; //generic steel Comes from Continuum
  public const byte STAINLESS_3XX		= 27; //generic stainless Comes from Continuum
  public const byte METAL_CORE_XXC	= 28; // generatic metal core Comes from Continuum
  public const byte METAL_CORE_4XX	= 29; //generic metal core Comes from Continuum
  public const byte METAL_CORE_MATRIX	= 30; // Comes from Continuum
  public const byte NA9	= 31; //Comes from Continuum is flux core
  public const byte NA10	= 32; // Comes from Continuum
  public const byte NA11	= 33; // Comes from Continuum
  public const byte NA12	= 34; // Comes from Continuum
  public const byte METAL_CORE_VANTAGE	= 35; // Comes from Continuum, reserve for spares
  public const byte FLUX_CORE	= 36; // Comes from Continuum, reserve for spares

   //Axcesse max program number
   public const byte MAX_AXCESSE_PROGRAM_NUMBER = 98;

   // Transfer modes
          public const byte GMAW_FCAW_DCGTAW = 0;
          /// <summary>
          /// Transfer and process modes are grouped in blocks of ten (0s, 10s, 20s and so on), and
          /// the continuous modes further down sit at whole tens from 100 to 140, which leaves the
          /// units digit of each continuous base free for the weld-view states.
          /// </summary>
          public const byte PGMAW_PGTAW = 1;
          public const byte CV_SPRAY_TRANSFER = 10;
          public const byte CV_SHORT_CIRCUIT = 11;
          public const byte CV_GLOBULAR_TRANSFER = 12;
          public const byte STT = 13;

   // Beta Process Modes
          public const byte MILLER_ACCUPULSE = 20;
          public const byte MILLER_ACCUPULSEPLUS = 21;
          public const byte MILLER_RMD = 22;
   // GTAW modes
          public const byte DC_GTAW = 30;
          public const byte DC_PGTAW = 31;
          public const byte  AC_PGTAW = 32;
   // PGMAW modes
         public const byte AC_PGMAW_UNDEFINE_MACHINE = 40;
         public const byte AC_PGMAW_OTC = 41;
 // SHORT modes
         public const byte AC_SHORT_UNDEFINED_MACHINE = 50;
         public const byte AC_SHORT_CIRCUIT_KOBELCO = 51;
  // FCAW modes
          public const byte FCAW = 60;
 // CARBON ARC mode,no process data anyway
		 public const byte  CARBON_ARC_GOUGING = 61;
  // CV-SPRAY mode,
         public const byte  CV_SPRAY_CAT_PROCESSING = 70;
  // PGMAW-Cat mode
		 public const byte PGMAW_CAT_PROCESSING = 71;
  // DC 4 way modes
         public const byte CONTINUOUS_DC_GTAW = 100;
         public const byte CONTINUOUS_DC_PGTAW = 110;
         public const byte CONTINUOUS_AC_PGTAW = 120;
         public const byte CONTINUOUS_DC_GMAW = 130;
         public const byte CONTINUOUS_DC_PGMAW= 140;

   // Continuous weld view modes the last 2 modes are MIG states, they are the same for DC_GTAW as well, because we don't want to upload reduced weld
         public const byte CONTINUOUS_WELD_START = 102;  // for DC-Gtaw, cause it actually is the weld data
         public const byte CONTINUOUS_WELD_PERIODIC = 103;
         public const byte CONTINUOUS_WELD_FAULT = 104;
         public const byte CONTINUOUS_WELD_END = 105;
         public const byte DC_TIG_CONTINUOUS_WELD_START = 102;  // for DC-Gtaw, cause it actually is the weld data
         public const byte DC_TIG_CONTINUOUS_WELD_PERIODIC = 103;
         public const byte DC_TIG_CONTINUOUS_WELD_FAULT = 104;
         public const byte DC_TIG_CONTINUOUS_WELD_END = 105;
         public const byte DC_PTIG_CONTINUOUS_WELD_START = 112;
         public const byte DC_PTIG_CONTINUOUS_WELD_PERIODIC = 113;
         public const byte DC_PTIG_CONTINUOUS_WELD_FAULT = 114;
         public const byte DC_PTIG_CONTINUOUS_WELD_END = 115;
         public const byte AC_PTIG_CONTINUOUS_WELD_START = 122;
         public const byte AC_PTIG_CONTINUOUS_WELD_PERIODIC = 123;
         public const byte AC_PTIG_CONTINUOUS_WELD_FAULT = 124;
         public const byte AC_PTIG_CONTINUOUS_WELD_END = 125;
         public const byte DC_MIG_CONTINUOUS_WELD_START = 132;
         public const byte DC_MIG_CONTINUOUS_WELD_PERIODIC = 133;
         public const byte DC_MIG_CONTINUOUS_WELD_FAULT = 134;
         public const byte DC_MIG_CONTINUOUS_WELD_END = 135;
         public const byte DC_PMIG_CONTINUOUS_WELD_START = 142;
         public const byte DC_PMIG_CONTINUOUS_WELD_PERIODIC = 143;
         public const byte DC_PMIG_CONTINUOUS_WELD_FAULT = 144;
         public const byte DC_PMIG_CONTINUOUS_WELD_END = 145;

     //Setpoint Test Enables
     public const byte SP_CURRENT_ENABLE = 0x01;
    /// <summary>
    /// Bits line up with CURRENT_ACTIVE_VALUE to GAS_ACTIVE_VALUE (current 0x01, voltage 0x02, wire
    /// 0x04, gas 0x08). SP_TEST_ENABLE_DEFAULT is their OR, 0x01|0x02|0x04|0x08 = 0x0F, so the
    /// default turns on every setpoint sensor test.
    /// </summary>
    public const byte SP_VOLTAGE_ENABLE = 0x02;
   public const byte SP_WIRE_SPEED_ENABLE = 0x04;
    public const byte SP_GAS_FLOW_ENABLE = 0x08;
   public const byte SP_TEST_ENABLE_DEFAULT = 0x0F;

   //Setpoint User Enables
    public const byte SP_ARC_TIME_ENABLE = 0x01;
    /// <summary>
    /// These reuse 0x01 and 0x02 and belong in a separate byte from the sensor test enables above.
    /// </summary>
    public const byte SP_DEPOSITION_ENABLE = 0x02;

  // Signature Analysis Test SENSOR SET Enables
  public const byte SA_CURRENT_ENABLE = 0x01;
  /// <summary>
  /// The peak enables share a bit with the plain ones (0x01 for current, 0x02 for voltage), so
  /// setting either name sets both. SA_AUX_ENABLE 0x10 matches AUX_SENSOR_ACTIVE_VALUE, and the
  /// default 0x00 leaves every sensor test off.
  /// </summary>
  public const byte SA_PEAK_CURRENT_ENABLE = 0x01;
  public const byte SA_VOLTAGE_ENABLE = 0x02;
  public const byte SA_PEAK_VOLTAGE_ENABLE = 0x02;
  public const byte SA_WIRE_SPEED_ENABLE = 0x04;
  public const byte SA_GAS_FLOW_ENABLE = 0x08;
  public const byte SA_AUX_ENABLE = 0x10;
  public const byte SA_BCKGND_CURRENT_ENABLE = 0x20;
  public const byte SA_BCKGND_VOLTAGE_ENABLE = 0x40;
  public const byte SA_SENSOR_DEFAULT_ENABLE = 0x00;

  // Signature Analysis Test FEATURE SET Enables
  public const byte SA_PW_ENABLE = 0x01;
  /// <summary>
  /// A separate feature byte; its default 0x00 turns all four features off.
  /// </summary>
  public const byte SA_PPS_ENABLE = 0x02;
  public const byte SA_POWER_INPUT_ENABLE = 0x04;
  public const byte SA_SC_FREQ_ENABLE = 0x08;
  public const byte SA_FEATURE_DEFAULT_ENABLE = 0x00;

   //NGA Test Enables
    public const byte NGA_ARC_INSTABILITY_ENABLE = 0x01;
   /// <summary>
   /// Four NGA tests in the low nibble; the default 0x00 starts with all of them off.
   /// </summary>
   public const byte NGA_ARC_DISTURBANCE_ENABLE = 0x02;
    public const byte NGA_ARC_VARIATION_ENABLE = 0x04;
    public const byte NGA_ARC_INCONSISTENCY_ENABLE = 0x08;
    public const byte NGA_TEST_ENABLE_DEFAULT = 0x00;

   //Special Part Tracking Modes
  public const byte SET_POINTS_ONLY = DISABLE_SIGNATURE_ANALYSIS|DISABLE_NGA;

  //New Fast and Slow Mode commands
    public const byte DISABLE_SETPOINTS = 0x01;
   /// <summary>
   /// SET_POINTS_ONLY just above is DISABLE_SIGNATURE_ANALYSIS | DISABLE_NGA = 0x02 | 0x04 = 0x06:
   /// bit 0x01 stays clear, so setpoint checks and the missing, extra and duration checks stay on.
   /// A const may use constants declared after it, so its place before these definitions is legal.
   /// </summary>
   public const byte DISABLE_SIGNATURE_ANALYSIS = 0x02;
  public const byte DISABLE_NGA = 0x04;			
  public const byte DISABLE_MISSING_WELDS = 0x08;
  public const byte DISABLE_EXTRA_WELDS = 0x10;
  public const byte DISABLE_DURATION_WELDS = 0x20;


   // New Joint Variables
  public const byte DISABLE_MONITORING_OF_WELD = 0x01;	// for Setpoints and PartTracking
  /// <summary>
  /// A separate per-weld byte; these bits reuse 0x01 and 0x02 and do not mix with the DISABLE_
  /// flags.
  /// </summary>
  public const byte WELD_IS_A_JOINT = 0x02;				// For History and WPPM purposes

  //Process Fault Enables and Masks
    public const int OVER_VOLTAGE = 0x01;
  /// <summary>
  /// Sixteen one-bit flags in over/under pairs, with OVER_ always the lower bit of its pair. The
  /// low byte matches the bRTAtEIPWeldFault2_ bits (voltage high 0x01 through wire low 0x80), and
  /// bits 10 to 15 shifted right by 10 match bRTAtEIPWeldFault3_: OVER_ARC_TIME | OVER_PPS =
  /// 0x1400, and 0x1400 &gt;&gt; 10 = 0x05 = OverDuration | SAPPHigh.
  /// </summary>
  public const int UNDER_VOLTAGE = 0x02;
  public const int OVER_CURRENT = 0x04;
   public const int UNDER_CURRENT = 0x08;
   public const int OVER_GAS = 0x10;
   public const int UNDER_GAS = 0x20;
   public const int OVER_WIRE = 0x40;
   public const int UNDER_WIRE = 0x80;
   public const int OVER_AUX = 0x0100;
   public const int UNDER_AUX = 0x0200;
   public const int OVER_ARC_TIME = 0x0400;
   public const int UNDER_ARC_TIME = 0x0800;
   public const int OVER_PPS = 0x1000;
   public const int UNDER_PPS = 0x2000;
   public const int OVER_PW = 0x4000;
   public const int UNDER_PW = 0x8000;
    /// <summary>
    /// The two masks split the 16 bits: 0xF3FF clears only OVER_ARC_TIME and UNDER_ARC_TIME
    /// (0x0C00), and 0x0C00 keeps only them. A word of 0x0405 (arc time over, current over, voltage
    /// over) gives 0x0005 with the first mask and 0x0400 with the second.
    /// </summary>
    public const int PROCESS_FAULT_DURATION_MASK = 0xF3FF;		// USED BY MAXsentry Logic
   public const int PROCESS_FAULT_DURATION_ONLY_MASK = 0x0C00;  // USED BY MAXsentry Logic

   /// <summary>
   /// A second 16-bit fault word that reuses the values 0x01 to 0x8000, so it cannot be ORed into
   /// the word above. Up to ARC_INCONSISTENCY the pairs are over then under, but from 0x1000 the
   /// background pairs are under then over, so code cannot assume the lower bit of every pair is
   /// the over case.
   /// </summary>
   public const int OVER_PI = 0x01;
    public const int UNDER_PI = 0x02;
    public const int OVER_SCF = 0x04;
    public const int UNDER_SCF = 0x08;
    public const int OVER_AS = 0x10;
   public const int UNDER_AS = 0x20;  
  public const int OVER_ARC_DISTURBANCE = 0x40;
   public const int UNDER_ARC_DISTURBANCE = 0x80;
   public const int OVER_ARC_VARIATION = 0x0100;
   public const int UNDER_ARC_VARIATION = 0x0200;
   public const int OVER_ARC_INCONSISTENCY = 0x0400;
   public const int UNDER_ARC_INCONSISTENCY = 0x0800;   
   public const int UNDER_BCKGND_CURRENT = 0x1000;
   public const int OVER_BCKGND_CURRENT = 0x2000;
   public const int UNDER_BCKGND_VOLTAGE = 0x4000;
   public const int OVER_BCKGND_VOLTAGE = 0x8000;
   /// <summary>
   /// The SA and NGA masks are exact complements: 0x0FF0 | 0xF00F = 0xFFFF and 0x0FF0 &amp; 0xF00F
   /// = 0, so every bit of this word falls in exactly one of them. 0x0FF0 keeps the AS, arc
   /// disturbance, variation and inconsistency pairs; 0xF00F keeps the PI and SCF pairs and the
   /// background bits.
   /// </summary>
   public const int PROCESS_FAULT_SA_MASK = 0x0FF0;
   public const int PROCESS_FAULT_NGA_MASK = 0xF00F;

  //Setpoint Fault Enables and Masks
   public const int SP_OVER_VOLTAGE = 0x01;
   public const int SP_UNDER_VOLTAGE = 0x02;
   public const int SP_OVER_CURRENT = 0x04;
  public const int SP_UNDER_CURRENT = 0x08;
  public const int SP_OVER_GAS = 0x10;
    public const int SP_UNDER_GAS = 0x20;
    public const int SP_OVER_WIRE = 0x40;
    public const int SP_UNDER_WIRE = 0x80;
   /// <summary>
   /// Deposition reuses 0x01 and 0x02 in its own byte, matching bRTAtEIPWeldFault1_SPDepositionHigh
   /// and Low.
   /// </summary>
   public const int SP_OVER_DEPOSITION = 0x01;
   public const int SP_UNDER_DEPOSITION = 0x02;

   //DSP SD/CS card definitions
   public const string dsp_mmf_file_name = "SCOPE_DATA";
  /// <summary>
  /// Names of the shared-memory areas and of the events raised when each holds new data. The
  /// operating system matches named objects by their exact string, so both sides must use these
  /// same names.
  /// </summary>
  public const string DSP_MMF_EVENT_NAME = "DSP_DATA_READY";  
 public const string slow_data_mmf_file_name = "SLOW_DATA";
  public const string SLOW_DATA_MMF_EVENT_NAME = "SLOW_DATA_READY";  

    public const byte START_AUTO_DETECT = 0;
    public const byte START_PLC = 1;

  //Short Time Window With Acquisition Buffer
    public const float PROCESS_WINDOW_TIME_LENGTH = 0.256f;  //256 msec at all rates
   
   /// <summary>
   /// Eight ushorts with no padding, 16 bytes, so its layout can be copied to or from a byte block
   /// of that size in field order.
   /// </summary>
   public struct SLOW_SAMPLE_STRUCT
    {
    public ushort WFS_Actual;
    public ushort Gas_flow;
    public ushort Motor_Current;
    public ushort WFS_command;
    public ushort Voltage_or_Trim_Command;
    public ushort Sharp_Arc_or_Inductance;
    public ushort Motor_Tach_WFS_Actual;
    public ushort TBD2;
    };

  //MISC
    public const int MINIMUM_TIME_GWA = 8;   //unit is in weld windows
  /// <summary>
  /// Interface source bits 1, 2, 4, 8 and 16 are distinct, so several sources can be ORed into one
  /// byte: AS_DIO | AS_EIP is 10.
  /// </summary>
  public const byte AS_ARClient = 1;
  public const byte AS_DIO = 2;
  public const byte AS_DeviceNet = 4;
  public const byte AS_EIP = 8;
  public const byte AS_MWCI = 16;

   //Fault Type Control
   public const byte TC_MISSING_WELD = 0x01;
   /// <summary>
   /// Distinct fault-type bits 0x01 to 0x10 in one byte, so any set of them can be enabled at once.
   /// </summary>
   public const byte TC_EXTRA_WELD = 0x02;
   public const byte TC_DURATION_FAULT = 0x04;
   public const byte TC_SETPOINT_FAULT = 0x08;
    public const byte TC_SA_FAULT = 0x10;

  //Digital IO control
   public const byte DO_HANDSHAKE_LINE = 0x01;
    /// <summary>
    /// Output line bits; the TURN_OFF_ values below are their one-byte complements.
    /// </summary>
    public const byte DO_PROCESS_DEVIATION_LINE = 0x02;
    public const byte DO_PROCESS_FAULT_LINE = 0x04;

   // Set to turn off
  public const byte TURN_OFF_PROCESS_FAULT = 251;
  /// <summary>
  /// Each value is the complement of one output bit, made to be ANDed into the output state: 251 is
  /// 0xFB and clears DO_PROCESS_FAULT_LINE, 253 (0xFD) clears DO_PROCESS_DEVIATION_LINE and 254
  /// (0xFE) clears DO_HANDSHAKE_LINE. A state of 0x07 ANDed with 251 becomes 0x03.
  /// </summary>
  public const byte TURN_OFF_PROCESS_DEVIATION = 253;
  public const byte TURN_OFF_HANDSHAKE = 254;

  //AS_Setup_Bits
  public const byte AS_DISABLE_TORCH_ON_CP_DISCONNECT = 0x01;
   /// <summary>
   /// Together with AS_DISABLE_TORCH_ON_CP_DISCONNECT these fill all eight bits of the first setup
   /// byte, 0x01 to 0x80, so the next option has to go in the second byte, where
   /// AS2_ENABLE_PART_START_ACCESS already takes 0x01.
   /// </summary>
   public const byte AS_DEBUG_MESSAGES_ENABLED = 0x02;
    public const byte AS_VOLTAGE_MAX = 0x04;
    public const byte AS_WIRE_SPEED_SOURCE= 0x08;
    public const byte AS_DISABLE_TORCH_AT_END_OR_INTRA= 0x10;
    public const byte AS_INTRA_WELD_FAULT_REPORTING= 0x20;
    public const byte AS_INHIBIT_FAULT_OUTPUT= 0x40;
    public const byte AS_DISABLE_TORCH_ON_NO_USER = 0x80;
   public const byte AS2_ENABLE_PART_START_ACCESS = 0x01;

  // Torch Enable Sources
 public const byte TE_CP_CONNECTION = 0x01;	//TORCH_DISABLE_SOURCE.centerpoint
 /// <summary>
 /// Torch-enable sources are separate bits, so both can be recorded at once as 0x03.
 /// </summary>
 public const byte TE_USER_LOG_IN = 0x02;

    public const byte GREEN_LIGHT = 0x01;
    public const byte YELLOW_LIGHT = 0x02;
   /// <summary>
   /// Stack light bits 0x01, 0x02 and 0x04; combinations such as green and yellow (0x03) fit in one
   /// byte.
   /// </summary>
   public const byte RED_LIGHT = 0x04;

  //Warm up window counts
    public const byte MINIMUM_HOLDOFF_WINDOWS = 3;

   /// <summary>
   /// 250 fits the byte type, whose ceiling is 255.
   /// </summary>
   public const byte HOLD_OFF_BUFFER_SIZE = 250;

 public const byte MWCI_DISPLAY = 0x02;  //DISPLAY
 public const byte MWCI_NO_DISPLAY = 0x01;

 // Solenoid control
 public const byte OPEN_SOLENOID = 0;
 public const byte CLOSE_SOLENOID = 1;

 /// <summary>
 /// Aliases for the C# literals, with no other meaning.
 /// </summary>
 public const bool TRUE = true;
 public const bool FALSE = false;

 // Message framing
 public const byte TCPIP_INIT_MSG_ID = 224;
 public const byte TCPIP_STATUS_MSG_ID = 227;
 public const byte DISCONNECT_MSG_ID = 226;
 public const byte CONNECT_MSG_ID = 225;
 public const byte NEW_STYLE_MSG_ID = 240;
 /// <summary>
 /// An int because 512 exceeds the byte range; it is the upper bound against which the message
 /// lengths below, some of them ushort, are sized.
 /// </summary>
 public const int MAX_MSG_LENGTH = 512;
 public const byte MIN_MSG_SIZE = 9;
 public const byte SUPPORT_MSG_SIZE = 7;
 public const byte MSG_SUPPORT_CHECKSUM = 4;
 public const byte MSG_NON_CHECKSUM_BYTES = 3;
 public const byte MSG_END_SUPPORT_BYTES = 2;
 /// <summary>
 /// Frame markers: 0xAA opens a message and 0x55 closes it, and the two are bitwise complements
 /// (0xAA ^ 0xFF = 0x55).
 /// </summary>
 public const byte HEADER = 0xAA;
 public const byte FOOTER = 0x55;
 /// <summary>
 /// The node-ID range covers every byte value, 0 to 255.
 /// </summary>
 public const byte PCtNodeMINID = 0;
 public const byte PCtNodeMAXID = 255;
 /// <summary>
 /// Byte positions in a frame: header 0, ID 1, node address 2, length low byte 3 and high byte 4,
 /// new-style ID 6, body from 7. The two length bytes combine low first, so 0x1B at index 3 and
 /// 0x01 at index 4 give 0x011B = 283.
 /// </summary>
 public const byte HEADER_INDEX = 0;
 public const byte ID_INDEX = 1;
 public const byte NEW_MSG_ID_INDEX = 6;
 public const byte NODE_ADDRESS_INDEX = 2;
 public const byte MSG_LEN_LSB_INDEX = 3;
 public const byte MSG_LEN_MSB_INDEX = 4;
 public const byte MSG_BODY_INDEX = 7;
 public const byte PART_ID_INDEX = 32;

 // LCD control
 public const byte LCD_CLEAR_DISPLAY = 0x01;
 public const byte LCD_TURN_OFF_CURSOR = 0x02;
 public const byte LCD_RETURN_HOME = 0x04;
 public const byte LCD_DISPLAY_OFF = 0x08;
 public const byte LCD_DISPLAY_ON = 0x10;
 public const byte LCD_START_2ND_LINE = 0x20;
 public const byte LCD_SET_POSITION = 0x40;
 /// <summary>
 /// Sixteen characters per display line; most screen strings below are padded with spaces to
 /// exactly this width so a write covers the whole line. The StringBuilders in
 /// MWCIScreenDefinitionsClass start with the same capacity.
 /// </summary>
 public const byte MWCI_DISPLAY_LINE_LENGTH = 16;
 public const byte MWCI_SCREEN_NUM1_MSG_LEN = 46;

 // MWCI screen texts
 public const string SENSOR_ON = "Y";
 /// <summary>
 /// Single-character flags shown next to a sensor name, not padded.
 /// </summary>
 public const string SENSOR_OFF = "N";
 /// <summary>
 /// GAS_TYPEn is the name of GasType member n-1 padded to 16 characters: GAS_TYPE1 is "Argon100",
 /// GasType value 0.
 /// </summary>
 public const string GAS_TYPE1 = "Argon100        ";
 public const string GAS_TYPE2 = "CO2_100         ";
 public const string GAS_TYPE3 = "Argon75_CO2_25  ";
 public const string GAS_TYPE4 = "Argon90_CO2_10  ";
 public const string GAS_TYPE5 = "Argon95_CO2_5   ";
 public const string GAS_TYPE6 = "Argon98_CO2_2   ";
 public const string GAS_TYPE7 = "Argon80_CO2_20  ";
 public const string GAS_TYPE8 = "Argon92_CO2_8   ";
 public const string GAS_TYPE9 = "Argon83_CO2_17  ";
 /// <summary>
 /// Positions line up with the MODE_ part tracking numbers: with "Not Used" first, PT_TYPE(n+1)
 /// labels mode n, so MODE_CONTINUOUS (5) falls on PT_TYPE6, "Continuous Mode".
 /// </summary>
 public const string PT_TYPE1 = "Not Used        ";
 public const string PT_TYPE2 = "No Part Tracking";
 public const string PT_TYPE3 = "Insight Mode    ";
 public const string PT_TYPE4 = "Centerpoint Mode";
 public const string PT_TYPE5 = "Audit Mode      ";
 public const string PT_TYPE6 = "Continuous Mode ";
 /// <summary>
 /// Same offset-by-one pattern against NEW_PART_MODE_*: PT_START_TYPE(n+1) labels mode n, from
 /// "Digital IO" for NEW_PART_MODE_DIO (1) to "Auto Count" for NEW_PART_MODE_AUTO_COUNT (8).
 /// </summary>
 public const string PT_START_TYPE1 = "Not Used        ";
 public const string PT_START_TYPE2 = "Digital IO      ";
 public const string PT_START_TYPE3 = "Centerpoint     ";
 public const string PT_START_TYPE4 = "DeviceNet       ";
 public const string PT_START_TYPE5 = "EthernetIP      ";
 public const string PT_START_TYPE6 = "MWCI            ";
 public const string PT_START_TYPE7 = "Cycle Time      ";
 public const string PT_START_TYPE8 = "Delay Time      ";
 public const string PT_START_TYPE9 = "Auto Count      ";
 public const string RUN_STATUS_TYPE1 = "Part ID:";
 public const string RUN_STATUS_TYPE2 = "Weld ID:";
 public const string MWCI_SCREEN1_LINE1 = " AxcessE/Insight";
 public const string MWCI_SCREEN1_LINE2 = "       Ver:  .  ";
 public const string MWCI_SCREEN2_LINE1 = "General Settings ";
 public const string MWCI_SCREEN2_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN3_LINE1 = "  Part General  ";
 public const string MWCI_SCREEN3_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN4_LINE1 = "  Part Tracking ";
 public const string MWCI_SCREEN4_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN5_LINE1 = "Version:        ";
 public const string MWCI_SCREEN5_LINE2 = "  Next   Cancel ";
 public const string MWCI_SCREEN6_LINE1 = " Active Sensors ";
 public const string MWCI_SCREEN6_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN7_LINE1 = "Current:        ";
 public const string MWCI_SCREEN7_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN8_LINE1 = "Voltage:        ";
 public const string MWCI_SCREEN8_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN9_LINE1 = "Wire:           ";
 public const string MWCI_SCREEN9_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN10_LINE1 = "Gas:            ";
 public const string MWCI_SCREEN10_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN11_LINE1 = "    Gas Type    ";
 public const string MWCI_SCREEN11_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN12_LINE1 = "                ";
 public const string MWCI_SCREEN12_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN13_LINE1 = "   IP Address   ";
 public const string MWCI_SCREEN13_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN14_LINE1 = "                ";
 public const string MWCI_SCREEN14_LINE2 = "  Next   Cancel ";
 public const string MWCI_SCREEN15_LINE1 = "    PT Enable   ";
 public const string MWCI_SCREEN15_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN16_LINE1 = "Enable:         ";
 public const string MWCI_SCREEN16_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN17_LINE1 = " Operation Mode ";
 public const string MWCI_SCREEN17_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN18_LINE1 = "                ";
 public const string MWCI_SCREEN18_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN19_LINE1 = "  PT Start Mode ";
 public const string MWCI_SCREEN19_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN20_LINE1 = "                ";
 public const string MWCI_SCREEN20_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN21_LINE1 = "   Part Setup   ";
 public const string MWCI_SCREEN21_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN22_LINE1 = "                ";
 public const string MWCI_SCREEN22_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN23_LINE1 = "  Welds on Part ";
 public const string MWCI_SCREEN23_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN24_LINE1 = "Weld Count:     ";
 public const string MWCI_SCREEN24_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN25_LINE1 = "     Status     ";
 public const string MWCI_SCREEN25_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN26_LINE1 = "                ";
 public const string MWCI_SCREEN26_LINE2 = "                ";
 public const string MWCI_SCREEN27_LINE1 = "   Part Select  ";
 public const string MWCI_SCREEN27_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN29_LINE1 = " Real Time Data ";
 public const string MWCI_SCREEN29_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN30_LINE1 = "   xxxA XX.XV   ";
 public const string MWCI_SCREEN30_LINE2 = " XXXipm  xxxx.xs";
 public const string MWCI_SCREEN31_LINE1 = " Production Info";
 public const string MWCI_SCREEN31_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN32_LINE1 = " TBD            ";
 public const string MWCI_SCREEN32_LINE2 = " TBD2           ";
 public const string MWCI_SCREEN33_LINE1 = " Downtime Reason";
 public const string MWCI_SCREEN33_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN35_LINE1 = "  Part Tracking ";
 public const string MWCI_SCREEN35_LINE2 = " Select    Next ";
 public const string MWCI_SCREEN34_LINE1 = " TBD            ";
 public const string MWCI_SCREEN34_LINE2 = " TBD2           ";
 /// <summary>
 /// Screen 35 has two first-line texts for the two ignore-weld states, shown one at a time above
 /// the same accept/cancel line.
 /// </summary>
 public const string MWCI_SCREEN35_LINE1A = "Ignore Weld ON  ";
 public const string MWCI_SCREEN35_LINE1B = "Ignore Weld OFF ";
 public const string MWCI_SCREEN35_LINE2B = " Accept  Cancel ";
 public const string MWCI_SCREEN36_LINE1 = "Join Weld       ";
 public const string MWCI_SCREEN36_LINE2 = " Accept  Cancel ";
 public const string MWCI_SCREEN37_LINE1 = "Next Weld       ";
 public const string MWCI_SCREEN37_LINE2 = " Accept  Cancel ";

 // MWCI display items
 public const byte MWCI_CNWBFW_PartId = 0;
 /// <summary>
 /// Four separate item numberings, each starting at 0: CNWBFW 0 to 2, CAW 0 to 1, CNWAFW 0 to 11
 /// and UNCLAMPED 0 to 7. A value only makes sense with the group it was taken from.
 /// </summary>
 public const byte MWCI_CNWBFW_WeldsPerformed = 1;
 public const byte MWCI_CNWBFW_NextWeld = 2;
 public const byte MWCI_CAW_averages = 0;
 public const byte MWCI_CAW_averages_with_duration = 1;
 public const byte MWCI_CNWAFW_PartID = 0;
 public const byte MWCI_CNWAFW_WeldsCompleted = 1;
 public const byte MWCI_CNWAFW_WeldID = 2;
 public const byte MWCI_CNWAFW_averages = 3;
 public const byte MWCI_CNWAFW_averages_with_duration = 4;
 public const byte MWCI_CNWAFW_wiregasused = 5;
 public const byte MWCI_CNWAFW_weld_resultsCur = 6;
 public const byte MWCI_CNWAFW_weld_resultsVol = 7;
 public const byte MWCI_CNWAFW_weld_resultsWire = 8;
 public const byte MWCI_CNWAFW_weld_resultsGas = 9;
 public const byte MWCI_CNWAFW_weld_resultsDur = 10;
 public const byte MWCI_CNWAFW_NextWeld = 11;
 public const byte MWCI_UNCLAMPED_PartUnclamped = 0;
 public const byte MWCI_UNCLAMPED_PartID = 1;
 public const byte MWCI_UNCLAMPED_WireandGasUsed = 2;
 public const byte MWCI_UNCLAMPED_MissingWelds = 3;
 public const byte MWCI_UNCLAMPED_ProcessFaults = 4;
 public const byte MWCI_UNCLAMPED_WireUsed = 5;
 public const byte MWCI_UNCLAMPED_ArcTime = 6;
 public const byte MWCI_UNCLAMPED_ClampTime = 7;

 // PC to node message IDs
 public const byte PCtNode_StatusRequestID = 6;
 public const byte PCtNode_GeneralConfigDownloadID = 0;
 public const byte PCtNode_ButtonReportID = 9;
 public const byte PCtNode_GeneralConfigRequestID = 129;
 public const byte PCtNode_SetWeldInfoID = 130;
 public const byte PCtNode_SetTimeID = 131;
 public const byte PCtNode_AliveRptID = 132;
 /// <summary>
 /// A second ID, 13, for the alive report alongside 132; the Node-to-PC side likewise pairs 4 with
 /// 23.
 /// </summary>
 public const byte PCtNode_AliveRptID_OLD = 13;
 public const byte PCtNode_PowerSupplyConfigurationID = 8;
 public const byte PCtNode_WeldConfigRequestID = 144;
 public const byte PCtNode_WeldConfigDownloadID = 32;
 public const byte PCtNode_AFC_DownloadID = 34;
 public const byte PCtNode_WeldConfigReducedDownloadID = 42;
 public const byte PCtNode_LoggedInOutEventID = 43;
 public const byte PCtNode_CPVersionID = 44;
 public const byte PCtNode_RealTimeDataReqID = 145;
 public const byte PCtNode_HaltRealTimeDataReqID = 146;
 public const byte PCtNode_AlarmResetID = 147;
 public const byte PCtNode_SensorRptConfigID = 148;
 public const byte PCtNode_IgnoreWeldID = 149;
 public const byte PCtNode_PartGeneralConfigDownloadID = 18;
 public const byte PCtNode_PartConfigDownloadID = 16;
 public const byte PCtNode_PartConfigRequestID = 160;
 public const byte PCtNode_UploadCompletePartID = 161;
 public const byte PCtNode_PartClampSimulateID = 162;
 public const byte PCtNode_SetPartID = 163;
 public const byte PCtNode_PartConfigGeneralRequestID = 166;
 public const byte PCtNode_ClearHistoricalDataID = 167;
 public const byte PCtNode_RequestListofPartsID = 168;
 public const byte PCtNode_ReportListofDeletedPartsID = 169;
 public const byte PCtNode_DownloadCapabilityKeyID = 133;
 public const byte PCtNode_WeldClassDownloadID = 40;
 public const byte PCtNode_WeldFaultClassDownloadID = 41;
 public const byte PCtNode_WPPMLimitsDownloadID = 48;
 public const byte PCtNode_WPPMResetID = 49;
 public const byte PCtNode_RequestDayTotalsID = 165;
 public const byte PCtNode_ReqHistoricalStorageID = 164;
 public const byte PCtNode_SetDeviceNameID = 134;
 public const byte PCtNode_CenterpointWeldConfidenceID = 150;
 public const byte PCtNode_DeviceConfigurationID = 248;
 public const byte PCtNode_OPC_ConfigRequestID = 249;
 public const byte PCtNode_ClearEEPROMID = 96;
 public const byte PCtDsp_SetIPAddressID = 102;
 /// <summary>
 /// A byte index, not a message ID, even though its value 16 equals PCtNode_PartConfigDownloadID.
 /// </summary>
 public const byte AssetNameIndex = 16;

 // Node to PC message IDs
 public const byte NodetPC_GeneralConfigUploadID = 0;
 public const byte NodetPC_StatusGeneralRptID = 1;
 public const byte NodetPC_StatusSpecificRptID = 2;
 public const byte NodetPC_MessageAcknowledgeID = 3;
 public const byte NodetPC_AliveReqID = 4;
 public const byte NodetPC_AliveReqID_OLD = 23;
 public const byte NodetPC_PowerUpRptID = 5;
 public const byte NodetPC_DebugMessageID = 6;
 public const byte NodetPC_BufferOverrunID = 7;
 public const byte NodetPC_PowerSupplyConfigurationID = 8;
 public const byte NodetPC_ButtonReportID = 9;
 public const byte NodetPC_PartGeneralConfigUploadID = 18;
 public const byte NodetPC_PartConfigUploadID = 16;
 public const byte NodetPC_PartReportID = 17;
 public const byte NodetPC_ReportListOfPartsID = 19;
 public const byte NodetPC_WeldConfigUploadID = 32;
 public const byte NodetPC_WeldRptID = 33;
 public const byte NodetPC_AFC_UploadID = 34;
 public const byte NodetPC_FeatureSetRptID = 35;
 public const byte NodetPC_RealTimeDataRptID = 36;
 public const byte NodetPC_AFC_FeatureSetRptID = 38;
 public const byte NodetPC_AFC_WeldRptID = 37;
 public const byte NodetPC_WeldConfigReducedUploadID = 42;
 public const byte NodetPC_SensorRptID = 39;
 public const byte NodetPC_WeldClassUploadID = 40;
 public const byte NodetPC_WeldFaultClassUploadID = 41;
 public const byte NodetPC_WPPMLimitsUploadID = 48;
 public const byte NodetPC_HourlyProcessTotalizationsID = 51;
 public const byte NodetPC_TotalizationsDayProcessRptID = 52;
 public const byte NodetPC_HourlyTotalizationsID = 54;
 public const byte NodetPC_TotalizationsDayRptID = 55;
 public const byte NodetPC_HistoricalStorageRptID = 56;
 public const byte NodetPC_JointRptID = 57;
 public const byte NodetPC_DowntimeRptID = 50;
 public const byte NodetPC_WPPMIncrementalTotalsID = 53;
 public const byte NodetPC_WMM_StateMessageID = 45;
 public const byte NodetPC_DeviceConfigurationID = 248;

 // Message lengths
 public const byte PCtNode_StatusRequestLen = 7;
 public const byte NodetPC_GeneralConfigUploadLen = 77;
 public const byte NodetPC_StatusGeneralRptLen = 23;
 public const byte NodetPC_StatusSpecificRptLen = 79;
 public const byte NodetPC_MessageAcknowledgeLen = 9;
 public const byte NodetPC_AliveReqLen = 9;
 public const byte NodetPC_PowerUpRptLen = 15;
 public const byte NodetPC_BufferOverrunLen = 17;
 public const byte NodetPC_PartGeneralConfigUploadLen = 27;
 public const byte NodetPC_PartConfigUploadLen = 69;
 public const byte NodetPC_PartReportLen = 88;
 public const byte NodetPC_ButtonReportLen = 31;
 public const byte NodetPC_WeldConfigUploadLen = 231;
 public const ushort NodetPC_WeldRptLen = 275;
 public const byte NodetPC_FeatureSetRptLen = 141;
 public const byte NodetPC_RealTimeDataRptLen = 239;
 public const byte NodetPC_WeldConfigReducedUploadLen = 51;
 public const byte NodetPC_SensorRptLen = 57;
 public const byte NodetPC_WeldClassUploadLen = 242;
 public const byte NodetPC_WeldFaultClassUploadLen = 66;
 public const byte NodetPC_WPPMLimitsUploadLen = 26;
 public const byte NodetPC_HourlyTotalizationsLen = 34;
 public const byte NodetPC_HourlyProcessTotalizationsLen = 33;
 public const ushort NodetPC_TotalizationsDayRptLen = 492;
 public const ushort NodetPC_TotalizationsDayProcessRptLen = 492;
 public const byte NodetPC_HistoricalStorageRptLen = 99;
 public const byte NodetPC_DowntimeRptLen = 21;
 public const byte NodetPC_WPPMIncrementalTotalsLen = 25;
 public const byte NodetPC_WMM_StateMessageLen = 17;
 public const byte NodetPC_DeviceConfigurationLen = 48;
 public const byte TS_RPT_ADDITIONAL_BYTES = 8;

 // Configuration tool messages
 public const byte WPT_PCtNode_AliveRptID = 0;
 public const byte WPT_PCtNode_PartStartEndID = 1;
 public const byte WPT_PCtNode_SendIniID = 2;
 public const byte WPT_NodetPC_AliveReqID = 0;
 public const byte WPT_NodetPC_TorchTriggerEventID = 1;
 public const byte WPT_NodetPC_InitID = 2;
 public const byte WPT_NodetPC_AliveReqLen = 9;
 public const byte WPT_NodetPC_TorchTriggerEventLen = 58;
 public const byte WPT_NodetPC_InitLen = 15;

 public const int iWireDiameterDefault = 35;
 public const float fWireDensityDefault = 0.283f;

 // Receive states
 public const byte FIND_HEADER = 0;
 /// <summary>
 /// Receive-state numbers in the order a frame is met: find the header byte, read the length, then
 /// read the rest.
 /// </summary>
 public const byte FIND_LENGTH = 1;
 public const byte COMPLETE_READ = 2;

 /// <summary>
 /// Button report codes are 16, 17 and the unbroken run 25 to 38; iFaultPercentage and the
 /// CHANGE_*_INDEX values between them are other values, not codes. CHANGE_PART_ID_INDEX equals
 /// MSG_BODY_INDEX (7); the part and weld IDs start 3 bytes apart, and the label, barcode and
 /// part-number fields 21 bytes apart (13, 34, 55, 76).
 /// </summary>
 public const byte BUTTON_REPORT_NEW_PART = 16;
 public const byte BUTTON_REPORT_END_PART = 17;
 public const byte iFaultPercentage = 15;
 public const byte CHANGE_PART_ID_INDEX = 7;
 public const byte CHANGE_WELD_ID_INDEX = 10;
 public const byte CHANGE_PART_LABEL_INDEX = 13;
 public const byte CHANGE_PART_BARCODE_INDEX = 34;
 public const byte CHANGE_WELD_LABEL_INDEX = 55;
 public const byte CHANGE_PART_NUMBER_INDEX = 76;
 public const byte BUTTON_REPORT_RESYNCH = 25;
 public const byte BUTTON_REPORT_JOIN = 26;
 public const byte BUTTON_REPORT_NEXT = 27;
 public const byte BUTTON_REPORT_IGNORE_ON = 28;
 public const byte BUTTON_REPORT_IGNORE_OFF = 29;
 public const byte BUTTON_REPORT_TORCH_ID = 30;
 public const byte BUTTON_REPORT_SLIDE_ADVANCE_ID = 31;
 public const byte BUTTON_REPORT_SLIDE_RETRACT_ID = 32;
 public const byte BUTTON_REPORT_TORCH_DISABLE_ID = 33;
 public const byte BUTTON_REPORT_TORCH_ENABLE_ID = 34;
 public const byte BUTTON_REPORT_WELD_ID_AT_START_ID = 35;
 public const byte BUTTON_REPORT_JOB_ID = 36;
 public const byte BUTTON_REPORT_RTA_OUTPUT = 37;
 public const byte BUTTON_REPORT_PCODE_OUTPUT = 38;
 /// <summary>
 /// Button-handling states 0 to 3; NORMAL_STATE is 0, so a zero-initialized state byte starts
 /// there.
 /// </summary>
 public const byte NORMAL_STATE = 0;
 public const byte NEXT_STATE = 1;
 public const byte RESYNCH_STATE = 2;
 public const byte IGNORE_STATE = 3;
 public const byte BUTTON_RPT_ADDR0_GROUP_DONE = 0;
 public const byte BUTTON_RPT_ADDR0_GROUP_FAULT = 1;

 // Debug message control
 public const byte DebugCB_Display = 0x01;
 public const byte DebugCB_WriteToErrorTxt = 0x02;
 public const byte DebugCB_WriteToDebugTxt = 0x04;
 public const byte DebugCB_WriteToAuditLog = 0x08;
 public const byte DebugCB_WriteToEmail = 0x10;
 public const byte DebugTypeUnused = 0;
 public const byte DebugTypeString = 1;
 public const byte DebugTypeByte = 2;
 public const byte DebugTypeSignedInt = 3;
 public const byte DebugTypeUnsignedInt = 4;
 public const byte DebugTypeLongSignedInt = 5;
 public const byte DebugTypeLongUnsignedInt = 6;
 public const byte DebugTypeFloat = 7;
 public const byte DebugTypeDouble = 8;

 public const byte CLEAR_ALL = 0;
 public const byte CLEAR_TOTALIZATIONS = 1;
 public const byte CLEAR_PART_TRACKING_SEQUENCE = 2;

 // MWCI messaging
 public const int MWCI_MAX_MSG_LENGTH = 512;
 /// <summary>
 /// The MWCI frame puts its body at index 5, two bytes earlier than MSG_BODY_INDEX in the PC frame,
 /// while the ID, node and length positions 1 to 4 are the same; a shortest MWCI message is 7
 /// bytes, the NodetMWCI_StatusRequestLen.
 /// </summary>
 public const byte MWCI_MIN_MSG_SIZE = 7;
 public const byte MWCI_SUPPORT_MSG_SIZE = 7;
 public const byte MWCI_MSG_SUPPORT_CHECKSUM = 4;
 public const byte MWCI_MSG_NON_CHECKSUM_BYTES = 3;
 public const byte MWCI_MSG_END_SUPPORT_BYTES = 2;
 public const byte MWCI_HEADER_INDEX = 0;
 public const byte MWCI_ID_INDEX = 1;
 public const byte MWCI_NODE_ADDRESS_INDEX = 2;
 public const byte MWCI_MSG_LEN_LSB_INDEX = 3;
 public const byte MWCI_MSG_LEN_MSB_INDEX = 4;
 public const byte MWCI_MSG_BODY_INDEX = 5;
 /// <summary>
 /// Node-to-MWCI IDs are 128 to 134 and MWCI-to-node IDs 0 to 2, so bit 7 alone shows which way a
 /// message travels.
 /// </summary>
 public const byte NodetMWCI_PowerUpRptID = 128;
 public const byte NodetMWCI_StatusRequestID = 129;
 public const byte NodetMWCI_StackLightStateID = 130;
 public const byte NodetMWCI_SolenoidStateID = 131;
 public const byte NodetMWCI_WriteDisplayID = 132;
 public const byte NodetMWCI_TriggerControlNoDisplayID = 133;
 public const byte NodetMWCI_DigitDisplayNoDisplayID = 134;
 public const byte NodetMWCI_PowerUpRptLen = 13;
 public const byte NodetMWCI_StatusRequestLen = 7;
 public const byte NodetMWCI_StackLightStateLen = 8;
 public const byte NodetMWCI_SolenoidStateLen = 8;
 public const byte NodetMWCI_TriggerControlNoDisplayLen = 8;
 public const byte NodetMWCI_DigitDisplayNoDisplayLen = 9;
 public const byte MWCItNode_PowerUpRptID = 0;
 public const byte MWCItNode_StatusRptID = 1;
 public const byte MWCItNode_EventOccurredID = 2;
 public const byte MWCItNode_StatusRptLen = 12;
 public const byte MWCItNode_EventOccurredLen = 9;

 // MWCI events
 public const byte PART_CLAMP_CHANGE = 1;
 /// <summary>
 /// Event codes 1 to 12; 0 is not an event.
 /// </summary>
 public const byte KEY_CHANGE = 2;
 public const byte MENU_UP = 3;
 public const byte MENU_DOWN = 4;
 public const byte SELECT_ONE = 5;
 public const byte SELECT_TWO = 6;
 public const byte UP_ARROW = 7;
 public const byte DOWN_ARROW = 8;
 public const byte WELD_STATE = 9;
 public const byte PART_CLAMP_CHANGE_NO_DISPLAY = 10;
 public const byte IGNORE_WELD_CHANGE_NO_DISPLAY = 11;
 public const byte PART_SELECT_CHANGE_NO_DISPLAY = 12;
 public const byte DEFAULT_NODE_ADDRESS = 2;

 // Part tracking modes
 public const byte MODE_NON_PART_TRACKING = 1;
 /// <summary>
 /// Mode numbers 1 to 5; 0 is none of them, so a zero-initialized mode byte matches no mode.
 /// </summary>
 public const byte MODE_ARCLIENT_PART_TRACKING = 2;
 public const byte MODE_ARCAGENT_PART_TRACKING = 3;
 public const byte MODE_AUDIT_OR_WELD_COUNTING = 4;
 public const byte MODE_CONTINUOUS = 5;

 /// <summary>
 /// Torch-disable reasons 0 to 3, with the default reason at 0.
 /// </summary>
 public const byte TORCH_DISABLE_DEFAULT = 0;
 public const byte TORCH_DISABLE_OPERATOR_EVENT = 1;
 public const byte TORCH_DISABLE_PART_END = 2;
 public const byte TORCH_DISABLE_RTA = 3;

 // AxcessE to Insight messages
 public const byte AxEtI_ReportIPAdress = 1;
 /// <summary>
 /// Message numbers 1 to 16 with 7 left unassigned.
 /// </summary>
 public const byte AxEtI_IgnoreWeldMode = 2;
 public const byte AxEtI_ReportSerialNumber = 3;
 public const byte AxEtI_ReportCapabilityKey = 4;
 public const byte AxEtI_TorchID = 5;
 public const byte AxEtI_PartCycleStart = 6;
 public const byte AxEtI_CellState = 8;
 public const byte AxEtI_WeldID = 9;
 public const byte AxEtI_TravelSpeed = 10;
 public const byte AxEtI_TorchPosition = 11;
 public const byte AxEtI_SlideControl = 12;
 public const byte AxEtI_LoadJob = 13;
 public const byte AxEtI_ReportedHeatInput = 14;
 public const byte AxEtI_ReportProductID = 15;
 public const byte AxEtI_TorchEnable_Disable = 16;

 // Insight to AxcessE messages
 public const int ItAxE_TorchControl = 0x8001;
 /// <summary>
 /// Ints from 0x8001 to 0x800B; the high bit of a 16-bit ID separates these from the AxEtI numbers,
 /// which stay below 0x8000.
 /// </summary>
 public const int ItAxE_RequestIPAddr = 0x8002;
 public const int ItAxE_RequestSerialNumber = 0x8003;
 public const int ItAxE_RequestCapabilityKey = 0x8004;
 public const int ItAxE_SetCapabilityKey = 0x8005;
 public const int ItAxE_WeldResult = 0x8006;
 public const int ItAxE_PartResult = 0x8007;
 public const int ItAxE_WeldFileSetting = 0x8008;
 public const int ItAxE_AckJobID = 0x8009;
 public const int ItAxE_RequestProductID = 0x800A;
 public const int ItAxE_WMM_StatusID = 0x800B;

 /// <summary>
 /// Slide request codes; 0 means no action is wanted.
 /// </summary>
 public const byte SLIDE_REQUEST_IGNORE = 0;
 public const byte SLIDE_REQUEST_ADVANCE = 1;
 public const byte SLIDE_REQUEST_RETRACT = 2;

 // Scheduler counts in tenths of a second
 public const byte TENTH_OF_SECOND = 1;
 /// <summary>
 /// Counts of tenth-second ticks: HOUR is 3600 seconds × 10 = 36000. Values up to 30 fit a byte;
 /// from TEN_SECOND up they are int. One SCHEDULED_EVENTS flag exists for each of these eleven
 /// intervals.
 /// </summary>
 public const byte HALF_SECOND = 5;
 public const byte ONE_SECOND = 10;
 public const byte TWO_SECOND = 20;
 public const byte THREE_SECOND = 30;
 public const int TEN_SECOND = 100;
 public const int THIRTY_SECONDS = 300;
 public const int ONE_MINUTE = 600;
 public const int TWO_MINUTE = 1200;
 public const int FIVE_MINUTE = 3000;
 public const int HOUR = 36000;

 /// <summary>
 /// Sensor report modes 0 to 2, with reports off at 0.
 /// </summary>
 public const byte SENSOR_RPT_OFF = 0;
 public const byte SENSOR_RPT_DURING_WELDING = 1;
 public const byte SENSOR_RPT_ALL_TIME = 2;

 /// <summary>
 /// MWCI_BUFFER_SIZE feeds the two MWCI CircularList constructors below, so changing it resizes
 /// both.
 /// </summary>
 public const int MWCI_BUFFER_SIZE = 256;
 public const int ETHERNET_BUFFER_SIZE = 32768;
 public const byte WMM_CONNECTED_TO_CENTERPOINT = 1;

 // OPC messaging
 public const int OPC_ETHERNET_BUFFER_SIZE = 1024;
 /// <summary>
 /// OPC frames carry the body at index 2, right after the header and ID, unlike the PC frame's
 /// index 7.
 /// </summary>
 public const byte OPC_HEADER_INDEX = 0;
 public const byte OPC_ID_INDEX = 1;
 public const byte OPC_MSG_BODY_INDEX = 2;
 public const byte OPCtNode_MinimumMessageLen = 7;
 /// <summary>
 /// Same value, 23, as NodetPC_AliveReqID_OLD. The other OPC IDs run 0 to 4, each with a length
 /// below.
 /// </summary>
 public const byte NodetOPC_AliveReqID_OLD = 23;
 public const byte NodetOPC_WeldStartID = 0;
 public const byte NodetOPC_WeldEndRptID = 1;
 public const byte NodetOPC_IntraWeldRptID = 2;
 public const byte NodetOPC_NodeNameID = 3;
 public const byte NodetOPC_StatusId = 4;
 public const byte NodetOPC_WeldStartLen = 7;
 public const byte NodetOPC_WeldEndRptLen = 39;
 public const byte NodetOPC_IntraWeldRptLen = 23;
 public const byte NodetOPC_NodeNameLen = 37;
 public const byte NodetOPC_StatusLen = 49;

 /// <summary>
 /// ASCII codes for carriage return, line feed and comma.
 /// </summary>
 public const byte CARRIAGE_RETURN = 13;
 public const byte LINE_FEED = 10;
 public const byte COMMA = 44;

// Torches 
     public const ushort DEFAULT_100 = 100;
    /// <summary>
    /// Sample counts rise with rate, and MAX_SAMPLE_SIZE takes the largest, 2000, by referring to
    /// that constant rather than repeating the number.
    /// </summary>
    public const ushort PROCESS_RATE_SAMPLE_SIZE_300 = 300;
    public const ushort PROCESS_RATE_SAMPLE_SIZE_500 = 500;
    public const ushort PROCESS_RATE_SAMPLE_SIZE_1000 = 1000;
   public const ushort PROCESS_RATE_SAMPLE_SIZE_2000 = 2000;

    public const ushort MAX_SAMPLE_SIZE = PROCESS_RATE_SAMPLE_SIZE_2000;

    public const ushort PROCESS_RATE_SAMPLE_SIZE_GWA = 10;

    public const ushort REPACKETIZATION_20KHZ = 200;
    public const ushort REPACKETIZATION_10KHZ = 200;	//Was 150
   public const ushort REPACKETIZATION_5KHZ = 100;  //was 75
   public const ushort REPACKETIZATION_3KHZ  = 60;  //was 45

   public const ushort REPACKETIZATION_20KHZ_GWA = 1;  
   public const ushort REPACKETIZATION_10KHZ_GWA = 2;  
   public const ushort REPACKETIZATION_5KHZ_GWA  = 2;		
   public const ushort REPACKETIZATION_3KHZ_GWA  = 2; 

   public const ushort REPACKETIZATION_REDUNDANCY = 110;

  public const ushort NUMBER_OF_PACKETS_20KHZ = 10;  //window length 512msec, after rep records stored
   public const ushort NUMBER_OF_PACKETS_10KHZ = 5;
   public const ushort NUMBER_OF_PACKETS_5KHZ = 5;
   public const ushort NUMBER_OF_PACKETS_3KHZ = 5;

   /// <summary>
   /// The default and the 3, 5 and 10 kHz sizes equal rate × PROCESS_WINDOW_TIME_LENGTH (0.256 s):
   /// 1000 × 0.256 = 256, 3000 × 0.256 = 768, 5000 × 0.256 = 1280 and 10000 × 0.256 = 2560.
   /// </summary>
   public const ushort WINDOW_SIZE_DEFAULT =256;
   public const ushort WINDOW_SIZE_AT_3KHzSR =  768;
   public const ushort WINDOW_SIZE_AT_5KHzSR = 1280;
   public const ushort WINDOW_SIZE_AT_10KHzSR = 2560;
   public const ushort WINDOW_SIZE_AT_20KHzSR = 2560;
   /// <summary>
   /// Twice the 2560-sample window; as a ushort it still fits far below 65535.
   /// </summary>
   public const ushort MAX_PROCESS_WINDOW_SIZE = 5120; //5KHZ with 5 points overlap,extra couple points

  public const ushort ARC_STABILITY_CALC_OVERLAP = 50;
   
   /// <summary>
   /// Fragment sizes scale with the rate: 156 at the default, and 156 × 3 = 468, × 5 = 780, × 10 =
   /// 1560, × 20 = 3120.
   /// </summary>
   public const ushort FRAGMENT_SIZE_DEFAULT  = 156;
   public const ushort FRAGMENT_SIZE_AT_3KHzSR = 468;
   public const ushort FRAGMENT_SIZE_AT_5KHzSR = 780;
   public const ushort FRAGMENT_SIZE_AT_10KHzSR = 1560;
   public const ushort FRAGMENT_SIZE_AT_20KHzSR = 3120;
   public const ushort FRAGMENT_SIZE_WGA = 15;

   public const ushort NUMBER_OF_SAMPLES_BELOW_THRESHOLD = 120;

    /// <summary>
    /// Each value is 7500 divided by the rate in kHz, minus one: 7500 − 1 = 7499, 2500 − 1 = 2499,
    /// 1500 − 1 = 1499, 750 − 1 = 749, 375 − 1 = 374.
    /// </summary>
    public const ushort SAMPLERATE1K = 7499;
    public const ushort SAMPLERATE3K = 2499;  //1499 *5 = 7495, 2499*3 = 7497
   public const ushort  SAMPLERATE5K = 1499;   //749 * 10 = 7490  1499 * 5 = 7495
   public const ushort SAMPLERATE10K = 749;
   public const ushort SAMPLERATE20K = 374;

    /// <summary>
    /// Equal to the member count of GasType and the length of fGasTypeConversion; all three must
    /// change together.
    /// </summary>
    public const ushort NUMBER_OF_GAS_TYPES = 19;

  // Scope Buffer Settings
   public const ushort PRE_FLOW_TIME_BAND = 20; //was 200. changed because ouput was missing data, did not corspond to weld resullts
    /// <summary>
    /// Two pre-flow bands and a buffer size, all ushort; PRE_FLOW_BUFFER_SIZE (1000) is larger than
    /// either band.
    /// </summary>
    public const ushort PRE_FLOW_TIME_BAND2 = 200;
    public const ushort PRE_FLOW_BUFFER_SIZE = 1000;
  // Axcess type gas decimation rates  10x decimation for 1K input rate
    public const ushort GAS_DECIMATION_1KHZ = 10;
   /// <summary>
   /// Ten times the rate in kHz, so every rate divided by its factor gives the same 100 per second:
   /// 3000 / 30 = 100 and 20000 / 200 = 100.
   /// </summary>
   public const ushort GAS_DECIMATION_3KHZ = 30;
   public const ushort GAS_DECIMATION_5KHZ = 50;
    public const ushort GAS_DECIMATION_10KHZ = 100;
    public const ushort GAS_DECIMATION_20KHZ = 200;

  // MIN and MAX VALUES for the sensor minmax.
    public const float CURRENT_MAX = 1000.0f;
    /// <summary>
    /// Current and voltage ranges are symmetric about zero; gas flow and wire speed start at zero.
    /// </summary>
    public const float CURRENT_MIN = -1000.0f;
    public const float VOLTAGE_MAX = 100.0f;
   public const float VOLTAGE_MIN = -100.0f;

    public const float GASFLOW_MAX = 100.0f;
    public const float GASFLOW_MIN = 0.0f;
    public const float WIRESPEED_MAX = 1275.0f;
   public const float WIRESPEED_MIN = 0.0f;

 // Sensor Conversion Factors for the FPGA.
  public const float fCurrentSensorConversionFactor = 1.0f;
  /// <summary>
  /// Multipliers applied to raw FPGA readings; all are 1.0 except voltage at 0.1, so a raw voltage
  /// count of 245 becomes 24.5.
  /// </summary>
  public const float fVoltageSensorConversionFactor = 0.1f;
   public const float fGasFlowSensorConversionFactor = 1.0f;
   public const float fAuxSensorConversionFactor = 1.0f;

   /// <summary>
   /// Sensor-active bits, the same layout as the SP_ and SA_ sensor enables: current 0x01, voltage
   /// 0x02, wire 0x04, gas 0x08, aux 0x10.
   /// </summary>
   public const byte CURRENT_ACTIVE_VALUE = 0x01;
    public const byte VOLTAGE_ACTIVE_VALUE = 0x02;
    public const byte WIRE_SPEED_ACTIVE_VALUE = 0x04;
    public const byte GAS_ACTIVE_VALUE = 0x08;
   public const byte AUX_SENSOR_ACTIVE_VALUE = 0x10;

  // NEW for arc process models
  public const byte WELD_ENABLED_FOR_MONITORING = 0x80; //Bit 7

//Motor Config to Screen Mapping
//0 is inch, 1 is metric
      public static int[]  iWireDiameter = new int[2];

      /// <summary>
      /// AxcessE-sourced wire values held outside the two-entry arrays.
      /// </summary>
      public static float fWireDiameterAxcessE;
      public static float fWireDensityAxcessE;

      /// <summary>
      /// Two entries, one per unit system as set out for iWireDiameter above; both start at 0.0
      /// until filled.
      /// </summary>
      public static float []fWireDensity = new	float[2];

      public static ushort uiWireWeight;

      /// <summary>
      /// Commands as ushort counts, all 0 until a command is received.
      /// </summary>
      public static ushort uiVoltsCommand;
      public static ushort uiArcLengthCommand;
      public static ushort uiWireSpeedCommand;
      public static ushort uiInductanceSharpArcCommand;

      public static byte bTorchID;

      public static byte bWireType;
      public static byte bWireSize;
      public static byte bWeldProcessID;
      public static byte bGasIDAxcessE;
      public static byte bAlloyID;

      public static byte bProgramNumber;
      public static byte bEnglishMetricID;

      public static byte bProductID; // Pipeworx,Continuum,AxcessE,Dynasty
      public static int iCapabilityLevel;
      public static int iCapabilityErrorCode;

      /// <summary>
      /// One instance for the whole process: a value written into it must be read back before any
      /// other code writes it.
      /// </summary>
      public static UnionDummy uDummy;

      public static long lInterruptCount;
      public static int iByteReceivedCount;
      public static int iByteMaxCount;
      public static int iTickDifference;
  
      /// <summary>
      /// Shared string widths: bWeldString and sActivePartName use 20, and the weld-class width is
      /// 50.
      /// </summary>
      public const byte WELD_STRING_LENGTH = 20;
      public const byte WELD_STRING_LENGTH_WELDCLASS = 50;

      public static char[] bWeldString = new char[WELD_STRING_LENGTH];

  //NEW 8/6/07, now is the same as ARCLIENT_STRINGBANK_MAX_INDEX
      public static char []cEmptyWeld = {' ',' ',' ',' ',' ',' ',' ',' ',' ',' ' 
								,' ',' ',' ',' ',' ',' ',' ',' ',' ',' '};

      /// <summary>
      /// A blank weld-string value made of spaces; cEmptyWeld just above holds 20 spaces,
      /// WELD_STRING_LENGTH.
      /// </summary>
      public static string emptystring = "                    ";

      /// <summary>
      /// The blank form at weld-class width, made of spaces.
      /// </summary>
      public static string emptystring_weldclass = "                                                  ";

      /// <summary>
      /// A static field, not a const, so ordering matters: static initializers run top to bottom,
      /// and the arrays below read this value when they are created. If these lines moved below the
      /// arrays, the arrays would be built with length 0. Changing the field later does not resize
      /// arrays already made.
      /// </summary>
      public static byte POWER_SUPPLY_SERIAL_NUMBER_LENGTH = 9;
      public static byte CAPABILITY_KEY_LENGTH = 9;

      public static char [] bPowerSupplySerialNumber = new char[POWER_SUPPLY_SERIAL_NUMBER_LENGTH];

      public static char [] bCapabilityKey = new char[CAPABILITY_KEY_LENGTH];

      /// <summary>
      /// Eleven characters, filled with '\0' until set.
      /// </summary>
      public static char[] cProgramName = new char[11];

      /// <summary>
      /// Nineteen entries, matching NUMBER_OF_GAS_TYPES and the member count of GasType, so
      /// position i lines up with GasType value i.
      /// </summary>
      public static float[] fGasTypeConversion = { 0.9157f, 1.381f, 1.0f, 0.9478f, 0.931f, 0.9157f, 0.9823f, 0.9478f, 0.9823f, 1.12f,
                                                   1.16f, 0.55f, 1.02f, 1.09f, 1.13f, 1.15f, 1.03f, 1.11f, 1.05f };

      public static int iAxcessESourcedWeldID;
      public static byte bResetAlarmSource;
      public static bool bAlarmOn;
      public static ushort usDigitalOutputState;

 //Simulator and data trigger globals
    public static bool bGlobalENABLE_SIMULATOR;
    public static bool bGlobalSimulatedForceWeldEnd;
    public static bool bGlobalENABLE_MESSAGE_SIMULATOR;
    /// <summary>
    /// Three one-shot markers; all start false in sSimulatorStruct.
    /// </summary>
    public struct SIMULATOR_STRUCT
    {
    public bool bTenthTriggered;
    public bool bWeldStartTriggered;
    public bool bWeldEndTriggered;
    };

    /// <summary>
    /// A static field, not a property, so GlobalVariables.sSimulatorStruct.bWeldStartTriggered =
    /// true changes the stored struct. Copying the struct into a local and setting the copy leaves
    /// the stored one unchanged.
    /// </summary>
    public static SIMULATOR_STRUCT sSimulatorStruct;
    public static bool bTriggerGWAData;
    public static ushort uiSimulatedWeldLength;

 //File I/O
  public struct SCOPE_BUFFER_STRUCT
   {
   /// <summary>
   /// Index fields for the scope buffer; all start at 0 in sScopeBufferHeader.
   /// </summary>
   public int iBufferStart;
    public int iHeadIndex;
    public int iTailIndex;
    public int iEndIndex;
    public int iSize;
    }

    public struct SLOW_BUFFER_STRUCT
    {
    /// <summary>
    /// Count and address as int pairs, both zero by default.
    /// </summary>
    public int buffer_count;
    public int data_addr;
    }

    public static SCOPE_BUFFER_STRUCT sScopeBufferHeader;

    public struct DSP_BUFFER_HEADER
    {
    /// <summary>
    /// Eight ints, 32 bytes with no padding, in the order they appear.
    /// </summary>
    public int num_samples;
    public int sample_rate;
    public int buffer_count;
    public int aux_select;
    public int sample_width;
    public int TBD1;	//acutato sample_rate
    public int TBD2;	// same as original sample_rate
    public int TBD3;
    }

    public struct DSP_BUFFER_DATA
    {
    /// <summary>
    /// Four ushorts, 8 bytes per data point.
    /// </summary>
    public ushort V;
    public ushort I;
    public ushort C;
    public ushort A;
    }

    public static DSP_BUFFER_HEADER sDspHeader;
    public static DSP_BUFFER_DATA sDspData;
    public static SLOW_SAMPLE_STRUCT sSlowData;

    public static int iSynchronizeWGASampleCount;

 // Display
  public static byte bMWCIStackLight; //stack light state for MWCI

//AFC definitions
public float fCurrentThreshold;

 // make the MWCI field call it "MWCI operator dialog" = screen 5
  public enum SCREEN_DEFINITIONS : byte
  {
  	/// <summary>
  	/// Values up to MWCI_run_part_tracking_display (35) come from position, so inserting or
  	/// reordering members above it renumbers every member after it. A zero-initialized screen field
  	/// reads as the power-up screen.
  	/// </summary>
  	MWCI_powerup_screen,    //_=0
		MWCI_startup_setup_screen,  //_=1
		MWCI_part_general,
		MWCI_part_tracking,
		MWCI_setup_version,
		MWCI_setup_activesensor,
		MWCI_setup_currentenable,
		MWCI_setup_voltageenable,
		MWCI_setup_wireenable,
		MWCI_setup_gasenable,
  //10
		MWCI_setup_gastype,
		MWCI_gasselection,
		MWCI_ipaddress,
		MWCI_ipaddressview,
		MWCI_ptenable,
		MWCI_ptenableselection,
		MWCI_ptmode,
		MWCI_ptmodeselection,
		MWCI_ptstart,
		MWCI_ptstartselection,
  //20
		MWCI_ptpart,
		MWCI_ptpartselection,
		MWCI_ptpartnumberofwelds,
		MWCI_ptpartweldcount,
		MWCI_run_status_select,
		MWCI_run_status_display,
		MWCI_run_part_select,
		MWCI_run_part_display,
		MWCI_run_weld_select,
		MWCI_run_weld_display,
  //30
		MWCI_run_history_select,
		MWCI_run_history_display,
		MWCI_run_downtime_select,
		MWCI_run_downtime_display,
		MWCI_run_part_tracking_select,
		MWCI_run_part_tracking_display,
	    /// <summary>
	    /// Pinned at 37, which leaves 36 without a member; part_unclamp and version_screen follow
	    /// as 38 and 39, and MWCI_no_screen is pinned at 0xFF, outside that range.
	    /// </summary>
	    MWCI_part_clamp = 37,
  // added to support AAW MWCI
		MWCI_part_unclamp,
		MWCI_version_screen,
		//One off non-display screen
		MWCI_no_screen  = 0xFF
  };

  public class MWCIScreenVariableDefinitionsClass
  {
   /// <summary>
   /// A class, not a struct, so lists hold references and each instance gets its own sTextList;
   /// uMWCI_minmax can be read as floats or ints over the same 8 bytes.
   /// </summary>
   public	bool	bModifiable;
   public	byte	bType;
   public	byte	bDisplayLocation;
   public	byte	bDisplayLength;
   //List<char> : list in C# does not use pointers, it stores the variable in the list itself, not what the variable points to
   public	List<string> 	sTextList = new List<string>();
   public	float	fWorkingVariable;   //stores the minimum value const eg startup numbers
   public	int	iWorkingVariable;  //not totally utilized yet
   public	UnionVariableTypes	uMWCI_minmax; //used to be called 'myminmax' same as variable.cs which was modified and not upgraded
  };

  public class MWCIScreenDefinitionsClass
  {                                     //MenuUp is for the selection modifiable items in the 'tree', Next is the 'button'.   
   /// <summary>
   /// Four navigation targets; a new instance holds 0, MWCI_powerup_screen, in each until code sets
   /// them.
   /// </summary>
   public	SCREEN_DEFINITIONS bOnMenuUpPressScreen;
   public	SCREEN_DEFINITIONS bOnMenuDownPressScreen;
   public	SCREEN_DEFINITIONS bOnButton1PressScreen;
   public	SCREEN_DEFINITIONS bOnButton2PressScreen;
   /// <summary>
   /// 16 is an initial capacity, not a limit: a StringBuilder grows if more is appended, so nothing
   /// here holds a line to the display width.
   /// </summary>
   public 	StringBuilder	sDisplayLine1 = new StringBuilder(16);
   public 	StringBuilder	sDisplayLine2 = new StringBuilder(16);
   // can handle two lines per screen now
   public	List<MWCIScreenVariableDefinitionsClass> lMWCIScreenVariableDefinitions = new List<MWCIScreenVariableDefinitionsClass>();
   // can handle two line selections per screen now
   public	bool bSelectOneStore;
   public	bool bSelectTwoStore;
   };

   /// <summary>
   /// Starts empty; it gets its screens from code that runs later.
   /// </summary>
   public static List<MWCIScreenDefinitionsClass> lMWCIScreenList = new List<MWCIScreenDefinitionsClass>();


  /// <summary>
  /// Start empty; the GAS_TYPE, PT_TYPE and PT_START_TYPE strings are not put into them here.
  /// </summary>
  public static List<string> lGasTypeList = new List<string>(); 
  public static List<string> lPTTypeList = new List<string>(); 
  public static List<string> lPTStartTypeList = new List<string>(); 

  /// <summary>
  /// Both start as MWCI_powerup_screen, the enum's zero member.
  /// </summary>
  public static SCREEN_DEFINITIONS bActiveMWCIScreen;
  public static SCREEN_DEFINITIONS bActiveMWCIDisplayScreen;
  public static int	iMWCIDisplayPartIndex;
  public static int       iMWCIPartSelectIndex;
  public static bool		bScreenToggle;
  public static bool		bPTScreenToggle;
  public static byte 		bPartTrackingDisplayState;

      
    public struct RTA_PCODE_STRUCT
    {
    /// <summary>
    /// Address and value pair, both ushort; the two static copies below are independent.
    /// </summary>
    public ushort ui16Address;
    public ushort ui16Value;
    };

    public static RTA_PCODE_STRUCT sPCODEButtonRptStruct;
    public static RTA_PCODE_STRUCT sRTAButtonRptStruct;

  //USED TO INHIBIT BUTTON REPORTS
  public static bool bPLCorRTARequestDisable;

  //USED TO TURN OFF COMMS TO TORCH FROM PLC
  public static bool bButtonReportRequestDisable;

  public static bool bProcessSourcedDisable;


   /// <summary>
   /// none is 0, so eTorchDisableStatus starts as none.
   /// </summary>
   public enum TORCH_DISABLE_SOURCE : byte
   {
   none, centerpoint, continuum_message
   };

   public static TORCH_DISABLE_SOURCE eTorchDisableStatus;

   /// <summary>
   /// Signals the advance settings say are wired. Gun_Trigger is the bit that asks for the torch
   /// to be stopped when the PC client's link drops (AS_DISABLE_TORCH_ON_CP_DISCONNECT).
   /// </summary>
   public enum SIGNAL_AVAILABLE : byte
   {
   Gun_Trigger = AS_DISABLE_TORCH_ON_CP_DISCONNECT
   };

   /// <summary>
   /// Torch control states sent to the power source; RTA_EIP_RESET_ESTOP_STATE is the stopped
   /// (disabled) state, the same value the logout path sends as 1.
   /// </summary>
   public enum RTA_eIP_CONTROL_STATE : byte
   {
   RTA_EIP_RESET_ESTOP_STATE = 1
   };

   /// <summary>
   /// Bits of sRTAtEIPStruct.bControlByte1 beyond the bRTAtEIPControlByte1_* constants.
   /// </summary>
   public enum RTA_eIP_CONTROL1 : byte
   {
   /// <summary>
   /// 0x40 is the first bit above bRTAtEIPControlByte1_IgnoreWeld (0x20), so it clears the six
   /// bRTAtEIPControlByte1_* bits, 0x01 to 0x20.
   /// </summary>
   RTA_EIP_GUNSTATUS_BIT = 0x40
   };

   /// <summary>
   /// Operational modes (bOperationalMode). NUMBER_OF_WELDS_MODE is the non part tracking mode,
   /// whose single part keeps the fixed number of welds BuildNonPT_PartandWelds gives it.
   /// </summary>
   public enum WMM_OPERATIONAL_MODE : byte
   {
   NUMBER_OF_WELDS_MODE = MODE_NON_PART_TRACKING
   };

    public static int iStartTicks;

  //TEMP WORK ON POLLING SENSORS
    public static int iGlobalTemp;
    public static int iGlobalSum;
    public static int iGlobalTempDebug;
    public static int iGlobalTemp1;
    public static int iGlobalTempStarts;
    public static int iGlobalTempEnds;

    public static int iGeneralWeldNumber;
    public static int iGeneralSegmentNumber;

    public static int iTSMessageChecksum;

    /// <summary>
    /// Two independent sets of count, index and 2000-entry array; valid indices are 0 to 1999.
    /// </summary>
    public static int iDebugCount;
    public static int iDebugIndex;
    public static int[] iDebugArray = new int[2000];

    public static int iDebugCount1;
    public static int iDebugIndex1;
    public static int[] iDebugArray1 = new int[2000];


    public static byte bWorkFlowDictatedTorchState;

  // Date
    public static TimeClass dtDateTime = new TimeClass();
    /// <summary>
    /// default(DateTime), which is DateTime.MinValue, until it is assigned.
    /// </summary>
    public static DateTime objCurrentDateTime;
    public static DateTime objDefaultDateTime = new DateTime(2010,1,1,0,0,0);

    public static  int iDummyAxcessEMessageID;

  // Periodic events
    public struct SCHEDULED_EVENTS
    {
    /// <summary>
    /// Every flag is volatile, so a flag written on one thread is read fresh on another rather than
    /// from a cached copy. Volatile does not make a read followed by a clear one atomic step, so a
    /// set landing between them can be lost.
    /// </summary>
    public volatile bool bTenthSecondFlag;
    public volatile bool bHalfSecondFlag;
    public volatile bool bOneSecondFlag;
    public volatile bool bTwoSecondFlag;
    public volatile bool bThreeSecondFlag;
    public volatile bool bTenSecondFlag;
    public volatile bool bThirtySecondFlag;
    public volatile bool iOneMinuteFlag;
    public volatile bool iTwoMinuteFlag;
    public volatile bool iFiveMinuteFlag;
    public volatile bool iHourFlag;
    };

    public static SCHEDULED_EVENTS sEvents;

 public struct DAY_TOTALIZATION_STRUCT
 {
    /// <summary>
    /// Counts are floats, which hold whole numbers exactly only up to 2^24 = 16,777,216; past that,
    /// adding 1 can leave a total unchanged. The date fields are single bytes, 0 to 255.
    /// </summary>
    public byte bDay;
    public byte bMonth;
    public byte bYear;
    public byte bHour;
    public byte bGeneralSetting;
    public float fPartCount;
    public float fWeldCount;
    public float fTotalArcTime;
    public float fWireUsed;
    public float fGasUsed;
    public float fTotalGoodParts;
    public float fTotalFailedParts;
    public float fTotalFailedPartsWithMissingWelds;
    public float fTotalFailedPartsWithOther;
    public float fTotalFailedPartsWithProcessFaults;
    public float fTotalFailedWelds;
    public float fTotalFailedWeldsWithDurationFaults;
    public float fTotalFailedWeldsWithProcessFaults;
 };

 public struct PRODUCTIVITY_COUNTS
 {
    /// <summary>
    /// The same float count limit applies: exact up to 16,777,216.
    /// </summary>
    public float fPartCount;
    public float fWeldCount;
 };

 public static PRODUCTIVITY_COUNTS objTotalsSinceLastReset;

  //NEW 4.02 - Sensor Report - 3/21/2011, no luma
    public static byte bSensorReportMode;
    public static byte bSensorReportRate;
    public static byte bSensorRptWorkingRate;
  //Sensor average reporting variables
     public static int iSRTotalCumulativeArcTime;
     public static float fSRTotalCumulativeWireUsed;
     public static float fSRTotalCumulativeGasUsed;

 public static bool bProcessNewWindow;

 public static int iDebugWindowCount;

 //used to be MWCI (nontasking 24/7 bg) now scheduled and continually polling
   public static byte		MWCIVersionLsb;
   public static byte		MWCIVersionMsb;

  // TCPIP Interface Definitions
    public static string sIPAdress = "111.222.333.444";
    public static int iHeartBeatPolling;
    public static int iCountOfEthernetBytesSent;

    /// <summary>
    /// listening is 0, so every status field of this type below starts at listening.
    /// </summary>
    public enum ETHERNET_STATUS : byte
    {
      listening,
      disconnected,
      connected_send_alive,
      connected_complete
    };

    public static ETHERNET_STATUS eEthernetStatus;

    public static int	iListeningCount;
	public static bool bBeenConnected;
    public static byte bEthernetErrorState;
    public static bool bKillListenThread;

  // OPC Interface Definitions
    public static string sOPCIPAdress = "111.222.333.444";
    /// <summary>
    /// Mirrors the main TCP/IP set with an OPC prefix, so each link keeps its own status, counts
    /// and stop flag.
    /// </summary>
    public static int iOPCHeartBeatPolling;
    public static int iOPCCountOfEthernetBytesSent;
    public static ETHERNET_STATUS eOPCEthernetStatus;
    public static int iOPCListeningCount;
	public static bool bOPCBeenConnected;
    public static byte bOPCEthernetErrorState;
    public static bool bOPCKillListenThread;

  // RTA460 Interface Definitions
    public static string sRTA460IPAdress = "111.222.333.444";
    /// <summary>
    /// The same set again for RTA460, independent of the other links.
    /// </summary>
    public static int iRTA460HeartBeatPolling;
    public static int iRTA460CountOfEthernetBytesSent;
    public static ETHERNET_STATUS eRTA460EthernetStatus;
    public static int iRTA460ListeningCount;
	public static bool bRTA460BeenConnected;
    public static byte bRTA460EthernetErrorState;
    public static bool bRTA460KillListenThread;
  //RTA460 EIP Definitions
      public struct RTA_EIP_OUTPUT_STRUCT
    	{
		/// <summary>
		/// Every ushort lands on an even offset (weld IDs at 8 and 10, the four averages at 22 to
		/// 28), so sequential layout adds no padding inside and bCommControlByte sits at 30.
		/// bControlByte0 to 2 line up with the bRTAtEIPControlByte*_ constants, bPartResults0 and 1
		/// with bRTAtEIPPartFault_, and bWeldResults0 to 4 with bRTAtEIPWeldFault0_ to 4.
		/// </summary>
		public byte bControlByte0;
        public byte bControlByte1;
        public byte bControlByte2;
		public byte bWeldConfidence;

        public byte bJobID;
        public byte bPartID;
        public byte bSubID;
        public byte bStyleID;
        public ushort ui16WeldID;
        public ushort ui16NextWeldID;

        public byte bLoggedInBitMap;
       	public byte bReserved2;
        public byte bPartResults0;
		public byte bPartResults1;

        public byte bWeldResults0;
        public byte bWeldResults1;
		public byte bWeldResults2;
		public byte bWeldResults3;
        
		public byte bWeldResults4;
		public byte bWPPM;
		public ushort ui16CurrentAvg;
		public ushort ui16VoltageAvg;

        public ushort ui16WireSpeedAvg;
        public ushort ui16GasFlowAvg;
		public byte bCommControlByte;
       		} ;

      public static RTA_EIP_OUTPUT_STRUCT sRTAtEIPStruct;
	
      /// <summary>
      /// 32 bytes, RTA_PART_STRING_LENGTH. That const is declared further down, which is legal
      /// because consts are fixed at compile time, unlike the static byte lengths used earlier.
      /// </summary>
      public static byte[] bRTAtEIP_ASCIIString = new byte[RTA_PART_STRING_LENGTH];
  
	  public struct RTA_EIP_INPUT_STRUCT
    	{
		/// <summary>
		/// Laid out without gaps: ui16WeldID at 6, the four single bytes at 8 to 11, and
		/// ui32RTAHealthStatus at 12, 16 bytes in all. bControlByte0 and 1 line up with the
		/// bEIPtRTAControlByte*_ constants.
		/// </summary>
		public byte bControlByte0;
        public byte bControlByte1;
        public byte bJobID;
        public byte bPartID;
        public byte bSubID;
        public byte bStyleID;
        public ushort ui16WeldID;

		public byte bWPPMResets;
		public byte bDowntimeReason;
	  	public byte bReserved;
		public byte bCommControlByte;
		public uint ui32RTAHealthStatus;
        
		} ;

      public static RTA_EIP_INPUT_STRUCT sEIPtRTAStruct;

    public static byte[] bEIPtRTA_ASCIIString = new byte[RTA_PART_STRING_LENGTH];
    /// <summary>
    /// Five cell-state bytes, all 0 at start.
    /// </summary>
    public static byte[] bEIPtRTA_CellStates = new byte[5];

   //At Startup send iNI file to RTA460
   //This way we determine if the RTA460 is alive at startup, rather than waiting for an RTA_Alive request
   public static  bool bStartupInitSend;

  //Wormpart Joint DOP Configuration Tool Definitions
    public static int iWPTHeartBeatPolling;
    public static int iWPTCountOfEthernetBytesSent;
    public static ETHERNET_STATUS eWPTEthernetStatus;
    public static int iWPTListeningCount;
	public static bool bWPTBeenConnected;
    public static byte bWPTEthernetErrorState;
    public static bool bWPTKillListenThread;

//Predeclare Joint Variables
	public static ushort usJobID;	//240-254 are valid
	public static ushort usCurrentPartID;	//240-254 are valid
	public static ushort usSelectedPartID;	//240-254 are valid
	public static ushort usActiveWeldIndex = 0;

//Conditions and State
   public struct JOIN_STRUCT
	{
	/// <summary>
	/// Join state; bJoinOn starts false and every index starts at 0.
	/// </summary>
	public bool bJoinOn;
	public ushort iButtonCommand;
	public ushort iCurrentWeldIndex;
	public ushort iPreviousCompletedWeldIndex;
	public ushort iRequestedWeldNumber;
	};
    public static JOIN_STRUCT sJoinStruct;

    public static byte   bWorkingFalseArcStartValue;

  /// <summary>
  /// Ordinary weld numbers must stay below 0xFFFC to be told apart from FALSE_ARC_START,
  /// EXTRA_WELD, IGNORE_WELD and AFTER_CLAMP_WELD.
  /// </summary>
  public static ushort usWeldNumber;

    public static int iWorkingWeldNumber;

    public static  bool    bWeldActivityBetweenRESYNCH;
    public static  bool    bWeldActivityBetweenJOIN_NEXT;

// Weld Confidence Information
  public static byte bWeldConfidence;
  /// <summary>
  /// The pass, warning and fail outcomes line up with bRTAtEIPControlByte2_WeldConfidence* (0x01,
  /// 0x02, 0x04).
  /// </summary>
  public static byte bWeldConfidenceResult;
  public static byte bWeldConfidenceHandShake;

  public static CellStateClass objCellState = new CellStateClass();


   /// <summary>
   /// Error and per-sensor tables, each built with the same size argument, 250, so matching
   /// positions can be read across tables.
   /// </summary>
   public static CircularList<int>	iErrorTable = new CircularList<int>(250);
   public static CircularList<int>	iSAErrorTable = new CircularList<int>(250);
   public static CircularList<byte>	bSPErrorTable = new CircularList<byte>(250);

   public static CircularList<float>	fCurrentGlobalAvgTable = new CircularList<float>(250); 
   public static CircularList<float>	fVoltageGlobalAvgTable = new CircularList<float>(250); 
   public static CircularList<float>	fWireSpeedGlobalAvgTable = new CircularList<float>(250); 
   public static CircularList<float>	fGasFlowGlobalAvgTable = new CircularList<float>(250); 
   public static CircularList<float>	fAuxSensorGlobalAvgTable = new CircularList<float>(250); 

   public static CircularList<float>	fCurrentGlobalStdDevTable = new CircularList<float>(250); 
   public static CircularList<float>	fCurrentGlobalMaxLocalTable = new CircularList<float>(250); 
   public static CircularList<float>	fCurrentGlobalMinLocalTable = new CircularList<float>(250); 

   public static CircularList<float>	fCurrentGlobalPeakTable = new CircularList<float>(250); 
   public static CircularList<float>	fCurrentGlobalBackTable = new CircularList<float>(250); 
   public static CircularList<float>	fCurrentGlobalPPSTable = new CircularList<float>(250); 
   public static CircularList<float>	fCurrentGlobalPWTable = new CircularList<float>(250); 
   public static CircularList<int>	iCurrentGlobalMaxUpperMarginTable = new CircularList<int>(250); 
   public static CircularList<int>	iCurrentGlobalMaxLowerMarginTable = new CircularList<int>(250); 

   public static CircularList<float>	fVoltageGlobalStdDevTable = new CircularList<float>(250); 
   public static CircularList<float>	fVoltageGlobalMaxLocalTable = new CircularList<float>(250); 
   public static CircularList<float>	fVoltageGlobalMinLocalTable = new CircularList<float>(250); 

   public static CircularList<float>	fVoltageGlobalPeakTable = new CircularList<float>(250); 
   public static CircularList<float>	fVoltageGlobalBackTable = new CircularList<float>(250); 
   public static CircularList<float>	fVoltageGlobalSCFTable = new CircularList<float>(250); 

   public static CircularList<int>	iVoltageGlobalMaxUpperMarginTable = new CircularList<int>(250); 
   public static CircularList<int>	iVoltageGlobalMaxLowerMarginTable = new CircularList<int>(250); 

   public static CircularList<float>	fPITable = new CircularList<float>(250); 
   public static CircularList<float>	fPIStdDevTable = new CircularList<float>(250); 
   public static CircularList<float>	fPIMaxTable = new CircularList<float>(250); 
   public static CircularList<float>	fPIMinTable = new CircularList<float>(250); 

   public static CircularList<float>	fWireSpeedGlobalStdDevTable = new CircularList<float>(250); 
   public static CircularList<float>	fWireSpeedGlobalMaxLocalTable = new CircularList<float>(250); 
   public static CircularList<float>	fWireSpeedGlobalMinLocalTable = new CircularList<float>(250); 
   public static CircularList<int>	iWireSpeedGlobalMaxUpperMarginTable = new CircularList<int>(250); 
   public static CircularList<int>	iWireSpeedGlobalMaxLowerMarginTable = new CircularList<int>(250); 

   public static CircularList<float>	fGasFlowGlobalStdDevTable = new CircularList<float>(250); 
   public static CircularList<float>	fGasFlowGlobalMaxLocalTable = new CircularList<float>(250); 
   public static CircularList<float>	fGasFlowGlobalMinLocalTable = new CircularList<float>(250); 
   public static CircularList<int>	iGasFlowGlobalMaxUpperMarginTable = new CircularList<int>(250); 
   public static CircularList<int>	iGasFlowGlobalMaxLowerMarginTable = new CircularList<int>(250); 

   // End joining

   public static TableGeneral objDLGeneralTable = new TableGeneral();
   public static TablePart objDLPartTable = new TablePart();
   public static TableWeld objDLWeldTable = new TableWeld();
   public static TableWeldSchedule objDLWeldScheduleTable = new TableWeldSchedule();

   /// <summary>
   /// One shared PartClass instance; code that holds a reference to it sees every change made
   /// through GlobalVariables.objCurrentPart.
   /// </summary>
   public static PartClass objCurrentPart = new PartClass();

   /// <summary>
   /// Starts empty.
   /// </summary>
   public static List<PartClass>	lActivePartList	= new List<PartClass>();

   public static TableGeneral objActiveGeneralTable = new TableGeneral();
   public static TablePartGeneral objActivePartGeneralTable = new TablePartGeneral();
   public static TableVersion objActiveVersionTable = new TableVersion();
   public static TableWeldClass objActiveWeldClassTable = new TableWeldClass();
   public static TableWeldFaultClass objActiveWeldFaultClass = new TableWeldFaultClass();
   public static TableGeneralStuff objActiveGeneralStuffTable = new TableGeneralStuff();

  public static PartTracking objPartTracking = new PartTracking();

   public static List<WeldClass>	lActiveWeldClassList =	new List<WeldClass>();

   /// <summary>
   /// Capacity 20, WELD_STRING_LENGTH, as a starting size only.
   /// </summary>
   public static StringBuilder	sActivePartName = new StringBuilder(WELD_STRING_LENGTH);

   public static List<JointClass>	lJointList = new List<JointClass>();

   public static ProductionShift objProductionShift = new ProductionShift();
 
public static SensorReport objSensorReport = new SensorReport();
 
// Time Sharing Buffer for Current and Voltage
	public static ushort[]iTSCurrentArray = new ushort[ACQUISITION_BUFFER_SIZE];
	/// <summary>
	/// Each array holds ACQUISITION_BUFFER_SIZE (60000) ushorts, 120000 bytes. The const is
	/// declared at the end of the class, which is legal because consts do not depend on initializer
	/// order.
	/// </summary>
	public static ushort[]iTSVoltageArray = new ushort[ACQUISITION_BUFFER_SIZE];
	public static ushort[]iTSAuxArray = new ushort[ACQUISITION_BUFFER_SIZE];

// Time sharing CircularList for WireSpeed and GasFlow
    public static CircularList<float>	fCurrentSRBuffer = new CircularList<float>(255);
    /// <summary>
    /// Five buffers built with 255, one more than the 250 used for the tables above.
    /// </summary>
    public static CircularList<float>	fVoltageSRBuffer = new CircularList<float>(255);
    public static CircularList<float>	fWireSpeedSRBuffer = new CircularList<float>(255);
    public static CircularList<float>	fGasFlowSRBuffer = new CircularList<float>(255);
    public static CircularList<float>	fAuxSRBuffer = new CircularList<float>(255);

	/// <summary>
	/// One write index and one read index shared by the current, voltage and aux arrays; both start
	/// at 0 and must stay within 0 to 59999.
	/// </summary>
	public static int	iTSCurrentandVoltageWriteIndex;
	public static int	iTSCurrentandVoltageReadIndex;

	/// <summary>
	/// WGA_ACQUISITION_BUFFER_SIZE (1024) entries each, with their own index pair below, separate
	/// from the 60000-entry arrays.
	/// </summary>
	public static ushort[]iTSWireSpeedArray = new ushort[WGA_ACQUISITION_BUFFER_SIZE];
	public static ushort[]iTSGasFlowArray = new ushort[WGA_ACQUISITION_BUFFER_SIZE];
	public static ushort[]iTSAuxiliaryArray = new ushort[WGA_ACQUISITION_BUFFER_SIZE];

	/// <summary>
	/// Both start at 0 and must stay within 0 to 1023.
	/// </summary>
	public static int	iTSWireSpeedGasFlowAuxWriteIndex;
	public static int	iTSWireSpeedGasFlowAuxReadIndex;

  //EQ Specific Considerations
    public static WeldProcess objWeldProcess = new WeldProcess();
    /// <summary>
    /// Shared process and fault-reporting objects, created once when the class loads.
    /// </summary>
    public static FaultReporting objFaultReporting = new FaultReporting();

// MWCI
    public static  CircularList<byte> 	bMWCIReceiveBuffer	= new CircularList<byte>(MWCI_BUFFER_SIZE);
    /// <summary>
    /// Both built with MWCI_BUFFER_SIZE, 256.
    /// </summary>
    public static  CircularList<byte> 	bMWCISendBuffer	= new CircularList<byte>(MWCI_BUFFER_SIZE);

// TCPIP Interface Definitions
    public static	CircularList<byte>	bEthernetReceiveBuffer	= new CircularList<byte>(32768);
    /// <summary>
    /// Built with literals, 32768 for receive and 65536 for send. The receive figure equals
    /// ETHERNET_BUFFER_SIZE but does not refer to it, so changing that const leaves this buffer
    /// unchanged.
    /// </summary>
    public static	CircularList<byte>	bEthernetSendBuffer	= new CircularList<byte>(65536);

// OPC Interface Definitions
    public static	CircularList<byte>	bOPCEthernetReceiveBuffer	= new CircularList<byte>(OPC_ETHERNET_BUFFER_SIZE);
    /// <summary>
    /// Both use OPC_ETHERNET_BUFFER_SIZE, 1024.
    /// </summary>
    public static	CircularList<byte>	bOPCEthernetSendBuffer	= new CircularList<byte>(OPC_ETHERNET_BUFFER_SIZE);

// RTA460 Interface Definitions
    public static	CircularList<byte>	bRTA460EthernetReceiveBuffer	= new CircularList<byte>(RTA460_ETHERNET_BUFFER_SIZE);
    /// <summary>
    /// Use RTA460_ETHERNET_BUFFER_SIZE, declared a few lines below; as a const it is already known
    /// here.
    /// </summary>
    public static	CircularList<byte>	bRTA460EthernetSendBuffer	= new CircularList<byte>(RTA460_ETHERNET_BUFFER_SIZE);

// Configuration Tool Interface Definitions
    public static	CircularList<byte>	bWPTEthernetReceiveBuffer	= new CircularList<byte>(32);
    /// <summary>
    /// Built with 32 each, far smaller than the other links' buffers.
    /// </summary>
    public static	CircularList<byte>	bWPTEthernetSendBuffer	= new CircularList<byte>(32);

// RTA and PLC Workflow Definitions
    public const	int  RTA460_ETHERNET_BUFFER_SIZE = 1024;
	/// <summary>
	/// 32 matches the bRTAtEIP_ASCIIString and bEIPtRTA_ASCIIString arrays sized from it.
	/// </summary>
	public const	byte RTA_PART_STRING_LENGTH = 32;	//Max 32 char ASCII == 32 bytes

//Control
	public const	byte bRTAtEIPControlByte0_WeldActive = 0x01;
	/// <summary>
	/// Control byte 0 uses bits 0x01 to 0x40; 0x80 is free.
	/// </summary>
	public const	byte bRTAtEIPControlByte0_WeldEndHS = 0x02;
	public const	byte bRTAtEIPControlByte0_WeldResult = 0x04;
	public const	byte bRTAtEIPControlByte0_PartActive = 0x08;
	public const	byte bRTAtEIPControlByte0_PartEndHS = 0x10;
	public const	byte bRTAtEIPControlByte0_PartResult = 0x20;
	public const	byte bRTAtEIPControlByte0_WeldConfidenceHS = 0x40;

	public const	byte bRTAtEIPControlByte1_WMM_Heartbeat = 0x01;
	/// <summary>
	/// Together with WMM_Heartbeat these use 0x01 to 0x20; RTA_EIP_GUNSTATUS_BIT takes 0x40 in the
	/// same byte.
	/// </summary>
	public const	byte bRTAtEIPControlByte1_CP_Connect = 0x02;
	public const	byte bRTAtEIPControlByte1_GroupDone = 0x04;
	public const	byte bRTAtEIPControlByte1_GroupFault = 0x08;
	public const	byte bRTAtEIPControlByte1_LoggedIn = 0x10;
	public const	byte bRTAtEIPControlByte1_IgnoreWeld = 0x20;

	public const	byte bRTAtEIPControlByte2_WeldConfidencePass = 0x01;
	public const	byte bRTAtEIPControlByte2_WeldConfidenceWarning = 0x02;
	public const	byte bRTAtEIPControlByte2_WeldConfidenceFail = 0x04;

//Weld Part Faults
	public const	byte bRTAtEIPPartFault_MissingWelds = 0x01;
	/// <summary>
	/// The low part-fault bits match the PT_ part constants: missing 0x01, process 0x02, duration
	/// 0x04, extra 0x08, then clamp and arc time 0x10 to 0x80 as PT_CLAMP_TIME_LOW to
	/// PT_ARC_TIME_HIGH.
	/// </summary>
	public const	byte bRTAtEIPPartFault_WeldProcessFault = 0x02;
	public const	byte bRTAtEIPPartFault_WeldDurationFault = 0x04;
	public const	byte bRTAtEIPPartFault_ExtraWelds = 0x08;

	public const	byte bRTAtEIPPartFault_ClampTimeLow = 0x10;
	public const	byte bRTAtEIPPartFault_ClampTimeHigh = 0x20;
	public const	byte bRTAtEIPPartFault_ArcTimeLow = 0x40;
	public const	byte bRTAtEIPPartFault_ArcTimeHigh = 0x80;

	/// <summary>
	/// Second part-fault byte: PT_WIRE_USED_LOW (0x0100) and PT_WIRE_USED_HIGH (0x0200) shifted
	/// right by 8 give these 0x01 and 0x02, so a PT word of 0x0105 splits into 0x05 for this
	/// struct's first byte and 0x01 for its second.
	/// </summary>
	public const	byte bRTAtEIPPartFault_WireUsedLow = 0x01;
	public const	byte bRTAtEIPPartFault_WireUsedHigh = 0x02;

//Weld Faults
//0
	public const	byte bRTAtEIPWeldFault0_SPVoltageHigh = 0x01;
	/// <summary>
	/// Same bits as SP_OVER_VOLTAGE to SP_UNDER_WIRE, with high matching over and low matching
	/// under.
	/// </summary>
	public const	byte bRTAtEIPWeldFault0_SPVoltageLow = 0x02;
	public const	byte bRTAtEIPWeldFault0_SPCurrentHigh = 0x04;
	public const	byte bRTAtEIPWeldFault0_SPCurrentLow = 0x08;

	public const	byte bRTAtEIPWeldFault0_SPGasHigh = 0x10;
	public const	byte bRTAtEIPWeldFault0_SPGasLow = 0x20;
	public const	byte bRTAtEIPWeldFault0_SPWireHigh = 0x40;
	public const	byte bRTAtEIPWeldFault0_SPWireLow = 0x80;
//1
	public const	byte bRTAtEIPWeldFault1_SPDepositionHigh = 0x01;
	/// <summary>
	/// Same bits as SP_OVER_DEPOSITION and SP_UNDER_DEPOSITION.
	/// </summary>
	public const	byte bRTAtEIPWeldFault1_SPDepositionLow = 0x02;
//2
	public const	byte bRTAtEIPWeldFault2_SAVoltageHigh = 0x01;
	/// <summary>
	/// Same bits as the low byte of the process fault word, OVER_VOLTAGE 0x01 to UNDER_WIRE 0x80.
	/// </summary>
	public const	byte bRTAtEIPWeldFault2_SAVoltageLow = 0x02;
	public const	byte bRTAtEIPWeldFault2_SACurrentHigh = 0x04;
	public const	byte bRTAtEIPWeldFault2_SACurrentLow = 0x08;

	public const	byte bRTAtEIPWeldFault2_SAGasHigh = 0x10;
	public const	byte bRTAtEIPWeldFault2_SAGasLow = 0x20;
	public const	byte bRTAtEIPWeldFault2_SAWireHigh = 0x40;
	public const	byte bRTAtEIPWeldFault2_SAWireLow = 0x80;
//3
	public const	byte bRTAtEIPWeldFault3_OverDuration = 0x01;
	/// <summary>
	/// Equal to bits 10 to 15 of the process fault word shifted right by 10: OVER_ARC_TIME 0x0400
	/// becomes 0x01, UNDER_PPS 0x2000 becomes 0x08 and UNDER_PW 0x8000 becomes 0x20.
	/// </summary>
	public const	byte bRTAtEIPWeldFault3_UnderDuration = 0x02;
	public const	byte bRTAtEIPWeldFault3_SAPPHigh = 0x04;
	public const	byte bRTAtEIPWeldFault3_SAPPSLow = 0x08;

	public const	byte bRTAtEIPWeldFault3_SAPWHigh = 0x10;
	public const	byte bRTAtEIPWeldFault3_SAPWLow = 0x20;
//4
	public const	byte bRTAtEIPWeldFault4_SAPowerLow = 0x01;
	/// <summary>
	/// In this byte each quantity's low bit comes before its high bit, so power and short-circuit
	/// list low first, like the background pairs.
	/// </summary>
	public const	byte bRTAtEIPWeldFault4_SAPowerHigh = 0x02;
	public const	byte bRTAtEIPWeldFault4_SASCLow = 0x04;
	public const	byte bRTAtEIPWeldFault4_SASCHigh = 0x08;

	public const	byte bRTAtEIPWeldFault4_SABckgndCurrentLow = 0x10;
	public const	byte bRTAtEIPWeldFault4_SABckgndCurrentHigh = 0x20;
	public const	byte bRTAtEIPWeldFault4_SABckgndVoltageLow = 0x40;
	public const	byte bRTAtEIPWeldFault4_SABckgndVoltageHigh = 0x80;

//WPPM Over Limits
	public const	byte bRTAtEIPWPPM_PartAlarm = 0x01;
	/// <summary>
	/// WPPM alarm bits 0x01 to 0x08 in one byte.
	/// </summary>
	public const	byte bRTAtEIPWPPM_ArcTimeAlarm = 0x02;
	public const	byte bRTAtEIPWPPM_WireAlarm = 0x04;
	public const	byte bRTAtEIPWPPM_GasAlarm = 0x08;

//Control
	public const	byte bEIPtRTAControlByte0_PartCycleStart = 0x01;
	/// <summary>
	/// Bits 0x10 to 0x40 of this byte are not assigned; RTA weld start uses 0x80.
	/// </summary>
	public const	byte bEIPtRTAControlByte0_WeldFaultReset = 0x02;
	public const	byte bEIPtRTAControlByte0_PartFaultReset = 0x04;
	public const	byte bEIPtRTAControlByte0_PartStringHS = 0x08;
	public const	byte bEIPtRTAControlByte0_RTAWeldStart = 0x80;

	/// <summary>
	/// Control byte 1 bits 0x01 to 0x08.
	/// </summary>
	public const	byte bEIPtRTAControlByte1_IgnoreWeld = 0x01;
	public const	byte bEIPtRTAControlByte1_TriggerDisable = 0x02;
	public const	byte bEIPtRTAControlByte1_AdvanceSlide = 0x04;
	public const	byte bEIPtRTAControlByte1_PositionMoved = 0x08;

	public const  ushort FALSE_ARC_START = 0xFFFF;
	/// <summary>
	/// Reserved weld numbers that count down from 0xFFFF: false arc start, extra weld, ignored weld
	/// and after-clamp weld occupy the top four ushort values.
	/// </summary>
	public const ushort EXTRA_WELD = 0xFFFE;
	public const ushort IGNORE_WELD = 0xFFFD;
	public const ushort AFTER_CLAMP_WELD = 0xFFFC;   //EnhMissing

//Two Control Words from PLC
	public const byte NEW_PART_MODE_DIO = 1;
	/// <summary>
	/// New-part source numbers 1 to 8, in the same order as the PT_START_TYPE2 to 9 texts.
	/// </summary>
	public const byte NEW_PART_MODE_ARCLIENT_MESSAGE = 2;
	public const byte NEW_PART_MODE_DEVICENET = 3;
	public const byte NEW_PART_MODE_EIP = 4;
	public const byte NEW_PART_MODE_MWCI = 5;
	public const byte NEW_PART_MODE_CYCLE_TIME = 6;
	public const byte NEW_PART_MODE_DELAY_TIME = 7;
	public const byte NEW_PART_MODE_AUTO_COUNT = 8;


//bPartTracking Byte Definitions
	public const byte PT_LONG = 	0x01;
	/// <summary>
	/// Per-weld bits 0x01 to 0x20; the next group reuses these values for the part.
	/// </summary>
	public const byte PT_SHORT =	0x02;
	public const byte PT_SP_PROCESS_FAULT = 	0x04;
	public const byte PT_SA_PROCESS_FAULT = 0x08;
	public const byte PT_DEP_OVER = 0x10;
	public const byte PT_DEP_UNDER = 	0x20;

	/// <summary>
	/// Part-level bits 0x01 to 0x80 in the low byte; the wire-used and deposition bits above need
	/// the ushort constants below.
	/// </summary>
	public const byte PT_MISSING_WELDS = 	0x01;
	public const byte PT_PROCESS_FAULTS = 0x02;
	public const byte PT_DURATION_FAULTS = 	0x04;
	public const byte PT_EXTRA_WELD_FAULT = 0x08;
	public const byte PT_CLAMP_TIME_LOW = 0x10;
	public const byte PT_CLAMP_TIME_HIGH = 0x20;
	public const byte PT_ARC_TIME_LOW = 0x40;
	public const byte PT_ARC_TIME_HIGH = 0x80;

	/// <summary>
	/// ushort because they sit above bit 7: wire used 0x0100 and 0x0200, deposition 0x0400.
	/// </summary>
	public const ushort PT_WIRE_USED_LOW = 0x0100;
	public const ushort PT_WIRE_USED_HIGH = 0x0200;
	public const ushort PT_DEPOSITION_FAULT = 0x0400;
	/// <summary>
	/// 0x01F8 covers bits 3 to 8: extra weld, clamp time low and high, arc time low and high, and
	/// wire used low. It leaves out missing (0x01), process (0x02), duration (0x04), wire used high
	/// (0x0200) and deposition (0x0400), so a word of 0x0208 gives 0x0008.
	/// </summary>
	public const ushort PT_OTHER_ERROR_MASK =  0x01F8;  

	/// <summary>
	/// Check-enable bits for clamp time, total arc time and wire used; several can be on at once.
	/// </summary>
	public const byte PT_CLAMP_TIME_ERROR_CHECK = 0x01;
	public const byte PT_TOTAL_ARC_TIME_ERROR_CHECK = 0x02;
	public const byte PT_WIRE_USED_ERROR_CHECK = 0x04;

// Operation Mode
	public const byte PT_EXTRA_WELD_FAULT_MODE = 0x01;
	/// <summary>
	/// Operation-mode bits, combinable: extra-weld fault mode plus auto increment is 0x05.
	/// </summary>
	public const byte PT_REPAIR_MODE = 0x02;  
	public const byte PT_AUTO_INC = 0x04;

// PartID Source Enable
	public const byte PT_PARTID_FROM_ARCLIENT = 0x01;
	/// <summary>
	/// Part-ID source bits 0x01 to 0x10, with 0x20 marking the fixture label as taken from the part
	/// ID; any mix fits in one byte.
	/// </summary>
	public const byte PT_PARTID_FROM_DIO = 0x02;
	public const byte PT_PARTID_FROM_DEVICENET = 0x04;
	public const byte PT_PARTID_FROM_EIP = 0x08;
	public const byte PT_PARTID_FROM_MWCI = 0x10;
	public const byte PT_FIXTURE_LABEL_FROM_PARTID = 0x20;

// NON-Weld Interface Enable
	public const byte GENERAL_IGNORE_WELD_ENABLE = 0x01;
	/// <summary>
	/// Two independent enables: ignore weld 0x01 and join 0x02.
	/// </summary>
	public const byte GENERAL_JOIN_ENABLE = 0x02;

/* Shared memory for ReportInWeld() - not used on resynch or Ignore */
	public const ushort	ACQUISITION_BUFFER_SIZE = 60000;
	/// <summary>
	/// 1024 entries for the wire speed, gas flow and aux arrays; ACQUISITION_BUFFER_SIZE (60000)
	/// above stays within the ushort limit of 65535.
	/// </summary>
	public const ushort	WGA_ACQUISITION_BUFFER_SIZE = 1024;

//C#.Constructor
	public GlobalVariables()
	{
	} //End contructor
}  //End GlobalVariables
} //End WeldMonitoringModule
