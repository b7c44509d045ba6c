/*
 * Booking summary for listings, with guest, schedule, price, service and payment fields but
 * without the audit names or nested items of ResortBookingDetailsDto.
 */
namespace API.DTOs
{
    public class ResortBookingDto
    {
        public Guid Id { get; set; }
        public string? BookingCode { get; set; }
        public string? InvoiceNo { get; set; }

        public string? CustomerName { get; set; }
        public string? Phone { get; set; }
        public string? Email { get; set; }
        public string? PaymentStatus { get; set; }
        /// <summary>
        /// Counts are plain ints, so an unset count reads as zero.
        /// </summary>
        public int AdultsNumber { get; set; }
        public int ChildrenNumber { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        /// <summary>
        /// Check-in and check-out times are free text kept next to the DateTime range, and no
        /// format is enforced here.
        /// </summary>
        public string? CheckInTime { get; set; }
        public string? CheckOutTime { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal DurationHours { get; set; }

        public Guid ServiceId { get; set; }
        public string? ServiceName { get; set; }

        public string? CategoryName { get; set; }
        public string? BookingStatus { get; set; }
        public string? CreatedById { get; set; }
        /// <summary>
        /// Unlike in the details view, CreateDate is not nullable, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public string? PaymentType { get; set; }
        public Guid? PaymentId { get; set; }
    }
}
