/*
 * Callback body whose only content is the order object.
 */
namespace API.DTOs
{
    public class GeideaCallbackDto
    {
        public GeideaOrderDto Order { get; set; }
    }
}
