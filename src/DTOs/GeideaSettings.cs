/*
 * Gateway configuration holding merchant credentials, the environment, the base address, and the
 * callback and return addresses.
 */
namespace API.DTOs
{
    public class GeideaSettings
    {
        public string MerchantPublicKey { get; set; }
        public string ApiPassword { get; set; }
        public string Environment { get; set; }
        public string BaseUrl { get; set; }
        public string CallbackUrl { get; set; }
        public string ReturnUrl { get; set; }
    }
}
