// Stand-in for the CefSharp.WinForms package (Chromium, a renderer), off Windows only. It fetches a
// page (http, https or file) off the UI thread and shows its title and its links; a clicked link
// loads, one with target="_blank" goes to LifeSpanHandler.OnBeforePopup as Chromium's popups do.
// Scripts, styles and images are not run or drawn. As Chromium does, it raises LoadingStateChanged
// in order on a thread of its own, not on the UI thread.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSharp.WinForms.CefSettings settings, bool performDependencyCheck)
        {
            IsInitialized = true;
            return true;
        }

        public static void EnableHighDPISupport()
        {
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }

    public enum CefState
    {
        Default,
        Enabled,
        Disabled,
    }

    public enum WindowOpenDisposition
    {
        CurrentTab,
        NewForegroundTab,
    }

    public interface IBrowser { }
    public interface IFrame { }
    public interface IPopupFeatures { }
    public interface IWindowInfo { }
    public interface IBrowserSettings { }

    public interface IWebBrowser
    {
        void Load(string url);
    }

    public interface ILifeSpanHandler
    {
        bool DoClose(IWebBrowser browserControl, IBrowser browser);
        void OnAfterCreated(IWebBrowser browserControl, IBrowser browser);
        void OnBeforeClose(IWebBrowser browserControl, IBrowser browser);
        bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool canGoBack, bool isLoading)
        {
            this.CanGoBack = canGoBack;
            this.IsLoading = isLoading;
        }

        public bool CanGoBack { get; }
        public bool IsLoading { get; }
    }

    public class BrowserSettings : IBrowserSettings
    {
        public CefState JavascriptCloseWindows { get; set; }
    }
}

namespace CefSharp.WinForms
{
    public class CefSettings
    {
        public string CachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
        public bool PersistUserPreferences { get; set; }
        public Dictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private static readonly Regex TitlePattern = new Regex(@"<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex LinkPattern = new Regex(@"<a\s([^>]*)>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex HrefPattern = new Regex(@"href\s*=\s*[""']([^""']*)[""']", RegexOptions.IgnoreCase);
        private static readonly Regex BlankTargetPattern = new Regex(@"target\s*=\s*[""']_blank[""']", RegexOptions.IgnoreCase);
        private static readonly Regex TagPattern = new Regex(@"<[^>]+>");

        private readonly FlowLayoutPanel page = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private readonly List<string> history = new List<string>();
        private int historyIndex = -1;
        private int loadNumber;
        private Task events = Task.CompletedTask;

        public ChromiumWebBrowser(string address)
        {
            this.Address = address;
            this.Controls.Add(this.page);
        }

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public BrowserSettings BrowserSettings { get; } = new BrowserSettings();
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public string Address { get; private set; }
        public bool IsLoading { get; private set; }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // As with Chromium, the first load begins once the browser is created, after the
            // caller's constructor has run, unless a load has come first.
            this.BeginInvoke((Action)(() =>
            {
                if (this.historyIndex < 0 && !this.IsLoading)
                {
                    this.Load(this.Address);
                }
            }));
        }

        public void Load(string url)
        {
            this.navigate(url, this.historyIndex + 1);
        }

        public void Back()
        {
            if (this.historyIndex > 0)
            {
                this.navigate(this.history[this.historyIndex - 1], this.historyIndex - 1);
            }
        }

        /// <summary>
        /// The load in progress is abandoned: its page is never shown and it raises no event.
        /// </summary>
        public void Stop()
        {
            this.loadNumber++;
            this.IsLoading = false;
        }

        private void navigate(string url, int index)
        {
            var number = ++this.loadNumber;

            this.Address = url;
            this.IsLoading = true;
            this.raiseLoadingStateChanged(true);

            Task.Run(() => fetch(url)).ContinueWith(fetched =>
            {
                try
                {
                    this.BeginInvoke((Action)(() =>
                    {
                        if (number == this.loadNumber)
                        {
                            this.show(url, index, fetched.Result);
                        }
                    }));
                }
                catch
                {
                    // The control was disposed while the page was fetched.
                }
            });
        }

        private static string fetch(string url)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    return client.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                return "<title>" + WebUtility.HtmlEncode(url + " could not be loaded: " + ex.Message) + "</title>";
            }
        }

        private void show(string url, int index, string html)
        {
            if (index >= this.history.Count || this.history[index] != url)
            {
                this.history.RemoveRange(index, this.history.Count - index);
                this.history.Add(url);
            }
            this.historyIndex = index;

            this.page.Controls.Clear();

            var title = TitlePattern.Match(html);
            this.page.Controls.Add(new Label { AutoSize = true, Font = new Font(this.Font.FontFamily, 20, FontStyle.Bold), Text = title.Success ? text(title.Groups[1].Value) : url });

            foreach (Match link in LinkPattern.Matches(html))
            {
                var href = HrefPattern.Match(link.Groups[1].Value);
                if (!href.Success)
                {
                    continue;
                }

                var target = new Uri(new Uri(url), WebUtility.HtmlDecode(href.Groups[1].Value)).AbsoluteUri;
                var popup = BlankTargetPattern.IsMatch(link.Groups[1].Value);
                var label = new LinkLabel { AutoSize = true, Font = new Font(this.Font.FontFamily, 14), Text = text(link.Groups[2].Value) };
                label.LinkClicked += (sender, e) => this.followLink(target, popup);
                this.page.Controls.Add(label);
            }

            this.IsLoading = false;
            this.raiseLoadingStateChanged(false);
        }

        private void raiseLoadingStateChanged(bool isLoading)
        {
            var args = new LoadingStateChangedEventArgs(this.historyIndex > 0, isLoading);
            this.events = this.events.ContinueWith(previous => this.LoadingStateChanged?.Invoke(this, args));
        }

        private void followLink(string url, bool popup)
        {
            if (!popup)
            {
                this.Load(url);
            }
            else if (this.LifeSpanHandler != null)
            {
                bool noJavascriptAccess = false;
                IWebBrowser newBrowser;
                this.LifeSpanHandler.OnBeforePopup(this, null, null, url, "_blank", WindowOpenDisposition.NewForegroundTab, true, null, null, this.BrowserSettings, ref noJavascriptAccess, out newBrowser);
            }
        }

        private static string text(string html)
        {
            return WebUtility.HtmlDecode(TagPattern.Replace(html, "")).Trim();
        }
    }
}
