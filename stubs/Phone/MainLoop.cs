// Stand-in for the phone (stubs/Phone): the phone's single main thread and its SynchronizationContext.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Phone
{
    /// <summary>
    /// The phone's main thread: one thread pumping a queue of work items, installed as its own
    /// SynchronizationContext so that page code resumes on it after an await. It remembers when it
    /// last ran something, which tells when the app has gone quiet.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue =
            new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        readonly Stopwatch clock = Stopwatch.StartNew();
        int pending;
        long lastActivityTicks;

        /// <summary>Called (on the main thread) with what a work item threw.</summary>
        public Action<Exception> Error;

        /// <summary>Called (on the main thread) after each work item.</summary>
        public Action AfterEach;

        public MainLoop(string name)
        {
            thread = new Thread(Pump) { IsBackground = true, Name = name };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        public bool IsStopped => queue.IsAddingCompleted;

        /// <summary>Work items posted and not finished yet (the one running counts).</summary>
        public int Pending => Volatile.Read(ref pending);

        /// <summary>Time since the last work item finished.</summary>
        public TimeSpan SinceLastActivity =>
            TimeSpan.FromTicks(Math.Max(0, clock.Elapsed.Ticks - Interlocked.Read(ref lastActivityTicks)));

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref pending);
            try
            {
                queue.Add((d, state));
            }
            catch (InvalidOperationException)
            {
                // Stopped: whatever an old phone's timers still post goes nowhere.
                Interlocked.Decrement(ref pending);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            Invoke(() => d(state)).GetAwaiter().GetResult();
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the action on the main thread; the task ends when it has run.</summary>
        public Task Invoke(Action action)
        {
            return InvokeAsync(() =>
            {
                action();
                return Task.FromResult(true);
            });
        }

        /// <summary>Starts the async function on the main thread; the task is the function's own.</summary>
        public Task<T> InvokeAsync<T>(Func<Task<T>> function)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(async _ =>
            {
                try
                {
                    done.TrySetResult(await function());
                }
                catch (Exception e)
                {
                    done.TrySetException(e);
                }
            }, null);
            if (IsStopped)
                done.TrySetCanceled();
            return done.Task;
        }

        void Pump()
        {
            SetSynchronizationContext(this);
            foreach (var item in queue.GetConsumingEnumerable())
            {
                SetSynchronizationContext(this);
                try
                {
                    item.Callback(item.State);
                }
                catch (Exception e)
                {
                    Report(e);
                }
                try
                {
                    AfterEach?.Invoke();
                }
                catch (Exception e)
                {
                    Report(e);
                }
                Interlocked.Exchange(ref lastActivityTicks, clock.Elapsed.Ticks);
                Interlocked.Decrement(ref pending);
            }
        }

        void Report(Exception e)
        {
            try
            {
                Error?.Invoke(e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Stops taking work; the thread ends once the queue is empty.</summary>
        public void Dispose()
        {
            try
            {
                queue.CompleteAdding();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
