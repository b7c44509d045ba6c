/*
 * Handles account work on top of ASP.NET Core Identity: issuing signed JWTs, registering or
 * upgrading users as partners pending approval, storing their partner documents and listing
 * partners in pages. Registration and uploads hand the incoming files to IFileService first, then
 * write the returned paths onto the AppUser and persist it through the shared DataContext or
 * UserManager. Role checks go through RoleManager so that the PARTNER role exists before any user
 * is added to it. The partner listing builds one composable query from optional filters and passes
 * it to PagedList for paging.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using API.Data;
using API.DTOs;
using API.Entities;
using API.Helpers;
using API.Interfaces;
using API.RequestParams;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

namespace API.Services;

public class AuthService : IAuthService
{
    private readonly IConfiguration _config;
    private readonly JWT _jwt;
    private readonly DataContext _context;
    private readonly UserManager<AppUser> _userManager;
    private readonly RoleManager<IdentityRole> _roleManager;
    private readonly IFileService _fileService;
    private readonly IWebHostEnvironment _env;
    public AuthService(IConfiguration config, IOptions<JWT> jwt, DataContext context, RoleManager<IdentityRole> roleManager, UserManager<AppUser> userManager, IWebHostEnvironment env, IFileService fileService)
    {
        // The options value is read once here, so every token this instance issues uses the same
        // key and duration.
        _jwt = jwt.Value;
        _config = config;
        _context = context;
        _roleManager = roleManager;
        _userManager = userManager;
        _env = env;
        _fileService = fileService;
    }

    /// <summary>
    /// Returns true when path resolves to baseDirectory itself or somewhere beneath it. Both paths
    /// are made absolute and given exactly one trailing separator, so "company-logos2" does not
    /// count as inside "company-logos". For example, base "seed/image/company-logos" with path
    /// "seed/image/company-logos/.." resolves to ".../seed/image/", which lacks the base prefix and
    /// gives false. The comparison is ordinal and so case-sensitive.
    /// </summary>
    private static bool IsWithinDirectory(string baseDirectory, string path)
    {
        var separator = Path.DirectorySeparatorChar.ToString();
        var fullBase = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + separator;
        var fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + separator;
        return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// Creates the role only when it is missing, so repeated calls with the same name leave one
    /// role. Registration calls this before AddToRoleAsync so the role already exists when a user
    /// is assigned to it.
    /// </summary>
    private async Task EnsureRoleExists(string roleName)
    {
        var roleExists = await _roleManager.RoleExistsAsync(roleName);
        if (!roleExists)
        {
            await _roleManager.CreateAsync(new IdentityRole(roleName));
        }
    }

    /// <summary>
    /// Builds the token's claims from the user's id and user name, the claims stored for the user,
    /// and one "roles" claim per assigned role.
    /// </summary>
    public async Task<string> CreateToken(AppUser user)
    {
        var userClaims = await _userManager.GetClaimsAsync(user);
        var roles = await _userManager.GetRolesAsync(user);
        var roleClaims = new List<Claim>();
        foreach (var role in roles)
        {
            roleClaims.Add(new Claim("roles", role));
        }

        var claims = new[]
        {
            new Claim(ClaimTypes.NameIdentifier, user.Id),
            new Claim(ClaimTypes.NameIdentifier, user.UserName!),
        }.Union(userClaims).Union(roleClaims);

        // The signing key is the UTF-8 bytes of the configured key, and the token is signed with
        // HMAC-SHA512.
        var symmetricSecurityKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_jwt.Key!));
        var signingCredentials = new SigningCredentials(symmetricSecurityKey, SecurityAlgorithms.HmacSha512Signature);
        var tokenDescriptor = new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(claims),

            Expires = TimeHelper.GetCurrentTimeInAbuDhabi().AddDays(_jwt.DurationInDays),
            SigningCredentials = signingCredentials
        };
        var tokenHandler = new JwtSecurityTokenHandler();
        var token = tokenHandler.CreateToken(tokenDescriptor);
        return tokenHandler.WriteToken(token);
    }


    /// <summary>
    /// Looks the user up by the Guid's string form, sets the payment type and saves it through
    /// UserManager. It throws if the user is missing or if the update fails, and then joins all
    /// Identity error descriptions into the message.
    /// </summary>
    public async Task setPaymentType(Guid id, string type)
    {
        var user = await _userManager.FindByIdAsync(id.ToString());
        if (user == null)
        {
            throw new Exception("User not found");
        }

        user.SecurityDepositPaymentType = type;

        var updateResult = await _userManager.UpdateAsync(user);

        if (!updateResult.Succeeded)
        {
            var errors = string.Join(", ", updateResult.Errors.Select(e => e.Description));
            throw new Exception("Failed to update payment type: " + errors);
        }

    }



    /// <summary>
    /// Projects only the role names from the Identity roles table.
    /// </summary>
    public async Task<List<string>> GetAllRoles()
    {
        var roles = await _context.Roles
            .Select(x => x.Name)
            .ToListAsync();
        return roles!;
    }

    public async Task<string> RegisterPartnerAsync(PartnerRegisterDto dto)
    {
        // Check if user exists
        var existingUser = await _userManager.FindByEmailAsync(dto.Email);
        // An existing email can only become or stay a partner when the supplied password matches
        // that account. Otherwise the call stops before any file is saved.
        if (existingUser != null && !await _userManager.CheckPasswordAsync(existingUser, dto.Password))
            throw new ApplicationException("This email is already registered; enter its password to apply as a partner.");

        // Save partner files

        string logoFilePath = Path.Combine("seed", "image", "company-logos");
        string licensePath = Path.Combine("seed", "files", "trade-licenses");
        string emiratesIDPath = Path.Combine("seed", "files", "emirates-id");

        // All three files are saved before the branch below is chosen. Only the logo call passes
        // true to SaveFileEntityAsync.
        FileResponseDto logoFile = await _fileService.SaveFileEntityAsync(dto.CompanyLogo, logoFilePath, true);

        FileResponseDto licenseFile = await _fileService.SaveFileEntityAsync(dto.TradeLicense, licensePath, false);

        FileResponseDto emiratesIDFile = await _fileService.SaveFileEntityAsync(dto.EmiratesId, emiratesIDPath, false);


        // Ensure role exists

        await EnsureRoleExists("PARTNER");

        if (existingUser != null)
        {

            // Three outcomes: an unapproved partner has their application refreshed, an approved
            // partner is rejected, and any other existing user is upgraded.
            if (existingUser.IsPartner)
            {

                if (!existingUser.PartnerApproved)
                {
                    existingUser.DisplayName = dto.DisplayName;
                    existingUser.PhoneNumber = dto.PhoneNumber;
                    existingUser.CompanyLogoPath = logoFile.FilePath;
                    existingUser.TradeLicensePath = licenseFile.FilePath;
                    existingUser.EmiratesIdPath = emiratesIDFile.FilePath;
                    existingUser.Active = true;

                    // The profile is saved through DataContext first, and the role is then added
                    // through UserManager only if the user lacks it, so a retry does not add the
                    // role twice.
                    _context.Users.Update(existingUser);
                    await _context.SaveChangesAsync();

                    var isPartnerRole = await _userManager.IsInRoleAsync(existingUser, "PARTNER");
                    if (!isPartnerRole)
                        await _userManager.AddToRoleAsync(existingUser, "PARTNER");

                    return "Your partner application has been updated and is pending approval.";
                }
                else
                {
                    throw new ApplicationException("This email is already registered as an approved partner.");
                }
            }
            // Upgrade existing user to partner
            existingUser.DisplayName = dto.DisplayName;
            existingUser.PhoneNumber = dto.PhoneNumber;
            existingUser.IsPartner = true;
            // An upgrade always resets approval, so the account waits for approval like a new
            // applicant.
            existingUser.PartnerApproved = false;
            existingUser.CompanyLogoPath = logoFile.FilePath;
            existingUser.TradeLicensePath = licenseFile.FilePath;
            existingUser.EmiratesIdPath = emiratesIDFile.FilePath;
            existingUser.Active = true;

            _context.Users.Update(existingUser);
            await _context.SaveChangesAsync();

            var isInRole = await _userManager.IsInRoleAsync(existingUser, "PARTNER");
            if (!isInRole)
                await _userManager.AddToRoleAsync(existingUser, "PARTNER");

            return "Your account has been upgraded to a partner and is pending approval.";
        }

        var newUser = new AppUser
        {
            UserName = dto.Email,
            Email = dto.Email,
            PhoneNumber = dto.PhoneNumber,
            DisplayName = dto.DisplayName,
            IsPartner = true,
            PartnerApproved = false,
            CompanyLogoPath = logoFile.FilePath,
            TradeLicensePath = licenseFile.FilePath,
            EmiratesIdPath = emiratesIDFile.FilePath,
            CreatedDate = TimeHelper.GetCurrentTimeInAbuDhabi(),
            Active = true
        };

        // UserManager hashes the password and validates the user. On failure the Identity errors
        // are joined into the exception message and no role is assigned.
        var result = await _userManager.CreateAsync(newUser, dto.Password);
        if (!result.Succeeded)
        {
            var errors = string.Join(", ", result.Errors.Select(e => e.Description));
            throw new ApplicationException("User creation failed: " + errors);
        }

        await _userManager.AddToRoleAsync(newUser, "PARTNER");
        return "Partner registered successfully. Awaiting admin approval.";
    }

    public async Task<string> UploadPartnerFilesAsync(FileUploadPartnerDto model)
    {
        // The user is loaded from DataContext and tracked, so the path changes below are saved by
        // the SaveChangesAsync at the end.
        var partner = await _context.Users.FirstOrDefaultAsync(x => x.Id == model.PartnerId.ToString());

        if (partner == null || model.Files == null || model.Files.Count < 2)
            throw new ApplicationException("Partner not found or files missing.");


        // The order of the files matters: index 0 is stored as the company logo and index 1 as the
        // trade license. Any files after the second are ignored.
        var logo = model.Files[0]; //companylogo
        var tradeLicenseFile = model.Files[1]; //tradelicense

        // Extract or default subdirectory
        var subDir = string.IsNullOrWhiteSpace(model.directory) ? "" : model.directory.Trim();

        string logoBase = Path.Combine("seed", "image", "company-logos");
        string licenseBase = Path.Combine("seed", "files", "trade-licenses");
        string logoFilePath = Path.Combine(logoBase, subDir);
        string licenseDirectory = Path.Combine(licenseBase, subDir);

        // Both target folders must stay under their base folders. A subdirectory such as ".." or a
        // rooted path fails the check, and the call throws before any file is written.
        if (!IsWithinDirectory(logoBase, logoFilePath) || !IsWithinDirectory(licenseBase, licenseDirectory))
            throw new ApplicationException("Invalid directory.");



        var savedLogo = await _fileService.SaveFileEntityAsync(logo, logoFilePath, true);

        var savedLicense = await _fileService.SaveFileEntityAsync(tradeLicenseFile, licenseDirectory, false);

        partner.CompanyLogoPath = savedLogo.FilePath;
        partner.TradeLicensePath = savedLicense.FilePath;

        await _context.SaveChangesAsync();

        return "Files uploaded successfully.";
    }

    public async Task<PagedList<PartnerDto>> GetAllPartners(PartnerParams partnerParams)
    {
        var query = _context.Users.AsQueryable();
        // Each filter that has a value is added to the query with a Where, so all the filters must
        // hold together.
        query = query.Where(u => u.IsPartner);

        if (!string.IsNullOrWhiteSpace(partnerParams.SearchTerm))
        {
            // Both the search term and the compared fields are lower-cased, so "ACME" matches
            // "Acme Ltd". The term can match either the display name or the email.
            string searchTerm = partnerParams.SearchTerm.ToLower();

            query = query.Where(u =>
                u.DisplayName!.ToLower().Contains(searchTerm) ||
                u.Email!.ToLower().Contains(searchTerm));

        }

        if (partnerParams.PartnerApproved.HasValue)
        {
            query = query.Where(u => u.PartnerApproved == partnerParams.PartnerApproved.Value);
        }

        // From and To are both inclusive bounds on CreatedDate.
        if (partnerParams.From.HasValue)
        {
            query = query.Where(x => x.CreatedDate >= partnerParams.From.Value);
        }

        if (partnerParams.To.HasValue)
        {
            query = query.Where(x => x.CreatedDate <= partnerParams.To.Value);
        }


        var partners = query.Select(u => new PartnerDto
        {
            Id = Guid.Parse(u.Id),
            DisplayName = u.DisplayName!,
            Email = u.Email!,
            PhoneNumber = u.PhoneNumber!,
            PartnerApproved = u.PartnerApproved,
            CompanyLogoPath = u.CompanyLogoPath,
            TradeLicensePath = u.TradeLicensePath,
            CreatedDate = u.CreatedDate ?? DateTime.MinValue
        }).AsNoTracking().OrderByDescending(u => u.CreatedDate);


        // The query is still unexecuted here. PagedList receives it along with the requested page
        // number and size.
        var pagedPartners = await PagedList<PartnerDto>.CreateAsync(partners, partnerParams.PageNumber, partnerParams.PageSize);


        return pagedPartners;
    }


}
