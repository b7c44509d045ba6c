/*
 * Reads Nationality rows as NationalityDto, either all of them sorted by Name or one by Id.
 */
using API.Data;
using API.DTOs;
using API.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace API.Services;

public class NationalityService : INationalityService
{
    private readonly DataContext _context;

    public NationalityService(DataContext context)
    {
        _context = context;
    }

    public async Task<List<NationalityDto>> GetAllAsync()
    {
        return await _context.Nationalities
            .OrderBy(n => n.Name)
            .Select(n => new NationalityDto { Id = n.Id, Name = n.Name })
            .AsNoTracking()
            .ToListAsync();
    }

    public async Task<NationalityDto> GetNationalityItemById(Guid id)
    {
        // FirstOrDefaultAsync yields null for an unknown Id.
        var item = await _context.Nationalities
            .Where(n => n.Id == id)
            .Select(n => new NationalityDto { Id = n.Id, Name = n.Name })
            .AsNoTracking()
            .FirstOrDefaultAsync();

        // That null becomes a KeyNotFoundException, unlike the booking lookups, which return null.
        return item ?? throw new KeyNotFoundException($"Nationality with id '{id}' not found.");
    }
}
