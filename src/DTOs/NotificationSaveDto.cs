/*
 * Input for creating a notification. Title and Message must be set, and an unset Type takes the
 * enum's zero value.
 */
using API.Helpers;

namespace API.DTOs
{
    public class NotificationSaveDto
    {
    
        public required string Title { get; set; }
        public required string Message { get; set; }
        public NotificationType Type { get; set; }
        public string MoreDetailsUrl { get; set; }

    }
}
