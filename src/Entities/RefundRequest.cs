/*
 * A refund amount and reason, with navigations to the users who created and last updated it.
 */
namespace API.Entities;

public class RefundRequest
{
    public Guid Id { get; set; }
    public decimal RefundAmount { get; set; }
    public string Reason { get; set; }
    public AppUser CreatedBy { get; set; }
    public AppUser UpdatedBy { get; set; }
}
