/*
 * Tests the payment gateway endpoints against FakeGateway: session creation, request validation,
 * passing on a gateway refusal, and how the payment callback maps an order to a stored payment.
 * The constructor resets the gateway's status and body, because one test sets a refusal and all
 * tests in the class share the factory in no fixed order. Callback builds the order JSON that the
 * callback route reads.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using API.DTOs;
using API.Entities;
using API.Helpers;
using Microsoft.EntityFrameworkCore;

namespace API.Tests;

public class GeideaTests : IClassFixture<ApiFactory>
{
    private readonly ApiFactory _factory;
    private readonly HttpClient _client;

    public GeideaTests(ApiFactory factory)
    {
        _factory = factory;
        _client = factory.Client;
        // xUnit builds a new test instance for every test, so this reset runs before each one.
        _factory.Gateway.Status = HttpStatusCode.OK;
        _factory.Gateway.Body = "{\"session\":{\"id\":\"session-1\"}}";
    }

    [Fact]
    public async Task Create_session_stores_a_pending_payment_and_returns_the_gateway_session()
    {
        var response = await _client.PostAsJsonAsync("api/Geidea/create-session", new { amount = 450.5m, currency = "AED", merchantReferenceId = "REF-1" });
        response.EnsureSuccessStatusCode();
        var session = await response.Content.ReadFromJsonAsync<CreateSessionResponse>();
        Assert.Equal("session-1", session!.SessionId);

        await _factory.InDb(async db =>
        {
            var payment = await db.Payments.FindAsync(session.PaymentId);
            // The payment is stored as Pending with the requested amount, and the merchant
            // reference is kept in MerchantId.
            Assert.Equal(("Pending", 450.5m, "REF-1"), (payment!.Status, payment.TransactionAmount, payment.MerchantId));
        });

        var sent = _factory.Gateway.LastRequest!;
        // The request went to the gateway's direct session path.
        Assert.EndsWith("/payment-intent/api/v2/direct/session", sent.RequestUri!.AbsolutePath);
        // Basic authorization: the merchant public key and the API password, joined by a colon and
        // base64-encoded.
        Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("test-merchant-public-key:test-api-password")), sent.Headers.Authorization!.Parameter);
        var body = JsonDocument.Parse(_factory.Gateway.LastBody).RootElement;
        // The signature is recomputed with GeideaSignatureHelper using the timestamp the server
        // put in the body, so the check does not depend on the clock.
        var expected = GeideaSignatureHelper.Generate("test-merchant-public-key", 450.5m, "AED", "REF-1", "test-api-password", body.GetProperty("timestamp").GetString());
        Assert.Equal(expected, body.GetProperty("signature").GetString());
    }

    [Fact]
    public async Task Create_session_refuses_bad_requests_and_passes_on_a_gateway_refusal()
    {
        // A zero amount and a missing merchant reference are each refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await _client.PostAsJsonAsync("api/Geidea/create-session", new { amount = 0, currency = "AED", merchantReferenceId = "REF-2" })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await _client.PostAsJsonAsync("api/Geidea/create-session", new { amount = 10, currency = "AED" })).StatusCode);

        // When the gateway refuses, its 400 and its message are passed back to the caller.
        _factory.Gateway.Status = HttpStatusCode.BadRequest;
        _factory.Gateway.Body = "{\"responseMessage\":\"Invalid signature\"}";
        var refused = await _client.PostAsJsonAsync("api/Geidea/create-session", new { amount = 10, currency = "AED", merchantReferenceId = "REF-3" });
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("Invalid signature", await refused.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Each row gives the gateway status, detailed status and a failed transaction's response and
    /// detailed message, then the expected payment Status and TransactionStatus. Success becomes
    /// Completed with 'Success', and InProgress stays Pending with none. On failure the detailed
    /// message wins, then the response message, and with no transaction the detailed status, such
    /// as 'Expired'.
    /// </summary>
    [Theory]
    [InlineData("Success", "Paid", null, null, "Completed", "Success")]
    [InlineData("InProgress", "Authenticated", null, null, "Pending", null)]
    [InlineData("Failed", "Declined", "Declined", "Insufficient funds", "Failed", "Insufficient funds")]
    [InlineData("Failed", "Declined", "Do not honour", null, "Failed", "Do not honour")]
    [InlineData("Failed", "Expired", null, null, "Failed", "Expired")]
    public async Task Callback_sets_the_payment_outcome(string status, string detailedStatus, string responseMessage, string detailedMessage, string expectedStatus, string expectedTransactionStatus)
    {
        // A fresh reference for each case keeps SingleAsync down to one row in the shared
        // database.
        var reference = Guid.NewGuid().ToString();
        await _factory.InDb(db => { db.Payments.Add(new Payment { MerchantId = reference, Status = "Pending", TransactionAmount = 10m }); return db.SaveChangesAsync(); });
        // A transaction list is sent only when a case supplies a message; otherwise transactions
        // is null.
        var transactions = responseMessage == null && detailedMessage == null ? null
            : new[] { new { status = "Failed", codes = new { responseMessage, detailedResponseMessage = detailedMessage } } };

        var response = await Callback(Guid.NewGuid(), reference, status, detailedStatus, transactions);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        await _factory.InDb(async db =>
        {
            var payment = await db.Payments.SingleAsync(p => p.MerchantId == reference);
            Assert.Equal((expectedStatus, expectedTransactionStatus), (payment.Status, payment.TransactionStatus));
        });
    }

    [Fact]
    public async Task Callback_for_an_unknown_reference_or_without_order_id_is_refused()
    {
        Assert.Equal(HttpStatusCode.NotFound, (await Callback(Guid.NewGuid(), "UNKNOWN", "Success", "Paid")).StatusCode);
        // An empty order id gets 400 rather than the 404 an unknown reference gets.
        Assert.Equal(HttpStatusCode.BadRequest, (await Callback(Guid.Empty, "UNKNOWN", "Success", "Paid")).StatusCode);
    }

    private Task<HttpResponseMessage> Callback(Guid orderId, string reference, string status, string detailedStatus, object transactions = null)
    {
        return _client.PostAsJsonAsync("api/Geidea/payment-callback", new
        {
            order = new { orderId, merchantReferenceId = reference, status, detailedStatus, transactions }
        });
    }
}
