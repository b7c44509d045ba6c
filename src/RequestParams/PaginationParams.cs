/*
 * Paging and search query values shared by every list endpoint.
 */
namespace API.RequestParams;

public class PaginationParams
{
    private const int MaxPageSize = 50;
    private int _pageSize = 10;

    public int PageNumber { get; set; } = 1;

    public int PageSize
    {
        get => _pageSize;
        // Caps the size at 50, so 200 becomes 50; smaller values, even 0, are kept.
        set => _pageSize = value > MaxPageSize ? MaxPageSize : value;
    }

    public string SearchTerm { get; set; }
}
