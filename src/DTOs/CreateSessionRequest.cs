/*
 * Request and response pair for opening a payment session. PaymentId is nullable, so a response
 * can carry a SessionId without one.
 */
namespace API.DTOs
{
    public class CreateSessionRequest
    {
        public decimal Amount { get; set; }
        public string Currency { get; set; }
        public string MerchantReferenceId { get; set; }
    }

    public class CreateSessionResponse
    {
        public string SessionId { get; set; }
        public Guid? PaymentId { get; set; }
    }
}
