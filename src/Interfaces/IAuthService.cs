/*
 * Account operations that AccountController calls: token creation, payment type setting, role
 * listing, partner registration, partner file upload and paged partner listing.
 */
using API.DTOs;
using API.Entities;
using API.Helpers;
using API.RequestParams;

namespace API.Interfaces;

public interface IAuthService
{
    Task<string> CreateToken(AppUser user);
    Task setPaymentType(Guid id, string type);
    Task<List<string>> GetAllRoles();
    Task<string> RegisterPartnerAsync(PartnerRegisterDto dto);
    Task<string> UploadPartnerFilesAsync(FileUploadPartnerDto model);
    Task<PagedList<PartnerDto>> GetAllPartners(PartnerParams partnerParams);
}
