using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using CarteleriaDigitalTool;

namespace CarteleriaDigitalTool.Tests
{
    /// <summary>
    /// Drives the program's windows under X: real clicks and keys through xdotool, each test's
    /// steps inside a running message loop, modal windows answered as a user would.
    /// </summary>
    static class Ui
    {
        public static readonly string AppDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        public static readonly string Site = Path.Combine(AppDir, "site");
        public static readonly string Home = new Uri(Path.Combine(Site, "index.html")).AbsoluteUri;

        private static readonly List<Timer> timers = new List<Timer>();

        /// <summary>
        /// Clears the files that FormMain keeps in its folder and writes the settings it reads.
        /// </summary>
        public static void Settings(Action<ToolSettings> change = null)
        {
            foreach (var name in new[] { FormMain.BROWSER_ACTIVATION_PATH, FormMain.BROWSER_HISTORY_PATH, FormMain.BROWSER_BACK_ICON_PATH, FormMain.BROWSER_HOME_ICON_PATH, FormMain.BROWSER_LOADER_PATH })
            {
                File.Delete(Path.Combine(AppDir, name));
            }

            Directory.CreateDirectory(Site);
            File.WriteAllText(Path.Combine(Site, "index.html"), "<title>Home</title><a href=\"second.html\">Second</a> <a href=\"popup.html\" target=\"_blank\">Popup</a>");
            File.WriteAllText(Path.Combine(Site, "second.html"), "<title>Second</title>");
            File.WriteAllText(Path.Combine(Site, "popup.html"), "<title>Popup</title>");

            var settings = ToolSettings.Default;
            settings.BrowserUrl = Home;
            settings.StartAfterSeconds = 1;
            change?.Invoke(settings);
            settings.SaveAs(Path.Combine(AppDir, FormMain.TOOL_SETTINGS_PATH));
        }

        public static T Get<T>(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(target);
                var property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (property != null) return (T)property.GetValue(target);
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static void Call(object target, string name, params object[] args)
        {
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Shows the form in a message loop, runs the steps in it, then closes the form.
        /// </summary>
        public static void Run(Form form, Func<Task> steps)
        {
            ExceptionDispatchInfo error = null;
            form.Shown += async (sender, e) =>
            {
                try
                {
                    await steps();
                }
                catch (Exception ex)
                {
                    error = ExceptionDispatchInfo.Capture(ex);
                }
                form.Close();
            };
            Application.Run(form);
            timers.ForEach(timer => timer.Dispose());
            timers.Clear();
            error?.Throw();
        }

        public static async Task<bool> Until(Func<bool> done, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > milliseconds) return false;
                await Task.Delay(50);
            }
            return true;
        }

        public static void Xdotool(string arguments)
        {
            Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }).WaitForExit(10000);
        }

        /// <summary>
        /// A real click, by default at the control's centre.
        /// </summary>
        public static void Click(Control control, Point? at = null)
        {
            var point = control.PointToScreen(at ?? new Point(control.Width / 2, control.Height / 2));
            Xdotool($"mousemove {point.X} {point.Y} click 1");
        }

        /// <summary>
        /// From now on, a file dialog gets the path as its file name and is opened, and a message
        /// box is closed; the message boxes' captions are returned.
        /// </summary>
        public static List<string> AnswerModals(string path = null)
        {
            var captions = new List<string>();
            var answered = new HashSet<Form>();
            var timer = new Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                answered.RemoveWhere(form => !form.Visible);
                foreach (var form in Application.OpenForms.Cast<Form>().Where(form => form.Modal && form.Visible && answered.Add(form)).ToList())
                {
                    if (form.GetType().Name.Contains("MessageBox"))
                    {
                        captions.Add(form.Text);
                        form.Close();
                    }
                    else
                    {
                        // Opened after this tick, so a message box that the dialog shows is answered too.
                        Controls(form).OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                        var open = Controls(form).OfType<Button>().First(button => button.Text == "Open");
                        form.BeginInvoke((Action)open.PerformClick);
                    }
                }
            };
            timer.Start();
            timers.Add(timer);
            return captions;
        }

        /// <summary>
        /// The loader shows while the page loads.
        /// </summary>
        public static async Task Loaded(FormBrowser browser)
        {
            if (!await Until(() => !Get<FormLoader>(browser, "formLoader").Visible && !Get<CefSharp.WinForms.ChromiumWebBrowser>(browser, "browser").IsLoading)) throw new TimeoutException("No page");
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Controls(child)));
        }

        public static string[] Lines(string name)
        {
            var path = Path.Combine(AppDir, name);
            return File.Exists(path) ? File.ReadAllText(path).Split(new[] { "\r\n" }, StringSplitOptions.None) : new string[0];
        }

        /// <summary>
        /// START, the countdown, then a touch on the settings window; returns once the page is in.
        /// </summary>
        public static async Task<FormBrowser> Open(FormMain main)
        {
            var status = Get<Button>(main, "btnChangeStatus");
            status.PerformClick();
            if (!await Until(() => status.Text == "STOP")) throw new TimeoutException("No STOP");
            Click(main, new Point(10, main.ClientSize.Height - 10));
            if (!await Until(() => Get<FormBrowser>(main, "FormBrowser")?.Showing == true)) throw new TimeoutException("No browser");
            var browser = Get<FormBrowser>(main, "FormBrowser");
            await Loaded(browser);
            return browser;
        }
    }
}
