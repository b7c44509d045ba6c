/*
 * Request body for refunding a booking, carrying the booking Id, a positive RefundAmount and a
 * Reason.
 */
using System.ComponentModel.DataAnnotations;

namespace API.DTOs
{
    public class BookingRefundDto
    {
        [Required]
        public Guid Id { get; set; }

        /// <summary>
        /// Range rejects zero and negative amounts, so 0.01 passes and 0.00 fails.
        /// </summary>
        [Required]
        [Range(0.01, double.MaxValue, ErrorMessage = "Refund amount must be greater than zero")]
        public decimal RefundAmount { get; set; }

        [Required]
        public string Reason { get; set; } = string.Empty;
    }
}
