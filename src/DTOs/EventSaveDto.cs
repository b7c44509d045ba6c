/*
 * Input for EventService.AddEventAsync; IsComing may stay null, while EmployeeName and Department
 * must be set.
 */
namespace API.DTOs
{
    public class EventSaveDto
    {
        public required string EmployeeName { get; set; }
        public required string Department { get; set; }
        public bool? IsComing { get; set; }
        public string EmployeeCode { get; set; }
    }
}
