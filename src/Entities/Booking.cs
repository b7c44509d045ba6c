/*
 * Stores one resort booking, linked to a required Service by ServiceId and optionally to a Payment
 * by PaymentId.
 */
namespace API.Entities;

public class Booking
{
    public Guid Id { get; set; }
    public string BookingCode { get; set; }
    public string InvoiceNo { get; set; }
    public string CustomerName { get; set; }
    public string Phone { get; set; }
    public string Email { get; set; }
    public string PaymentStatus { get; set; }
    public string UpdatePaymentId { get; set; }
    /// <summary>
    /// These counts are nullable; the list DTO maps null to 0, while the details DTO keeps null.
    /// </summary>
    public int? AdultsNumber { get; set; }
    public int? ChildrenNumber { get; set; }
    public DateTime StartDateTime { get; set; }
    public DateTime EndDateTime { get; set; }
    public string CheckInTime { get; set; }
    public string CheckOutTime { get; set; }
    public decimal? TotalPrice { get; set; }
    /// <summary>
    /// Holds the hours between StartDateTime and EndDateTime, computed at creation; for example,
    /// 10:00 to 14:30 gives 4.5.
    /// </summary>
    public decimal DurationHours { get; set; }
    public Guid ServiceId { get; set; }
    public Service Service { get; set; }
    /// <summary>
    /// ResortBookingService sets this to Pending, In Process, Canceled or Completed.
    /// </summary>
    public string BookingStatus { get; set; }
    public string CanceledReason { get; set; }
    public string CreatedById { get; set; }
    public string CreatedBy { get; set; }
    public string UpdatedBy { get; set; }
    public DateTime? CreateDate { get; set; }
    public DateTime? UpdateDate { get; set; }
    public string PaymentType { get; set; }
    public Guid? PaymentId { get; set; }
    public Payment Payment { get; set; }
}
