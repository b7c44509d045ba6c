/*
 * Attendance response from a PRO, with name, code and email; EventPROService stamps CreateDate.
 */
namespace API.Entities;

public class EventPRO
{
    public Guid Id { get; set; }
    public string PROName { get; set; }
    public string PROCode { get; set; }
    public DateTime? CreateDate { get; set; }
    public bool? IsComing { get; set; }
    public string Email { get; set; }
}
