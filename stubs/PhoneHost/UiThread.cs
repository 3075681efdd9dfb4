// Part of the phone stand-in: the phone's one UI thread and its SynchronizationContext.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace PhoneHost
{
    /// <summary>
    /// A dedicated thread that runs posted work in order; it is the thread's SynchronizationContext,
    /// so an <c>await</c> started on it continues on it.
    /// </summary>
    internal sealed class UiThread : SynchronizationContext
    {
        private readonly Queue<(SendOrPostCallback Callback, object State)> _queue = new Queue<(SendOrPostCallback, object)>();
        private readonly object _lock = new object();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private readonly Thread _thread;
        private bool _stopped;
        private bool _running;
        private TimeSpan _lastDone;
        private int _operations;

        /// <summary>Runs on the UI thread each time the queue has been emptied.</summary>
        public Action Idle;

        /// <summary>Told of an exception that escaped posted work (on a phone: a crash).</summary>
        public Action<Exception> Error;

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "Phone UI thread" };
            _thread.Start();
        }

        /// <summary>True on the UI thread.</summary>
        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>How many async void methods started on this thread have not finished.</summary>
        public int Operations => Volatile.Read(ref _operations);

        /// <summary>How long the thread has had nothing to run (zero while work is queued or running).</summary>
        public TimeSpan IdleFor
        {
            get
            {
                lock (_lock)
                {
                    return _queue.Count > 0 || _running ? TimeSpan.Zero : _clock.Elapsed - _lastDone;
                }
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (_lock)
            {
                if (_stopped)
                {
                    return;
                }
                _queue.Enqueue((callback, state));
                Monitor.Pulse(_lock);
            }
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            Invoke(() => callback(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
        }

        /// <summary>Runs a function on the UI thread and waits for its result (exceptions are rethrown).</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
            {
                return func();
            }
            lock (_lock)
            {
                if (_stopped)
                {
                    throw new ObjectDisposedException("The phone has been turned off.");
                }
            }
            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                if (!done.Wait(TimeSpan.FromSeconds(60)))
                {
                    throw new TimeoutException("The UI thread has been busy for 60 s (the app hangs).");
                }
            }
            error?.Throw();
            return result;
        }

        /// <summary>Runs an action on the UI thread and waits for it.</summary>
        public void Invoke(Action action)
        {
            Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        /// <summary>Drops queued work and ends the thread.</summary>
        public void Stop()
        {
            lock (_lock)
            {
                _stopped = true;
                _queue.Clear();
                Monitor.Pulse(_lock);
            }
            if (!IsCurrent)
            {
                _thread.Join(TimeSpan.FromSeconds(5));
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                (SendOrPostCallback Callback, object State) item;
                lock (_lock)
                {
                    while (_queue.Count == 0 && !_stopped)
                    {
                        Monitor.Wait(_lock);
                    }
                    if (_stopped)
                    {
                        return;
                    }
                    item = _queue.Dequeue();
                    _running = true;
                }
                Run(() => item.Callback(item.State));
                bool drained;
                lock (_lock)
                {
                    drained = _queue.Count == 0 && !_stopped;
                }
                if (drained && Idle != null)
                {
                    Run(Idle);
                }
                lock (_lock)
                {
                    _running = false;
                    _lastDone = _clock.Elapsed;
                }
            }
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Error?.Invoke(e);
            }
        }
    }
}
