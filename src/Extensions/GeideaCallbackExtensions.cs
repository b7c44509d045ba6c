using API.DTOs;

namespace API.Extensions;

public static class GeideaCallbackExtensions
{
    // The most telling failure text: the last transaction's detailed or plain response message,
    // else the order's detailed status.
    public static string GetBestFailureReason(this GeideaCallbackDto callback)
    {
        var codes = callback.Order?.Transactions?.LastOrDefault()?.Codes;
        return new[] { codes?.DetailedResponseMessage, codes?.ResponseMessage, callback.Order?.DetailedStatus }
            .FirstOrDefault(text => !string.IsNullOrWhiteSpace(text));
    }
}
