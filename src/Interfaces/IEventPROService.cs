/*
 * Adds a PRO event response and returns paged, searchable lists of them.
 */
using API.DTOs;
using API.Helpers;
using API.RequestParams;

namespace API.Interfaces;

public interface IEventPROService
{
    Task<EventPRODto> AddEventPROAsync(EventPROSaveDto model);
    Task<PagedList<EventPRODto>> GetAllEvents(EventPROParams eventParams);
}
