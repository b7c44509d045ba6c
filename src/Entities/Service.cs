/*
 * A bookable service; CreateBookingAsync charges its Price once per adult and child.
 */
namespace API.Entities;

public class Service
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public decimal Price { get; set; }
    public Category Category { get; set; }
}
