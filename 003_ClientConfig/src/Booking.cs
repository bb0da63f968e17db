/*
 * Builds a Booking from a string-keyed dictionary by copying each recognised key into the matching
 * string field. StartTime and EndTime pass through tounixtime. It parses "yyyy-MM-dd HH:mm" text,
 * and timestamp turns the result into whole seconds since 1970-01-01, which is stored back as
 * text.
 */
using System;
using System.Collections.Generic;

namespace ClientConfig
{
    public class Booking
    {
        public string ID;
        public string CardNo;
        public string HolderName;
        public string ComputerID;
        public string TimespanID;
        public string TimeSpanindex;
        public string StartTime;
        public string EndTime;
        public string Status;
        public string BookingCode;
        public string NetStatus;
        public string CardInfo;
        /// <summary>
        /// A key absent from Dic leaves its field null, and a null Dic throws on the first
        /// ContainsKey call.
        /// </summary>
        public static Booking LoadFromDic(Dictionary<string, string> Dic)
        {
            Booking Booking = new Booking();
            if (Dic.ContainsKey("ID"))
                Booking.ID = Dic["ID"];
            if (Dic.ContainsKey("CardNo"))
                Booking.CardNo = Dic["CardNo"];
            if (Dic.ContainsKey("HolderName"))
                Booking.HolderName = Dic["HolderName"];
            if (Dic.ContainsKey("ComputerID"))
                Booking.ComputerID = Dic["ComputerID"];
            if (Dic.ContainsKey("TimespanID"))
                Booking.TimespanID = Dic["TimespanID"];
            if (Dic.ContainsKey("TimeSpanindex"))
                Booking.TimeSpanindex = Dic["TimeSpanindex"];
            if (Dic.ContainsKey("StartTime"))
                Booking.StartTime = tounixtime(Dic["StartTime"]);
            if (Dic.ContainsKey("EndTime"))
                Booking.EndTime = tounixtime(Dic["EndTime"]);
            if (Dic.ContainsKey("Status"))
                Booking.Status = Dic["Status"];
            if (Dic.ContainsKey("BookingCode"))
                Booking.BookingCode = Dic["BookingCode"];
            if (Dic.ContainsKey("NetStatus"))
                Booking.NetStatus = Dic["NetStatus"];
            if (Dic.ContainsKey("CardInfo"))
                Booking.CardInfo = Dic["CardInfo"];
            return Booking;
        }
        /// <summary>
        /// Returns the seconds as decimal text, the form the other string fields use, or "" when
        /// the text is not a time.
        /// </summary>
        public static string tounixtime(string time)
        {
            DateTime d;
            // The match is exact, so text that includes seconds or uses any other layout fails and
            // yields "".
            if (!DateTime.TryParseExact(time, "yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out d))
                return "";
            return timestamp(d).ToString();
        }
        public static uint timestamp(DateTime dt)
        {
            // The epoch is midnight 1970-01-01 read as UTC and shifted to local time, and the cast
            // drops any fractional seconds. For example, dt exactly one day after that local epoch
            // gives 86400.
            return (uint)
                (dt - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)))
                .TotalSeconds;
        }
    }
}
