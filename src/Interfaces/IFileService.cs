/*
 * Saves uploads to disk with one database row each, replaces an image's file and deletes files; in
 * FileService, directory is a folder under the web root.
 */
using API.DTOs;

namespace API.Interfaces;

public interface IFileService
{
    Task<List<FileResponseDto>> SaveFilesAsync(IList<IFormFile> files, string directory);
    Task<List<FileResponseDto>> SaveImagesAsync(IList<IFormFile> files, string directory);
    Task<FileResponseDto> UpdateImageAsync(Guid id, IList<IFormFile> files, string directory);
    Task DeleteFileAsync(Guid id);
    Task DeleteImageAsync(Guid id);
    Task<FileResponseDto> SaveFileEntityAsync(IFormFile file, string directory, bool isImage);
}
