// Stand-in for Sharpnado.Shadows' setup class, so that the imported namespace Sharpnado.Shadows exists.

namespace Sharpnado.Shadows
{
    /// <summary>
    /// Sets the library up; nothing to do here.
    /// </summary>
    public static class Initializer
    {
        /// <summary>
        /// Does nothing: there is no renderer to register.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
