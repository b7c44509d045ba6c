/*
 * Payment callback body wrapping a single Transaction object.
 */
namespace API.DTOs.PaymentDto
{

    public class PaymentCallbackDto
    {
        public Transaction Transaction { get; set; }
    }
}
