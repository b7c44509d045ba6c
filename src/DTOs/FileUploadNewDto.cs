/*
 * Form upload of several files to a directory, optionally linked to an entity id and a number.
 */
using Microsoft.AspNetCore.Http;

namespace API.DTOs
{
    public class FileUploadNewDto
    {
        public required IList<IFormFile> Files { get; set; }
        public required string directory { get; set; }
        public Guid? EntityId { get; set; }
        public string number { get; set; }
    }
}
