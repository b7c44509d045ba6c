/*
 * Lists nationalities and fetches one by Id as NationalityDto.
 */
using API.DTOs;

namespace API.Interfaces;

public interface INationalityService
{
    Task<List<NationalityDto>> GetAllAsync();
    Task<NationalityDto> GetNationalityItemById(Guid id);
}
