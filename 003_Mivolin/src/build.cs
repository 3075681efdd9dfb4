using System.Diagnostics.Tracing;

namespace Mivolin
{
    /// <summary>
    /// Values are compile-time constants, so any assembly that references them bakes in the copy it
    /// was built with; changing one requires rebuilding every consumer.
    /// </summary>
    internal static class Build
    {
        /// <remarks>
        /// The name of your company where appropriate.
        /// </remarks>
        public const string Company = "Mivolin Laundry, LLC";

        /// <remarks>
        /// The copyright statement where appropriate.
        /// </remarks>
        public const string Copyright = "Copyright (c) 2019 by Mivolin Laundry, LLC.  All rights reserved.";

        /// <remarks>
        /// The name of your solution or product where appropriate.
        /// </remarks>
        public const string ProductName = "Mivolin Laundry";

        /// <remarks>
        /// Configuration name used to build services and operating system
        /// components.  This is typically either "Debug" or "Release".
        /// </remarks>
        public const string Configuration = "Release";
    }
}
