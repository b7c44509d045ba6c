/*
 * Creates and manages resort bookings on the shared DataContext. Reads go through two projections,
 * ToDto for lists and ToDetailsDto for single lookups, which EF Core turns into SQL joins to
 * Service and Category. Creation derives the codes, duration and price from the input and the
 * service's price. Every status change runs through SetBookingStatusAsync, which also stamps
 * UpdateDate. The same class serves IResortBooking and the empty IBookingService.
 */
using System.Linq.Expressions;
using API.Data;
using API.DTOs;
using API.Entities;
using API.Helpers;
using API.Interfaces;
using API.RequestParams;
using Microsoft.EntityFrameworkCore;

namespace API.Services;

public class ResortBookingService : IResortBooking, IBookingService
{
    /// <summary>
    /// Null guest counts become 0 and a null CreateDate becomes DateTime.MinValue, so the list DTO
    /// carries no nulls for them. b.Service.Name and b.Service.Category.Name are read through joins
    /// without Include.
    /// </summary>
    private static readonly Expression<Func<Booking, ResortBookingDto>> ToDto = b => new ResortBookingDto
    {
        Id = b.Id,
        BookingCode = b.BookingCode,
        InvoiceNo = b.InvoiceNo,
        CustomerName = b.CustomerName,
        Phone = b.Phone,
        Email = b.Email,
        PaymentStatus = b.PaymentStatus,
        AdultsNumber = b.AdultsNumber ?? 0,
        ChildrenNumber = b.ChildrenNumber ?? 0,
        StartDateTime = b.StartDateTime,
        EndDateTime = b.EndDateTime,
        CheckInTime = b.CheckInTime,
        CheckOutTime = b.CheckOutTime,
        TotalPrice = b.TotalPrice,
        DurationHours = b.DurationHours,
        ServiceId = b.ServiceId,
        ServiceName = b.Service.Name,
        CategoryName = b.Service.Category.Name,
        BookingStatus = b.BookingStatus,
        CreatedById = b.CreatedById,
        CreateDate = b.CreateDate ?? DateTime.MinValue,
        PaymentType = b.PaymentType,
        PaymentId = b.PaymentId
    };

    /// <summary>
    /// Single-booking shape: it keeps nullable counts and dates as stored and adds the category Id,
    /// CreatedBy, UpdatedBy, UpdatePaymentId and UpdateDate.
    /// </summary>
    private static readonly Expression<Func<Booking, ResortBookingDetailsDto>> ToDetailsDto = b => new ResortBookingDetailsDto
    {
        Id = b.Id,
        BookingCode = b.BookingCode,
        InvoiceNo = b.InvoiceNo,
        CustomerName = b.CustomerName,
        Phone = b.Phone,
        Email = b.Email,
        PaymentStatus = b.PaymentStatus,
        UpdatePaymentId = b.UpdatePaymentId,
        AdultsNumber = b.AdultsNumber,
        ChildrenNumber = b.ChildrenNumber,
        StartDateTime = b.StartDateTime,
        EndDateTime = b.EndDateTime,
        TotalPrice = b.TotalPrice,
        DurationHours = b.DurationHours,
        ServiceId = b.ServiceId,
        ServiceName = b.Service.Name,
        CategoryId = b.Service.Category.Id,
        CategoryName = b.Service.Category.Name,
        BookingStatus = b.BookingStatus,
        CreatedById = b.CreatedById,
        CreateDate = b.CreateDate,
        CreatedBy = b.CreatedBy,
        UpdatedBy = b.UpdatedBy,
        PaymentType = b.PaymentType,
        PaymentId = b.PaymentId,
        UpdateDate = b.UpdateDate
    };

    private readonly DataContext _context;

    public ResortBookingService(DataContext context)
    {
        _context = context;
    }

    public async Task<ResortBookingDto> CreateBookingAsync(ResortBookingCreateDto model)
    {
        // An unknown ServiceId throws KeyNotFoundException before anything is saved.
        var service = await _context.Services.FindAsync(model.ServiceId)
            ?? throw new KeyNotFoundException($"Service with id '{model.ServiceId}' not found.");

        // Format N gives 32 hex digits without hyphens. The first 10, upper-cased, form both the
        // BookingCode "BK-…" and the InvoiceNo "INV-…", so the two share one suffix.
        var code = Guid.NewGuid().ToString("N")[..10].ToUpperInvariant();
        // For DurationHours, 10:00 to 14:30 gives 4.5, and an end before the start gives a
        // negative value. For TotalPrice, a Price of 150 with 2 adults and 1 child gives 450. Both
        // statuses start as Pending.
        var booking = new Booking
        {
            BookingCode = "BK-" + code,
            InvoiceNo = "INV-" + code,
            CustomerName = model.CustomerName,
            Phone = model.Phone,
            Email = model.Email,
            AdultsNumber = model.AdultsNumber,
            ChildrenNumber = model.ChildrenNumber,
            StartDateTime = model.StartDateTime,
            EndDateTime = model.EndDateTime,
            CheckInTime = model.CheckInTime,
            CheckOutTime = model.CheckOutTime,
            PaymentType = model.PaymentType,
            DurationHours = (decimal)(model.EndDateTime - model.StartDateTime).TotalHours,
            TotalPrice = service.Price * (model.AdultsNumber + model.ChildrenNumber),
            ServiceId = service.Id,
            BookingStatus = "Pending",
            PaymentStatus = "Pending",
            CreateDate = TimeHelper.GetCurrentTimeInAbuDhabi()
        };

        await _context.Bookings.AddAsync(booking);
        await _context.SaveChangesAsync();

        // Read back through ToDto so the result includes the service and category names, which the
        // new entity does not have loaded.
        return await _context.Bookings.Where(b => b.Id == booking.Id).Select(ToDto).FirstAsync();
    }

    public async Task<ResortBookingDetailsDto> GetBookingByIdAsync(Guid id)
    {
        // Returns null rather than throwing when no booking has this Id; the booking-code lookup
        // below behaves the same way.
        return await _context.Bookings.Where(b => b.Id == id).Select(ToDetailsDto).AsNoTracking().FirstOrDefaultAsync();
    }

    public async Task<ResortBookingDetailsDto> GetBookingByBookingCodeAsync(string bookingCode)
    {
        return await _context.Bookings.Where(b => b.BookingCode == bookingCode).Select(ToDetailsDto).AsNoTracking().FirstOrDefaultAsync();
    }

    public async Task<PagedList<ResortBookingDto>> GetAllBookingsAsync(BookingParams bookingParams)
    {
        var query = _context.Bookings.AsQueryable();

        if (!string.IsNullOrWhiteSpace(bookingParams.SearchTerm))
        {
            string searchTerm = bookingParams.SearchTerm.ToLower();

            // Lower-cased on both sides, so the match is case-insensitive across customer name,
            // code, phone and email.
            query = query.Where(b =>
                b.CustomerName.ToLower().Contains(searchTerm) ||
                b.BookingCode.ToLower().Contains(searchTerm) ||
                b.Phone.ToLower().Contains(searchTerm) ||
                b.Email.ToLower().Contains(searchTerm));
        }

        var bookings = query.OrderByDescending(b => b.CreateDate).Select(ToDto).AsNoTracking();

        return await PagedList<ResortBookingDto>.CreateAsync(bookings, bookingParams.PageNumber, bookingParams.PageSize);
    }

    public async Task<List<ResortBookingDto>> GetBookingsByServiceIdAsync(Guid serviceId)
    {
        // Returns bookings of every status, including canceled, with the earliest start first.
        return await _context.Bookings
            .Where(b => b.ServiceId == serviceId)
            .OrderBy(b => b.StartDateTime)
            .Select(ToDto)
            .AsNoTracking()
            .ToListAsync();
    }

    public async Task<List<TimeSlotDto>> GetUnavailableTimeSlotsAsync(Guid serviceId, DateTime start, DateTime end)
    {
        // A booking overlaps [start, end) when it starts before end and ends after start. For a
        // 12:00–18:00 window, a 10:00–12:00 booking is excluded because it ends exactly at 12:00,
        // while a 17:00–20:00 booking is included. Canceled bookings never block.
        return await _context.Bookings
            .Where(b => b.ServiceId == serviceId && b.BookingStatus != "Canceled"
                        && b.StartDateTime < end && b.EndDateTime > start)
            .OrderBy(b => b.StartDateTime)
            .Select(b => new TimeSlotDto { StartDateTime = b.StartDateTime, EndDateTime = b.EndDateTime })
            .AsNoTracking()
            .ToListAsync();
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown Id; unlike the status changes, it leaves
    /// UpdateDate untouched.
    /// </summary>
    public async Task setPaymentType(Guid id, string type)
    {
        var booking = await FindAsync(id);
        booking.PaymentType = type;
        await _context.SaveChangesAsync();
    }

    public Task SetBookingStateInProcess(Guid id) => SetBookingStatusAsync(id, "In Process");

    public async Task SetBookingStateCanceled(Guid id, CanceledReason reason)
    {
        // FindAsync returns the instance already tracked by the context, so SetBookingStatusAsync
        // gets this same object, and its SaveChangesAsync also stores CanceledReason. A null
        // reason stores null.
        var booking = await FindAsync(id);
        booking.CanceledReason = reason?.Reason;
        await SetBookingStatusAsync(id, "Canceled");
    }

    public Task SetBookingStateCompleted(Guid id) => SetBookingStatusAsync(id, "Completed");

    public Task SetBookingStatePending(Guid id) => SetBookingStatusAsync(id, "Pending");

    /// <summary>
    /// Accepts any current status, so Completed can go back to Pending, for example; UpdateDate is
    /// stamped on every change.
    /// </summary>
    private async Task SetBookingStatusAsync(Guid id, string status)
    {
        var booking = await FindAsync(id);
        booking.BookingStatus = status;
        booking.UpdateDate = TimeHelper.GetCurrentTimeInAbuDhabi();
        await _context.SaveChangesAsync();
    }

    private async Task<Booking> FindAsync(Guid id)
    {
        // DbSet.FindAsync checks tracked entities before querying the database.
        return await _context.Bookings.FindAsync(id)
            ?? throw new KeyNotFoundException($"Booking with id '{id}' not found.");
    }
}
