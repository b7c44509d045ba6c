/*
 * Serves the full nationality list and single nationality lookups to anonymous callers, delegating
 * both to the nationality service.
 */
using API.Entities;
using API.Data;
using API.DTOs;
using API.Helpers;
using API.Interfaces;
using API.RequestParams;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace API.Controllers;


[Route("api/[controller]")]
[ApiController]
public class NationalityController : ControllerBase
{
    private readonly INationalityService _nationalityService;
    public NationalityController(INationalityService nationalityService)
    {
        _nationalityService = nationalityService;
    }
    
    [HttpGet]
    [AllowAnonymous]
    public async Task<ActionResult<IEnumerable<NationalityDto>>> GetAll()
    {
        // Whatever the service yields is returned in a 200, so an empty collection is still a
        // success.
        var countries = await _nationalityService.GetAllAsync();
        return Ok(countries);
    }
    
    [HttpGet("{id}")]
    [AllowAnonymous]
    public async Task<ActionResult<NationalityDto>> GetNationalityItemById(Guid id)
    {
        // A KeyNotFoundException from the service becomes a 404 whose body is an object holding
        // the exception message. Any other exception is not caught here.
        try
        {
            var item = await _nationalityService.GetNationalityItemById(id);
            return Ok(item);
        }
        catch (KeyNotFoundException knfEx)
        {
            return NotFound(new { message = knfEx.Message });
        }
    }
    
}
