/*
 * Two small string holders: payer information, and a balance with raw and printable forms.
 */
namespace API.DTOs.PaymentDto
{
    public class PayerDetails
    {
      
        public string Information { get; set; }
    }

    public class Balance
    {
        public string Value { get; set; }
        public string Printable { get; set; }
    }
}
