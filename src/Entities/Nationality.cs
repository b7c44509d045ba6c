/*
 * Id and Name lookup row, which NationalityService lists in Name order.
 */
namespace API.Entities;

public class Nationality
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
