/*
 * Adds employee event responses and lists them in searchable pages.
 */
using API.DTOs;
using API.Helpers;
using API.RequestParams;

namespace API.Interfaces;

public interface IEventService
{
    Task<EventDto> AddEventAsync(EventSaveDto model);
    Task<PagedList<EventDto>> GetAllEventsAsync(EventParams eventParams);
}
