/*
 * Pairs a PayerDetails object with a Balance object for one transaction.
 */
namespace API.DTOs.PaymentDto
{
    public class Transaction
    {
        public PayerDetails PayerDetails { get; set; }
        public Balance Balance { get; set; }
    }
}
