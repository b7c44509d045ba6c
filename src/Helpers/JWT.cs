/*
 * Options class bound from the JWT configuration section in Program.
 */
namespace API.Helpers;

public class JWT
{
    public string Key { get; set; }
    public double DurationInDays { get; set; }
}
