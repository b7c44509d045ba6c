/*
 * Id and name pair for select lists, where Name must be set at construction.
 */
namespace API.DTOs
{
    public class DropdownDto
    {
        public Guid Id { get; set; }
        public required string Name { get; set; }
    }
}
