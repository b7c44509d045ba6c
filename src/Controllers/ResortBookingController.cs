/*
 * Exposes HTTP endpoints for resort bookings: paged listing, lookup by id, booking code or
 * service, creation, payment-type and status changes, unavailable time slots and a downloadable
 * PDF invoice. Most actions hand their work to the injected booking service and turn exceptions
 * into 400 responses, with KeyNotFoundException mapped to 404 where it is caught. The invoice
 * action downloads a background image and, for completed payments, a stamp image from the
 * configured assets base URL. It then draws a CODE_128 barcode of the invoice number with ZXing
 * and ImageSharp and lays out an A4 document with QuestPDF. Fields hold only injected services and
 * configuration, so nothing is shared between requests.
 */
using System.Security.Claims;
using API.DTOs;
using API.Entities;
using API.Helpers;
using API.Interfaces;
using API.RequestParams;
using DinkToPdf.Contracts;
using Microsoft.AspNetCore.Mvc;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using SixLabors.ImageSharp;

namespace API.Controllers
{

    /// <summary>
    /// The [controller] token resolves to the class name without the "Controller" suffix, so every
    /// route below starts with api/ResortBooking; [ApiController] enables automatic 400 responses
    /// for invalid models and infers binding sources for complex parameters.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ResortBookingController : ControllerBase
    {

        private readonly IResortBooking _bookingService;
        private readonly IRefundRequestClientService _refundRequestClientService;
        private readonly IPaymentService _paymentService;
        private readonly IGenericService<Service> _genericService;
        private readonly IWebHostEnvironment _env;
        /// <summary>
        /// Read only by GetCurrentUserId, which pulls the caller's claims from the current request.
        /// </summary>
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly ILogger<RefundRequestClientsController> _logger;
        private readonly IConverter _converter;
        /// <summary>
        /// Supplies the AssetsBaseUrl key, the prefix that GetInvoice puts in front of the stamp
        /// and background image paths.
        /// </summary>
        private readonly IConfiguration _config;

        /// <summary>
        /// All dependencies come from ASP.NET Core dependency injection when the controller is
        /// created for a request.
        /// </summary>
        public ResortBookingController(IResortBooking bookingService, IConverter converter, ILogger<RefundRequestClientsController> logger, IGenericService<Service> genericService, IWebHostEnvironment env, IRefundRequestClientService refund, IHttpContextAccessor httpContextAccessor, IConfiguration config)
        {
            _config = config;
            _httpContextAccessor = httpContextAccessor;
            _genericService = genericService;
            _bookingService = bookingService;
            _env = env;
            _refundRequestClientService = refund;
            _logger = logger;
            _converter = converter;
        }

        /// <summary>
        /// Creates and disposes its own HttpClient on each call; a non-success status becomes a
        /// plain Exception whose message carries the status code, and otherwise the whole response
        /// body is returned as bytes.
        /// </summary>
        private static async Task<byte[]> DownloadImageFromUrl(string url)
        {
            using var httpClient = new HttpClient();
            var response = await httpClient.GetAsync(url);
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception("Image download failed with status code: " + response.StatusCode);
            }
            var imageBytes = await response.Content.ReadAsByteArrayAsync();
            return imageBytes;
        }

        /// <summary>
        /// BookingParams is bound from the query string and passed unchanged to the service, which
        /// returns the page; any exception becomes a 400 whose text includes the exception message.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<PagedList<ResortBookingDto>>> GetAllBookings([FromQuery] BookingParams bookingParams)
        {
            try
            {
                var bookings = await _bookingService.GetAllBookingsAsync(bookingParams);
                return Ok(bookings);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while retrieving bookings: {ex.Message}");
            }
        }

        /// <summary>
        /// Open to anonymous callers; the steps run in order (load booking, fetch images, build
        /// barcode, render PDF) and each early failure returns before any PDF work starts.
        /// </summary>
        [HttpGet("{id}/booking-invoice")]
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public async Task<IActionResult> GetInvoice(Guid id)
        {
            var booking = await _bookingService.GetBookingByIdAsync(id);
            if (booking == null)
            {
                return NotFound("Booking not found");
            }

            // The status is lower-cased before the comparison, so "Completed" and "COMPLETED" both
            // count as paid; a null status gives null, which never equals "completed", so the
            // invoice is treated as unpaid.
            bool isPaid = booking.PaymentStatus?.ToLower() == "completed";

            byte[]? paidStampBytes = null;
            if (isPaid)
            {
                // The stamp is fetched only for paid bookings, so unpaid invoices make one image
                // request instead of two; GetByteArrayAsync throws on a non-success status, and no
                // catch surrounds this call.
                string paidStampUrl = _config["AssetsBaseUrl"] + "/assets/img/stamp.png";
                using var httpClient = new HttpClient();
                paidStampBytes = await httpClient.GetByteArrayAsync(paidStampUrl);
            }

            byte[] backgroundBytes;

            // A failed background download stops the request with a 400 and no PDF is produced,
            // because the page layout always draws this image.
            try
            {
                string imageUrl = _config["AssetsBaseUrl"] + "/assets/img/fbgf-01.png";
                using var httpClient = new HttpClient();
                backgroundBytes = await httpClient.GetByteArrayAsync(imageUrl);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error downloading logo from URL: " + ex.Message);
                return BadRequest("Logo image not found or cannot be downloaded.");
            }

            byte[] barcodeBytes;
            try
            {
                // A missing invoice number is encoded as the literal "N/A", so the barcode row is
                // still drawn.
                barcodeBytes = GenerateBarcode(booking.InvoiceNo ?? "N/A");
            }
            catch (Exception)
            {
                return BadRequest("Failed to generate barcode.");
            }

            // UpdatePaymentId fills the "Collected By" line and CreatedBy fills the "Created By"
            // line of the rendered invoice.
            var pdf = GenerateInvoicePdf(booking, barcodeBytes, backgroundBytes, paidStampBytes, isPaid, booking.UpdatePaymentId, booking.CreatedBy);

            // Returning a byte array with a download name sends the PDF as an attachment called
            // invoice_{BookingCode}.pdf.
            return File(pdf, "application/pdf", $"invoice_{booking.BookingCode}.pdf");
        }



        /// <summary>
        /// Style for invoice table header cells: a black 1-point border, 5 points of padding on
        /// every side, and content centred both ways; it is passed as an Element callback so that
        /// each cell goes through it before its text is set.
        /// </summary>
        private static IContainer CellStyleHeaders(IContainer container)
        {
            return container
                .Padding(0)
                .Border(1)
                .PaddingVertical(5)
                .PaddingHorizontal(5)
                .BorderColor(Colors.Black)
                .AlignMiddle()
                .AlignCenter();
        }

        /// <summary>
        /// Currently the same as CellStyleHeaders; only the body rows and total rows go through
        /// this one, so changing it leaves the header row alone.
        /// </summary>
        private static IContainer CellStyleBodys(IContainer container)
        {
            return container
                .Padding(0)
                .Border(1)
                .PaddingVertical(5)
                .PaddingHorizontal(5)
                .BorderColor(Colors.Black)
                .AlignMiddle()
                .AlignCenter();
        }

        /// <summary>
        /// Builds the invoice in one QuestPDF document whose page stacks a background image,
        /// header, content, footer and, for paid bookings, a foreground stamp. The result is
        /// written to a memory stream and returned as bytes. The license setting is global and is
        /// set again on every call. Any failure is rethrown as an Exception whose message starts
        /// with "PDF generation failed", with the original kept as the inner exception.
        /// </summary>
        private byte[] GenerateInvoicePdf(ResortBookingDetailsDto booking, byte[] barcodeBytes, byte[] backgroundBytes, byte[] paidStampBytes, bool isPaid, string paymentUpdatedBy, string createdBy)
        { using var stream = new MemoryStream();try { QuestPDF.Settings.License = LicenseType.Community; QuestPDF.Fluent.Document.Create(container => { container.Page(page => { 
                            page.Size(PageSizes.A4); 
                            page.Margin(1, Unit.Centimetre); 
                            page.PageColor(Colors.White); 
                            // Every text element inherits this 9-point black Cairo style unless it
                            // sets its own size or weight.
                            page.DefaultTextStyle(x => x.FontSize(9).FontFamily("Cairo").FontColor(Colors.Black)); 
                            // FitArea scales the image to fit the page area while keeping its
                            // aspect ratio.
                            page.Background().Image(backgroundBytes, ImageScaling.FitArea); 
                            
                            
                            // QuestPDF repeats the header on every page; the 35-point top padding
                            // pushes it down from the page top.
                            page.Header().PaddingTop(35).Element(container => 
                            { container.Column(column => 
                                {
                                    column.Item().Row(row => 
                                        { row.RelativeItem().AlignRight().Text("INVOICE").FontSize(16).Bold().FontColor(Colors.Black); 
                                        }); 
                                        // Keeps only the first two whitespace-separated words of
                                        // the name, with repeated spaces dropped; for example,
                                        // "Ana  Maria Lopez" becomes "Ana Maria", and a null name
                                        // becomes "N/A".
                                        string shortCustomerName = string.Join(" ", (booking.CustomerName ?? "N/A").Split(' ', StringSplitOptions.RemoveEmptyEntries).Take(2) ); 
                                        
                                        column.Item().PaddingBottom(0.5f).Row(row => 
                                        {
                                            // The left column has a fixed width of 220 points for
                                            // the issuer's details, and the right column takes the
                                            // remaining width, right-aligned, for the customer's
                                            // details; the rows below use the same split so the
                                            // two sides stay lined up.
                                            row.ConstantItem(220).Text("Harbor Line Tours").Bold().FontSize(10); 
                                            row.RelativeItem().AlignRight().Text(text => 
                                            {
                                                // WrapAnywhere lets a long name break in the middle
                                                // of a word instead of overflowing the right column.
                                                text.Span(shortCustomerName ?? "N/A").Bold().FontSize(10).LineHeight(1.2f).WrapAnywhere(); 
                                            }); 
                                        }); 
                                        
                                        
                                        column.Item().PaddingBottom(0.5f).Row(row => 
                                        { 
                                            row.ConstantItem(220).Text("12 Sample Street, Example City").FontSize(10); 
                                            row.RelativeItem().AlignRight().Text($"Email: {booking.Email ?? "N/A"}").FontSize(10); 
                                        }); 
                                        column.Item().PaddingBottom(0.5f).Row(row => 
                                        { 
                                            row.ConstantItem(220).Text("Phone: +1-555-0100").FontSize(10); 
                                            row.RelativeItem().AlignRight().Text($"Mobile: {booking.Phone ?? "N/A"}").FontSize(10); 
                                        }); 
                                        column.Item().PaddingBottom(0.5f).Row(row => 
                                        { 
                                            row.ConstantItem(220)
                                            .Text($"Invoice No: {booking.InvoiceNo ?? "N/A"}")
                                            .FontSize(10)
                                            .SemiBold()
                                            .FontColor(Colors.Black); 
                                            
                                            // The last update date wins over the creation date; if
                                            // both are null, "N/A" is printed in place of a
                                            // yyyy-MM-dd date.
                                            var displayDate = booking.UpdateDate ?? booking.CreateDate; 
                                            var formattedDate = displayDate?.ToString("yyyy-MM-dd") ?? "N/A"; 
                                            
                                            row.RelativeItem()
                                            .AlignRight()
                                            .Text($"Date: {formattedDate}")
                                            .FontSize(10); }); 
                                            
                                            
                                            // The barcode row is added only when the bytes are
                                            // non-empty. FitArea inside the 120x30 box keeps the
                                            // aspect ratio. For the 250x60 image from
                                            // GenerateBarcode the width is the limit, so it is
                                            // drawn 120 wide and 28.8 high.
                                            if (barcodeBytes != null && barcodeBytes.Length > 0) { column.Item().PaddingBottom(3).Row(row => 
                                            { row.ConstantItem(220).Element(e => e
                                            .AlignLeft()
                                            .Width(120)
                                            .Height(30)
                                            .Image(barcodeBytes, ImageScaling.FitArea)); 
                                            // The empty relative item takes up the rest of the
                                            // row, so the barcode stays at the left.
                                            row.RelativeItem(); }); } }); });
                                            
                                            

                            page.Content().PaddingVertical(3).Column(column => 
                                    {
                               
                                        // The stamp is registered on the page's foreground layer,
                                        // which QuestPDF draws on top of the content. It sits in a
                                        // 150x150 box aligned to the right and middle, offset by
                                        // 50 points of right padding and 100 points of top
                                        // padding, and it needs both a paid status and downloaded
                                        // bytes.
                                        if (isPaid && paidStampBytes != null) 
                                        {
                                            page.Foreground().PaddingRight(50).PaddingTop(100).Element(e =>
                                            {
                                                e.AlignRight().AlignMiddle().Width(150).Height(150).Image(paidStampBytes, ImageScaling.FitArea);
                                            });
                                        }
                                       
                               // The quantity is adults plus children, and a null count adds 0;
                               // for example, 2 adults with a null child count prints 2.
                               var qty = booking.AdultsNumber.GetValueOrDefault() + booking.ChildrenNumber.GetValueOrDefault(); 
                                        
                                        // TotalPrice is shown as it stands in both the line total
                                        // and "Total Amount"; the tax and VAT cells are fixed
                                        // "0.00" strings and are never added to it.
                                        var   total =booking.TotalPrice  ;
                                        
                                        column.Item().PaddingTop(10).Table(table => 
                                        {
                                            // Relative widths 1:3:1:1:2 split the table into 8
                                            // parts, so the Service column gets 3/8 of the width
                                            // and Total gets 2/8.
                                            table.ColumnsDefinition(columns => 
                                            {
                                                columns.RelativeColumn(1); 
                                                columns.RelativeColumn(3);
                                                 columns.RelativeColumn(1); 
                                                 columns.RelativeColumn(1);
                                                 columns.RelativeColumn(2); 
                                                
                                                });
                                                // A table header is repeated by QuestPDF at the top
                                                // of each page the table spans.
                                                table.Header(header => 
                                                { 
                                                    header.Cell().Element(CellStyleHeaders).Text("Sl. No").SemiBold();
                                                    header.Cell().Element(CellStyleHeaders).Text("Service").SemiBold(); 
                                                    header.Cell().Element(CellStyleHeaders).Text("Qty").SemiBold();
                                                    header.Cell().Element(CellStyleHeaders).Text("Tax").SemiBold(); 
                                                    header.Cell().Element(CellStyleHeaders).Text("Total").SemiBold();
                                                    
                                                    });
                                                    
                                                    // The booking has a single line item, so the serial
                                                    // number is always 1.
                                                    int index = 1;
                                        
                                        // Cells fill the five columns from left to right in the
                                        // order they are added, so these five calls make up
                                        // exactly one row.
                                        table.Cell().Element(CellStyleBodys).Text(index.ToString());
                                        
                                        table.Cell().Element(container => CellStyleBodys(container).AlignLeft().Column(col => 
                                        { 
                                            col.Item().Text(booking.ServiceName ?? "N/A").SemiBold();
                                            
                                            }));
                                            
                                        table.Cell().Element(CellStyleBodys).Text(qty.ToString()); 
                                        table.Cell().Element(CellStyleBodys).Text("0.00");
                                        // "N2" uses the server's current culture, giving group
                                        // separators and two decimals; for example, 1234.5 prints
                                        // as "1,234.50" under en-US, and a null total prints
                                        // "0.00".
                                        table.Cell().Element(CellStyleBodys).Text(total?.ToString("N2") ?? "0.00");
                                        
                                        // Each summary row is a label spanning the first four
                                        // columns followed by a value in the fifth, so the two
                                        // cells together fill the five-column grid.
                                        table.Cell().ColumnSpan(4).Element(CellStyleBodys).AlignRight().Text("Total VAT").SemiBold(); 
                                        table.Cell().Element(CellStyleBodys).AlignRight().Text("0.00").SemiBold();
                                        
                                        table.Cell().ColumnSpan(4).Element(CellStyleBodys).AlignRight().Text("Total Amount").SemiBold(); 
                                        table.Cell().Element(CellStyleBodys).AlignRight().Text(total?.ToString("N2") ?? "0.00").SemiBold(); }); 
                                        
                                        column.Item().PaddingTop(5).Text("Kindly check the invoice and documents before leaving the counter").Italic().FontSize(8); 
                                        column.Item().PaddingTop(10).Text("This is a computer generated receipt. No Signature/Stamp required. Note: The center is not responsible for any transactions after 3 days from completion. Transaction revision is advised before submitting it to the authority.").FontSize(9); 
                                        // The banking details are fixed strings, so every invoice
                                        // shows the same account whatever the booking is.
                                        column.Item().PaddingTop(30).Text("Banking Details:").Bold(); 
                                        column.Item().Text("Bank Name: Wio Bank"); 
                                        column.Item().Text("Account Name: HARBOR LINE TOURS L.L.C"); column.Item().Text("Account Number: 00000000000");
                                        column.Item().Text("IBAN: AE000000000000000000000");
                                        column.Item().Text("SWIFT Code: WIOBAEDXXX");
                                        // A null creator prints as "System".
                                        column.Item().PaddingTop(40).Text("Created By: " + (createdBy ?? "System")).Bold();
                                        
                                        
                                        // The collector line appears only on paid invoices; a null
                                        // payment updater prints the online-payment wording
                                        // instead.
                                        if (isPaid) { column.Item().Text("Collected By: " + (paymentUpdatedBy ?? "Online payment by customer")).Bold(); }
                                        
                                        column.Item().Text("Authorized Signatory"); 
                         }); 
                            
                            
                            // The footer repeats on every page and stamps the server's local time
                            // at the moment of rendering, not a booking date.
                            page.Footer().PaddingTop(10).Column(column => 
                                    { column.Item().
                                    
                                    PaddingBottom(0).AlignLeft().Text($"Generated on {DateTime.Now:yyyy-MM-dd HH:mm}").FontSize(8).FontColor(Colors.Grey.Darken1); }); }); }) 
                                    
                                    .GeneratePdf(stream); 
                                    // The PDF has been written to the memory stream by this point;
                                    // ToArray copies its contents into the returned byte array.
                                    return stream.ToArray(); } 
                                    
                                    catch (Exception ex) { throw new Exception("PDF generation failed: " + ex.Message, ex); } }
                                    
        /// <summary>
        /// Open to anonymous callers; the service receives the date range from the query string,
        /// and the same range is sent back as CheckedFrom and CheckedTo beside the slots, so the
        /// client can see which window was checked.
        /// </summary>
        [HttpGet("unavailable-dates/{serviceId}")]
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public async Task<ActionResult<UnavailableDatesDto>> GetUnavailableDates(
            Guid serviceId,
            [FromQuery] DateTime startDate,
            [FromQuery] DateTime endDate)
        {
            try
            {
                var unavailableTimeSlots = await _bookingService.GetUnavailableTimeSlotsAsync(serviceId, startDate, endDate);
                return Ok(new UnavailableDatesDto
                {
                    UnavailableTimeSlots = unavailableTimeSlots,
                    CheckedFrom = startDate,
                    CheckedTo = endDate
                });
            }
            catch (Exception ex)
            {
                return BadRequest($"Error retrieving unavailable dates: {ex.Message}");
            }
        }

        /// <summary>
        /// Applies the same border, padding and centring as the two static cell styles above, but
        /// is declared as an instance method.
        /// </summary>
        IContainer CellStyle(IContainer container)
        {
            return container
                .Padding(0)
                .Border(1)
                .PaddingVertical(5)
                .PaddingHorizontal(5)
                .BorderColor(Colors.Black)
                .AlignMiddle()
                .AlignCenter();
        }
        /// <summary>
        /// Encodes the text as CODE_128 with the given pixel size options and no quiet-zone margin,
        /// then wraps ZXing's raw pixel buffer in an ImageSharp image and saves it as PNG bytes for
        /// QuestPDF.
        /// </summary>
        private static byte[] GenerateBarcode(string invoiceNo)
            {
                var barcodeWriter = new ZXing.BarcodeWriterPixelData
                {
                    Format = ZXing.BarcodeFormat.CODE_128,
                    Options = new ZXing.Common.EncodingOptions
                    {
                        Height = 60,
                        Width = 250,
                        Margin = 0
                    }
                };

                // If the encoder cannot represent some characters of the text, Write throws;
                // GetInvoice catches that and returns a 400.
                var barcode = barcodeWriter.Write(invoiceNo ?? "N/A");

                // The pixel buffer is read as barcode.Width by barcode.Height pixels of 32 bits
                // each; the image and the stream are both disposed once the PNG bytes have been
                // copied out.
                using (var image = SixLabors.ImageSharp.Image.LoadPixelData<SixLabors.ImageSharp.PixelFormats.Rgba32>(
                           barcode.Pixels,
                           barcode.Width,
                           barcode.Height))
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        image.SaveAsPng(memoryStream);
                        return memoryStream.ToArray(); 
                    }
                }
            }
        /// <summary>
        /// Open to anonymous callers; anyone who has the booking code can read the full booking
        /// details, a null result gives a 404 that echoes the code, and other errors give a 400.
        /// </summary>
        [HttpGet("TrackOrder/{bookingCode}")]
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public async Task<ActionResult<ResortBookingDetailsDto>> TrackOrderByBookingCode(string bookingCode)
        {
            try
            {
                var booking = await _bookingService.GetBookingByBookingCodeAsync(bookingCode);

                if (booking == null)
                {
                    return NotFound($"Booking with BookingCode '{bookingCode}' not found.");
                }

                return Ok(booking);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while retrieving the order status: {ex.Message}");
            }
        }

        /// <summary>
        /// An empty result gives a 404 instead of an empty list, so clients must treat a 404 here
        /// as "no bookings" as well as an error.
        /// </summary>
        [HttpGet("by-service/{serviceId}")]
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public async Task<ActionResult<IEnumerable<ResortBookingDto>>> GetBookingsByServiceId(Guid serviceId)
        {
            try
            {
                var bookings = await _bookingService.GetBookingsByServiceIdAsync(serviceId);

                if (!bookings.Any())
                {
                    return NotFound("No bookings found for the provided service ID.");
                }

                return Ok(bookings);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while fetching bookings: {ex.Message}");
            }
        }


        /// <summary>
        /// Returns the dropdown list from the generic service for the Service entity; there is no
        /// try block, so exceptions go to the ASP.NET Core pipeline.
        /// </summary>
        [HttpGet("get-all-dropdown")]
        public async Task<IActionResult> GetAllDropdown()
        {
            var item = await _genericService.GetAllDropdownAsync();

            return Ok(item);
        }




        /// <summary>
        /// Both a null result and a KeyNotFoundException give a 404; this action is also the target
        /// of the Location header that AddBooking sends back.
        /// </summary>
        [HttpGet("{id}")]
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public async Task<ActionResult<ResortBookingDetailsDto>> GetBookingById(Guid id)
        {
            try
            {
                var booking = await _bookingService.GetBookingByIdAsync(id);
                if (booking == null)
                {
                    return NotFound("Booking not found");
                }
                return Ok(booking);
            }
            catch (KeyNotFoundException ex)
            {
                return NotFound(ex.Message);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while retrieving the booking: {ex.Message}");
            }
        }

        /// <summary>
        /// On success, CreatedAtAction returns 201 with the created booking and a Location header
        /// built from GetBookingById and createdBooking.Id.
        /// </summary>
        [HttpPost]
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public async Task<ActionResult<ResortBookingDto>> AddBooking([FromBody] ResortBookingCreateDto model)
        {
            try
            {
                var createdBooking = await _bookingService.CreateBookingAsync(model);
                return CreatedAtAction(nameof(GetBookingById), new { id = createdBooking.Id }, createdBooking);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while adding the booking: {ex.Message}");
            }
        }



        /// <summary>
        /// The body is a PaymentType object and only its Type value reaches the service; the
        /// response text repeats that value back to the caller.
        /// </summary>
        [HttpPut("{id}/setPaymentType")]
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public async Task<IActionResult> setPaymentType(Guid id, [FromBody] PaymentType paymentType)
        {
            try
            {
                await _bookingService.setPaymentType(id, paymentType.Type);
                return Ok("Booking Payment Type  set to " + paymentType.Type + " ");
            }
            catch (KeyNotFoundException ex)
            {
                return NotFound(ex.Message);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while updating booking Payment Type : {ex.Message}");
            }
        }



        /// <summary>
        /// Unlike the anonymous endpoints, this one has no AllowAnonymous attribute; a
        /// KeyNotFoundException from the service gives a 404 and any other failure gives a 400.
        /// </summary>
        [HttpPut("{id}/status/in-process")]
        public async Task<IActionResult> SetBookingStateInProcess(Guid id)
        {
            try
            {
                await _bookingService.SetBookingStateInProcess(id);
                return Ok("Booking status set to 'In Process'.");
            }
            catch (KeyNotFoundException ex)
            {
                return NotFound(ex.Message);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while updating booking status: {ex.Message}");
            }
        }

        /// <summary>
        /// CanceledReason is a complex type, so [ApiController] binds it from the request body and
        /// passes it to the service together with the id.
        /// </summary>
        [HttpPut("{id}/status/canceled")]
        [Microsoft.AspNetCore.Authorization.AllowAnonymous]
        public async Task<IActionResult> SetBookingStateCanceled(Guid id, CanceledReason reason)
        {
            try
            {
                await _bookingService.SetBookingStateCanceled(id, reason);
                return Ok("Booking status set to 'Canceled'.");
            }
            catch (KeyNotFoundException ex)
            {
                return NotFound(ex.Message);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while updating booking status: {ex.Message}");
            }
        }

        /// <summary>
        /// Follows the same pattern as the other status actions: the service changes the state,
        /// KeyNotFoundException gives a 404 and anything else gives a 400.
        /// </summary>
        [HttpPut("{id}/status/completed")]
        public async Task<IActionResult> SetBookingStateCompleted(Guid id)
        {
            try
            {
                await _bookingService.SetBookingStateCompleted(id);
                return Ok("Booking status set to 'Completed'.");
            }
            catch (KeyNotFoundException ex)
            {
                return NotFound(ex.Message);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while updating booking status: {ex.Message}");
            }
        }

        /// <summary>
        /// Has no AllowAnonymous attribute, like the in-process and completed actions.
        /// </summary>
        [HttpPut("{id}/status/pending")]
        public async Task<IActionResult> SetBookingStatePending(Guid id)
        {
            try
            {
                await _bookingService.SetBookingStatePending(id);
                return Ok("Booking status set to 'Pending'.");
            }
            catch (KeyNotFoundException ex)
            {
                return NotFound(ex.Message);
            }
            catch (Exception ex)
            {
                return BadRequest($"An error occurred while updating booking status: {ex.Message}");
            }
        }

        /// <summary>
        /// Returns the NameIdentifier claim of the current user, or null when there is no HTTP
        /// context, no user or no such claim.
        /// </summary>
        private string GetCurrentUserId()
        {
            return _httpContextAccessor.HttpContext?.User?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        }
    }
}
