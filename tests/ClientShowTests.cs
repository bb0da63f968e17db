/*
 * Checks DataConn.hasNextBooking against BookingRecord rows that the test writes straight into the
 * SQLite database.
 */
using ClientShow;
using Xunit;

namespace Tests
{
    public class ClientShowTests
    {
        [Fact]
        public void HasNextBookingFindsTheActiveBookingThatStartsAtTheTime()
        {
            // Clears the table so that only the two rows inserted below can match.
            Helpers.Sql("delete from BookingRecord");
            uint start = uint.Parse(Booking.tounixtime("2026-12-14 09:00"));
            // Alice's booking is active (Status 1) and lasts 3600 seconds, from 09:00 to 10:00.
            Helpers.Sql("insert into BookingRecord (CardNo, CardHolderName, StartTime, EndTime, Status) values ('1234567890', 'Alice', @p0, @p1, 1)", start, start + 3600);
            // Bob's booking starts exactly when Alice's ends, so the 10:00 query below hits only
            // an inactive row.
            Helpers.Sql("insert into BookingRecord (CardNo, CardHolderName, StartTime, EndTime, Status) values ('2345678901', 'Bob', @p0, @p1, 0)", start + 3600, start + 7200);

            string holder;
            uint from, to;
            // The time is passed as the same string form that tounixtime returns, and the start,
            // end and holder come back through the out parameters.
            Assert.True(DataConn.hasNextBooking(Booking.tounixtime("2026-12-14 09:00"), out holder, out from, out to));
            Assert.Equal("Alice", holder);
            Assert.Equal(start, from);
            Assert.Equal(start + 3600, to);

            // Bob's booking at 10:00 is not active (Status 0), so there is none then.
            Assert.False(DataConn.hasNextBooking(Booking.tounixtime("2026-12-14 10:00"), out holder, out from, out to));
            // When no booking is found, the holder comes back as an empty string, not null.
            Assert.Equal("", holder);
        }
    }
}
