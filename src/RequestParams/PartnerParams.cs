/*
 * Partner list query that adds optional approval and date range filters to paging.
 */
namespace API.RequestParams;

public class PartnerParams : PaginationParams
{
    public bool? PartnerApproved { get; set; }
    public DateTime? From { get; set; }
    public DateTime? To { get; set; }
}
