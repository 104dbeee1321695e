/*
 * Abstracts converting or compressing a named file, each returning an awaited string.
 */
namespace Micro.Galvevia.Data
{
    using System.Threading.Tasks;

    public interface IMicroService
    {
        Task<string> ConvertFile(string fileName, string outputType);

        Task<string> CompressFile(string fileName);
    }
}
