/*
 * A named client tied to one Booking and referenced by RefundRequestClient.
 */
namespace API.Entities;

public class Client
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Booking Booking { get; set; }
}
