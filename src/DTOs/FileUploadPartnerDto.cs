/*
 * Partner file upload where Files defaults to an empty list and directory to "partners" when they
 * are not posted.
 */
using Microsoft.AspNetCore.Http;

namespace API.DTOs
{
    public class FileUploadPartnerDto
    {
        public Guid PartnerId { get; set; }
        public List<IFormFile> Files { get; set; } = new List<IFormFile>();

        public string directory { get; set; } = "partners";
    }
}
