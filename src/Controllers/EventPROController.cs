/*
 * Gives the PRO event variant the same two endpoints as the plain event controller, anonymous
 * create and paged listing. Both are delegated to the PRO event service, which is the only state
 * held here.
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
public class EventPROController : ControllerBase
{
    private readonly IEventPROService _eventService;

    public EventPROController(IEventPROService eventService) 
    {
        _eventService = eventService;
    }

    [HttpPost]
    [AllowAnonymous]
    public async Task<IActionResult> Create([FromBody] EventPROSaveDto model)
    {
        // Failures in the service are turned into a 400 that carries the exception message, so
        // callers see the reason in the body.
        try
        {
            var createdEvent = await _eventService.AddEventPROAsync(model);
            return Ok(createdEvent);
        }
        catch (Exception ex)
        {
            return BadRequest("An error occurred while creating the Car: " + ex.Message);
        }
    }
    
    [HttpGet]
    public async Task<ActionResult<PagedList<EventPRODto>>> GetAllEvents([FromQuery] EventPROParams eventParams)
    {
        // Filters and paging arrive from the query string. The service's paged result is returned
        // as is, and exceptions are not caught here.
        var events = await _eventService.GetAllEvents(eventParams);
        return Ok(events);
    }
    
}
