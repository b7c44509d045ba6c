/*
 * Message request with an optional phone, text and related booking id.
 */
namespace API.DTOs
{

    public class WhatsAppRequestDto
    {
        public string? Phone { get; set; }
        public string? Message { get; set; }

        public Guid? BookingId { get; set; }
    }
}
