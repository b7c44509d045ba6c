/*
 * Row for one stored upload; FilePath is relative to wwwroot, and IsImage marks images.
 */
namespace API.Entities;

public class FileEntity
{
    public Guid Id { get; set; }
    public string FileName { get; set; }
    public string FilePath { get; set; }
    public bool IsImage { get; set; }
}
