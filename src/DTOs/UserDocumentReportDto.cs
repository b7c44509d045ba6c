/*
 * Report row that pairs a user's display name with a document count.
 */
namespace API.DTOs
{
    public class UserDocumentReportDto
    {
        public string DisplayName { get; set; }

        public int DocumentCount { get; set; }
    }
}
