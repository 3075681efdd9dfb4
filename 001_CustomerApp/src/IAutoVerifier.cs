/*
 * Declares one contract for starting a verifier, taking no arguments.
 */
namespace CustomerApp
{
    public interface IAutoVerifier
    {
        void StartVerifier();
    }
}
