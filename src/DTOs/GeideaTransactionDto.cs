/*
 * One gateway transaction with its type, status and result codes.
 */
namespace API.DTOs
{
    public class GeideaTransactionDto
    {
        public string Type { get; set; }
        public string Status { get; set; }
        public GeideaCodes Codes { get; set; }
    }
}
