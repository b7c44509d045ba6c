/*
 * Records employee event responses and lists them. AddEventAsync builds an Event from the input,
 * stamps CreateDate, saves it and re-reads the row through ToDto. GetAllEventsAsync narrows by an
 * optional search term, orders by CreateDate descending and returns one page.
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

public class EventService : IEventService
{
    /// <summary>
    /// In expression form, the same projection runs inside SQL both for the insert read-back and
    /// for the paged list.
    /// </summary>
    private static readonly Expression<Func<Event, EventDto>> ToDto = e => new EventDto
    {
        Id = e.Id,
        EmployeeName = e.EmployeeName,
        Department = e.Department,
        CreateDate = e.CreateDate,
        IsComing = e.IsComing,
        EmployeeCode = e.EmployeeCode
    };

    private readonly DataContext _context;

    public EventService(DataContext context)
    {
        _context = context;
    }

    public async Task<EventDto> AddEventAsync(EventSaveDto model)
    {
        var entity = new Event
        {
            EmployeeName = model.EmployeeName,
            Department = model.Department,
            IsComing = model.IsComing,
            EmployeeCode = model.EmployeeCode,
            CreateDate = TimeHelper.GetCurrentTimeInAbuDhabi()
        };

        await _context.Events.AddAsync(entity);
        await _context.SaveChangesAsync();

        // Re-reading by the Guid that EF Core set on Add returns the row as stored, shaped by
        // ToDto.
        return await _context.Events.Where(e => e.Id == entity.Id).Select(ToDto).FirstAsync();
    }

    public async Task<PagedList<EventDto>> GetAllEventsAsync(EventParams eventParams)
    {
        var query = _context.Events.AsQueryable();

        // A null, empty or whitespace term skips filtering and returns all events.
        if (!string.IsNullOrWhiteSpace(eventParams.SearchTerm))
        {
            string searchTerm = eventParams.SearchTerm.ToLower();

            // Case-insensitive substring match across name, department and employee code.
            query = query.Where(e =>
                e.EmployeeName.ToLower().Contains(searchTerm) ||
                e.Department.ToLower().Contains(searchTerm) ||
                e.EmployeeCode.ToLower().Contains(searchTerm));
        }

        var events = query.OrderByDescending(e => e.CreateDate).Select(ToDto).AsNoTracking();

        return await PagedList<EventDto>.CreateAsync(events, eventParams.PageNumber, eventParams.PageSize);
    }
}
