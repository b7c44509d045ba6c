/*
 * Input for creating a document from a brief and its AI result, optionally tied to an authority.
 */
using System.ComponentModel.DataAnnotations;

namespace API.DTOs
{
    public class DocumentCreateDto
    {
        public Guid? AuthorityId { get; set; }

        /// <summary>
        /// MaxLength with no value sets no fixed limit, so only Required's non-empty check applies
        /// here.
        /// </summary>
        [Required]
        [MaxLength]
        public string Brief { get; set; } = string.Empty;

        [Required]
        [MaxLength]
        public string AiResult { get; set; } = string.Empty;
    }
}
