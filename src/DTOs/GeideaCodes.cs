/*
 * Gateway result codes: a short code and message, plus their detailed counterparts.
 */
namespace API.DTOs
{
    public class GeideaCodes
    {
        public string ResponseCode { get; set; }
        public string ResponseMessage { get; set; }
        public string DetailedResponseCode { get; set; }
        public string DetailedResponseMessage { get; set; }
    }
}
