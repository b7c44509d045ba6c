/*
 * Result of a FileService save: the row Id, the original name and the path relative to wwwroot.
 */
namespace API.DTOs
{
    public class FileResponseDto
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
