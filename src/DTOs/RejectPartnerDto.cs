/*
 * Request body carrying the reason text for rejecting a partner.
 */
namespace API.DTOs
{
    public class RejectPartnerDto
    {
        public string RejectionReason { get; set; }
    }
}
