/*
 * Employee attendance row for an event. Nullable CreateDate and IsComing let a row exist without a
 * date or an answer.
 */
namespace API.DTOs
{
    public class EventDto
    {
        public Guid Id { get; set; }
        public required string EmployeeName { get; set; }
        public required string Department { get; set; }
        public DateTime? CreateDate { get; set; } // Nullable
        public bool? IsComing { get; set; } // Nullable
        public string EmployeeCode { get; set; }  
    }
}
