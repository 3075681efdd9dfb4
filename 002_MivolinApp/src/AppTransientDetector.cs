/*
 * Treats every exception as transient: IsTransient returns true for any input.
 */
using System;

namespace Mivolin.App
{
    public class AppTransientDetector
    {
        public static bool IsTransient(Exception e)
        {
            return true;
        }
    }
}
