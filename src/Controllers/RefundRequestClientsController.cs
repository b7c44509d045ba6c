/*
 * Looks up a single client refund request by id through the refund request service and returns it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using API.Interfaces;
using API.DTOs;
using API.Entities;
using System.Threading.Tasks;
using API.RequestParams;
using API.Helpers;

namespace API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class RefundRequestClientsController : ControllerBase
    {
        private readonly IRefundRequestClientService _service;

        public RefundRequestClientsController(IRefundRequestClientService service)
        {
            _service = service;
        }

    
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(Guid id)
        {
            var model = await _service.GetByIdAsync(id);
            // The service signals a missing record by returning null, which becomes a 404 with a
            // fixed message instead of an empty 200.
            if (model == null)
                return NotFound(new { message = "Refund request client not found" });

            return Ok(model);
        }
    }
}
