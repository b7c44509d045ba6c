/*
 * Exposes account endpoints under api/account: partner registration and file upload, paged partner
 * and role listings, setting a user's payment type, and login. Each action hands its input to the
 * injected IAuthService. Only Login also uses UserManager directly, to check credentials before
 * asking the service for a token. The register, upload and payment-type actions catch any
 * exception and return its message as a 400 response.
 */
using API.DTOs;
using API.Entities;
using API.Helpers;
using API.Interfaces;
using API.RequestParams;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

[AllowAnonymous]
[Route("api/[controller]")]
[ApiController]
public class AccountController : ControllerBase
{
    private readonly IAuthService _authService;
    private readonly UserManager<AppUser> _userManager;

    public AccountController(IAuthService authService, UserManager<AppUser> userManager)
    {
        _authService = authService;
        _userManager = userManager;
    }

    /// <summary>
    /// [FromForm] binds multipart form data, so the three IFormFile fields of PartnerRegisterDto
    /// arrive as uploaded files alongside the text fields.
    /// </summary>
    [HttpPost("register-partner")]
    public async Task<IActionResult> RegisterPartner([FromForm] PartnerRegisterDto model)
    {
        try
        {
            return Ok(await _authService.RegisterPartnerAsync(model));
        }
        catch (Exception ex)
        {
            return BadRequest(ex.Message);
        }
    }

    [HttpPost("upload-partner-files")]
    public async Task<IActionResult> UploadPartnerFiles([FromForm] FileUploadPartnerDto model)
    {
        try
        {
            return Ok(await _authService.UploadPartnerFilesAsync(model));
        }
        catch (Exception ex)
        {
            return BadRequest(ex.Message);
        }
    }

    [HttpGet("partners")]
    public async Task<ActionResult<PagedList<PartnerDto>>> GetAllPartners([FromQuery] PartnerParams partnerParams)
    {
        return Ok(await _authService.GetAllPartners(partnerParams));
    }

    [HttpGet("roles")]
    public async Task<ActionResult<List<string>>> GetAllRoles()
    {
        return Ok(await _authService.GetAllRoles());
    }

    /// <summary>
    /// Takes the target id from the route and a JSON body with a Type field, and echoes that Type
    /// string in the success message.
    /// </summary>
    [HttpPut("{id}/setPaymentType")]
    public async Task<IActionResult> SetPaymentType(Guid id, [FromBody] PaymentType paymentType)
    {
        try
        {
            await _authService.setPaymentType(id, paymentType.Type);
            return Ok("Security deposit payment type set to " + paymentType.Type);
        }
        catch (Exception ex)
        {
            return BadRequest(ex.Message);
        }
    }

    [HttpPost("login")]
    public async Task<IActionResult> Login([FromBody] LoginDto model)
    {
        var user = await _userManager.FindByEmailAsync(model.Email);
        // An unknown email and a wrong password produce the same 401 text.
        if (user == null || !await _userManager.CheckPasswordAsync(user, model.Password))
            return Unauthorized("Invalid email or password.");

        // There is no try block here, so a failure in CreateToken is not turned into a 400.
        return Ok(new { token = await _authService.CreateToken(user) });
    }
}
