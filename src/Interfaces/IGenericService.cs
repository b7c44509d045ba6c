/*
 * Lists any entity type T as Id and Name dropdown entries.
 */
using API.DTOs;

namespace API.Interfaces;

public interface IGenericService<T> where T : class
{
    Task<List<DropdownDto>> GetAllDropdownAsync();
}
