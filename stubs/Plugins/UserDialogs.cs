// Stand-in for the Acr.UserDialogs package, which NuGet does not serve here: the loading
// indicator, alerts, confirms and success toasts the pages call through UserDialogs.Instance,
// written as text lines to UserDialogs.Output; a confirm reads its answer from UserDialogs.Input.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black,
        Clear,
        Gradient,
        None
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
        public string CancelText { get; set; } = "Cancel";
    }

    /// <summary>
    /// Needs no platform init and may be called from any thread.
    /// </summary>
    public class UserDialogs
    {
        static readonly object gate = new object();
        static readonly object inputGate = new object();
        static bool isLoading;
        static int pendingConfirms;

        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>Where dialogs are written, one line each.</summary>
        public static TextWriter Output { get; set; } = Console.Out;

        /// <summary>Where a confirm reads its answer, one line each.</summary>
        public static TextReader Input { get; set; } = Console.In;

        /// <summary>True between ShowLoading and the next HideLoading.</summary>
        public static bool IsLoading
        {
            get { lock (gate) return isLoading; }
        }

        /// <summary>Confirms still waiting for their answer line.</summary>
        public static int PendingConfirms
        {
            get { return Volatile.Read(ref pendingConfirms); }
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            lock (gate)
            {
                isLoading = true;
                Write("[loading]" + (title == null ? "" : " " + title));
            }
        }

        /// <summary>Closes whatever loading is shown; does nothing when none is.</summary>
        public void HideLoading()
        {
            lock (gate)
                isLoading = false;
        }

        public void Alert(string message, string title = null, string okText = null)
        {
            Write("[alert] " + WithTitle(title, message));
        }

        public void ShowSuccess(string message, int timeoutMillis)
        {
            Write("[success] " + message);
        }

        /// <summary>
        /// True when the answer line is "yes", "y", "ok" or the OkText (any case); any other line,
        /// or the end of the input, cancels.
        /// </summary>
        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            Write("[confirm] " + WithTitle(config.Title, config.Message) + " [" + config.OkText + "/" + config.CancelText + "]");
            Interlocked.Increment(ref pendingConfirms);
            return Task.Run(() =>
            {
                string line;
                try
                {
                    lock (inputGate)
                        line = Input.ReadLine();
                }
                finally
                {
                    Interlocked.Decrement(ref pendingConfirms);
                }
                if (line == null)
                    return false;
                line = line.Trim();
                return line.Equals("yes", StringComparison.OrdinalIgnoreCase)
                    || line.Equals("y", StringComparison.OrdinalIgnoreCase)
                    || line.Equals("ok", StringComparison.OrdinalIgnoreCase)
                    || (config.OkText != null && line.Equals(config.OkText.Trim(), StringComparison.OrdinalIgnoreCase));
            });
        }

        static string WithTitle(string title, string message)
        {
            return title == null ? message : title + ": " + message;
        }

        static void Write(string line)
        {
            lock (gate)
            {
                Output.WriteLine(line);
                Output.Flush();
            }
        }
    }
}
