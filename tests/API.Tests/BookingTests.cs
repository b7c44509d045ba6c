/*
 * Exercises the booking endpoints: creation and pricing, lookup by id, code, list, search and
 * service, unavailable time slots, status and payment-type changes, and the PDF invoice. xUnit
 * builds a new instance for each test, so the constructor adds a fresh service to the shared
 * database every time, and Book always books against that service. The by-service and availability
 * queries therefore see only the current test's bookings. Invoice opens the returned PDF with
 * PdfPig and reports the words and image count of page 1.
 */
using System.Net;
using System.Net.Http.Json;
using API.DTOs;
using API.Entities;
using UglyToad.PdfPig;

namespace API.Tests;

public class BookingTests : IClassFixture<ApiFactory>
{
    private readonly ApiFactory _factory;
    private readonly HttpClient _client;
    // A service of each test's own, so that its bookings are the service's only ones.
    private readonly Service _cruise = new() { Name = "Sunset Cruise", Price = 150m, Category = new Category { Name = "Yacht Tours" } };

    public BookingTests(ApiFactory factory)
    {
        _factory = factory;
        _client = factory.Client;
        // Wait is needed because a constructor cannot await; after SaveChanges, _cruise.Id holds
        // the generated key that Book and the queries use.
        _factory.InDb(db => { db.Services.Add(_cruise); return db.SaveChangesAsync(); }).Wait();
    }

    /// <summary>
    /// Posts a booking for this test's service with fixed contact details, requires 201 Created and
    /// returns the created booking.
    /// </summary>
    private async Task<ResortBookingDto> Book(string name, string start, string end, int adults = 1, int children = 0)
    {
        var response = await _client.PostAsJsonAsync("api/ResortBooking", new
        {
            serviceId = _cruise.Id, customerName = name, phone = "0501234567", email = "guest@example.com",
            adultsNumber = adults, childrenNumber = children, startDateTime = start, endDateTime = end
        });
        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<ResortBookingDto>())!;
    }

    [Fact]
    public async Task Booking_is_priced_by_head_and_found_by_id_code_list_and_service()
    {
        var first = await Book("Layla Noor Khan", "2027-01-10T16:00:00", "2027-01-10T18:30:00", adults: 2, children: 1);
        var second = await Book("John Smith", "2027-01-09T10:00:00", "2027-01-09T12:00:00");

        // Price is per head at the service price: 150 × (2 adults + 1 child) = 450, so a child
        // costs the same as an adult.
        Assert.Equal(450m, first.TotalPrice);
        // 16:00 to 18:30 gives 2.5 hours.
        Assert.Equal(2.5m, first.DurationHours);
        Assert.Equal(("Pending", "Pending"), (first.BookingStatus, first.PaymentStatus));
        Assert.Equal(("Sunset Cruise", "Yacht Tours"), (first.ServiceName, first.CategoryName));
        Assert.NotEqual(first.BookingCode, second.BookingCode);
        Assert.NotEqual(first.InvoiceNo, second.InvoiceNo);

        var byId = await _client.GetFromJsonAsync<ResortBookingDetailsDto>($"api/ResortBooking/{first.Id}");
        Assert.Equal(first.BookingCode, byId!.BookingCode);
        var tracked = await _client.GetFromJsonAsync<ResortBookingDetailsDto>($"api/ResortBooking/TrackOrder/{second.BookingCode}");
        Assert.Equal(second.Id, tracked!.Id);
        // An unknown booking code gets 404.
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync("api/ResortBooking/TrackOrder/BK-NONE")).StatusCode);

        var all = await _client.GetFromJsonAsync<List<ResortBookingDto>>("api/ResortBooking");
        // The full list also holds other tests' bookings, so only these two are kept. The second
        // booking, created later but starting a day earlier, comes first.
        Assert.Equal(new[] { second.Id, first.Id }, all!.Select(b => b.Id).Where(id => id == first.Id || id == second.Id));
        // Search matches both the customer name and the booking code regardless of case.
        foreach (var term in new[] { "layla", first.BookingCode.ToLower() })
            Assert.Equal(first.Id, Assert.Single((await _client.GetFromJsonAsync<List<ResortBookingDto>>($"api/ResortBooking?SearchTerm={term}"))!).Id);

        var byService = await _client.GetFromJsonAsync<List<ResortBookingDto>>($"api/ResortBooking/by-service/{_cruise.Id}");
        // By service, the list holds exactly this test's two bookings, in the same order as the
        // full list.
        Assert.Equal(new[] { second.Id, first.Id }, byService!.Select(b => b.Id));
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync($"api/ResortBooking/by-service/{Guid.NewGuid()}")).StatusCode);

        var dropdown = await _client.GetFromJsonAsync<List<DropdownDto>>("api/ResortBooking/get-all-dropdown");
        Assert.Contains(dropdown!, d => d.Id == _cruise.Id && d.Name == "Sunset Cruise");
    }

    [Fact]
    public async Task Booking_for_an_unknown_service_is_refused()
    {
        // An unknown service id gets 400 with a 'not found' message rather than 404.
        var response = await _client.PostAsJsonAsync("api/ResortBooking", new { serviceId = Guid.NewGuid(), adultsNumber = 1 });
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Contains("not found", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Unavailable_slots_are_overlapping_bookings_that_are_not_canceled()
    {
        // The query window runs 10:00–12:00. A (9–11) overlaps it. B (12–14) only touches its end
        // and is not listed. C (10–12) overlaps but is canceled first. So A gives the only slot.
        var morning = await Book("A", "2027-03-01T09:00:00", "2027-03-01T11:00:00");
        await Book("B", "2027-03-01T12:00:00", "2027-03-01T14:00:00");
        var canceled = await Book("C", "2027-03-01T10:00:00", "2027-03-01T12:00:00");
        await _client.PutAsJsonAsync($"api/ResortBooking/{canceled.Id}/status/canceled", new { reason = "Weather" });

        var result = await _client.GetFromJsonAsync<UnavailableDatesDto>(
            $"api/ResortBooking/unavailable-dates/{_cruise.Id}?startDate=2027-03-01T10:00:00&endDate=2027-03-01T12:00:00");

        var slot = Assert.Single(result!.UnavailableTimeSlots);
        Assert.Equal((morning.StartDateTime, morning.EndDateTime), (slot.StartDateTime, slot.EndDateTime));
    }

    [Fact]
    public async Task Status_and_payment_type_changes_are_stored_and_unknown_ids_get_404()
    {
        var booking = await Book("Status Guest", "2027-02-01T10:00:00", "2027-02-01T11:00:00");
        Assert.True((await _client.PutAsJsonAsync($"api/ResortBooking/{booking.Id}/setPaymentType", new { type = "Cash" })).IsSuccessStatusCode);

        // Walks through every status route. After each step the booking is read back to check the
        // status word and that UpdateDate is set. It also checks that the payment type set before
        // survives.
        foreach (var (path, word) in new[] { ("in-process", "In Process"), ("completed", "Completed"), ("pending", "Pending"), ("canceled", "Canceled") })
        {
            var response = await _client.PutAsJsonAsync($"api/ResortBooking/{booking.Id}/status/{path}", new { reason = "Guest asked" });
            Assert.True(response.IsSuccessStatusCode);
            var details = await _client.GetFromJsonAsync<ResortBookingDetailsDto>($"api/ResortBooking/{booking.Id}");
            Assert.Equal(word, details!.BookingStatus);
            Assert.NotNull(details.UpdateDate);
            Assert.Equal("Cash", details.PaymentType);
        }
        // The last step is the cancel, and its reason is stored as CanceledReason.
        await _factory.InDb(async db => Assert.Equal("Guest asked", (await db.Bookings.FindAsync(booking.Id))!.CanceledReason));

        var unknown = Guid.NewGuid();
        // Unknown ids get 404 on both the status and the payment-type routes.
        Assert.Equal(HttpStatusCode.NotFound, (await _client.PutAsJsonAsync($"api/ResortBooking/{unknown}/status/pending", new { })).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.PutAsJsonAsync($"api/ResortBooking/{unknown}/setPaymentType", new { type = "Cash" })).StatusCode);
    }

    [Fact]
    public async Task Invoice_prints_the_booking_and_the_paid_stamp_only_when_paid()
    {
        var booking = await Book("Mona Hassan Ahmed", "2027-04-01T16:00:00", "2027-04-01T18:00:00", adults: 2, children: 1);

        var (words, images) = await Invoice(booking.Id);
        var text = string.Join(" ", words);
        // The invoice shows the customer name, invoice number, service name and the total 450.00
        // (150 × 3).
        foreach (var expected in new[] { "Mona Hassan", booking.InvoiceNo, "Sunset Cruise", "450.00" })
            Assert.Contains(expected, text);
        // 3 is the head count, 2 adults plus 1 child, printed as a word on its own.
        Assert.Contains("3", words);
        Assert.DoesNotContain("Collected By", text);

        // Payment status is set directly in the database. After that, the invoice gains the
        // Collected By text and one more image.
        await _factory.InDb(async db => { (await db.Bookings.FindAsync(booking.Id))!.PaymentStatus = "Completed"; await db.SaveChangesAsync(); });
        var (paidWords, paidImages) = await Invoice(booking.Id);
        Assert.Contains("Collected By", string.Join(" ", paidWords));
        // The paid invoice has exactly one image more than the unpaid one.
        Assert.Equal(images + 1, paidImages);

        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync($"api/ResortBooking/{Guid.NewGuid()}/booking-invoice")).StatusCode);
    }

    private async Task<(List<string> Words, int Images)> Invoice(Guid id)
    {
        var response = await _client.GetAsync($"api/ResortBooking/{id}/booking-invoice");
        // The invoice is served as application/pdf, and only its first page is examined.
        Assert.Equal("application/pdf", response.Content.Headers.ContentType!.MediaType);
        using var pdf = PdfDocument.Open(await response.Content.ReadAsByteArrayAsync());
        var page = pdf.GetPage(1);
        return (page.GetWords().Select(w => w.Text).ToList(), page.GetImages().Count());
    }
}
