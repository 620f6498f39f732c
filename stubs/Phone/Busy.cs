// Stand-in for the phone (stubs/Phone): what tells the phone that the app is still busy (HTTP requests in flight, short Task.Delay waits).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Phone
{
    /// <summary>
    /// Counts the HTTP requests in flight in this process (HttpClient's own activity), so that the
    /// phone does not take the app for idle while it waits for the server.
    /// </summary>
    static class HttpRequests
    {
        static int inFlight;
        static ActivityListener listener;
        static readonly object gate = new object();

        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Listen()
        {
            lock (gate)
            {
                if (listener != null)
                    return;
                listener = new ActivityListener
                {
                    ShouldListenTo = source => source.Name == "System.Net.Http",
                    Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.PropagationData,
                    ActivityStarted = activity =>
                    {
                        if (IsRequest(activity))
                            Interlocked.Increment(ref inFlight);
                    },
                    ActivityStopped = activity =>
                    {
                        if (IsRequest(activity) && Interlocked.Decrement(ref inFlight) < 0)
                            Interlocked.Exchange(ref inFlight, 0);
                    },
                };
                ActivitySource.AddActivityListener(listener);
            }
        }

        static bool IsRequest(Activity activity) =>
            activity.OperationName != null && activity.OperationName.EndsWith("HttpRequestOut", StringComparison.Ordinal);
    }

    /// <summary>
    /// Counts the short Task.Delay waits pending in this process (at most a few seconds long, as
    /// in "await Task.Delay(800)" before the app goes on), so that the phone does not take the app
    /// for idle in the middle of one. Long delays (such as the 25 s request timeouts) do not count,
    /// nor do those that nothing awaits or that only the runtime's own polling awaits (a test
    /// host's wait for its parent process).
    /// Reads the runtime's timer queues; when that is not possible it counts nothing.
    /// </summary>
    static class ShortDelays
    {
        static readonly Type queueType = typeof(Timer).Assembly.GetType("System.Threading.TimerQueue");
        static readonly Type timerType = typeof(Timer).Assembly.GetType("System.Threading.TimerQueueTimer");
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly PropertyInfo instances = queueType?.GetProperty("Instances", Any);
        static readonly MethodInfo timersOf = queueType?.GetMethod("GetTimersForDebugger", Any);
        static readonly FieldInfo state = timerType?.GetField("_state", Any);
        static readonly FieldInfo dueTime = timerType?.GetField("_dueTime", Any);
        static readonly FieldInfo canceled = timerType?.GetField("_canceled", Any);
        static readonly FieldInfo waiter = typeof(Task).GetField("m_continuationObject", Any);
        static readonly HashSet<Task> seen = new HashSet<Task>();
        static bool broken = instances == null || timersOf == null || state == null || dueTime == null || canceled == null || waiter == null;

        public static int Pending(TimeSpan longest)
        {
            if (broken)
                return 0;
            lock (seen)
            {
                try
                {
                    foreach (object queue in (Array)instances.GetValue(null))
                    {
                        if (queue == null)
                            continue;
                        // The queue's timers change under its own lock; walking them outside it can
                        // miss some.
                        lock (queue)
                        {
                            foreach (object timer in (IEnumerable)timersOf.Invoke(queue, null))
                            {
                                if ((bool)canceled.GetValue(timer))
                                    continue;
                                object owner = state.GetValue(timer);
                                if (owner == null || !owner.GetType().Name.Contains("DelayPromise") || AwaitedByTheRuntimeOrNothing(waiter.GetValue(owner)))
                                    continue;
                                uint due = (uint)dueTime.GetValue(timer);
                                if (due != uint.MaxValue && due <= longest.TotalMilliseconds)
                                    seen.Add((Task)owner);
                            }
                        }
                    }
                    // A delay that has left its queue still counts until it has completed: its timer
                    // may fire a moment later on another thread.
                    seen.RemoveWhere(delay => delay.IsCompleted);
                    return seen.Count;
                }
                catch (Exception)
                {
                    broken = true;
                    return 0;
                }
            }
        }

        static bool AwaitedByTheRuntimeOrNothing(object continuation)
        {
            if (continuation == null)
                return true;
            var machine = continuation.GetType().GetField("StateMachine", Any)?.GetValue(continuation);
            var type = machine?.GetType() ?? (continuation as Delegate)?.Method.DeclaringType;
            return type != null && type.Assembly.GetName().Name.StartsWith("System.", StringComparison.Ordinal);
        }
    }
}
