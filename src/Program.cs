/*
 * Configures and starts the web host. It registers controllers, a SQLite-backed DataContext,
 * Identity user and role stores, JWT options, HTTP clients, a PDF converter and the application
 * services. It then creates the database if missing and serves static files and controller routes.
 */
using API.Data;
using API.Entities;
using API.Helpers;
using API.Interfaces;
using API.Services;
using DinkToPdf;
using DinkToPdf.Contracts;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers();
builder.Services.AddDbContext<DataContext>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString("DefaultConnection")));
builder.Services.AddIdentityCore<AppUser>()
    .AddRoles<IdentityRole>()
    .AddEntityFrameworkStores<DataContext>();
builder.Services.Configure<JWT>(builder.Configuration.GetSection("JWT"));
builder.Services.AddHttpContextAccessor();
builder.Services.AddHttpClient();
// Lets constructors ask for HttpClient directly; each resolution gets a new client from the
// factory.
builder.Services.AddTransient(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient());
builder.Services.AddSingleton<IConverter, PdfConverter>();

builder.Services.AddScoped<IEventService, EventService>();
builder.Services.AddScoped<IEventPROService, EventPROService>();
builder.Services.AddScoped<IFileService, FileService>();
builder.Services.AddScoped<INationalityService, NationalityService>();
builder.Services.AddScoped<IRefundRequestClientService, RefundRequestClientService>();
builder.Services.AddScoped(typeof(IGenericService<>), typeof(GenericService<>));
builder.Services.AddScoped<IResortBooking, ResortBookingService>();
// This is a separate scoped registration, so within one request IResortBooking and IBookingService
// resolve to two different ResortBookingService instances that share one DataContext.
builder.Services.AddScoped<IBookingService, ResortBookingService>();
builder.Services.AddScoped<IPaymentService, PaymentService>();
builder.Services.AddScoped<IAuthService, AuthService>();

var app = builder.Build();

// DataContext is scoped, so it is resolved from a temporary scope that disposes it afterwards.
// EnsureCreated creates the database and schema when missing and leaves an existing database
// unchanged.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<DataContext>().Database.EnsureCreated();
}

// Serves wwwroot, where FileService writes uploads, so saved FilePath values are reachable as
// URLs.
app.UseStaticFiles();
app.MapControllers();

app.Run();
