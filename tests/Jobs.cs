/*
 * Drives the settings window and the full-screen browser through whole user jobs, one xUnit test
 * per job, and checks what each job leaves on the controls, in files under AppDir and on a local
 * FTP server. Each test first writes stored settings with Settings, then either starts the program
 * through its real entry point with RunProgram or builds a FormMain and drives it inside Run.
 * Tests read private controls and fields with Get, answer modal dialogs with AnswerModals and poll
 * with Until. The Windows collection keeps them from running in parallel, since they share AppDir,
 * the open forms and the browser runtime. FtpServer starts a throwaway pyftpdlib server that the
 * FTP test points its settings at.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp.WinForms;
using Xunit;
using static CarteleriaDigitalTool.Tests.Ui;

namespace CarteleriaDigitalTool.Tests
{
    /// <summary>
    /// One test a job of the program, run as a user runs it: the program's own windows, real clicks
    /// and keys, pages as files, a local FTP server.
    /// </summary>
    [Collection("Windows")]
    public class Jobs
    {
        /// <summary>
        /// Matches a log timestamp: four-digit year, two-digit month and day, a space, then hours,
        /// minutes and seconds of two digits each.
        /// </summary>
        private const string Stamp = @"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d";

        /// <summary>
        /// Runs Program.Main as the exe does and checks its settings window once it is up.
        /// </summary>
        private static void RunProgram(string[] args, Action<FormMain> check)
        {
            // Holds a failure from check so it can be rethrown on the test thread after the
            // message loop has ended, rather than escaping from the Tick handler into the loop.
            Exception error = null;
            // A WinForms Timer ticks only through the message loop, so check runs only once Main
            // has shown its window and Application is pumping.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                // Stopped first so check runs once, even if it is slow.
                timer.Stop();
                // Single also asserts that Main opened exactly one settings window.
                var main = Application.OpenForms.OfType<FormMain>().Single();
                try
                {
                    check(main);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // Closing the main window, even after a failed check, ends Main's loop so the
                // Invoke below returns instead of hanging the test.
                main.Close();
            };
            timer.Start();
            // Runs Main with args exactly as the exe would, and blocks until the loop ends.
            typeof(FormMain).Assembly.EntryPoint.Invoke(null, new object[] { args });
            timer.Dispose();
            if (error != null) throw error;
        }

        [Fact]
        public void StartShowsStoredSettingsClamped()
        {
            // Stores out-of-range values, and the window is expected to show inactivity 0 as 3,
            // back location 12 as index 9 and home size -1 as index 0; the in-range port 2121 is
            // shown unchanged.
            Settings(settings =>
            {
                settings.BrowserInactivitySeconds = 0;
                settings.BackButtonLocation = 12;
                settings.HomeButtonSize = -1;
                settings.FtpPort = 2121;
            });

            RunProgram(new string[0], main =>
            {
                Assert.Equal("START", Get<Button>(main, "btnChangeStatus").Text);
                Assert.Equal(Home, Get<TextBox>(main, "txtBrowserUrl").Text);
                Assert.Equal(3, Get<NumericUpDown>(main, "txtBrowserInactivitySeconds").Value);
                Assert.Equal(2121, Get<NumericUpDown>(main, "txtFtpPort").Value);
                Assert.Equal(9, Get<ComboBox>(main, "cmbBackButtonLocation").SelectedIndex);
                Assert.Equal(0, Get<ComboBox>(main, "cmbHomeButtonSize").SelectedIndex);
            });
        }

        [Fact]
        public void StartWithSlashStartBeginsTheCountdown()
        {
            // With /start the status button shows the countdown's first value, here 30, instead of
            // START.
            Settings(settings => settings.StartAfterSeconds = 30);

            RunProgram(new[] { "/start" }, main => Assert.Equal("30", Get<Button>(main, "btnChangeStatus").Text));
        }

        [Fact]
        public void SaveSettingsWritesTheControls()
        {
            Settings();
            var main = new FormMain();
            Run(main, async () =>
            {
                // Collects the caption of every modal the program opens, answering each one; a
                // single "Settings" caption means one confirmation and no error.
                var captions = AnswerModals();
                // The spaces around the URL check that saving trims it.
                Get<TextBox>(main, "txtBrowserUrl").Text = " http://127.0.0.1/kiosk ";
                Get<NumericUpDown>(main, "txtFtpUploadMinutes").Value = 7;
                Get<ComboBox>(main, "cmbBackButtonLocation").SelectedIndex = 4;

                Get<Button>(main, "btnSaveSettings").PerformClick();

                var saved = ToolSettings.Deserialize(File.ReadAllText(Path.Combine(AppDir, FormMain.TOOL_SETTINGS_PATH)));
                Assert.Equal("http://127.0.0.1/kiosk", saved.BrowserUrl);
                Assert.Equal(7, saved.FtpUploadMinutes);
                Assert.Equal(4, saved.BackButtonLocation);
                Assert.Equal(new[] { "Settings" }, captions);
                // Keeps the delegate async, as Run expects.
                await Task.CompletedTask;
            });
        }

        [Fact]
        public void ChangeImagesCopiesTheChosenFiles()
        {
            Settings();
            var chosen = Path.Combine(Site, "chosen.png");
            using (var image = new Bitmap(7, 7)) image.Save(chosen);
            var main = new FormMain();
            Run(main, async () =>
            {
                // Modals are answered with the chosen file, so each change button receives the
                // same 7-by-7 image.
                var captions = AnswerModals(chosen);

                foreach (var button in new[] { "btnChangeBackIcon", "btnChangeHomeIcon", "btnChangeImageLoader" })
                {
                    Get<Button>(main, button).PerformClick();
                }

                Assert.Equal(new[] { "Settings", "Settings", "Settings" }, captions);
                foreach (var name in new[] { FormMain.BROWSER_BACK_ICON_PATH, FormMain.BROWSER_HOME_ICON_PATH, FormMain.BROWSER_LOADER_PATH })
                {
                    // Each target file must be a byte-for-byte copy of the chosen image.
                    Assert.Equal(File.ReadAllBytes(chosen), File.ReadAllBytes(Path.Combine(AppDir, name)));
                }
                await Task.CompletedTask;
            });
        }

        [Fact]
        public void ScheduleTaskReplacesTheLogonTask()
        {
            Settings();
            var tasks = Path.Combine(AppDir, "tasks");
            Directory.CreateDirectory(tasks);
            // Points the program's task scheduler at a scratch folder, where an existing logon
            // task for old.exe is seeded.
            Environment.SetEnvironmentVariable("TASKSCHEDULER_DIR", tasks);
            File.WriteAllText(Path.Combine(tasks, "WelroNixTask.task"), "Trigger=Logon\nProgram=old.exe\nArguments=\nEnabled=True\n");
            var main = new FormMain();
            Run(main, async () =>
            {
                var captions = AnswerModals();

                Get<Button>(main, "btnScheduleTask").PerformClick();

                Assert.Equal(new[] { "Schedule Task" }, captions);
                // The task keeps its logon trigger and Enabled flag but now runs the test's entry
                // assembly with /start.
                Assert.Equal(new[] { "Trigger=Logon", "Program=" + Assembly.GetEntryAssembly().Location, "Arguments=/start", "Enabled=True" }, File.ReadAllLines(Path.Combine(tasks, "WelroNixTask.task")));
                await Task.CompletedTask;
            });
        }

        [Fact]
        public void StartCountsDownThenStopCancels()
        {
            Settings(settings => settings.StartAfterSeconds = 2);
            var main = new FormMain();
            Run(main, async () =>
            {
                var status = Get<Button>(main, "btnChangeStatus");

                status.PerformClick();
                Assert.Equal("2", status.Text);
                // Waiting for "1" proves the countdown ticks once a second before it is cancelled.
                Assert.True(await Until(() => status.Text == "1"));
                status.PerformClick();
                Assert.Equal("START", status.Text);
                // The wait outlasts the 2-second countdown, so START here shows the cancelled
                // countdown never fires later.
                await Task.Delay(1500);
                Assert.Equal("START", status.Text);

                status.PerformClick();
                // Left to run, the countdown ends in STOP: the settings window minimizes and the
                // mouse-down watch is armed.
                Assert.True(await Until(() => status.Text == "STOP"));
                Assert.Equal(FormWindowState.Minimized, main.WindowState);
                Assert.True(Get<bool>(main, "detectMouseDown"));

                status.PerformClick();
                Assert.Equal("START", status.Text);
                // Stopping resets the button and sets the stopped flag.
                Assert.True(Get<bool>(main, "stopped"));
            });
        }

        [Fact]
        public void TouchOpensTheBrowserFullScreenWithTheSetButtons()
        {
            Settings(settings =>
            {
                settings.BackButtonLocation = 5;
                settings.BackButtonSize = 2;
                settings.HomeButtonLocation = 9;
                settings.HomeButtonSize = 0;
                settings.ImageLoaderSize = 2;
            });
            using (var image = new Bitmap(7, 7)) image.Save(Path.Combine(AppDir, FormMain.BROWSER_HOME_ICON_PATH));
            var main = new FormMain();
            Run(main, async () =>
            {
                var browser = await Open(main);

                // On a 1920-by-1080 screen, back at location 5 and size 2 sits at (1760, 920) as
                // 150-by-150, and home at location 9 and size 0 sits at (930, 510) as 50-by-50.
                var screen = Screen.PrimaryScreen.Bounds;
                var back = Get<Button>(browser, "btnBack");
                var home = Get<Button>(browser, "btnHome");
                Assert.Equal(screen, browser.Bounds);
                Assert.Equal(Home, Get<ChromiumWebBrowser>(browser, "browser").Address);
                Assert.Equal(new Rectangle(screen.Width - 160, screen.Height - 160, 150, 150), back.Bounds);
                Assert.Equal(new Rectangle((screen.Width - 60) / 2, (screen.Height - 60) / 2, 50, 50), home.Bounds);
                // A width of 7 shows the home button uses the image saved to
                // BROWSER_HOME_ICON_PATH above.
                Assert.Equal(7, home.BackgroundImage.Width);
                Assert.Equal(new Size(400, 400), Get<FormLoader>(browser, "formLoader").Size);
                // Opening the browser adds an empty line and then a timestamp line to the
                // activation log.
                Assert.Matches("^$", Lines(FormMain.BROWSER_ACTIVATION_PATH)[0]);
                Assert.Matches("^" + Stamp + "$", Lines(FormMain.BROWSER_ACTIVATION_PATH)[1]);
            });
        }

        private static LinkLabel Link(FormBrowser browser, string text)
        {
            // Finds the page link by its text among the LinkLabels inside the view's first child
            // control; Single throws unless exactly one matches.
            return Get<ChromiumWebBrowser>(browser, "browser").Controls[0].Controls.OfType<LinkLabel>().Single(link => link.Text == text);
        }

        [Fact]
        public void BrowsingLogsEachPageAndBackHomeAndPopupsStayInTheView()
        {
            // Both buttons share location 9; neither is visible on the home page, and both appear
            // once the view leaves it.
            Settings(settings => settings.BackButtonLocation = settings.HomeButtonLocation = 9);
            var main = new FormMain();
            Run(main, async () =>
            {
                var browser = await Open(main);
                var view = Get<ChromiumWebBrowser>(browser, "browser");
                var back = Get<Button>(browser, "btnBack");
                var home = Get<Button>(browser, "btnHome");
                var offUiThread = false;
                // With |= the flag stays true once any navigation event is raised off the UI
                // thread.
                browser.OnNavigated += url => offUiThread |= browser.InvokeRequired;
                Assert.False(back.Visible);
                Assert.False(home.Visible);

                Click(Link(browser, "Second"));
                Assert.True(await Until(() => Lines(FormMain.BROWSER_HISTORY_PATH).Last().EndsWith("second.html")));
                // A history line is a timestamp, four spaces and the full address the view shows.
                Assert.Matches("^" + Stamp + "    " + Regex.Escape(view.Address) + "$", Lines(FormMain.BROWSER_HISTORY_PATH).Last());
                Assert.True(back.Visible);
                Assert.True(home.Visible);

                back.PerformClick();
                Assert.True(await Until(() => Lines(FormMain.BROWSER_HISTORY_PATH).Last().EndsWith(Home)));
                Assert.False(back.Visible);

                Click(Link(browser, "Popup"));
                // The popup must load in the same view: a second FormBrowser would fail the Single
                // check below.
                Assert.True(await Until(() => view.Address.EndsWith("popup.html") && !view.IsLoading));
                Assert.Single(Application.OpenForms.OfType<FormBrowser>());

                home.PerformClick();
                Assert.True(await Until(() => Lines(FormMain.BROWSER_HISTORY_PATH).Last().EndsWith(Home)));
                Assert.False(home.Visible);
                Assert.False(offUiThread);
            });
        }

        [Fact]
        public void InactivityHidesAndTheNextTouchReopensAtTheHomePage()
        {
            Settings(settings => settings.BrowserInactivitySeconds = 2);
            var main = new FormMain();
            Run(main, async () =>
            {
                var browser = await Open(main);
                var view = Get<ChromiumWebBrowser>(browser, "browser");
                Click(Link(browser, "Second"));

                // With 2 seconds of inactivity the browser hides and minimizes, and the settings
                // window arms its mouse-down watch for the next touch.
                Assert.True(await Until(() => !browser.Showing));
                Assert.Equal(FormWindowState.Minimized, browser.WindowState);
                Assert.True(Get<bool>(main, "detectMouseDown"));

                // A click near the bottom-left of the settings window stands in for the next
                // touch.
                Click(main, new Point(10, main.ClientSize.Height - 10));
                Assert.True(await Until(() => browser.Showing && view.Address == Home));
                // Reopening adds one more line to the activation log, three in all.
                Assert.Equal(3, Lines(FormMain.BROWSER_ACTIVATION_PATH).Length);

                // Reopened at the home page, where no load comes: no loader stays over the page.
                await Loaded(browser);
                Assert.True(await Until(() => !browser.Showing));
                Click(main, new Point(10, main.ClientSize.Height - 10));
                // A second hide and reopen, both at the home page, checks that the loader does not
                // come up and stay.
                Assert.True(await Until(() => browser.Showing));
                await Task.Delay(1000);
                Assert.False(Get<FormLoader>(browser, "formLoader").Visible);
            });
        }

        [Fact]
        public void XHidesTheBrowserAndStopsWithoutReachingTheWindow()
        {
            Settings();
            var main = new FormMain();
            Run(main, async () =>
            {
                var browser = await Open(main);
                var view = Get<ChromiumWebBrowser>(browser, "browser");
                var reached = false;
                view.KeyPress += (sender, e) => reached = true;
                view.Focus();

                // xdotool types x into the browser window, so the key takes the real input path.
                Xdotool($"windowfocus {browser.Handle} type x");
                Assert.True(await Until(() => Get<Button>(main, "btnChangeStatus").Text == "START"));
                Assert.False(browser.Showing);
                Assert.Equal(FormWindowState.Minimized, browser.WindowState);
                Assert.False(Get<bool>(main, "detectMouseDown"));
                // The key stops the program (START, hidden, minimized, no mouse watch) and is
                // never passed on to the view as a KeyPress.
                Assert.False(reached);
            });
        }

        [Fact]
        public void FtpUploadSendsBothLogs()
        {
            using (var ftp = new FtpServer())
            {
                // A 1-minute upload interval, with kiosk as the prefix of the remote file names.
                Settings(settings => ftp.Configure(settings, "kiosk", 1));
                var main = new FormMain();
                Run(main, async () =>
                {
                    await Open(main);

                    // Calls the upload timer's handler directly instead of waiting a minute for
                    // it.
                    Call(main, "TimerUtilities_Tick", null, EventArgs.Empty);

                    // The history is sent last, and its file shows on the server before its bytes do.
                    var history = Path.Combine(ftp.Folder, "kiosk_historial.txt");
                    // Polls until the history file has all its bytes; the activation log, sent
                    // before it, is complete by then.
                    Assert.True(await Until(() => File.Exists(history) && File.ReadAllText(history) == File.ReadAllText(Path.Combine(AppDir, FormMain.BROWSER_HISTORY_PATH))));
                    Assert.Equal(File.ReadAllText(Path.Combine(AppDir, FormMain.BROWSER_ACTIVATION_PATH)), File.ReadAllText(Path.Combine(ftp.Folder, "kiosk_usuarios.txt")));
                });
            }
        }

        [Fact]
        public void WorkingBrowserKeepsTheDisplayAwake()
        {
            Settings();
            var main = new FormMain();
            Run(main, async () =>
            {
                Win32.SetThreadExecutionState(0);

                await Open(main);

                // The second call returns the state in force, so it shows opening the browser
                // asked for both display and system to stay on.
                Assert.Equal(Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED | Win32.EXECUTION_STATE.ES_SYSTEM_REQUIRED, Win32.SetThreadExecutionState(0));
            });
        }

        [Fact]
        public void ClosingShutsTheBrowserDownAndReleasesTheHook()
        {
            Settings();
            var main = new FormMain();
            FormBrowser browser = null;
            Run(main, async () =>
            {
                // Open leaves the status at STOP; the first click stops it and the second starts
                // the countdown again, which must reach STOP.
                browser = await Open(main);
                var status = Get<Button>(main, "btnChangeStatus");
                status.PerformClick();
                status.PerformClick();
                Assert.True(await Until(() => status.Text == "STOP"));
            });

            // Run has returned, so the main window has closed; closing must have shut the browser
            // runtime down and disposed the browser window.
            Assert.False(CefSharp.Cef.IsInitialized);
            Assert.True(browser.IsDisposed);
            Assert.Null(Get<FormBrowser>(main, "FormBrowser"));

            // A click on a fresh window checks the mouse watch is gone: if it still ran, the click
            // would bring back a browser window.
            var probe = new Form();
            Run(probe, async () =>
            {
                Click(probe);
                await Task.Delay(500);
            });
            Assert.Null(Get<FormBrowser>(main, "FormBrowser"));
        }
    }

    /// <summary>
    /// Debian's pyftpdlib on 127.0.0.1 and a free port, writing into a scratch folder.
    /// </summary>
    sealed class FtpServer : IDisposable
    {
        /// <summary>
        /// Wiped and recreated in the constructor, so only this test's uploads are in it.
        /// </summary>
        public readonly string Folder = Path.Combine(AppDir, "ftp");
        private readonly int port;
        private readonly Process process;

        public FtpServer()
        {
            if (Directory.Exists(this.Folder)) Directory.Delete(this.Folder, true);
            Directory.CreateDirectory(this.Folder);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Binding to port 0 lets the system choose a free port; the listener is stopped at
            // once so the server can take that port.
            this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // -w gives the user write access; the user name and password are the ones Configure
            // stores.
            this.process = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {this.port} -u kiosk -P secret -d {this.Folder} -w") { UseShellExecute = false, RedirectStandardError = true });
            // Error output is read in the background so a full pipe cannot stall the server.
            this.process.BeginErrorReadLine();
            // Polls about every 100 ms until a connection succeeds; on the 101st failure the
            // filter is false and the SocketException ends the constructor.
            for (var tries = 0; ; tries++)
            {
                try
                {
                    new TcpClient("127.0.0.1", this.port).Close();
                    break;
                }
                catch (SocketException) when (tries < 100)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Fills every FTP setting so the program uploads to this server: host, port, credentials,
        /// file-name prefix and interval in minutes.
        /// </summary>
        public void Configure(ToolSettings settings, string prefix, int minutes)
        {
            settings.FtpHost = "127.0.0.1";
            settings.FtpPort = this.port;
            settings.FtpUsername = "kiosk";
            settings.FtpPassword = "secret";
            settings.FtpFilename = prefix;
            settings.FtpUploadMinutes = minutes;
        }

        public void Dispose()
        {
            // Kills the server and waits for it to end before the next test builds a new one.
            this.process.Kill();
            this.process.WaitForExit();
        }
    }
}
