/*
 * Booking list query with only page number, page size and search term.
 */
namespace API.RequestParams;

public class BookingParams : PaginationParams
{
}
