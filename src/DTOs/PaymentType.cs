/*
 * JSON body of the setPaymentType endpoint; Type is passed through unchanged.
 */
namespace API.DTOs
{
    public class PaymentType
    {
        public string Type { get; set; }
    }
}
