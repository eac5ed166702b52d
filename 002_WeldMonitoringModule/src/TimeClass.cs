using System;

namespace WeldMonitoringModule
{
    /// <summary>
    /// The module's clock (GlobalVariables.dtDateTime). The PC client sets it; the module keeps
    /// the difference to the host's clock rather than setting the host's clock. The reports send
    /// the LastCorrectValueOf* fields, the last time checked that was valid (not before
    /// objDefaultDateTime).
    /// </summary>
    public class TimeClass
    {
        private TimeSpan tsOffset = TimeSpan.Zero;

        public int LastCorrectValueOfYear = GlobalVariables.objDefaultDateTime.Year;
        public int LastCorrectValueOfMonth = GlobalVariables.objDefaultDateTime.Month;
        public int LastCorrectValueOfDay = GlobalVariables.objDefaultDateTime.Day;
        public int LastCorrectValueOfHour;
        public int LastCorrectValueOfMinute;
        public int LastCorrectValueOfSecond;

        /// <summary>
        /// Takes the host's time, moves it to the module's clock and keeps it when it is valid.
        /// </summary>
        public void CheckSystemTime(DateTime dtSystem)
        {
            DateTime dtNow = dtSystem + tsOffset;
            if (dtNow >= GlobalVariables.objDefaultDateTime)
            {
                LastCorrectValueOfYear = dtNow.Year;
                LastCorrectValueOfMonth = dtNow.Month;
                LastCorrectValueOfDay = dtNow.Day;
                LastCorrectValueOfHour = dtNow.Hour;
                LastCorrectValueOfMinute = dtNow.Minute;
                LastCorrectValueOfSecond = dtNow.Second;
            }
        }

        /// <summary>
        /// Sets the module's clock to the PC client's time (24-hour clock). A date that does not
        /// exist leaves the clock as it was.
        /// </summary>
        public void SetTimeFromARClient(ushort usMonth, ushort usDay, ushort usYear, ushort usHour, ushort usMinute, ushort usSecond)
        {
            DateTime dtClient;
            try
            {
                dtClient = new DateTime(usYear, usMonth, usDay, usHour, usMinute, usSecond);
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            DateTime dtSystem = DateTime.Now;
            tsOffset = dtClient - dtSystem;
            CheckSystemTime(dtSystem);
        }
    }
}
