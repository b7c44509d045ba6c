/*
 * Carries an order's Id, merchant reference, status and detailed status strings, plus its list of
 * GeideaTransactionDto entries.
 */
namespace API.DTOs
{
    public class GeideaOrderDto
    {
        public Guid OrderId { get; set; }
        public string MerchantReferenceId { get; set; }
        public string Status { get; set; }
        public string DetailedStatus { get; set; }
        public List<GeideaTransactionDto> Transactions { get; set; }
    }
}
