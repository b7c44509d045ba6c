// Stand-in for the Geidea payment gateway, which can't be reached from here.
// It answers the one call the program makes, opening a payment session: it checks the
// Basic credentials, the fields and the signature, and answers with a new session id.
// It takes no payment and never reports one as paid.
using System.Text;
using API.Helpers;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var merchantPublicKey = app.Configuration["MerchantPublicKey"];
var apiPassword = app.Configuration["ApiPassword"];
var expectedAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{merchantPublicKey}:{apiPassword}"));

app.MapPost("/payment-intent/api/v2/direct/session", (HttpRequest request, SessionRequest body) =>
{
    if (request.Headers.Authorization != expectedAuthorization)
        return Results.Json(new { responseMessage = "Unauthorized" }, statusCode: 401);

    var fields = new Dictionary<string, string>
    {
        ["amount"] = body.Amount?.ToString(), ["currency"] = body.Currency, ["timestamp"] = body.Timestamp,
        ["merchantReferenceId"] = body.MerchantReferenceId, ["callbackUrl"] = body.CallbackUrl,
        ["signature"] = body.Signature, ["language"] = body.Language
    };
    var missing = fields.Where(f => string.IsNullOrEmpty(f.Value)).Select(f => f.Key).ToList();
    if (missing.Count > 0)
        return Results.BadRequest(new { responseMessage = "Missing field: " + string.Join(", ", missing) });

    var signature = GeideaSignatureHelper.Generate(merchantPublicKey, body.Amount.Value, body.Currency, body.MerchantReferenceId, apiPassword, body.Timestamp);
    if (signature != body.Signature)
        return Results.BadRequest(new { responseMessage = "Invalid signature" });

    return Results.Ok(new { session = new { id = Guid.NewGuid().ToString() } });
});

app.Run();

record SessionRequest(decimal? Amount, string Currency, string Timestamp, string MerchantReferenceId, string CallbackUrl, string Signature, string Language);
