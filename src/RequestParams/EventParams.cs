/*
 * Employee event list query that uses only the inherited paging and search.
 */
namespace API.RequestParams;

public class EventParams : PaginationParams
{
}
