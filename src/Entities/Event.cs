/*
 * Employee attendance response; IsComing is nullable, and EventService stamps CreateDate on
 * insert.
 */
namespace API.Entities;

public class Event
{
    public Guid Id { get; set; }
    public string EmployeeName { get; set; }
    public string Department { get; set; }
    public DateTime? CreateDate { get; set; }
    public bool? IsComing { get; set; }
    public string EmployeeCode { get; set; }
}
