/*
 * Fetches one RefundRequestClient link by Id; Program registers RefundRequestClientService for it.
 */
using API.Entities;

namespace API.Interfaces;

public interface IRefundRequestClientService
{
    Task<RefundRequestClient> GetByIdAsync(Guid id);
}
