/*
 * Partner profile for review, with contact data, an approval flag, file paths for the logo, trade
 * licence and Emirates ID, and the attached files.
 */
namespace API.DTOs
{
    public class PartnerDto
    {
        public Guid Id { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public bool PartnerApproved { get; set; }
        public string CompanyLogoPath { get; set; }
        public string TradeLicensePath { get; set; }
        public string EmiratesIdPath { get; set; }
        public DateTime CreatedDate { get; set; }

        public string RejectionReason { get; set; }

        /// <summary>
        /// Uploaded files as FileResponseDto items, held alongside the three single-path fields
        /// above.
        /// </summary>
        public ICollection<FileResponseDto> FileEntities { get; set; }
    }
}
