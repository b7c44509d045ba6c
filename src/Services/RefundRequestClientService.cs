using API.Data;
using API.Entities;
using API.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace API.Services
{
    public class RefundRequestClientService : IRefundRequestClientService
    {
        private readonly DataContext _context;

        public RefundRequestClientService(DataContext context)
        {
            _context = context;
        }

        public async Task<RefundRequestClient> GetByIdAsync(Guid id)
        {
            // RefundRequest is included twice because each ThenInclude branches from its own
            // Include; one chain cannot load both CreatedBy and UpdatedBy.
            // Null when no row matches the id.
            return await _context.refundRequestClient
            .Include(x => x.RefundRequest)
                 .ThenInclude(r => r.CreatedBy)
            .Include(x => x.RefundRequest)
                 .ThenInclude(r => r.UpdatedBy)
            .Include(x => x.Client)
                .ThenInclude(c => c.Booking)
            .FirstOrDefaultAsync(r => r.Id == id);
        }
    }
}
