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

        public int LastCorrectValueOfYear;
        public int LastCorrectValueOfMonth;
        public int LastCorrectValueOfDay;
        public int LastCorrectValueOfHour;
        public int LastCorrectValueOfMinute;
        public int LastCorrectValueOfSecond;

        /// <summary>
        /// Takes the host's time and moves it to the module's clock. A valid time (not before
        /// objDefaultDateTime) becomes the last correct value; an invalid one keeps the last
        /// correct value, or objDefaultDateTime while there is none yet.
        /// </summary>
        public void CheckSystemTime(DateTime dtSystem)
        {
            DateTime dtNow = dtSystem + tsOffset;
            if (dtNow < GlobalVariables.objDefaultDateTime)
            {
                if (LastCorrectValueOfYear != 0)
                {
                    return;
                }
                dtNow = GlobalVariables.objDefaultDateTime;
            }
            LastCorrectValueOfYear = dtNow.Year;
            LastCorrectValueOfMonth = dtNow.Month;
            LastCorrectValueOfDay = dtNow.Day;
            LastCorrectValueOfHour = dtNow.Hour;
            LastCorrectValueOfMinute = dtNow.Minute;
            LastCorrectValueOfSecond = dtNow.Second;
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
