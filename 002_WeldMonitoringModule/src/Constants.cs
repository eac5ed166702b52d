namespace WeldMonitoringModule
{
    /// <summary>
    /// Shift counts and masks for packing and unpacking the weld configuration bytes; the values
    /// match the encoder in BuildWeldConfigUpload.
    /// </summary>
    public static class Constants
    {
        public const int SHIFT_BITS_1 = 1;
        public const int SHIFT_BITS_2 = 2;
        public const int SHIFT_BITS_8 = 8;
        public const int BITS_1_AND_2_ON = 0x03;
        public const int BITS_7_AND_8_ON = 0xC0;
    }
}
