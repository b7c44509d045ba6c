/*
 * Per-service booking totals giving the count, quantity, price, cost, security deposit and an
 * overall total, all nullable except the count.
 */
namespace API.DTOs
{
    public class ServiceBookingCountDto
    {
        public string? ServiceName { get; set; }
        public int BookingCount { get; set; }
        public int? TotalQty { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal? TotalCost  { get; set; }
        public decimal? SecurityDeposit { get; set; }
        public decimal? Total { get; set; }
    }
}
