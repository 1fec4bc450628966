using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using static CarteleriaDigitalTool.Tests.Ui;

namespace CarteleriaDigitalTool.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    [Collection("Windows")]
    public class Rules
    {
        [Theory]
        [InlineData(null)]
        [InlineData("{ not json")]
        [InlineData("")]
        public void MissingOrUnreadableSettingsGiveTheDefaults(string stored)
        {
            // Settings also clears the logs and writes the site; the file it saves is then deleted
            // or overwritten by the row's content.
            Settings(settings => settings.BrowserInactivitySeconds = 40);
            var path = Path.Combine(AppDir, FormMain.TOOL_SETTINGS_PATH);
            if (stored == null) File.Delete(path); else File.WriteAllText(path, stored);

            var main = new FormMain();
            Run(main, async () =>
            {
                Assert.Equal(15, Get<NumericUpDown>(main, "txtBrowserInactivitySeconds").Value);
                // FormMain has run by now, so the file must have been rewritten as readable
                // settings holding the defaults, which include 11 upload minutes.
                Assert.Equal(11, ToolSettings.Deserialize(File.ReadAllText(path)).FtpUploadMinutes);
                await Task.CompletedTask;
            });
        }

        /// <summary>
        /// The rows expect size codes 0, 1 and 2 to give sides of 50, 100 and 150, and location
        /// codes 0 and 11 to put the button off screen.
        /// </summary>
        [Theory]
        [InlineData("btnBack", 1, 0, "edge", "edge", 50)]
        [InlineData("btnBack", 2, 1, "centre", "edge", 100)]
        [InlineData("btnBack", 8, 2, "edge", "centre", 150)]
        [InlineData("btnBack", 0, 7, "off", "off", 100)]
        [InlineData("btnHome", 3, 2, "far", "edge", 150)]
        [InlineData("btnHome", 6, 0, "centre", "far", 50)]
        [InlineData("btnHome", 11, 0, "off", "off", 50)]
        public void ButtonCodesPlaceAndSizeTheButtons(string button, int location, int size, string x, string y, int side)
        {
            var screen = Screen.PrimaryScreen.Bounds;
            // Expected offset along one axis, with side 100 on a 1920-wide screen: edge 10, centre
            // (1920 - 100 - 10) / 2 = 905, far 1810, off -100.
            Func<string, int, int> at = (place, extent) => place == "edge" ? 10 : place == "centre" ? (extent - side - 10) / 2 : place == "far" ? extent - side - 10 : -side;
            using (var browser = new FormBrowser(Home))
            {
                // The icon file does not exist, so the bounds are checked without an image.
                if (button == "btnBack") browser.UpdateBackButton(location, size, "missing.png");
                else browser.UpdateHomeButton(location, size, "missing.png");

                Assert.Equal(new Rectangle(at(x, screen.Width), at(y, screen.Height), side, side), Get<Button>(browser, button).Bounds);
            }
        }

        /// <summary>
        /// The sides do not grow with the code: 0 gives 200, 2 gives 400 and 5 gives 300.
        /// </summary>
        [Theory]
        [InlineData(0, 200)]
        [InlineData(2, 400)]
        [InlineData(5, 300)]
        public void LoaderSizeCodes(int size, int side)
        {
            using (var browser = new FormBrowser(Home))
            {
                browser.UpdateLoader(size, "missing.gif");

                Assert.Equal(new Size(side, side), Get<FormLoader>(browser, "formLoader").Size);
            }
        }

        /// <summary>
        /// The rows expect an upload only with changed logs, a non-empty prefix and as many ticks
        /// as the minutes; 2 ticks of 3 upload nothing.
        /// </summary>
        [Theory]
        [InlineData(false, "kiosk", 1, 1, false)]
        [InlineData(true, "", 1, 1, false)]
        [InlineData(true, "kiosk", 3, 2, false)]
        [InlineData(true, "kiosk", 3, 3, true)]
        public void FtpUploadWaitsForChangedLogsAPrefixAndTheMinutes(bool logsChanged, string prefix, int minutes, int ticks, bool uploaded)
        {
            using (var ftp = new FtpServer())
            {
                Settings(settings => ftp.Configure(settings, prefix, minutes));
                File.WriteAllText(Path.Combine(AppDir, FormMain.BROWSER_ACTIVATION_PATH), "\r\n2026-01-01 10:00:00");
                File.WriteAllText(Path.Combine(AppDir, FormMain.BROWSER_HISTORY_PATH), "\r\n2026-01-01 10:00:01    " + Home);
                var main = new FormMain();
                Run(main, async () =>
                {
                    // Set directly instead of by browsing, so only the flag decides whether the
                    // logs count as changed.
                    Set(main, "browserFilesUpdated", logsChanged);

                    for (var tick = 0; tick < ticks; tick++)
                    {
                        Call(main, "TimerUtilities_Tick", null, EventArgs.Empty);
                    }

                    // The upload is not finished when the tick returns, so a fixed wait comes
                    // before the files are counted.
                    await Task.Delay(1500);
                    Assert.Equal(uploaded ? 2 : 0, Directory.GetFiles(ftp.Folder).Length);
                });
            }
        }
    }
}
