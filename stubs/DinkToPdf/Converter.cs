// Stand-in for the DinkToPdf library, which no registry here serves.
// The program only asks for an IConverter; nothing calls a member of it.
namespace DinkToPdf.Contracts
{
    public interface IConverter
    {
    }
}

namespace DinkToPdf
{
    public class PdfConverter : Contracts.IConverter
    {
    }
}
