/*
 * Holds one booking row and turns "yyyy-MM-dd HH:mm" text into the whole-second count that
 * DataConn compares with StartTime.
 */
using System;
using System.Globalization;

namespace ClientShow
{
    public class Booking
    {
        public string ID;
        public string CardNo;
        public string HolderName;
        public string ComputerID;
        public string TimespanID;
        public string TimeSpanindex;
        public uint StartTime;
        public uint EndTime;
        public string Status;
        public string BookingCode;
        public string NetStatus;
        public string CardInfo;

        /// <summary>
        /// Text that is not a "yyyy-MM-dd HH:mm" time gives "", which matches no booking.
        /// </summary>
        public static String tounixtime(String time)
        {
            DateTime dateTime;
            if (!DateTime.TryParseExact(time, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dateTime))
                return "";

            return timestamp(dateTime).ToString();
        }


        public static uint timestamp(DateTime dt)
        {
            // Seconds from 1970-01-01 read as UTC and shifted to local clock time, so in a UTC+8
            // zone the zero point is 1970-01-01 08:00 and 09:00 that day gives 3600; the uint cast
            // drops any fraction.
            return (uint)(dt - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds;
        }


    }
}
