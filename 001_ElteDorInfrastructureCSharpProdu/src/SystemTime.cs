using System.Runtime.InteropServices;

namespace ElteDor.Infrastructure.CSharpProductFeatures
{
    /// <summary>
    /// Sets the date or the time of the system clock, keeping the other part, through Windows'
    /// GetLocalTime and SetLocalTime. Setting the clock needs the right to change the system time.
    /// </summary>
    static class SystemTime
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        [DllImport("kernel32.dll")]
        private static extern void GetLocalTime(out SYSTEMTIME time);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        public static void SetDate(int monthDay, int month, int year)
        {
            SYSTEMTIME time;
            GetLocalTime(out time);
            time.wDay = (ushort)monthDay;
            time.wMonth = (ushort)month;
            time.wYear = (ushort)year;
            SetLocalTime(ref time);
        }

        public static void SetTime(int hour, int minutes, int seconds)
        {
            SYSTEMTIME time;
            GetLocalTime(out time);
            time.wHour = (ushort)hour;
            time.wMinute = (ushort)minutes;
            time.wSecond = (ushort)seconds;
            time.wMilliseconds = 0;
            SetLocalTime(ref time);
        }
    }
}
