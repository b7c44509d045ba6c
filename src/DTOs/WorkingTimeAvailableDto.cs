/*
 * A time window from FromTime to ToTime, given as times of day with no date.
 */
namespace API.DTOs
{
    public class WorkingTimeAvailableDto
    {
        public TimeOnly FromTime { get; set; }
        public TimeOnly ToTime { get; set; }
    }
}
