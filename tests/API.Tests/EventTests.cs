/*
 * Checks the Event and EventPRO endpoints: creating a record stamps a CreateDate, lists run newest
 * first, and search and paging narrow them. Post sends JSON, fails the test on any non-success
 * status and returns the parsed body.
 */
using System.Net;
using System.Net.Http.Json;
using API.DTOs;

namespace API.Tests;

public class EventTests : IClassFixture<ApiFactory>
{
    private readonly HttpClient _client;

    public EventTests(ApiFactory factory) => _client = factory.Client;

    [Fact]
    public async Task Events_are_stamped_and_listed_newest_first_with_search_and_paging()
    {
        var sara = await Post<EventDto>("api/Event", new { employeeName = "Sara Ali", department = "Sales", isComing = true, employeeCode = "E100" });
        var omar = await Post<EventDto>("api/Event", new { employeeName = "Omar Said", department = "Finance", employeeCode = "E200" });
        Assert.NotNull(sara.CreateDate);
        Assert.True(sara.IsComing);

        var all = await _client.GetFromJsonAsync<List<EventDto>>("api/Event");
        // The second event was posted last, so newest first lists it ahead. No other test in this
        // class posts to api/Event, so these two are the whole list.
        Assert.Equal(new[] { omar.Id, sara.Id }, all!.Select(e => e.Id));

        // Search matches the name, department and employee code regardless of case.
        foreach (var term in new[] { "omar", "FINANCE", "e200" })
            Assert.Equal(omar.Id, Assert.Single((await _client.GetFromJsonAsync<List<EventDto>>($"api/Event?SearchTerm={term}"))!).Id);

        // With one item per page, page 2 holds the second-newest event, the first one posted.
        var secondPage = await _client.GetFromJsonAsync<List<EventDto>>("api/Event?PageSize=1&PageNumber=2");
        Assert.Equal(sara.Id, Assert.Single(secondPage!).Id);
    }

    [Fact]
    public async Task EventPRO_is_stored_and_listed_and_refused_without_email()
    {
        var pro = await Post<EventPRODto>("api/EventPRO", new { proName = "Khalid", proCode = "P1", email = "k@example.com" });
        Assert.NotNull(pro.CreateDate);

        // Posting without an email gets 400.
        var refused = await _client.PostAsJsonAsync("api/EventPRO", new { proName = "No Mail" });
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);

        var listed = await _client.GetFromJsonAsync<List<EventPRODto>>("api/EventPRO?SearchTerm=khalid");
        Assert.Equal("k@example.com", Assert.Single(listed!).Email);
    }

    private async Task<T> Post<T>(string url, object body)
    {
        var response = await _client.PostAsJsonAsync(url, body);
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<T>())!;
    }
}
