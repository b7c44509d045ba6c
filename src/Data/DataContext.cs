/*
 * EF Core context that holds ASP.NET Core Identity's tables for AppUser and the application's own
 * entity sets. Program registers it with SQLite and creates the schema at startup.
 */
using API.Entities;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace API.Data;

public class DataContext : IdentityDbContext<AppUser>
{
    public DataContext(DbContextOptions<DataContext> options) : base(options)
    {
    }

    public DbSet<Payment> Payments { get; set; }
    public DbSet<Booking> Bookings { get; set; }
    public DbSet<Service> Services { get; set; }
    public DbSet<Nationality> Nationalities { get; set; }
    public DbSet<Event> Events { get; set; }
    public DbSet<EventPRO> EventPROs { get; set; }
    public DbSet<FileEntity> FileEntities { get; set; }
    public DbSet<RefundRequestClient> refundRequestClient { get; set; }
}
