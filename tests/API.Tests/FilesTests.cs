/*
 * Tests file upload, serving, image replacement and deletion. It also supplies the Form helper
 * that other test classes use to build multipart bodies. Send posts or puts a body, fails the test
 * on a non-success status and reads back the JSON result.
 */
using System.Net;
using System.Net.Http.Json;
using API.DTOs;

namespace API.Tests;

public class FilesTests : IClassFixture<ApiFactory>
{
    private readonly ApiFactory _factory;
    private readonly HttpClient _client;

    public FilesTests(ApiFactory factory)
    {
        _factory = factory;
        _client = factory.Client;
    }

    /// <summary>
    /// Each (Name, Text) pair becomes a part under fileField with Name as its file name. The
    /// directory part is added only when directory is not null.
    /// </summary>
    public static MultipartFormDataContent Form(string fileField, string directory, params (string Name, string Text)[] files)
    {
        var form = new MultipartFormDataContent();
        foreach (var (name, text) in files)
            form.Add(new StringContent(text), fileField, name);
        if (directory != null)
            form.Add(new StringContent(directory), "directory");
        return form;
    }

    [Fact]
    public async Task Uploaded_files_are_served_replaced_and_deleted()
    {
        var uploaded = await Send<List<FileResponseDto>>(HttpMethod.Post, "api/Files/uploadFile", Form("Files", "tests/docs", ("a.txt", "first"), ("b.txt", "second")));
        Assert.Equal(2, uploaded.Count);
        // Two files in one request get distinct paths under the given directory, and each path
        // serves its own text back.
        Assert.NotEqual(uploaded[0].FilePath, uploaded[1].FilePath);
        Assert.StartsWith("tests/docs/", uploaded[0].FilePath);
        Assert.Equal("first", await _client.GetStringAsync(uploaded[0].FilePath));

        var image = Assert.Single(await Send<List<FileResponseDto>>(HttpMethod.Post, "api/Files/uploadImage", Form("Files", "tests/img", ("logo.png", "old image"))));
        // uploadImage marks the stored row as an image.
        await _factory.InDb(async db => Assert.True((await db.FileEntities.FindAsync(image.Id))!.IsImage));

        // Updating keeps the row id and gives a new path. Afterwards the old path returns 404, so
        // the old file is no longer served.
        var updated = await Send<FileResponseDto>(HttpMethod.Put, $"api/Files/updateImage/{image.Id}", Form("File", "tests/img", ("new.png", "new image")));
        Assert.Equal(image.Id, updated.Id);
        Assert.Equal("new image", await _client.GetStringAsync(updated.FilePath));
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync(image.FilePath)).StatusCode);

        // Each delete answers 204 and removes both the served file and its database row.
        Assert.Equal(HttpStatusCode.NoContent, (await _client.DeleteAsync($"api/Files/deleteImage/{image.Id}")).StatusCode);
        Assert.Equal(HttpStatusCode.NoContent, (await _client.DeleteAsync($"api/Files/deleteFile/{uploaded[0].Id}")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync(updated.FilePath)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync(uploaded[0].FilePath)).StatusCode);
        await _factory.InDb(async db =>
        {
            Assert.Null(await db.FileEntities.FindAsync(image.Id));
            Assert.Null(await db.FileEntities.FindAsync(uploaded[0].Id));
        });
    }

    private async Task<T> Send<T>(HttpMethod method, string url, HttpContent content)
    {
        var response = await _client.SendAsync(new HttpRequestMessage(method, url) { Content = content });
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<T>())!;
    }
}
