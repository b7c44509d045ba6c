/*
 * Event attendance row for a PRO, identified by name, code and email, with an optional date and
 * answer.
 */
namespace API.DTOs
{
    public class EventPRODto
    {
        public Guid Id { get; set; }
        public required string PROName { get; set; }
        public string PROCode { get; set; }
        public DateTime? CreateDate { get; set; } // Nullable
        public bool? IsComing { get; set; } // Nullable
        public string Email { get; set; }

    }
}
