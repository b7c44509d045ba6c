/*
 * PRO event list query; inherits paging and search term and adds nothing.
 */
namespace API.RequestParams;

public class EventPROParams : PaginationParams
{
}
