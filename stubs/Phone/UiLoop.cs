// Stand-in for the phone's UI thread: a single-threaded SynchronizationContext. Each input runs on
// it, then every continuation posted back to it, until no async void handler is still running or
// the app waits for the user to answer an alert.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace JalsaNo.Phone
{
    public sealed class UiLoop : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private int running;
        private Thread thread;

        /// <summary>
        /// True while the app waits for the user, so the loop gives the prompt back.
        /// </summary>
        public Func<bool> WaitsForUser { get; set; } = () => false;

        /// <summary>
        /// Runs whenever the queue is empty, as a renderer would after a change; it may post more work.
        /// </summary>
        public Action Idle { get; set; } = () => { };

        /// <summary>
        /// Gets an exception that a handler let out; the phone goes on.
        /// </summary>
        public Action<Exception> Failed { get; set; } = e => Console.WriteLine(e);

        public bool IsLoopThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsLoopThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(_ => { try { d(state); } finally { done.Set(); } }, null);
                done.Wait();
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        public override SynchronizationContext CreateCopy() => this;

        public void Run(Action action)
        {
            thread = Thread.CurrentThread;
            SynchronizationContext previous = Current;
            SetSynchronizationContext(this);
            try
            {
                Invoke(_ => action(), null);
                while (true)
                {
                    while (queue.TryTake(out var item))
                    {
                        Invoke(item.callback, item.state);
                    }
                    Invoke(_ => Idle(), null);
                    if (queue.Count > 0)
                    {
                        continue;
                    }
                    if (Volatile.Read(ref running) == 0 || WaitsForUser())
                    {
                        return;
                    }
                    if (queue.TryTake(out var next, 50))
                    {
                        Invoke(next.callback, next.state);
                    }
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        private void Invoke(SendOrPostCallback callback, object state)
        {
            try
            {
                callback(state);
            }
            catch (Exception e)
            {
                Failed(e);
            }
        }
    }
}
