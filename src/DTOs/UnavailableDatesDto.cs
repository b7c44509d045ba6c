/*
 * Groups busy time slots with the window that was checked.
 */
namespace API.DTOs
{
    public class UnavailableDatesDto
    {
        /// <summary>
        /// Starts as an empty list, so it is not null unless reassigned.
        /// </summary>
        public List<TimeSlotDto> UnavailableTimeSlots { get; set; } = new List<TimeSlotDto>();
        public DateTime CheckedFrom { get; set; }
        public DateTime CheckedTo { get; set; }
    }

    /// <summary>
    /// One booking's start and end, as GetUnavailableTimeSlotsAsync returns them.
    /// </summary>
    public class TimeSlotDto
    {
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
    }
}
