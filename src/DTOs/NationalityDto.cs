/*
 * Id and Name pair that NationalityService projects each Nationality row into.
 */
namespace API.DTOs
{
    public class NationalityDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
