/*
 * Identity user extended with partner, approval and activity flags, the stored paths of the three
 * partner registration files, a creation time and a payment type string.
 */
using Microsoft.AspNetCore.Identity;

namespace API.Entities;

public class AppUser : IdentityUser
{
    public string DisplayName { get; set; }
    public bool IsPartner { get; set; }
    public bool PartnerApproved { get; set; }
    public string CompanyLogoPath { get; set; }
    public string TradeLicensePath { get; set; }
    public string EmiratesIdPath { get; set; }
    public bool Active { get; set; }
    public DateTime? CreatedDate { get; set; }
    public string SecurityDepositPaymentType { get; set; }
}
