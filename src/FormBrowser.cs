/*
 * Hosts a full-screen Chromium browser window that is shown on demand and minimized again after a
 * period of user inactivity. Show starts a one-second timer that compares system idle time with
 * the configured limit, while HideNow ends the session at once. Both share the Showing flag and
 * report through OnHide, whose argument tells a manual hide from an idle one. Page loads drive a
 * separate FormLoader overlay and decide whether the back and home buttons are visible, and the
 * Update methods restyle those buttons and the overlay from configuration codes and image files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;

namespace CarteleriaDigitalTool
{
    public partial class FormBrowser : Form
    {
        /// <summary>
        /// The configured start address; the home button and loadUrl compare the current address
        /// with it.
        /// </summary>
        public string Url { get; private set; }
        /// <summary>
        /// Set only by Show, so it stays 0 until the first Show call.
        /// </summary>
        public int InactivityMiliseconds { get; private set; }
        /// <summary>
        /// True from Show until the next idle or manual hide; Timer_Tick and HideNow act only while
        /// it is set.
        /// </summary>
        public bool Showing { get; private set; }

        public delegate void FormBrowserShow();
        public event FormBrowserShow OnShow;

        /// <summary>
        /// manual is true when HideNow caused the hide and false when the inactivity timer did.
        /// </summary>
        public delegate void FormBrowserHide(bool manual);
        public event FormBrowserHide OnHide;

        public delegate void FormBrowserNavigated(string url);
        public event FormBrowserNavigated OnNavigated;

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and can touch the form directly.
        /// </summary>
        protected Timer timer { get; set; }
        protected ChromiumWebBrowser browser { get; set; }
        /// <summary>
        /// Closed whenever browsing stops, so initFormLoader replaces it with a new instance before
        /// reuse.
        /// </summary>
        protected FormLoader formLoader { get; set; }
        /// <summary>
        /// Size code passed to FormLoader.SetSize: 0 small, 2 large, anything else medium.
        /// </summary>
        protected int loaderSize { get; set; }
        protected Image loaderImage { get; set; }

        public FormBrowser(string url)
        {
            this.InitializeComponent();

            this.Url = url;
            this.browser = new ChromiumWebBrowser(url);
            // Stops page scripts from closing the browser through window.close.
            this.browser.BrowserSettings.JavascriptCloseWindows = CefState.Disabled;
            this.browser.LoadingStateChanged += this.Browser_LoadingStateChanged;
            // Sends popups into this same browser; see LifeSpanHandler.
            this.browser.LifeSpanHandler = new LifeSpanHandler();
            this.browser.Dock = DockStyle.Fill;
            this.browser.CreateControl();
            this.Controls.Add(this.browser);

            // Created here but started only by Show.
            this.timer = new Timer();
            this.timer.Interval = 1000;
            this.timer.Tick += this.Timer_Tick;

            this.formLoader = new FormLoader();
        }

        /// <summary>
        /// Shows the loader and hides both buttons while a page loads, then reverses that when
        /// loading ends. The browser raises this on its own thread, so it is handed to the UI
        /// thread first.
        /// </summary>
        private void Browser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    // BeginInvoke throws if the form's handle no longer exists, for example after
                    // disposal, and the event is then dropped.
                    this.BeginInvoke((Action)(() => this.Browser_LoadingStateChanged(sender, e)));
                }
                catch
                {
                }

                return;
            }

            if (!e.IsLoading)
            {
                try
                {
                    // Raised only when loading has finished, with the address the browser actually
                    // ended up at.
                    OnNavigated?.Invoke(this.browser.Address);
                }
                catch
                {
                }

                try
                {
                    // These flags, named as in the Windows SetThreadExecutionState API, ask to
                    // keep the display and system awake while content changes.
                    Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED);
                    Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED | Win32.EXECUTION_STATE.ES_SYSTEM_REQUIRED);
                }
                catch
                {
                }

                try
                {
                    // Rebuilds the overlay first in case stopBrowser or HideNow has already closed
                    // it.
                    this.initFormLoader();
                    this.formLoader.Hide();
                }
                catch
                {
                }

                // Home shows only when away from Url: after following a link from Url the address
                // differs and the button appears, and back at Url it hides again.
                this.btnBack.Visible = e.CanGoBack;
                this.btnHome.Visible = this.browser.Address != this.Url;

                try
                {
                    // Show set TopMost; clearing it after a completed load means the form no
                    // longer stays above other windows.
                    this.TopMost = false;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED);
                    Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED | Win32.EXECUTION_STATE.ES_SYSTEM_REQUIRED);
                }
                catch
                {
                }

                try
                {
                    this.initFormLoader();
                    this.formLoader.Show();
                }
                catch
                {
                }

                // Both buttons stay hidden while loading, so neither can be clicked mid-load.
                this.btnBack.Visible = false;
                this.btnHome.Visible = false;
            }
        }

        private void FormBrowser_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Changes the start address and navigates to it at once, whether or not the window is
        /// showing.
        /// </summary>
        public void UpdateUrl(string newUrl)
        {
            this.Url = newUrl;
            this.loadUrl();
        }

        /// <summary>
        /// Three cases: a load in progress is stopped and restarted at Url; a different current
        /// address loads Url; if the browser already sits at Url nothing loads, so OnNavigated is
        /// raised here because Browser_LoadingStateChanged would not raise it.
        /// </summary>
        protected void loadUrl()
        {
            if (this.browser.IsLoading)
            {
                this.browser.Stop();
                this.browser.Load(this.Url);
            }
            else if (this.browser.Address != this.Url)
            {
                this.browser.Load(this.Url);
            }
            else
            {
                OnNavigated?.Invoke(this.browser.Address);
            }

            try
            {
                Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED);
                Win32.SetThreadExecutionState(Win32.EXECUTION_STATE.ES_DISPLAY_REQUIRED | Win32.EXECUTION_STATE.ES_SYSTEM_REQUIRED);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Location codes 1 to 9 pick a spot on the primary screen with a 10-pixel margin: 1 top
        /// left, 2 top centre, 3 top right, 4 right middle, 5 bottom right, 6 bottom centre, 7
        /// bottom left, 8 left middle, 9 centre. Size 0 gives 50 pixels, 2 gives 150, anything else
        /// 100. A missing file keeps the current image.
        /// </summary>
        public void UpdateBackButton(int location, int size, string filename)
        {
            switch (size)
            {
                case 0:
                    this.btnBack.Size = new Size(50, 50);
                    break;
                case 2:
                    this.btnBack.Size = new Size(150, 150);
                    break;
                default:
                    this.btnBack.Size = new Size(100, 100);
                    break;
            }

            // Positions use the primary screen bounds, not the form's client area.
            var dimension = Screen.PrimaryScreen.Bounds;

            switch (location)
            {
                case 1:
                    this.btnBack.Location = new Point(10, 10);
                    break;
                case 2:
                    // Centre positions subtract the margin before halving: on a 1920-pixel-wide
                    // screen with a 100-pixel button, x = (1920 - 100 - 10) / 2 = 905, while case
                    // 3 gives 1920 - 100 - 10 = 1810.
                    this.btnBack.Location = new Point((dimension.Width - this.btnBack.Width - 10) / 2, 10);
                    break;
                case 3:
                    this.btnBack.Location = new Point(dimension.Width - this.btnBack.Width - 10, 10);
                    break;
                case 4:
                    this.btnBack.Location = new Point(dimension.Width - this.btnBack.Width - 10, (dimension.Height - this.btnBack.Height - 10) / 2);
                    break;
                case 5:
                    this.btnBack.Location = new Point(dimension.Width - this.btnBack.Width - 10, dimension.Height - this.btnBack.Height - 10);
                    break;
                case 6:
                    this.btnBack.Location = new Point((dimension.Width - this.btnBack.Width - 10) / 2, dimension.Height - this.btnBack.Height - 10);
                    break;
                case 7:
                    this.btnBack.Location = new Point(10, dimension.Height - this.btnBack.Height - 10);
                    break;
                case 8:
                    this.btnBack.Location = new Point(10, (dimension.Height - this.btnBack.Height - 10) / 2);
                    break;
                case 9:
                    this.btnBack.Location = new Point((dimension.Width - this.btnBack.Width - 10) / 2, (dimension.Height - this.btnBack.Height - 10) / 2);
                    break;
                default:
                    // Any other code puts the button exactly its own size above and left of the
                    // origin, out of view.
                    this.btnBack.Location = new Point(this.btnBack.Size.Width * -1, this.btnBack.Size.Height * -1);
                    break;
            }

            if (File.Exists(filename))
            {
                // Reading the bytes into memory first means Image.FromStream holds no lock on the
                // file, so it can be replaced later.
                byte[] data = File.ReadAllBytes(filename);
                var image = Image.FromStream(new MemoryStream(data));
                // The previous image is disposed before the new one takes its place.
                this.btnBack.BackgroundImage?.Dispose();
                this.btnBack.BackgroundImage = image;
            }
        }

        /// <summary>
        /// Same size codes, location codes and file handling as UpdateBackButton, applied to the
        /// home button.
        /// </summary>
        public void UpdateHomeButton(int location, int size, string filename)
        {
            switch (size)
            {
                case 0:
                    this.btnHome.Size = new Size(50, 50);
                    break;
                case 2:
                    this.btnHome.Size = new Size(150, 150);
                    break;
                default:
                    this.btnHome.Size = new Size(100, 100);
                    break;
            }

            var dimension = Screen.PrimaryScreen.Bounds;

            switch (location)
            {
                case 1:
                    this.btnHome.Location = new Point(10, 10);
                    break;
                case 2:
                    this.btnHome.Location = new Point((dimension.Width - this.btnHome.Width - 10) / 2, 10);
                    break;
                case 3:
                    this.btnHome.Location = new Point(dimension.Width - this.btnHome.Width - 10, 10);
                    break;
                case 4:
                    this.btnHome.Location = new Point(dimension.Width - this.btnHome.Width - 10, (dimension.Height - this.btnHome.Height - 10) / 2);
                    break;
                case 5:
                    this.btnHome.Location = new Point(dimension.Width - this.btnHome.Width - 10, dimension.Height - this.btnHome.Height - 10);
                    break;
                case 6:
                    this.btnHome.Location = new Point((dimension.Width - this.btnHome.Width - 10) / 2, dimension.Height - this.btnHome.Height - 10);
                    break;
                case 7:
                    this.btnHome.Location = new Point(10, dimension.Height - this.btnHome.Height - 10);
                    break;
                case 8:
                    this.btnHome.Location = new Point(10, (dimension.Height - this.btnHome.Height - 10) / 2);
                    break;
                case 9:
                    this.btnHome.Location = new Point((dimension.Width - this.btnHome.Width - 10) / 2, (dimension.Height - this.btnHome.Height - 10) / 2);
                    break;
                default:
                    this.btnHome.Location = new Point(this.btnHome.Size.Width * -1, this.btnHome.Size.Height * -1);
                    break;
            }

            if (File.Exists(filename))
            {
                byte[] data = File.ReadAllBytes(filename);
                var image = Image.FromStream(new MemoryStream(data));
                this.btnHome.BackgroundImage?.Dispose();
                this.btnHome.BackgroundImage = image;
            }
        }

        /// <summary>
        /// Stores the overlay image and size code and applies them to the current overlay at once;
        /// a missing file keeps the previous image.
        /// </summary>
        public void UpdateLoader(int size, string filename)
        {
            if (File.Exists(filename))
            {
                byte[] data = File.ReadAllBytes(filename);
                var image = Image.FromStream(new MemoryStream(data));
                this.loaderImage?.Dispose();
                this.loaderImage = image;
            }

            this.loaderSize = size;
            this.initFormLoader();
        }

        protected void initFormLoader()
        {
            // Close disposes a modeless form, so after stopBrowser or HideNow a new instance is
            // needed.
            if (this.formLoader == null || this.formLoader.IsDisposed)
            {
                this.formLoader = new FormLoader();
            }

            // Without a configured image the overlay keeps the image set by its designer.
            if (this.loaderImage != null)
            {
                this.formLoader.SetImage(this.loaderImage);
            }

            this.formLoader.SetSize(this.loaderSize);
        }

        /// <summary>
        /// Runs every second and does nothing while a page is loading, so a slow load is not cut
        /// off as idle time.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (this.Showing)
            {
                try
                {
                    if (this.browser.IsLoading)
                    {
                        return;
                    }

                    // After Show(60) the limit is 60000, so the first tick on which idle time
                    // exceeds that value minimizes the window.
                    if (Win32.GetIdleTime() > this.InactivityMiliseconds)
                    {
                        // Stopping the timer and clearing Showing first keeps later ticks and
                        // HideNow from hiding a second time.
                        this.timer.Stop();
                        this.Showing = false;
                        this.WindowState = FormWindowState.Minimized;
                        OnHide?.Invoke(false);
                        this.stopBrowser();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Each step has its own try, so a failure to stop the browser still closes the overlay.
        /// </summary>
        protected void stopBrowser()
        {
            try
            {
                this.browser.Stop();
            }
            catch
            {
            }

            try
            {
                this.formLoader.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the inactivity limit in seconds; the form is maximized and made topmost, the idle
        /// timer starts, and OnShow fires before the overlay and the player window are handled.
        /// </summary>
        public void Show(int inactivitySeconds)
        {
            this.TopMost = true;
            base.Show();
            this.Showing = true;
            this.InactivityMiliseconds = inactivitySeconds * 1000;
            this.WindowState = FormWindowState.Maximized;
            this.timer.Start();
            OnShow?.Invoke();

            try
            {
                // Only a load shows the loader: a page already at Url raises no end of loading
                // that would hide it.
                if (this.browser.IsLoading)
                {
                    this.formLoader.Show();
                }
            }
            catch
            {
            }

            try
            {
                removeTopMostToPlayer();
            }
            catch
            {
            }
        }

        protected void removeTopMostToPlayer()
        {
            // Looks up the window titled RCB_Player and drops its topmost state so it does not
            // cover this form.
            Win32.RemoveTopMost(Win32.FindWindow(null, "RCB_Player"));
        }

        /// <summary>
        /// Unlike the idle path it reports manual as true, and it closes the overlay even when the
        /// window is not showing.
        /// </summary>
        public void HideNow()
        {
            if (this.Showing)
            {
                this.timer.Stop();
                this.Showing = false;
                this.WindowState = FormWindowState.Minimized;
                OnHide?.Invoke(true);
                stopBrowser();
            }

            try
            {
                this.formLoader.Close();
            }
            catch
            {
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                this.browser.Back();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reloads Url even when the browser is already there, unlike loadUrl.
        /// </summary>
        private void btnHome_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.browser.IsLoading)
                {
                    this.browser.Stop();
                }

                this.browser.Load(this.Url);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// CefSharp lifespan hooks; only popup handling changes the default flow.
    /// </summary>
    class LifeSpanHandler : ILifeSpanHandler
    {
        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            return true;
        }

        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {

        }

        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {

        }

        /// <summary>
        /// Loads the popup target into this browser and returns true, which in CefSharp cancels
        /// creation of a separate popup window.
        /// </summary>
        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            browserControl.Load(targetUrl);
            targetDisposition = WindowOpenDisposition.CurrentTab;
            noJavascriptAccess = false;
            newBrowser = null;
            return true;
        }
    }
}
