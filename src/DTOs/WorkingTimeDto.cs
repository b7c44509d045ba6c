/*
 * Stored working-hours entry with the day as text, TimeOnly start and end times, an active flag
 * and creation details.
 */
namespace API.DTOs
{
    public class WorkingTimeDto
    {
        public Guid Id { get; set; }
        public string? Day { get; set; }
        public TimeOnly FromTime { get; set; }
        public TimeOnly ToTime { get; set; }
        public bool IsActive { get; set; }
        public DateTime? CreateDate { get; set; }
        public string? CreatedBy { get; set; }
    }
}
