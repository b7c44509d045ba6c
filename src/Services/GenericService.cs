/*
 * Turns every row of any entity T into an Id and Name dropdown pair, reading both columns by name
 * through EF.Property.
 */
using API.Data;
using API.DTOs;
using API.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace API.Services;

public class GenericService<T> : IGenericService<T> where T : class
{
    private readonly DataContext _context;

    public GenericService(DataContext context)
    {
        _context = context;
    }

    public async Task<List<DropdownDto>> GetAllDropdownAsync()
    {
        return await _context.Set<T>()
            .Select(x => new DropdownDto { Id = EF.Property<Guid>(x, "Id"), Name = EF.Property<string>(x, "Name") })
            .AsNoTracking()
            .ToListAsync();
    }
}
