using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace API.Helpers;

public static class GeideaSignatureHelper
{
    // Base64 of HMAC-SHA256, keyed with the API password, over
    // merchantPublicKey + amount (two decimals) + currency + merchantReferenceId + timestamp.
    public static string Generate(string merchantPublicKey, decimal amount, string currency, string merchantReferenceId, string apiPassword, string timestamp)
    {
        var data = merchantPublicKey + amount.ToString("F2", CultureInfo.InvariantCulture) + currency + merchantReferenceId + timestamp;
        using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(apiPassword));
        return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
    }
}
