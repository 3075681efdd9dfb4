/*
 * Declares one asynchronous contract that yields a token as a string.
 */
using System.Threading.Tasks;

namespace CustomerApp
{
    public interface IPNSGrabber
    {
        Task<string> GetToken();
    }
}
