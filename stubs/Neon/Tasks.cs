// Stand-in for Neon.Tasks and Neon.Diagnostics: leaving the caller's synchronization context,
// and the activity that log calls carry.

using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Neon.Tasks
{
    /// <summary>
    /// <c>await SyncContext.ClearAsync;</c> runs the rest of the method without the caller's
    /// synchronization context (on the thread pool when there is one).
    /// </summary>
    public struct SyncContext : INotifyCompletion
    {
        public static SyncContext ClearAsync => default;

        public SyncContext GetAwaiter() => this;

        public bool IsCompleted => SynchronizationContext.Current == null;

        public void OnCompleted(Action continuation)
        {
            ThreadPool.QueueUserWorkItem(state => ((Action)state)(), continuation);
        }

        public void GetResult()
        {
        }
    }
}

namespace Neon.Diagnostics
{
    /// <summary>
    /// The activity a call is logged under.
    /// </summary>
    public struct LogActivity
    {
        public string Id { get; set; }
    }
}
