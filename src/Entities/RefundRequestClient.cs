/*
 * Links one RefundRequest to one Client; stored in the refundRequestClient set.
 */
namespace API.Entities;

public class RefundRequestClient
{
    public Guid Id { get; set; }
    public RefundRequest RefundRequest { get; set; }
    public Client Client { get; set; }
}
