/*
 * Body for cancelling a booking; ResortBookingService copies Reason onto Booking.CanceledReason.
 */
namespace API.DTOs
{
    public class CanceledReason
    {
        public string Reason { get; set; }
    }
}
