/*
 * Form data for partner registration, bound with [FromForm] by AccountController; the three
 * IFormFile properties carry the uploaded logo, trade license and Emirates ID documents.
 */
using Microsoft.AspNetCore.Http;

namespace API.DTOs
{
    public class PartnerRegisterDto
    {
        public required string Email { get; set; }
        public required string Password { get; set; }
        public string DisplayName { get; set; }
        public string PhoneNumber { get; set; }
        public IFormFile CompanyLogo { get; set; }
        public IFormFile TradeLicense { get; set; }
        public IFormFile EmiratesId { get; set; }
    }
}
