using Newtonsoft.Json;

namespace Mivolin.Common
{
    /// <summary>
    /// Identifies the reserved Mivolin Cadence entity Ids.  These might serve as the Id of a singleton-like entity
    /// and also be used to create permanent Cadence watches that track changes to the entity.
    /// </summary>
    public static class EntityConstants
    {
        /// <summary>
        /// Used as a fixed record id, so changing the string orphans the existing stored settings
        /// record and any watch keyed on it.
        /// </summary>
        public const string MivolinSettings = "mivolin-settings";
    }
}
