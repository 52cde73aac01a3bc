// Stand-in for Apple's AppKit framework (Xamarin.Mac): the main run loop, fed by queued work and by lines typed on the console.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace AppKit
{
    internal static class MainLoop
    {
        static Thread mainThread;
        static BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static BlockingCollection<string> lines = new BlockingCollection<string>();
        static bool inModal;
        static bool waiting;
        static bool endPending;

        internal static volatile bool Stopping;

        /// <summary>Whether the program's loop turns (from NSApplication.Main on); without it, work sent to the main thread runs at once.</summary>
        internal static volatile bool Running;

        internal static bool OnMainThread => mainThread == null || Thread.CurrentThread == mainThread;

        public static void Attach()
        {
            mainThread = Thread.CurrentThread;
            queue = new BlockingCollection<Action>();
            lines = new BlockingCollection<string>();
            Stopping = false;
        }

        /// <summary>Runs the action on the main thread and waits for it, as AppKit's InvokeOnMainThread does.</summary>
        public static void Invoke(Action action)
        {
            if (OnMainThread || Stopping || !Running)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static void BeginInvoke(Action action)
        {
            if (mainThread == null || !Running)
            {
                action();
                return;
            }
            queue.Add(action);
        }

        public static void Run()
        {
            if (StandIn.ReadConsole)
            {
                var reader = new Thread(ReadConsole) { IsBackground = true, Name = "console" };
                reader.Start();
            }
            while (!Stopping)
            {
                RunOnce(100);
            }
            Running = false;
        }

        public static void Stop() => Stopping = true;

        /// <summary>A line typed as if on the console; it is run as a command unless an alert takes it.</summary>
        public static void Type(string line)
        {
            lines.Add(line);
            queue.Add(RunTypedLines);
        }

        public static void EndInput()
        {
            lines.CompleteAdding();
            queue.Add(EndUnlessWaiting);
        }

        static void EndUnlessWaiting()
        {
            if (waiting)
            {
                endPending = true;
                return;
            }
            // Once no alert waits for input any more.
            if (inModal)
            {
                queue.Add(EndUnlessWaiting);
            }
            else if (StandIn.ReadConsole)
            {
                NSApplication.SharedApplication?.Terminate(null);
            }
        }

        /// <summary>Runs queued work for that long before the next typed line is taken, as time passing before the user acts.</summary>
        public static void Wait(TimeSpan time)
        {
            waiting = true;
            try
            {
                var end = DateTime.UtcNow + time;
                while (DateTime.UtcNow < end && !Stopping)
                {
                    RunOnce(50);
                }
            }
            finally
            {
                waiting = false;
                if (endPending)
                {
                    endPending = false;
                    queue.Add(EndUnlessWaiting);
                }
            }
        }

        /// <summary>Next typed line for a modal alert, running queued work meanwhile; null once input has ended.</summary>
        public static string ReadLine()
        {
            inModal = true;
            try
            {
                while (true)
                {
                    if (lines.TryTake(out var line))
                    {
                        return line;
                    }
                    if (lines.IsCompleted)
                    {
                        return null;
                    }
                    RunOnce(50);
                }
            }
            finally
            {
                inModal = false;
                // Lines typed ahead while the alert was open run once it is closed.
                queue.Add(RunTypedLines);
            }
        }

        static void RunOnce(int timeout)
        {
            if (!queue.TryTake(out var action, timeout))
            {
                return;
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                StandIn.Output.WriteLine($"[error] {e}");
            }
        }

        static void RunTypedLines()
        {
            while (!inModal && !waiting && lines.TryTake(out var line))
            {
                StandIn.Execute(line);
            }
        }

        static void ReadConsole()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                Type(line);
            }
            EndInput();
        }
    }
}
