// Stand-in for Neon.Collections: named arguments for a request (query string or headers).

using System.Collections.Generic;

namespace Neon.Collections
{
    /// <summary>
    /// Argument values by name.
    /// </summary>
    public class ArgDictionary : Dictionary<string, object>
    {
    }
}
