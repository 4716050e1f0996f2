// The host of the device stand-in (stubs/Android), in place of the phone's launcher, screen and touch
// panel: starts the app as Android does (Device.Boot: the Application, then the MainLauncher activity),
// prints the screen as text and takes the user's touches as commands typed on standard input.
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Fenrolix.Host
{
    /// <summary>
    /// Runs the app in place of a phone: commands from the arguments and then from standard input
    /// each go through Do, which runs them on the UI thread through Device.Run inside Answer's
    /// timeout, waits for the device to go idle, holds back repeated touches to the Pace, and then
    /// prints the screen. Find resolves a name to a visible view in the topmost dialog or activity,
    /// first by id name and then by text, taking the n-th match when a trailing number is given.
    /// The static counters mark how much of the device's toast, outside-intent, print and error
    /// lists has already been printed.
    /// </summary>
    public static class Program
    {
        private const string Help = @"Commands (one per line; the screen is printed after each):
  tap <id|text> [n]    tap the visible view with that id name or text, the n-th (from 0) of several;
                       in a dialog, its button's text
  type <id> <text>     type text into a field (replaces its text)
  pick <id> <n>        pick item n (from 0) of a spinner, list, auto-complete drop-down or recycler view
  date [<id>] <yyyy-mm-dd>  set the date on the visible date picker (or the one with that id)
  choose <n>           in the share picker, share with app n (back backs out)
  back                 the Back key
  swipe left|right     swipe across the screen
  notification <n>     open notification n
  broadcast <action> [<name>=<text> ...]
                       send a broadcast with that action (and those string extras)
  wait <minutes>       leave the device for that long (its clock moves on)
  location <lat> <lng> the device's last location fix
  location allow|deny  allow or deny the app the location permissions (phone settings)
  android <api level>  the device's Android version (e.g. 23 for Android 6.0)
  webview <version>    the installed WebView's version (e.g. 48.0.2564.106)
  reboot               restart the device: the app's process ends, then the boot broadcast is sent
  screen               print the screen again
  help                 this text
  quit                 leave";

        /// <summary>A user's touches on different views come no faster than this (the app throttles some: the
        /// menu's 750 ms); the same touch repeated comes at once (the logo's five taps within 3 s).</summary>
        private const int Pace = 1000;

        /// <summary>How long the UI thread may stay busy before the app counts as not responding.</summary>
        private const int NotResponding = 15000;

        /// <summary>
        /// Indexes into Device.Toasts, Outside, PrintJobs and Errors up to which Screen has already
        /// printed, so each entry is printed once; Kill zeroes them together with the app's
        /// process.
        /// </summary>
        private static int _toasts, _outside, _prints, _errors;
        private static string _previous;

        /// <summary>Commands given as arguments run before the app starts (e.g. the device's location).</summary>
        private static void Main(string[] args)
        {
            try
            {
                foreach (var command in args)
                    Console.Write("> " + command + Environment.NewLine + Do(command));
                Console.WriteLine("Starting the app (help lists the commands)");
                Console.Write(Start());
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                    if (line.Trim().Length > 0)
                        Console.Write("> " + line.Trim() + Environment.NewLine + Do(line.Trim()));
            }
            catch (TimeoutException e)
            {
                Console.WriteLine("! " + e.Message);
                Environment.Exit(1);
            }
        }

        /// <summary>Starts the app as a new process of it (Device.Boot) and gives the screen.</summary>
        public static string Start()
        {
            Kill();
            _previous = null;
            Answer(() => Device.Boot(), 30000);
            return Print();
        }

        /// <summary>The app's process ends; what the screen listed goes with it.</summary>
        private static void Kill()
        {
            Device.Kill();
            _toasts = _outside = _prints = _errors = 0;
        }

        /// <summary>Runs one command and gives the screen after it, or why the screen refused it.</summary>
        public static string Do(string line)
        {
            var started = Environment.TickCount64;
            try
            {
                var shown = false;
                if (line.StartsWith("wait ") && double.TryParse(line[5..], System.Globalization.CultureInfo.InvariantCulture, out var minutes) && minutes >= 0)
                    Answer(() => { Device.Wait((long)(minutes * 60000)); shown = true; }, NotResponding);
                else
                    Answer(() => Device.Run(() => shown = Execute(line)), NotResponding);
                if (!shown)
                    return Help + Environment.NewLine;
            }
            catch (Refused e)
            {
                return "! " + e.Message + Environment.NewLine;
            }
            catch (Exception e) when (e is not TimeoutException)
            {
                return "! " + e + Environment.NewLine;
            }
            Device.WaitIdle();
            if (line != _previous)
                Thread.Sleep((int)Math.Max(0, Pace - (Environment.TickCount64 - started)));
            _previous = line;
            return Print();
        }

        /// <summary>Waits for work that needs the UI thread; if it stays blocked, the app is not responding and it throws.</summary>
        private static void Answer(Action work, int timeoutMs)
        {
            var task = Task.Run(work);
            if (!((IAsyncResult)task).AsyncWaitHandle.WaitOne(timeoutMs))
                throw new TimeoutException($"the app is not responding: its UI thread has been blocked for {timeoutMs / 1000} s");
            task.GetAwaiter().GetResult();
        }

        /// <summary>Runs a command on the UI thread; false when there is nothing new to print.</summary>
        private static bool Execute(string line)
        {
            var parts = line.Split(' ', 2, StringSplitOptions.TrimEntries);
            var arg = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "tap":
                    var dialog = TopDialog();
                    if (dialog != null && dialog.ButtonTexts.Any(b => string.Equals(b, arg, StringComparison.OrdinalIgnoreCase)))
                        dialog.PerformButton(arg);
                    else
                        ViewDump.Tap(Find(arg));
                    return true;
                case "type":
                    var typed = arg.Split(' ', 2);
                    var field = Find(typed[0]) as TextView ?? throw new Refused(typed[0] + " takes no text");
                    field.RequestFocus();
                    field.Text = typed.Length > 1 ? typed[1] : "";
                    return true;
                case "pick":
                    var picked = arg.Split(' ');
                    Pick(Find(picked[0]), picked.Length > 1 && int.TryParse(picked[1], out var n) ? n : -1);
                    return true;
                case "date":
                    var dated = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var picker = (dated.Length > 1 ? Find(dated[0]) : Visible(TopDialog()?.ContentView ?? Device.Top?.ContentView).OfType<DatePicker>().FirstOrDefault()) as DatePicker ?? throw new Refused("no visible date picker");
                    if (dated.Length == 0 || !DateTime.TryParseExact(dated[^1], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var day))
                        throw new Refused("date takes a date as yyyy-mm-dd");
                    picker.UpdateDate(day.Year, day.Month - 1, day.Day);
                    return true;
                case "choose":
                    if (Device.Chooser == null || !int.TryParse(arg, out var target) || target < 0 || target >= Device.ShareTargets.Count)
                        throw new Refused("no share target " + arg);
                    Device.Choose(target);
                    return true;
                case "back":
                    Device.Back();
                    return true;
                case "swipe":
                    Swipe(arg == "right");
                    return true;
                case "notification":
                    lock (Device.Notifications)
                        if (!int.TryParse(arg, out n) || n < 0 || n >= Device.Notifications.Count)
                            throw new Refused("no notification " + arg);
                    Device.OpenNotification(n);
                    return true;
                case "broadcast":
                    var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var broadcast = new Intent(words.FirstOrDefault() ?? "");
                    foreach (var extra in words.Skip(1).Select(w => w.Split('=', 2)))
                        broadcast.PutExtra(extra[0], extra.Length > 1 ? extra[1] : "");
                    Device.SendBroadcast(broadcast);
                    return true;
                case "location":
                    Location(arg);
                    return true;
                case "android":
                    // A real device's Build.VERSION.SDK_INT is fixed, but here the reported
                    // version is changed while the app keeps running.
                    Build.VERSION.SdkInt = int.TryParse(arg, out var level) && level > 0 ? (BuildVersionCodes)level : throw new Refused("android takes an API level, e.g. 23");
                    return true;
                case "webview":
                    Device.WebViewVersion = int.TryParse(arg.Split('.')[0], out _) ? arg : throw new Refused("webview takes a version, e.g. 48.0.2564.106");
                    return true;
                case "reboot":
                    Kill();
                    Device.SendBroadcast(new Intent(Intent.ActionBootCompleted));
                    return true;
                case "screen":
                    return true;
                default:
                    return false;
            }
        }

        private static void Location(string arg)
        {
            var permissions = new[] { Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation };
            var numbers = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (arg == "allow")
                Device.Permissions.UnionWith(permissions);
            else if (arg == "deny")
                Device.Permissions.ExceptWith(permissions);
            else if (numbers.Length == 2 && double.TryParse(numbers[0], System.Globalization.CultureInfo.InvariantCulture, out var latitude)
                     && double.TryParse(numbers[1], System.Globalization.CultureInfo.InvariantCulture, out var longitude))
                Device.LastLocation = new Android.Locations.Location { Latitude = latitude, Longitude = longitude };
            else
                throw new Refused("location takes allow, deny or a latitude and a longitude");
        }

        private static void Pick(View view, int n)
        {
            var (count, pick) = view switch
            {
                AutoCompleteTextView auto => (auto.IsPopupShowing ? Count(auto.Adapter) : 0, () => auto.PerformCompletion(n)),
                Spinner spinner => (Count(spinner.Adapter), () => spinner.PerformItemClick(n)),
                AdapterView list => (int.MaxValue, () => list.PerformItemClick(n)),
                RecyclerView recycler => (recycler.ChildCount, () => recycler.GetChildAt(n).PerformClick()),
                _ => (0, (Action)null),
            };
            if (n < 0 || n >= count)
                throw new Refused($"no item {n} to pick in {Device.ResourceName(view.Id)}");
            pick();
        }

        private static int Count(IAdapter adapter) => (adapter as BaseAdapter)?.Count ?? 0;

        /// <summary>A quick move across most of the screen's width.</summary>
        private static void Swipe(bool toRight)
        {
            var top = Device.Top ?? throw new Refused("the app is closed");
            float from = Device.ScreenWidth * (toRight ? 0.1f : 0.9f), to = Device.ScreenWidth * (toRight ? 0.9f : 0.1f), y = Device.ScreenHeight / 2f;
            var time = Environment.TickCount64;
            // Only a down and an up event are sent, with no move events between them as a finger's
            // swipe on a real touch panel would deliver.
            top.DispatchTouchEvent(MotionEvent.Obtain(time, time, MotionEventActions.Down, from, y, 0));
            top.DispatchTouchEvent(MotionEvent.Obtain(time, time, MotionEventActions.Up, to, y, 0));
        }

        private static Dialog TopDialog()
        {
            lock (Device.Dialogs)
                return Device.Dialogs.LastOrDefault();
        }

        /// <summary>The visible view with that id name, else with that text, in the topmost window; "name n" is
        /// the n-th (from 0) of several.</summary>
        private static View Find(string name)
        {
            var dialog = TopDialog();
            var views = Visible(dialog == null ? Device.Top?.ContentView : dialog.ContentView).ToList();
            var space = name.LastIndexOf(' ');
            var nth = -1;
            var numbered = space > 0 && int.TryParse(name[(space + 1)..], out nth) && nth >= 0;
            foreach (var (key, index) in numbered ? new[] { (name, 0), (name[..space], nth) } : new[] { (name, 0) })
            {
                var found = views.Where(v => v.Id != View.NoId && Device.ResourceName("id", v.Id) == key).ToList();
                if (found.Count == 0)
                    found = views.Where(v => v is TextView t && string.Equals(t.Text, key, StringComparison.OrdinalIgnoreCase)).ToList();
                if (index < found.Count)
                    return found[index];
            }
            throw new Refused("no visible view " + name);
        }

        private static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    foreach (var child in Visible(group.GetChildAt(i)))
                        yield return child;
        }

        /// <summary>The top activity, the showing dialogs, and what came up since the last print.</summary>
        private static string Print()
        {
            var screen = new StringBuilder();
            Answer(() => Device.Run(() => Screen(screen)), NotResponding);
            return screen.ToString();
        }

        private static void Screen(StringBuilder screen)
        {
            var top = Device.Top;
            screen.AppendLine("== " + (top == null ? "(the app is closed)" : top.GetType().Name));
            if (top != null)
                screen.Append(ViewDump.Text(top.ContentView));
            foreach (var dialog in Device.Dialogs.ToList())
            {
                screen.AppendLine(string.Join(": ", new[] { "-- dialog", dialog.Title, (dialog as AlertDialog)?.Message }.Where(t => !string.IsNullOrEmpty(t))));
                if (dialog.ContentView != null)
                    foreach (var view in ViewDump.Text(dialog.ContentView).Split('\n', StringSplitOptions.RemoveEmptyEntries))
                        screen.AppendLine("   " + view);
                if (dialog.ButtonTexts.Count > 0)
                    screen.AppendLine("   buttons: " + string.Join(" | ", dialog.ButtonTexts));
            }
            lock (Device.Toasts)
                for (; _toasts < Device.Toasts.Count; _toasts++)
                    screen.AppendLine("toast: " + Device.Toasts[_toasts]);
            lock (Device.Notifications)
                for (var i = 0; i < Device.Notifications.Count; i++)
                    screen.AppendLine($"notification {i}: {Device.Notifications[i].Title}: {Device.Notifications[i].Text}");
            foreach (var service in Device.RunningServices)
                screen.AppendLine("service: " + service);
            lock (Device.Outside)
                for (; _outside < Device.Outside.Count; _outside++)
                    screen.AppendLine("leaves the app: " + Describe(Device.Outside[_outside]));
            lock (Device.PrintJobs)
                for (; _prints < Device.PrintJobs.Count; _prints++)
                    screen.AppendLine("print: " + Device.PrintJobs[_prints]);
            if (Device.Chooser != null)
                screen.AppendLine("-- share with: " + string.Join(" | ", Device.ShareTargets.Select((t, i) => $"{i} {t}")));
            lock (Device.Errors)
                for (; _errors < Device.Errors.Count; _errors++)
                    screen.AppendLine("error: " + Device.Errors[_errors]);
        }

        private static string Describe(Intent intent) => string.Join(" ", new[] { intent.Action, intent.Data?.ToString(), intent.Type }.Where(s => !string.IsNullOrEmpty(s)));

        /// <summary>A command the screen does not allow (no such view, nothing to pick).</summary>
        private sealed class Refused(string message) : Exception(message);
    }
}
