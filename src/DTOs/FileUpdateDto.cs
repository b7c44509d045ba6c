/*
 * Form upload carrying files and the target directory name, both of which must be set.
 */
using Microsoft.AspNetCore.Http;

namespace API.DTOs
{
    public class FileUpdateDto
    {
        public required IList<IFormFile> File { get; set; }
        public required string directory { get; set; }
    }
}
