/*
 * Input for saving a PRO's event attendance, where PROName must be set and Email is validated as
 * required.
 */
using System.ComponentModel.DataAnnotations;

namespace API.DTOs
{
    public class EventPROSaveDto
    {
        public required string PROName { get; set; }
        public string PROCode { get; set; }
        public bool? IsComing { get; set; }

        [Required]
        public string Email { get; set; }
    }
}
