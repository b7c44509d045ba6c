/*
 * Hosts the real program on a Kestrel port chosen at start, with its own SQLite file and a fake
 * payment gateway. It gives tests an HttpClient and a scoped DataContext. xUnit shares one
 * instance among all tests of a class and disposes it when they finish, and disposing deletes the
 * database files.
 */
using System.Net;
using API.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace API.Tests;

// The program on a real port with its own SQLite file; one per test class.
public class ApiFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// As a field initializer this is set before the constructor runs StartServer, which calls
    /// ConfigureWebHost and needs the path.
    /// </summary>
    private readonly string _dbPath = Path.Combine(Path.GetTempPath(), $"api-tests-{Guid.NewGuid():N}.db");

    public FakeGateway Gateway { get; } = new();
    public HttpClient Client { get; }

    public ApiFactory()
    {
        UseKestrel(0);
        StartServer();
        // Port 0 lets the OS choose a free port. The bound address is read back and stored as
        // AssetsBaseUrl, so file URLs the app builds point at this server.
        var address = Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        Services.GetRequiredService<IConfiguration>()["AssetsBaseUrl"] = address;
        Client = CreateClient();
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={_dbPath}");
        // Every client from the default-named factory sends through Gateway, so outgoing gateway
        // calls are answered in process.
        builder.ConfigureServices(services =>
            services.AddHttpClient(Options.DefaultName).ConfigurePrimaryHttpMessageHandler(() => Gateway));
    }

    public async Task InDb(Func<DataContext, Task> action)
    {
        // DataContext is scoped, so it is resolved from a scope of its own that is disposed after
        // the action.
        using var scope = Services.CreateScope();
        await action(scope.ServiceProvider.GetRequiredService<DataContext>());
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // SQLite can leave -shm and -wal side files next to the database; File.Delete does nothing
        // when a file is absent.
        foreach (var suffix in new[] { "", "-shm", "-wal" })
            File.Delete(_dbPath + suffix);
    }
}

// Plays the payment gateway: answers with the status and body a test sets and keeps the last request.
public class FakeGateway : HttpMessageHandler
{
    public HttpStatusCode Status { get; set; } = HttpStatusCode.OK;
    public string Body { get; set; } = "{\"session\":{\"id\":\"session-1\"}}";
    public HttpRequestMessage LastRequest { get; private set; }
    public string LastBody { get; private set; }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        LastRequest = request;
        LastBody = await request.Content!.ReadAsStringAsync(cancellationToken);
        return new HttpResponseMessage(Status) { Content = new StringContent(Body) };
    }
}
