/*
 * Tests nationality listing and lookup and the refund-request-client detail route. It seeds rows
 * directly through DataContext and reads them back over HTTP.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using API.DTOs;
using API.Entities;

namespace API.Tests;

public class NationalityAndRefundTests : IClassFixture<ApiFactory>
{
    private readonly ApiFactory _factory;
    private readonly HttpClient _client;

    public NationalityAndRefundTests(ApiFactory factory)
    {
        _factory = factory;
        _client = factory.Client;
    }

    [Fact]
    public async Task Nationalities_are_listed_by_name_and_found_by_id()
    {
        var egypt = new Nationality { Name = "Egypt" };
        await _factory.InDb(db => { db.Nationalities.AddRange(egypt, new Nationality { Name = "Algeria" }); return db.SaveChangesAsync(); });

        var all = await _client.GetFromJsonAsync<List<NationalityDto>>("api/Nationality");
        // Sorted by name, Algeria comes first although it was added second. Only this test adds
        // nationalities in this class's database, so the list holds just these two.
        Assert.Equal(new[] { "Algeria", "Egypt" }, all!.Select(n => n.Name));

        var one = await _client.GetFromJsonAsync<NationalityDto>($"api/Nationality/{egypt.Id}");
        Assert.Equal("Egypt", one!.Name);

        var missing = await _client.GetAsync($"api/Nationality/{Guid.NewGuid()}");
        Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
        // The 404 body is JSON with a message field.
        Assert.Contains("not found", (await missing.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("message").GetString());
    }

    [Fact]
    public async Task Refund_request_client_comes_with_its_request_users_client_and_booking()
    {
        var creator = new AppUser { UserName = "clerk@example.com" };
        var approver = new AppUser { UserName = "manager@example.com" };
        // One object graph: adding the row and saving also inserts its refund request, both users,
        // the client, the booking and the service, and sets row.Id.
        var row = new RefundRequestClient
        {
            RefundRequest = new RefundRequest { RefundAmount = 75m, Reason = "Trip canceled", CreatedBy = creator, UpdatedBy = approver },
            Client = new Client
            {
                Name = "Mona",
                Booking = new Booking { CustomerName = "Mona Hassan", Service = new Service { Name = "Sunset Cruise", Price = 150m } }
            }
        };
        await _factory.InDb(db => { db.refundRequestClient.Add(row); return db.SaveChangesAsync(); });

        // Read as raw JSON with camelCase names to check that the request, its creating and
        // updating users, and the client's booking are all included.
        var json = await _client.GetFromJsonAsync<JsonElement>($"api/RefundRequestClients/{row.Id}");
        var request = json.GetProperty("refundRequest");
        Assert.Equal("Trip canceled", request.GetProperty("reason").GetString());
        Assert.Equal("clerk@example.com", request.GetProperty("createdBy").GetProperty("userName").GetString());
        Assert.Equal("manager@example.com", request.GetProperty("updatedBy").GetProperty("userName").GetString());
        Assert.Equal("Mona Hassan", json.GetProperty("client").GetProperty("booking").GetProperty("customerName").GetString());

        // An unknown id gets 404.
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync($"api/RefundRequestClients/{Guid.NewGuid()}")).StatusCode);
    }
}
