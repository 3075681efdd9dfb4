// Stand-in for Couchbase.Linq.Filters: the query filters that persistable models register per type.

using System;
using System.Collections.Generic;
using System.Linq;

namespace Couchbase.Linq.Filters
{
    /// <summary>
    /// A filter applied to every query over documents of type <typeparamref name="T"/>.
    /// </summary>
    public interface IDocumentFilter<T>
    {
        /// <summary>
        /// The order in which the filter is applied among others.
        /// </summary>
        int Priority { get; set; }

        /// <summary>
        /// Returns the query restricted by this filter.
        /// </summary>
        IQueryable<T> ApplyFilter(IQueryable<T> source);
    }

    /// <summary>
    /// Holds the filter registered for each document type.
    /// </summary>
    public static class DocumentFilterManager
    {
        private static readonly Dictionary<Type, object> filters = new Dictionary<Type, object>();

        /// <summary>
        /// Registers the filter for <typeparamref name="T"/>, replacing any registered before.
        /// </summary>
        public static void SetFilter<T>(IDocumentFilter<T> filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            lock (filters)
            {
                filters[typeof(T)] = filter;
            }
        }
    }
}
