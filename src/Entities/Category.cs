/*
 * Named grouping that each Service points to; its Name appears in booking DTOs.
 */
namespace API.Entities;

public class Category
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
