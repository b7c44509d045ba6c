/*
 * Booking operations: create a booking, look one up by Id or code, page and search, list per
 * service, and find busy slots in a window. It also sets the payment type and moves the status
 * between Pending, In Process, Canceled and Completed.
 */
using API.DTOs;
using API.Helpers;
using API.RequestParams;

namespace API.Interfaces;

public interface IResortBooking
{
    Task<ResortBookingDto> CreateBookingAsync(ResortBookingCreateDto model);
    Task<ResortBookingDetailsDto> GetBookingByIdAsync(Guid id);
    Task<ResortBookingDetailsDto> GetBookingByBookingCodeAsync(string bookingCode);
    Task<PagedList<ResortBookingDto>> GetAllBookingsAsync(BookingParams bookingParams);
    Task<List<ResortBookingDto>> GetBookingsByServiceIdAsync(Guid serviceId);
    Task<List<TimeSlotDto>> GetUnavailableTimeSlotsAsync(Guid serviceId, DateTime start, DateTime end);
    Task setPaymentType(Guid id, string type);
    Task SetBookingStateInProcess(Guid id);
    Task SetBookingStateCanceled(Guid id, CanceledReason reason);
    Task SetBookingStateCompleted(Guid id);
    Task SetBookingStatePending(Guid id);
}
