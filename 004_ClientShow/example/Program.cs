using System;
using ClientShow;

namespace ClientShowExample
{
    /// <summary>
    /// Example of the ClientShow library: looks up the booking that starts at the time given on
    /// the command line ("yyyy-MM-dd HH:mm") in Data/CardLogonData.db.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: mono ClientShowExample.exe \"yyyy-MM-dd HH:mm\"");
                return 2;
            }
            string holder;
            uint start, end;
            if (DataConn.hasNextBooking(Booking.tounixtime(args[0]), out holder, out start, out end))
            {
                Console.WriteLine("booking: holder {0}, start {1}, end {2}", holder, start, end);
                return 0;
            }
            Console.WriteLine("no booking at {0}", args[0]);
            return 1;
        }
    }
}
