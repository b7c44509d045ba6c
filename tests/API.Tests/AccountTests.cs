/*
 * Drives the partner registration, listing, file upload, payment-type and login endpoints over
 * HTTP against the test server. Every test registers through Register, which posts a multipart
 * form with three files and text fields. It then reads the partner back through Partner, which
 * expects its search to match exactly one row. One ApiFactory and its database serve all tests in
 * this class, so each test uses its own email to keep those searches unambiguous.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using API.DTOs;

namespace API.Tests;

public class AccountTests : IClassFixture<ApiFactory>
{
    private readonly ApiFactory _factory;
    private readonly HttpClient _client;

    public AccountTests(ApiFactory factory)
    {
        _factory = factory;
        _client = factory.Client;
    }

    /// <summary>
    /// Builds the registration form: a logo under CompanyLogo from FilesTests.Form with no
    /// directory part, two more files under TradeLicense and EmiratesId, then the text fields. The
    /// default password passes the password rules, so callers override it only to test a refusal.
    /// </summary>
    private async Task<HttpResponseMessage> Register(string email, string displayName, string password = "Passw0rd!")
    {
        var form = FilesTests.Form("CompanyLogo", null, ("logo.png", "logo"));
        form.Add(new StringContent("licence"), "TradeLicense", "licence.pdf");
        form.Add(new StringContent("id"), "EmiratesId", "id.pdf");
        foreach (var (name, value) in new[] { ("Email", email), ("Password", password), ("DisplayName", displayName), ("PhoneNumber", "0501111111") })
            form.Add(new StringContent(value), name);
        return await _client.PostAsync("api/Account/register-partner", form);
    }

    /// <summary>
    /// Assert.Single fails the test when the term matches zero or several partners, so the term
    /// must be unique within this class's database.
    /// </summary>
    private async Task<PartnerDto> Partner(string email)
    {
        var partners = await _client.GetFromJsonAsync<List<PartnerDto>>($"api/Account/partners?SearchTerm={email}");
        return Assert.Single(partners!);
    }

    [Fact]
    public async Task Partners_register_with_their_files_and_are_listed_by_search_approval_and_date()
    {
        Assert.Equal(HttpStatusCode.OK, (await Register("blue@example.com", "Blue Sea Trips")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Register("camp@example.com", "Desert Camp")).StatusCode);

        // The search matches the display name regardless of case, here 'blue sea' against 'Blue
        // Sea Trips'.
        var blue = await Partner("blue sea");
        Assert.False(blue.PartnerApproved);
        // The stored logo path is relative and resolves against the client's base address, so the
        // same test server serves the file.
        Assert.Equal("logo", await _client.GetStringAsync(blue.CompanyLogoPath));
        Assert.StartsWith("seed/files/trade-licenses/", blue.TradeLicensePath);

        var pending = await _client.GetFromJsonAsync<List<PartnerDto>>("api/Account/partners?PartnerApproved=false");
        Assert.Contains(pending!, p => p.Email == "camp@example.com");
        Assert.Empty((await _client.GetFromJsonAsync<List<PartnerDto>>("api/Account/partners?PartnerApproved=true"))!);
        // Both registrations are dated between these bounds, so a From far in the future and a To
        // far in the past each filter everything out.
        Assert.Empty((await _client.GetFromJsonAsync<List<PartnerDto>>("api/Account/partners?From=2100-01-01"))!);
        Assert.Empty((await _client.GetFromJsonAsync<List<PartnerDto>>("api/Account/partners?To=2000-01-01"))!);

        Assert.Equal(new[] { "PARTNER" }, await _client.GetFromJsonAsync<string[]>("api/Account/roles"));
    }

    [Fact]
    public async Task Registering_again_while_pending_updates_only_with_the_password_and_a_weak_password_is_refused()
    {
        await Register("again@example.com", "First Name");
        var again = await Register("again@example.com", "Second Name");
        // Registering an unapproved email again with the same password overwrites its details, and
        // the response text says so.
        Assert.Contains("updated", await again.Content.ReadAsStringAsync());
        Assert.Equal("Second Name", (await Partner("again@example.com")).DisplayName);

        // Same email with a different password is refused with 400, and the stored name stays
        // 'Second Name'.
        var stranger = await Register("again@example.com", "Stranger", password: "Oth3r-pass");
        Assert.Equal(HttpStatusCode.BadRequest, stranger.StatusCode);
        Assert.Equal("Second Name", (await Partner("again@example.com")).DisplayName);

        var weak = await Register("weak@example.com", "Weak", password: "weak");
        Assert.Equal(HttpStatusCode.BadRequest, weak.StatusCode);
        // The refusal text comes from the password rules, one of which requires a digit.
        Assert.Contains("Passwords must have at least one digit", await weak.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Partner_files_are_replaced_and_two_are_required()
    {
        await Register("files@example.com", "Files Partner");
        var partner = await Partner("files@example.com");

        // Two files under Files, tied to the partner by PartnerId; the first replaces the logo and
        // is stored under the partners logo folder.
        var upload = FilesTests.Form("Files", null, ("new-logo.png", "new logo"), ("new-licence.pdf", "new licence"));
        upload.Add(new StringContent(partner.Id.ToString()), "PartnerId");
        Assert.Equal(HttpStatusCode.OK, (await _client.PostAsync("api/Account/upload-partner-files", upload)).StatusCode);
        var updated = await Partner("files@example.com");
        Assert.StartsWith("seed/image/company-logos/partners/", updated.CompanyLogoPath);
        Assert.Equal("new logo", await _client.GetStringAsync(updated.CompanyLogoPath));

        var oneFile = FilesTests.Form("Files", null, ("only.png", "x"));
        oneFile.Add(new StringContent(partner.Id.ToString()), "PartnerId");
        // A single file is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await _client.PostAsync("api/Account/upload-partner-files", oneFile)).StatusCode);
    }

    [Fact]
    public async Task Payment_type_is_stored_and_an_unknown_user_is_refused()
    {
        await Register("deposit@example.com", "Deposit Partner");
        var partner = await Partner("deposit@example.com");

        Assert.Equal(HttpStatusCode.OK, (await _client.PutAsJsonAsync($"api/Account/{partner.Id}/setPaymentType", new { type = "Cheque" })).StatusCode);
        // Users are keyed by string ids, hence ToString; the chosen type is stored on the user as
        // SecurityDepositPaymentType.
        await _factory.InDb(async db => Assert.Equal("Cheque", (await db.Users.FindAsync(partner.Id.ToString()))!.SecurityDepositPaymentType));

        // An unknown user id gets 400 with a message, not 404.
        var unknown = await _client.PutAsJsonAsync($"api/Account/{Guid.NewGuid()}/setPaymentType", new { type = "Cheque" });
        Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
        Assert.Contains("User not found", await unknown.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Login_gives_a_token_with_the_user_and_role_and_refuses_a_wrong_password()
    {
        await Register("login@example.com", "Login Partner");
        var partner = await Partner("login@example.com");

        var response = await _client.PostAsJsonAsync("api/Account/login", new { email = "login@example.com", password = "Passw0rd!" });
        var token = (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("token").GetString();
        // ReadJwtToken only parses the token and does not validate its signature; the claims
        // appear under the short names nameid and roles.
        var claims = new JwtSecurityTokenHandler().ReadJwtToken(token).Claims.ToList();
        Assert.Contains(claims, c => c.Type == "nameid" && c.Value == partner.Id.ToString());
        Assert.Contains(claims, c => c.Type == "roles" && c.Value == "PARTNER");

        // A wrong password and an unknown email both get 401, so the response does not reveal
        // which one was wrong.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _client.PostAsJsonAsync("api/Account/login", new { email = "login@example.com", password = "Wr0ng-pass" })).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await _client.PostAsJsonAsync("api/Account/login", new { email = "nobody@example.com", password = "Passw0rd!" })).StatusCode);
    }
}
