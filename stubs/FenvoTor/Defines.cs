// Stand-in for FenvoTor.Communication.Defines, the shared constants of the welder's main
// application that Entities/WelderInfo.cs sizes its record by; that code can't be had here. Only
// the two constants the callers use. WelderInfo keeps at most MAX-2 text bytes in each field and
// leaves the last two zero, so each size is its column's length plus two: the WelderInfo table
// holds AssetNumber nvarchar(20) and PhysicalLocation nvarchar(40), a 64-byte record.
namespace FenvoTor.Communication
{
    public static class Defines
    {
        public const int MAX_ASSET_NUMBER = 22;
        public const int MAX_PHYSICAL_LOCATION = 42;
    }
}
