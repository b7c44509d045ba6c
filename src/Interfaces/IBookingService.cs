/*
 * Declares no members; ResortBookingService implements it and Program registers it.
 */
namespace API.Interfaces;

public interface IBookingService
{
}
