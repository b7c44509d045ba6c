/*
 * Handles multipart uploads, image replacement and deletions of stored files, passing each to the
 * file service. The target directory comes from the form. Files and images use separate service
 * methods for saving and for deleting, so callers must pick the matching endpoint.
 */
using API.DTOs;
using API.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

    [ApiController]
    [Route("api/[controller]")]
    public class FilesController : ControllerBase
    {
        private readonly IFileService _fileService;

        public FilesController(IFileService fileService)
        {
            _fileService = fileService;
        }

        [HttpPost("uploadFile")]
        public async Task<IActionResult> UploadFiles([FromForm] FileUploadNewDto fileUploadDto)
        {
            // All files in one form post are saved in a single call, and the saved results are
            // returned in a 200.
            var files = await _fileService.SaveFilesAsync(fileUploadDto.Files, fileUploadDto.directory);
            return Ok(files);
        }
        
        [HttpPost("uploadImage")]
        public async Task<IActionResult> UploadImages([FromForm] FileUploadNewDto fileUploadDto)
        {
            var images = await _fileService.SaveImagesAsync(fileUploadDto.Files, fileUploadDto.directory);
            return Ok(images);
        }

        [HttpPut("updateImage/{id}")]
        public async Task<IActionResult> UpdateImage(Guid id, [FromForm] FileUpdateDto fileUploadDto)
        {
            // The route id picks the stored image to replace, and the form supplies the new file
            // and its directory.
            var file = await _fileService.UpdateImageAsync(id, fileUploadDto.File, fileUploadDto.directory);
            return Ok(file);
        }

        [HttpDelete("deleteFile/{id}")]
        public async Task<IActionResult> DeleteFile(Guid id)
        {
            // Deletion answers 204 with no body. Anything the service throws is not caught here.
            await _fileService.DeleteFileAsync(id);
            return NoContent();
        }
        
        [HttpDelete("deleteImage/{id}")]
        public async Task<IActionResult> DeleteImage(Guid id)
        {
            await _fileService.DeleteImageAsync(id);
            return NoContent();
        }
    }
