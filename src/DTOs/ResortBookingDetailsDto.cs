/*
 * Detailed view of one resort booking with guest, payment, service, category and audit fields.
 * Items holds further ResortBookingDetailsDto rows, so one booking can carry nested entries.
 */
namespace API.DTOs
{
   
    public class ResortBookingDetailsDto
    {
        public Guid Id { get; set; }
        public string? BookingCode { get; set; }
        public string? InvoiceNo { get; set; }

        public string? CustomerName { get; set; }
        public string? Phone { get; set; }
        public string? Email { get; set; }
        public string? PaymentStatus { get; set; }
        public string? UpdatePaymentId { get; set; }
        /// <summary>
        /// Guest counts are nullable here, unlike in ResortBookingDto, so a missing count stays
        /// null instead of zero.
        /// </summary>
        public int? AdultsNumber { get; set; }
        public int? ChildrenNumber { get; set; }
        /// <summary>
        /// These dates are non-nullable, so when left unset they hold DateTime.MinValue.
        /// </summary>
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal DurationHours { get; set; }

        public Guid ServiceId { get; set; }
        public string? ServiceName { get; set; }

        public Guid CategoryId { get; set; }
        public string? CategoryName { get; set; }
        public string? BookingStatus { get; set; }
        public string? CreatedById { get; set; }
        public DateTime? CreateDate { get; set; }
        public string CreatedBy { get; set; }
        public string UpdatedBy { get; set; }
        public string? PaymentType { get; set; }
        public Guid? PaymentId { get; set; }
        public DateTime? UpdateDate { get; set; }

        /// <summary>
        /// Items starts as an empty list rather than null, so callers can add to it or loop over it
        /// without a null check.
        /// </summary>
        public List<ResortBookingDetailsDto> Items { get; set; } = new List<ResortBookingDetailsDto>();
    }
}
