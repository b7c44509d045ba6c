/*
 * Stores PRO attendance responses and returns them as DTOs. Adding saves the entity, then reads it
 * back through the shared ToDto projection. Listing filters by search term, sorts newest first and
 * pages the result through PagedList.CreateAsync.
 */
using System.Linq.Expressions;
using API.Data;
using API.DTOs;
using API.Entities;
using API.Helpers;
using API.Interfaces;
using API.RequestParams;
using Microsoft.EntityFrameworkCore;

namespace API.Services;

public class EventPROService : IEventPROService
{
    /// <summary>
    /// Kept as an expression tree rather than a delegate, so EF Core translates it into the SQL
    /// select list.
    /// </summary>
    private static readonly Expression<Func<EventPRO, EventPRODto>> ToDto = e => new EventPRODto
    {
        Id = e.Id,
        PROName = e.PROName,
        PROCode = e.PROCode,
        CreateDate = e.CreateDate,
        IsComing = e.IsComing,
        Email = e.Email
    };

    private readonly DataContext _context;

    public EventPROService(DataContext context)
    {
        _context = context;
    }

    public async Task<EventPRODto> AddEventPROAsync(EventPROSaveDto model)
    {
        var entity = new EventPRO
        {
            PROName = model.PROName,
            PROCode = model.PROCode,
            IsComing = model.IsComing,
            Email = model.Email,
            CreateDate = TimeHelper.GetCurrentTimeInAbuDhabi()
        };

        await _context.EventPROs.AddAsync(entity);
        await _context.SaveChangesAsync();

        // EF Core assigns the Guid key when the entity is added, so entity.Id is known here;
        // FirstAsync throws if the row is missing.
        return await _context.EventPROs.Where(e => e.Id == entity.Id).Select(ToDto).FirstAsync();
    }

    public async Task<PagedList<EventPRODto>> GetAllEvents(EventPROParams eventParams)
    {
        var query = _context.EventPROs.AsQueryable();

        if (!string.IsNullOrWhiteSpace(eventParams.SearchTerm))
        {
            // Both sides are lower-cased, so a term "AB" matches a code "ab12". A match in any one
            // of the three fields keeps the row.
            string searchTerm = eventParams.SearchTerm.ToLower();

            query = query.Where(e =>
                e.PROName.ToLower().Contains(searchTerm) ||
                e.PROCode.ToLower().Contains(searchTerm) ||
                e.Email.ToLower().Contains(searchTerm));
        }

        var events = query.OrderByDescending(e => e.CreateDate).Select(ToDto).AsNoTracking();

        return await PagedList<EventPRODto>.CreateAsync(events, eventParams.PageNumber, eventParams.PageSize);
    }
}
