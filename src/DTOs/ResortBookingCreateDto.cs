/*
 * Input to ResortBookingService.CreateBookingAsync, which copies most fields onto a new Booking.
 * It derives the duration from the two DateTimes and the price from the guest counts.
 */
namespace API.DTOs
{
    public class ResortBookingCreateDto
    {
        public Guid ServiceId { get; set; }
        public string CustomerName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public int AdultsNumber { get; set; }
        public int ChildrenNumber { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public string CheckInTime { get; set; }
        public string CheckOutTime { get; set; }
        public string PaymentType { get; set; }
    }
}
