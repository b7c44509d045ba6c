/*
 * Exposes event creation and paged event listing over HTTP to anonymous callers. Each action hands
 * its input straight to the injected event service, and the controller keeps no state beyond that
 * service.
 */
using System;
using System.Threading.Tasks;
using API.DTOs;
using API.Helpers;
using API.Interfaces;
using API.RequestParams;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers;

[AllowAnonymous]
[Route("api/[controller]")]
[ApiController]
public class EventController : ControllerBase
{
    private readonly IEventService _eventService;

    public EventController(IEventService eventService) 
    {
        _eventService = eventService;
    }

    [HttpPost]
    [AllowAnonymous]
    public async Task<IActionResult> Create([FromBody] EventSaveDto model)
    {
        // Any exception from the service becomes a 400 whose body carries the exception message.
        // On success the created event comes back in a 200.
        try
        {
            var createdEvent = await _eventService.AddEventAsync(model);
            return Ok(createdEvent);
        }
        catch (Exception ex)
        {
            return BadRequest("An error occurred while creating the Car: " + ex.Message);
        }
    }
    
    [HttpGet]
    public async Task<ActionResult<PagedList<EventDto>>> GetAllEvents([FromQuery] EventParams eventParams)
    {
        // Query-string values bind into the params object, and the paged list from the service is
        // returned in a 200 with no exception handling.
        var events = await _eventService.GetAllEventsAsync(eventParams);
        return Ok(events);
    }
    
}
