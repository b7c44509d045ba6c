/*
 * Starts payment sessions with an external payment gateway and records their outcome.
 * CreateSession stores a Pending payment row, signs the amount, currency, merchant reference and
 * timestamp with the configured credentials, and posts them to the gateway to obtain a session id.
 * The gateway later posts to the callback endpoint, which finds the payment by that same merchant
 * reference and sets its status. The merchant reference is therefore the key that ties both calls
 * to one row.
 */
using System.Text;
using System.Text.Json;
using API.Data;
using API.DTOs;
using API.Entities;
using API.Extensions;
using API.Interfaces;
using API.Helpers;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace API.Controllers;


[Route("api/[controller]")]
[ApiController]
 public class GeideaController : ControllerBase
{
     private readonly IConfiguration _config;
     private readonly HttpClient _httpClient;
     private readonly IPaymentService _paymentService;
     private readonly DataContext _context;
     private readonly IMapper _mapper;
     private readonly IBookingService _booking;


     
     public GeideaController(DataContext context,IConfiguration config, HttpClient httpClient , IPaymentService paymentService , IBookingService bookingService)
     {
         _config = config;
         _httpClient = httpClient;
         _paymentService = paymentService;
         _context = context;
     }
     
     
    [HttpPost("create-session")]
    [AllowAnonymous]
    public async Task<IActionResult> CreateSession([FromBody] CreateSessionRequest request)
    {
  
      
        // Zero or negative amounts and a missing merchant reference are rejected before anything
        // is stored. Currency is passed on unchecked.
        if (request == null || request.Amount <= 0 || string.IsNullOrEmpty(request.MerchantReferenceId))
        {
            return BadRequest("Invalid request data.");
        }

        var payment = new Entities.Payment
        {
            TransactionAmount = request.Amount,
            Currency = request.Currency,
            MerchantId = request.MerchantReferenceId,
            Status = "Pending",
            CreateDate = TimeHelper.GetCurrentTimeInAbuDhabi()
        };

        // The row is saved before the gateway is called. This gives it an Id for the response, and
        // it stays Pending if the gateway call fails afterwards.
        try
        {
            await _context.Payments.AddAsync(payment);
            await _context.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            return BadRequest($"Unexpected error: {ex.Message}");
        }
        
        var merchantPublicKey = _config["Geidea:MerchantPublicKey"];
        var apiPassword = _config["Geidea:ApiPassword"];
        var baseUrl = _config["Geidea:BaseUrl"];
        var callbackUrl = _config["Geidea:CallbackUrl"];

        // UTC time in the pattern yyyy/MM/dd HH:mm:ss on a 24-hour clock. The same string goes
        // into both the signature and the payload, so the two must match.
        var timestamp = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss");

        var signature = GeideaSignatureHelper.Generate(
            merchantPublicKey,
            request.Amount,
            request.Currency,
            request.MerchantReferenceId,
            apiPassword,
            timestamp
        );

        var payload = new
        {
            amount = request.Amount,
            currency = request.Currency,
            timestamp = timestamp,
            merchantReferenceId = request.MerchantReferenceId,
            callbackUrl = callbackUrl,
            signature = signature,
            language = "en"
        };

        var json = JsonSerializer.Serialize(payload);
        var content = new StringContent(json, Encoding.UTF8, "application/json");

        // Basic authentication is built from publicKey:password in Base64. For example, key k and
        // password p give k:p, which is sent as azpw.
        var cred = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{merchantPublicKey}:{apiPassword}"));
        _httpClient.DefaultRequestHeaders.Authorization =
            new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", cred);

        var response = await _httpClient.PostAsync($"{baseUrl}/payment-intent/api/v2/direct/session", content);
        var responseJson = await response.Content.ReadAsStringAsync();

        if (!response.IsSuccessStatusCode)
        {
                return BadRequest(responseJson);
        }
        
        // Only session.id is read. If either property is absent, GetProperty throws and this
        // method does not catch it, so the empty check covers only a null or empty id.
        using var doc = JsonDocument.Parse(responseJson);
        var sessionId = doc.RootElement.GetProperty("session").GetProperty("id").GetString();

        if (string.IsNullOrEmpty(sessionId))
        {
            return BadRequest("Geidea session ID missing.");
        }

        return Ok(new CreateSessionResponse  // Return to client
        {
            SessionId = sessionId,
            PaymentId = payment.Id,
        });
    }

    
    [HttpPost("payment-callback")]
    [AllowAnonymous]
    public async Task<IActionResult> GeideaPaymentCallback([FromBody] GeideaCallbackDto payload)
    {
        try
        {
            // OrderId is only checked to be non-empty. The payment itself is matched by merchant
            // reference below.
            if (payload?.Order == null || payload.Order.OrderId == Guid.Empty)
            {
                return BadRequest("Invalid callback payload.");
            }

            var raw = await new StreamReader(Request.Body).ReadToEndAsync();
            Console.WriteLine("=== Geidea Callback Hit ===");
            Console.WriteLine(raw);

            var payment = await _context.Payments.Include(x=>x.Bookings).Include(x=>x.Partner)
                .FirstOrDefaultAsync(p => p.MerchantId == payload.Order.MerchantReferenceId);

            if (payment == null)
                return NotFound("Unknown merchantReferenceId.");

            // Success with Paid completes the payment. InProgress keeps it Pending without
            // touching TransactionStatus. Any other combination, including Success with another
            // detailed status, marks it Failed and stores the failure reason taken from the
            // payload.
            if (payload.Order.Status == "Success" && payload.Order.DetailedStatus == "Paid")
            {
                payment.Status = "Completed";
                payment.TransactionStatus = "Success";
            }
            else if (payload.Order.Status == "InProgress")
            {
                payment.Status = "Pending";
            }
            else
            {
                payment.Status = "Failed";
                payment.TransactionStatus = payload.GetBestFailureReason(); 
            }

            _context.Payments.Update(payment);
            await _context.SaveChangesAsync();

            return Ok();
        }
        catch (Exception ex)
        {
            return StatusCode(500, "Callback processing error: " + ex.Message);
        }

    }
}
