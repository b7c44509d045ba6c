/*
 * Payment record with amount, currency, merchant and status fields. Several bookings can point to
 * one payment through Booking.PaymentId, and it may link to a partner user.
 */
namespace API.Entities;

public class Payment
{
    public Guid Id { get; set; }
    public decimal TransactionAmount { get; set; }
    public string Currency { get; set; }
    public string MerchantId { get; set; }
    public string Status { get; set; }
    public string TransactionStatus { get; set; }
    public DateTime CreateDate { get; set; }
    /// <summary>
    /// Starts as an empty list, so a new Payment never has a null Bookings.
    /// </summary>
    public ICollection<Booking> Bookings { get; set; } = new List<Booking>();
    public AppUser Partner { get; set; }
}
