/*
 * Stores uploaded files under the web root and keeps one FileEntity row per file. Every save
 * writes the bytes under a fresh Guid name, then adds and commits the row. Updates swap the
 * physical file behind an existing row, and deletes remove the row before the file. Lookups by Id
 * throw KeyNotFoundException when the row is absent.
 */
using API.Data;
using API.DTOs;
using API.Entities;
using API.Interfaces;

namespace API.Services;

public class FileService : IFileService
{
    private readonly DataContext _context;
    private readonly IWebHostEnvironment _env;

    public FileService(DataContext context, IWebHostEnvironment env)
    {
        _context = context;
        _env = env;
    }

    public Task<List<FileResponseDto>> SaveFilesAsync(IList<IFormFile> files, string directory) => SaveAllAsync(files, directory, false);

    public Task<List<FileResponseDto>> SaveImagesAsync(IList<IFormFile> files, string directory) => SaveAllAsync(files, directory, true);

    /// <summary>
    /// Saves one file at a time, each with its own SaveChangesAsync, so if a later file fails the
    /// earlier ones stay saved; an empty input returns an empty list.
    /// </summary>
    private async Task<List<FileResponseDto>> SaveAllAsync(IList<IFormFile> files, string directory, bool isImage)
    {
        var saved = new List<FileResponseDto>();
        foreach (var file in files)
            saved.Add(await SaveFileEntityAsync(file, directory, isImage));
        return saved;
    }

    public async Task<FileResponseDto> SaveFileEntityAsync(IFormFile file, string directory, bool isImage)
    {
        var entity = new FileEntity { FileName = file.FileName, IsImage = isImage };
        // The file is written first so the row is saved with its final path.
        entity.FilePath = await WriteFileAsync(file, directory);

        await _context.FileEntities.AddAsync(entity);
        await _context.SaveChangesAsync();

        return ToDto(entity);
    }

    /// <summary>
    /// Keeps the row's Id and IsImage and uses only the first file, throwing if the list is empty.
    /// The old file is deleted before the new one is written under a new name.
    /// </summary>
    public async Task<FileResponseDto> UpdateImageAsync(Guid id, IList<IFormFile> files, string directory)
    {
        var entity = await FindAsync(id);
        var file = files[0];

        DeletePhysicalFile(entity.FilePath);
        entity.FileName = file.FileName;
        entity.FilePath = await WriteFileAsync(file, directory);
        await _context.SaveChangesAsync();

        return ToDto(entity);
    }

    public Task DeleteFileAsync(Guid id) => DeleteAsync(id);

    public Task DeleteImageAsync(Guid id) => DeleteAsync(id);

    private async Task DeleteAsync(Guid id)
    {
        var entity = await FindAsync(id);
        _context.FileEntities.Remove(entity);
        await _context.SaveChangesAsync();
        DeletePhysicalFile(entity.FilePath);
    }

    private async Task<FileEntity> FindAsync(Guid id)
    {
        return await _context.FileEntities.FindAsync(id)
            ?? throw new KeyNotFoundException($"File with id '{id}' not found.");
    }

    // Writes the upload under wwwroot/{directory} with a new unique name and returns its
    // path relative to wwwroot, with forward slashes, as static files serve it.
    private async Task<string> WriteFileAsync(IFormFile file, string directory)
    {
        // For directory "partners" and "logo.PNG" this gives "partners/{new guid}.PNG"; the
        // original name is kept only in FileName.
        var relativePath = Path.Combine(directory, Guid.NewGuid() + Path.GetExtension(file.FileName)).Replace('\\', '/');
        var fullPath = Path.Combine(_env.WebRootPath, relativePath);
        // Creates any missing folders and does nothing if they already exist.
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

        await using var stream = new FileStream(fullPath, FileMode.Create);
        await file.CopyToAsync(stream);
        return relativePath;
    }

    private void DeletePhysicalFile(string relativePath)
    {
        var fullPath = Path.Combine(_env.WebRootPath, relativePath);
        // A missing file is ignored, so a row whose file is already gone can still be updated or
        // deleted.
        if (File.Exists(fullPath))
            File.Delete(fullPath);
    }

    private static FileResponseDto ToDto(FileEntity entity)
    {
        return new FileResponseDto { Id = entity.Id, FileName = entity.FileName, FilePath = entity.FilePath };
    }
}
