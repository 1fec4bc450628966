/*
 * Runs a kiosk-style controller: the window edits settings kept as JSON beside the executable, and
 * a START/STOP button arms a countdown, after which a system-wide mouse and keyboard hook takes
 * over. While running, a left click anywhere shows the browser form at the configured URL, and
 * pressing X stops everything. The browser's show and navigation events append timestamped lines
 * to two local text files. A one-minute timer, which runs whether or not the tool is started,
 * uploads both files over FTP once they have changed and the configured interval has passed. The
 * shared flags stopped, detectMouseDown and browserFilesUpdated coordinate the hook handlers, the
 * browser callbacks and both timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

using CefSharp.WinForms;

using FluentFTP;

namespace CarteleriaDigitalTool
{
  public class FormMain : Form
  {
    /// <summary>
    /// File names relative to the executable's folder, because the constructor makes that folder
    /// the current directory before anything is read or written.
    /// </summary>
    public const string TOOL_SETTINGS_PATH = "ToolSettings.json";
    public const string BROWSER_ACTIVATION_PATH = "BrowserActivation.txt";
    public const string BROWSER_HISTORY_PATH = "BrowserHistory.txt";

    public const string BROWSER_BACK_ICON_PATH = "Back.png";
    public const string BROWSER_HOME_ICON_PATH = "Home.png";
    public const string BROWSER_LOADER_PATH = "Loader.gif";

    private IContainer components;

    private Label lblBrowserUrl;
    private Label lblBrowserInactivitySeconds;
    private TextBox txtBrowserUrl;
    private NumericUpDown txtBrowserInactivitySeconds;
    private Button btnSaveSettings;
    private Button btnChangeStatus;
    private Label lblStartAfterSeconds;
    private NumericUpDown txtStartAfterSeconds;
    private TextBox txtFtpHost;
    private Label lblFtpHost;
    private NumericUpDown txtFtpPort;
    private Label lblFtpCredentials;
    private TextBox txtFtpUsername;
    private Label lblFtpFilename;
    private TextBox txtFtpFilename;
    private TextBox txtFtpPassword;
    private NumericUpDown txtFtpUploadMinutes;
    private Label lblFtpUploadMinutes;
    private Button btnChangeBackIcon;
    private Label lblBrowserBackButton;
    private ComboBox cmbBackButtonLocation;
    private ComboBox cmbBackButtonSize;
    private Button btnChangeImageLoader;
    private ComboBox cmbHomeButtonSize;
    private ComboBox cmbHomeButtonLocation;
    private Label lblHomeButton;
    private Button btnChangeHomeIcon;
    private ComboBox cmbImageLoaderSize;
    private Label lblImageLoader;
    private Button btnScheduleTask;

    protected ToolSettings ToolSettings { get; set; }
    protected FormBrowser FormBrowser { get; set; }

    /// <summary>
    /// One dialog is shared by the three image buttons, so it opens wherever the last pick was
    /// made.
    /// </summary>
    private OpenFileDialog openImageDialog = new OpenFileDialog() { Filter = "Images|*.png;*.gif;*.jpg;*.jpeg" };

    /// <summary>
    /// True blocks both global hook handlers; it starts true so nothing reacts until a countdown
    /// completes.
    /// </summary>
    protected bool stopped { get; set; } = true;

    /// <summary>
    /// When start is true, the constructor presses START itself once setup is done, so the
    /// countdown begins without user input.
    /// </summary>
    public FormMain(bool start = false)
    {
      this.InitializeComponent();

      try
      {
        // Pins the current directory to the executable's folder so every relative path used later
        // resolves there, whatever directory the process was launched from.
        Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        var CefCachePath = Path.Combine(Environment.CurrentDirectory, "cef-cache");

        if (!Directory.Exists(CefCachePath)) Directory.CreateDirectory(CefCachePath);

        var settings = new CefSettings();

        settings.CachePath = CefCachePath;
        settings.PersistSessionCookies = true;
        settings.PersistUserPreferences = true;

        settings.CefCommandLineArgs.Add("touch-events", "enabled");
        settings.CefCommandLineArgs.Add("disable-usb-keyboard-detect", "1");

        // CEF must be initialized once per process before any browser control is created;
        // FormBrowser is only built later, on the first qualifying click.
        CefSharp.Cef.Initialize(settings, performDependencyCheck: true);
        CefSharp.Cef.EnableHighDPISupport();

        // Shuts CEF down when this window closes; errors are swallowed so closing still completes.
        this.FormClosing += (sender, e) =>
        {
          try
          {
            CefSharp.Cef.Shutdown();
          }
          catch { }
        };

        // Settings must be loaded before updateSettingsControls and before any timer or hook
        // handler reads ToolSettings.
        this.loadSettings();

        this.updateSettingsControls();

        Control.CheckForIllegalCrossThreadCalls = false;

        this.initTimerAfterStart();
        this.initTimerUtilities();

        // The hook is installed last, after the timers and settings it depends on already exist.
        this.initGlobalHook();//EVENTS HOOKER
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, "An error occurred while the program was starting: \r" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        Application.Exit();
      }

      // Runs outside the try, after setup has finished.
      if (start) this.btnChangeStatus_Click(null, null);
    }

    private void FormSettings_Load(object sender, EventArgs e)
    {
      this.btnChangeStatus.Focus();
    }

    /// <summary>
    /// A missing file, or one that fails to read or parse, is replaced on disk by the defaults, so
    /// after this call ToolSettings is never null unless SaveAs itself throws inside the catch.
    /// </summary>
    protected void loadSettings()
    {
      var toolSettingsPath = Path.Combine(Environment.CurrentDirectory, TOOL_SETTINGS_PATH);

      try
      {
        if (File.Exists(toolSettingsPath))
        {
          var toolSettingsJson = File.ReadAllText(toolSettingsPath);

          this.ToolSettings = ToolSettings.Deserialize(toolSettingsJson);
        }
        else
        {
          this.ToolSettings = ToolSettings.Default;
          this.ToolSettings.SaveAs(toolSettingsPath);
        }
      }
      catch
      {
        this.ToolSettings = ToolSettings.Default;
        this.ToolSettings.SaveAs(toolSettingsPath);
      }
    }

    protected void updateSettingsControls()
    {
      this.txtBrowserUrl.Text = this.ToolSettings.BrowserUrl;

      // Clamps stored values into each control's range so an out-of-range file cannot make the
      // assignment throw; e.g. a stored inactivity of 1 becomes the minimum of 3.
      this.txtBrowserInactivitySeconds.Value = Math.Max(Math.Min(this.txtBrowserInactivitySeconds.Maximum, this.ToolSettings.BrowserInactivitySeconds), this.txtBrowserInactivitySeconds.Minimum);

      this.txtStartAfterSeconds.Value = Math.Max(Math.Min(this.txtStartAfterSeconds.Maximum, this.ToolSettings.StartAfterSeconds), this.txtStartAfterSeconds.Minimum);

      this.txtFtpHost.Text = this.ToolSettings.FtpHost;

      this.txtFtpPort.Value = Math.Max(Math.Min(this.txtFtpPort.Maximum, this.ToolSettings.FtpPort), this.txtFtpPort.Minimum);

      this.txtFtpUsername.Text = this.ToolSettings.FtpUsername;
      this.txtFtpPassword.Text = this.ToolSettings.FtpPassword;
      this.txtFtpFilename.Text = this.ToolSettings.FtpFilename;

      this.txtFtpUploadMinutes.Value = Math.Max(Math.Min(this.txtFtpUploadMinutes.Maximum, this.ToolSettings.FtpUploadMinutes), this.txtFtpUploadMinutes.Minimum);

      // Clamps indices into the item list: with 10 location items a stored 12 becomes 9 and a
      // stored -1 becomes 0.
      this.cmbBackButtonLocation.SelectedIndex = Math.Max(0, Math.Min(this.cmbBackButtonLocation.Items.Count - 1, this.ToolSettings.BackButtonLocation));
      this.cmbBackButtonSize.SelectedIndex = Math.Max(0, Math.Min(this.cmbBackButtonSize.Items.Count - 1, this.ToolSettings.BackButtonSize));

      this.cmbHomeButtonLocation.SelectedIndex = Math.Max(0, Math.Min(this.cmbHomeButtonLocation.Items.Count - 1, this.ToolSettings.HomeButtonLocation));
      this.cmbHomeButtonSize.SelectedIndex = Math.Max(0, Math.Min(this.cmbHomeButtonSize.Items.Count - 1, this.ToolSettings.HomeButtonSize));

      this.cmbImageLoaderSize.SelectedIndex = Math.Max(0, Math.Min(this.cmbImageLoaderSize.Items.Count - 1, this.ToolSettings.ImageLoaderSize));
    }

    protected Timer timerAfterStart { get; set; }

    protected int remainingSecondsAfterStart { get; set; }

    /// <summary>
    /// Only creates the one-second countdown timer; btnChangeStatus_Click starts it.
    /// </summary>
    protected void initTimerAfterStart()
    {
      this.timerAfterStart = new Timer();

      this.timerAfterStart.Interval = 1000;

      this.timerAfterStart.Tick += this.TimerAfterStart_Tick;
    }

    /// <summary>
    /// Counts down and shows the remaining seconds on the button; with StartAfterSeconds 5 the
    /// button reads 5, 4, 3, 2, 1, and on the fifth tick the count reaches 0 and the tool goes
    /// live.
    /// </summary>
    private void TimerAfterStart_Tick(object sender, EventArgs e)
    {
      this.remainingSecondsAfterStart -= 1;

      if (this.remainingSecondsAfterStart <= 0)
      {
        this.timerAfterStart.Stop();

        // Going live arms click detection, clears stopped and minimizes this window so the screen
        // is free for clicks.
        this.detectMouseDown = true;
        this.stopped = false;

        btnChangeStatus.Text = "STOP";

        this.WindowState = FormWindowState.Minimized;
      }
      else
      {
        btnChangeStatus.Text = this.remainingSecondsAfterStart.ToString();
      }
    }

    protected Gma.System.MouseKeyHook.IKeyboardMouseEvents globalHook { get; set; }

    protected void initGlobalHook()
    {
      this.globalHook = Gma.System.MouseKeyHook.Hook.GlobalEvents();
      this.globalHook.MouseDownExt += this.GlobalHook_MouseDownExt;
      this.globalHook.KeyPress += this.GlobalHook_KeyPress;
    }

    /// <summary>
    /// While running, X or x ends the session: stopped blocks further clicks, and the browser is
    /// hidden if one exists (the try covers a browser that was never created).
    /// </summary>
    private void GlobalHook_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (!this.stopped)
      {
        if (e.KeyChar == 'x' || e.KeyChar == 'X')
        {
          this.stopped = true;

          try
          {
            this.FormBrowser.HideNow();
          }
          catch { }

          this.btnChangeStatus.Text = "START";

          e.Handled = true;
        }
      }
    }

    protected bool detectMouseDown { get; set; }

    /// <summary>
    /// Only a left-button press while running and armed opens the browser, so clicks are ignored
    /// during the countdown and while the browser is already up.
    /// </summary>
    private void GlobalHook_MouseDownExt(object sender, Gma.System.MouseKeyHook.MouseEventExtArgs e)
    {
      if (!this.stopped && detectMouseDown && e.Clicked)
      {
        if (e.Button == MouseButtons.Left && e.IsMouseButtonDown)
        {
          try
          {
            // Disarmed before showing so repeated clicks cannot reopen the browser; the catch
            // re-arms it if showing fails.
            this.detectMouseDown = false;

            // The browser form is created once and reused; its handlers are attached only at
            // creation, so they are never subscribed twice.
            if (this.FormBrowser == null || this.FormBrowser.IsDisposed)
            {
              this.FormBrowser = new FormBrowser(this.ToolSettings.BrowserUrl);

              this.FormBrowser.OnShow += this.FormBrowser_OnShow;
              this.FormBrowser.OnHide += this.FormBrowser_OnHide;
              this.FormBrowser.OnNavigated += this.FormBrowser_OnNavigated;

              this.FormBrowser.FormClosed += this.FormBrowser_FormClosed;
            }

            // Loader, back and home settings are reapplied on every show, so icons and sizes
            // changed in settings take effect on the next click; a failure here is ignored so the
            // browser still opens.
            try
            {
              this.FormBrowser.UpdateLoader(this.ToolSettings.ImageLoaderSize, BROWSER_LOADER_PATH);
              this.FormBrowser.UpdateBackButton(this.ToolSettings.BackButtonLocation, this.ToolSettings.BackButtonSize, BROWSER_BACK_ICON_PATH);
              this.FormBrowser.UpdateHomeButton(this.ToolSettings.HomeButtonLocation, this.ToolSettings.HomeButtonSize, BROWSER_HOME_ICON_PATH);
            }
            catch { }

            this.FormBrowser.UpdateUrl(this.ToolSettings.BrowserUrl);
            this.FormBrowser.Show(this.ToolSettings.BrowserInactivitySeconds);
          }
          catch
          {
            this.detectMouseDown = true;
          }
        }
      }
    }

    /// <summary>
    /// Each show records one activation line and marks the files for the next FTP upload.
    /// </summary>
    private void FormBrowser_OnShow()
    {
      this.detectMouseDown = false;

      try
      {
        var BrowserActivationPath = Path.Combine(Environment.CurrentDirectory, BROWSER_ACTIVATION_PATH);

        // Entries begin with a line break, so each timestamp sits on its own line and the file
        // starts with an empty line.
        var insertText = string.Format("\r\n{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

        File.AppendAllText(BrowserActivationPath, insertText);

        this.browserFilesUpdated = true;
      }
      catch
      {
        //NO NEED TO REACT
      }
    }

    /// <summary>
    /// Only a hide that is not forced re-arms click detection; after a forced hide, clicks stay
    /// ignored.
    /// </summary>
    private void FormBrowser_OnHide(bool forced)
    {
      if (!forced)
      {
        this.detectMouseDown = true;
      }
    }

    private void FormBrowser_OnNavigated(string url)
    {
      try
      {
        var BrowserHistoryPath = Path.Combine(Environment.CurrentDirectory, BROWSER_HISTORY_PATH);

        var insertText = string.Format("\r\n{0}    {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), url);

        File.AppendAllText(BrowserHistoryPath, insertText);

        this.browserFilesUpdated = true;
      }
      catch
      {
        //NO NEED TO REACT
      }
    }

    protected Timer timerUtilities { get; set; }

    protected bool browserFilesUpdated { get; set; }

    /// <summary>
    /// Started at construction, so uploads are checked every 60 seconds independently of
    /// START/STOP.
    /// </summary>
    protected void initTimerUtilities()
    {
      this.timerUtilities = new Timer();

      this.timerUtilities.Interval = 60000;

      this.timerUtilities.Tick += this.TimerUtilities_Tick;

      this.timerUtilities.Start();
    }

    protected int minutesToFtpUpload { get; set; }

    /// <summary>
    /// The counter grows every minute even while nothing has changed, so once FtpUploadMinutes is
    /// reached (e.g. 11) the upload happens on the first tick after a browser event; an empty host,
    /// username or prefix disables uploads.
    /// </summary>
    private void TimerUtilities_Tick(object sender, EventArgs e)
    {
      try
      {
        this.minutesToFtpUpload += 1;

        if (this.browserFilesUpdated && this.minutesToFtpUpload >= this.ToolSettings.FtpUploadMinutes && !string.IsNullOrEmpty(this.ToolSettings.FtpHost) && !string.IsNullOrEmpty(this.ToolSettings.FtpUsername) && !string.IsNullOrEmpty(this.ToolSettings.FtpFilename))
        {
          this.minutesToFtpUpload = 0;

          // The upload runs on a worker thread to keep the UI responsive; exceptions thrown there
          // surface on the task, not in this catch.
          Task.Run(this.uploadBrowserActivationFile);
        }
      }
      catch
      {
        //NO NEED TO REACT
      }
    }

    /// <summary>
    /// Connects once and uploads the full contents of both log files, named from the configured
    /// prefix; a prefix of "kiosk1" yields kiosk1_usuarios.txt and kiosk1_historial.txt.
    /// </summary>
    protected void uploadBrowserActivationFile()
    {
      using (var ftpClient = new FtpClient(this.ToolSettings.FtpHost, this.ToolSettings.FtpPort, this.ToolSettings.FtpUsername, this.ToolSettings.FtpPassword))
      {
        ftpClient.Connect();

        var BrowserActivationPath = Path.Combine(Environment.CurrentDirectory, BROWSER_ACTIVATION_PATH);

        var BrowserHistoryPath = Path.Combine(Environment.CurrentDirectory, BROWSER_HISTORY_PATH);

        var bytesBrowserActivationFile = File.ReadAllBytes(BrowserActivationPath);

        ftpClient.Upload(bytesBrowserActivationFile, this.ToolSettings.FtpFilename + "_usuarios.txt");

        var bytesBrowserHistoryFile = File.ReadAllBytes(BrowserHistoryPath);

        ftpClient.Upload(bytesBrowserHistoryFile, this.ToolSettings.FtpFilename + "_historial.txt");
      }
    }

    private void FormBrowser_FormClosed(object sender, FormClosedEventArgs e)
    {
    }

    //EVENTS

    private void btnChangeBackIcon_Click(object sender, EventArgs e)
    {
      if (this.openImageDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          var backPath = Path.Combine(Environment.CurrentDirectory, FormMain.BROWSER_BACK_ICON_PATH);

          File.Copy(this.openImageDialog.FileName, backPath, true);

          MessageBox.Show(this, "Back icon changed.", "Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch
        {
          MessageBox.Show(this, "Error trying to change icon.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Same as the back icon, but for the home icon file.
    /// </summary>
    private void btnChangeHomeIcon_Click(object sender, EventArgs e)
    {
      if (this.openImageDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          var homePath = Path.Combine(Environment.CurrentDirectory, FormMain.BROWSER_HOME_ICON_PATH);

          File.Copy(this.openImageDialog.FileName, homePath, true);

          MessageBox.Show(this, "Home icon changed.", "Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch
        {
          MessageBox.Show(this, "Error trying to change icon.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Same copy step for the loader image shown by the browser.
    /// </summary>
    private void btnChangeImageLoader_Click(object sender, EventArgs e)
    {
      if (this.openImageDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          var loaderPath = Path.Combine(Environment.CurrentDirectory, FormMain.BROWSER_LOADER_PATH);

          File.Copy(this.openImageDialog.FileName, loaderPath, true);

          MessageBox.Show(this, "Image loader changed.", "Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch
        {
          MessageBox.Show(this, "Error trying to change image loader.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Writes every control back into ToolSettings and saves the file; the URL and buttons apply on
    /// the next browser show, FTP values on the next timer tick, and the delay on the next START.
    /// </summary>
    private void btnSaveSettings_Click(object sender, EventArgs e)
    {
      try
      {
        var toolSettingsPath = Path.Combine(Environment.CurrentDirectory, FormMain.TOOL_SETTINGS_PATH);

        this.ToolSettings.BrowserUrl = this.txtBrowserUrl.Text.Trim();
        this.ToolSettings.BrowserInactivitySeconds = (int)this.txtBrowserInactivitySeconds.Value;

        this.ToolSettings.StartAfterSeconds = (int)this.txtStartAfterSeconds.Value;

        this.ToolSettings.FtpHost = this.txtFtpHost.Text.Trim();
        this.ToolSettings.FtpPort = (int)this.txtFtpPort.Value;
        this.ToolSettings.FtpUsername = this.txtFtpUsername.Text.Trim();
        this.ToolSettings.FtpPassword = this.txtFtpPassword.Text.Trim();
        this.ToolSettings.FtpFilename = this.txtFtpFilename.Text.Trim();
        this.ToolSettings.FtpUploadMinutes = (int)this.txtFtpUploadMinutes.Value;

        this.ToolSettings.FtpFilename = this.txtFtpFilename.Text.Trim();

        this.ToolSettings.BackButtonLocation = this.cmbBackButtonLocation.SelectedIndex;
        this.ToolSettings.BackButtonSize = this.cmbBackButtonSize.SelectedIndex;

        this.ToolSettings.HomeButtonLocation = this.cmbHomeButtonLocation.SelectedIndex;
        this.ToolSettings.HomeButtonSize = this.cmbHomeButtonSize.SelectedIndex;

        this.ToolSettings.ImageLoaderSize = this.cmbImageLoaderSize.SelectedIndex;

        this.ToolSettings.SaveAs(toolSettingsPath);

        MessageBox.Show(this, "Settings saved.", "Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      catch
      {
        MessageBox.Show(this, "Error trying to save settings.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Replaces any existing task with the same name, searching all folders, then registers one
    /// that launches this executable with /start at user logon; errors while removing the old task
    /// are ignored.
    /// </summary>
    private void btnScheduleTask_Click(object sender, EventArgs e)
    {
      try
      {
        var path = Assembly.GetEntryAssembly().Location;

        try
        {
          var oldTask = Microsoft.Win32.TaskScheduler.TaskService.Instance.FindTask("WelroNixTask", true);

          if (oldTask != null)
          {
            oldTask.Stop();

            oldTask.Enabled = false;

            Microsoft.Win32.TaskScheduler.TaskService.Instance.RootFolder.DeleteTask(oldTask.Name);
          }
        }
        catch { }

        Microsoft.Win32.TaskScheduler.TaskService.Instance.AddTask("WelroNixTask", Microsoft.Win32.TaskScheduler.QuickTriggerType.Logon, path, arguments: "/start");

        MessageBox.Show(this, "Schedule task created.", "Schedule Task", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      catch(Exception exc)
      {
        MessageBox.Show(this, "Error trying to create a schedule task. \r" + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// The button text is the state: "START" means idle, and any other text (a countdown number or
    /// "STOP") means counting down or running, so clicking it during the countdown cancels it.
    /// </summary>
    private void btnChangeStatus_Click(object sender, EventArgs e)
    {
      var btnText = this.btnChangeStatus.Text;

      if (btnText == "START")
      {
        // Stays stopped during the countdown; only TimerAfterStart_Tick clears it.
        this.stopped = true;

        this.remainingSecondsAfterStart = this.ToolSettings.StartAfterSeconds;

        this.btnChangeStatus.Text = this.remainingSecondsAfterStart.ToString();

        this.timerAfterStart.Start();
      }
      else
      {
        this.stopped = true;

        try
        {
          this.timerAfterStart.Stop();
          this.FormBrowser.HideNow();
        }
        catch { }

        this.btnChangeStatus.Text = "START";
      }
    }

    /// <summary>
    /// Releases the browser and the hook in separate try blocks so a failure in the first does not
    /// skip the second.
    /// </summary>
    private void FormSettings_FormClosed(object sender, FormClosedEventArgs e)
    {
      try
      {
        this.freeFormBrowser();
      }
      catch { }

      try
      {
        this.freeHooker();
      }
      catch { }
    }

    /// <summary>
    /// Hides, closes and disposes the browser, then clears the reference so a later click would
    /// build a new one.
    /// </summary>
    protected void freeFormBrowser()
    {
      if (this.FormBrowser != null)
      {
        this.FormBrowser.Hide();
        this.FormBrowser.Close();
        this.FormBrowser.Dispose();
        this.FormBrowser = null;
      }
    }

    /// <summary>
    /// Unsubscribes both handlers before disposing the hook so no event reaches this form during
    /// teardown.
    /// </summary>
    protected void freeHooker()
    {
      this.globalHook.MouseDownExt -= this.GlobalHook_MouseDownExt;
      this.globalHook.KeyPress -= this.GlobalHook_KeyPress;
      
      this.globalHook.Dispose();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
      this.lblBrowserUrl = new System.Windows.Forms.Label();
      this.lblBrowserInactivitySeconds = new System.Windows.Forms.Label();
      this.txtBrowserUrl = new System.Windows.Forms.TextBox();
      this.txtBrowserInactivitySeconds = new System.Windows.Forms.NumericUpDown();
      this.btnSaveSettings = new System.Windows.Forms.Button();
      this.btnChangeStatus = new System.Windows.Forms.Button();
      this.lblStartAfterSeconds = new System.Windows.Forms.Label();
      this.txtStartAfterSeconds = new System.Windows.Forms.NumericUpDown();
      this.txtFtpHost = new System.Windows.Forms.TextBox();
      this.lblFtpHost = new System.Windows.Forms.Label();
      this.txtFtpPort = new System.Windows.Forms.NumericUpDown();
      this.lblFtpCredentials = new System.Windows.Forms.Label();
      this.txtFtpUsername = new System.Windows.Forms.TextBox();
      this.lblFtpFilename = new System.Windows.Forms.Label();
      this.txtFtpFilename = new System.Windows.Forms.TextBox();
      this.txtFtpPassword = new System.Windows.Forms.TextBox();
      this.txtFtpUploadMinutes = new System.Windows.Forms.NumericUpDown();
      this.lblFtpUploadMinutes = new System.Windows.Forms.Label();
      this.btnChangeBackIcon = new System.Windows.Forms.Button();
      this.lblBrowserBackButton = new System.Windows.Forms.Label();
      this.cmbBackButtonLocation = new System.Windows.Forms.ComboBox();
      this.cmbBackButtonSize = new System.Windows.Forms.ComboBox();
      this.btnChangeImageLoader = new System.Windows.Forms.Button();
      this.cmbHomeButtonSize = new System.Windows.Forms.ComboBox();
      this.cmbHomeButtonLocation = new System.Windows.Forms.ComboBox();
      this.lblHomeButton = new System.Windows.Forms.Label();
      this.btnChangeHomeIcon = new System.Windows.Forms.Button();
      this.cmbImageLoaderSize = new System.Windows.Forms.ComboBox();
      this.lblImageLoader = new System.Windows.Forms.Label();
      this.btnScheduleTask = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.txtBrowserInactivitySeconds)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtStartAfterSeconds)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtFtpPort)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtFtpUploadMinutes)).BeginInit();
      this.SuspendLayout();
      // 
      // lblBrowserUrl
      // 
      this.lblBrowserUrl.AutoSize = true;
      this.lblBrowserUrl.Location = new System.Drawing.Point(129, 37);
      this.lblBrowserUrl.Name = "lblBrowserUrl";
      this.lblBrowserUrl.Size = new System.Drawing.Size(74, 15);
      this.lblBrowserUrl.TabIndex = 1;
      this.lblBrowserUrl.Text = "Browser Url:";
      // 
      // lblBrowserInactivitySeconds
      // 
      this.lblBrowserInactivitySeconds.AutoSize = true;
      this.lblBrowserInactivitySeconds.Location = new System.Drawing.Point(49, 74);
      this.lblBrowserInactivitySeconds.Name = "lblBrowserInactivitySeconds";
      this.lblBrowserInactivitySeconds.Size = new System.Drawing.Size(154, 15);
      this.lblBrowserInactivitySeconds.TabIndex = 3;
      this.lblBrowserInactivitySeconds.Text = "Browser Inactivity Seconds:";
      // 
      // txtBrowserUrl
      // 
      this.txtBrowserUrl.Location = new System.Drawing.Point(214, 34);
      this.txtBrowserUrl.Name = "txtBrowserUrl";
      this.txtBrowserUrl.Size = new System.Drawing.Size(360, 21);
      this.txtBrowserUrl.TabIndex = 2;
      // 
      // txtBrowserInactivitySeconds
      // 
      this.txtBrowserInactivitySeconds.Location = new System.Drawing.Point(214, 72);
      this.txtBrowserInactivitySeconds.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
      this.txtBrowserInactivitySeconds.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
      this.txtBrowserInactivitySeconds.Name = "txtBrowserInactivitySeconds";
      this.txtBrowserInactivitySeconds.Size = new System.Drawing.Size(360, 21);
      this.txtBrowserInactivitySeconds.TabIndex = 4;
      this.txtBrowserInactivitySeconds.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.txtBrowserInactivitySeconds.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
      // 
      // btnSaveSettings
      // 
      this.btnSaveSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnSaveSettings.Location = new System.Drawing.Point(214, 535);
      this.btnSaveSettings.Name = "btnSaveSettings";
      this.btnSaveSettings.Size = new System.Drawing.Size(170, 31);
      this.btnSaveSettings.TabIndex = 28;
      this.btnSaveSettings.Text = "Save Settings";
      this.btnSaveSettings.UseVisualStyleBackColor = true;
      this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
      // 
      // btnChangeStatus
      // 
      this.btnChangeStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnChangeStatus.Location = new System.Drawing.Point(404, 492);
      this.btnChangeStatus.Name = "btnChangeStatus";
      this.btnChangeStatus.Size = new System.Drawing.Size(170, 74);
      this.btnChangeStatus.TabIndex = 0;
      this.btnChangeStatus.Text = "START";
      this.btnChangeStatus.UseVisualStyleBackColor = true;
      this.btnChangeStatus.Click += new System.EventHandler(this.btnChangeStatus_Click);
      // 
      // lblStartAfterSeconds
      // 
      this.lblStartAfterSeconds.AutoSize = true;
      this.lblStartAfterSeconds.Location = new System.Drawing.Point(90, 294);
      this.lblStartAfterSeconds.Name = "lblStartAfterSeconds";
      this.lblStartAfterSeconds.Size = new System.Drawing.Size(113, 15);
      this.lblStartAfterSeconds.TabIndex = 16;
      this.lblStartAfterSeconds.Text = "Start After Seconds:";
      // 
      // txtStartAfterSeconds
      // 
      this.txtStartAfterSeconds.Location = new System.Drawing.Point(214, 292);
      this.txtStartAfterSeconds.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
      this.txtStartAfterSeconds.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtStartAfterSeconds.Name = "txtStartAfterSeconds";
      this.txtStartAfterSeconds.Size = new System.Drawing.Size(360, 21);
      this.txtStartAfterSeconds.TabIndex = 17;
      this.txtStartAfterSeconds.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.txtStartAfterSeconds.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      // 
      // txtFtpHost
      // 
      this.txtFtpHost.Location = new System.Drawing.Point(214, 331);
      this.txtFtpHost.Name = "txtFtpHost";
      this.txtFtpHost.Size = new System.Drawing.Size(255, 21);
      this.txtFtpHost.TabIndex = 19;
      // 
      // lblFtpHost
      // 
      this.lblFtpHost.AutoSize = true;
      this.lblFtpHost.Location = new System.Drawing.Point(148, 334);
      this.lblFtpHost.Name = "lblFtpHost";
      this.lblFtpHost.Size = new System.Drawing.Size(55, 15);
      this.lblFtpHost.TabIndex = 18;
      this.lblFtpHost.Text = "Ftp Host:";
      // 
      // txtFtpPort
      // 
      this.txtFtpPort.Location = new System.Drawing.Point(488, 331);
      this.txtFtpPort.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
      this.txtFtpPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtFtpPort.Name = "txtFtpPort";
      this.txtFtpPort.Size = new System.Drawing.Size(86, 21);
      this.txtFtpPort.TabIndex = 20;
      this.txtFtpPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.txtFtpPort.Value = new decimal(new int[] {
            21,
            0,
            0,
            0});
      // 
      // lblFtpCredentials
      // 
      this.lblFtpCredentials.AutoSize = true;
      this.lblFtpCredentials.Location = new System.Drawing.Point(111, 373);
      this.lblFtpCredentials.Name = "lblFtpCredentials";
      this.lblFtpCredentials.Size = new System.Drawing.Size(92, 15);
      this.lblFtpCredentials.TabIndex = 21;
      this.lblFtpCredentials.Text = "Ftp Credentials:";
      // 
      // txtFtpUsername
      // 
      this.txtFtpUsername.Location = new System.Drawing.Point(214, 370);
      this.txtFtpUsername.Name = "txtFtpUsername";
      this.txtFtpUsername.Size = new System.Drawing.Size(170, 21);
      this.txtFtpUsername.TabIndex = 22;
      // 
      // lblFtpFilename
      // 
      this.lblFtpFilename.AutoSize = true;
      this.lblFtpFilename.Location = new System.Drawing.Point(81, 413);
      this.lblFtpFilename.Name = "lblFtpFilename";
      this.lblFtpFilename.Size = new System.Drawing.Size(122, 15);
      this.lblFtpFilename.TabIndex = 24;
      this.lblFtpFilename.Text = "Ftp Prefix Filenames:";
      // 
      // txtFtpFilename
      // 
      this.txtFtpFilename.Location = new System.Drawing.Point(214, 410);
      this.txtFtpFilename.Name = "txtFtpFilename";
      this.txtFtpFilename.Size = new System.Drawing.Size(360, 21);
      this.txtFtpFilename.TabIndex = 25;
      // 
      // txtFtpPassword
      // 
      this.txtFtpPassword.Location = new System.Drawing.Point(404, 370);
      this.txtFtpPassword.Name = "txtFtpPassword";
      this.txtFtpPassword.Size = new System.Drawing.Size(170, 21);
      this.txtFtpPassword.TabIndex = 23;
      this.txtFtpPassword.UseSystemPasswordChar = true;
      // 
      // txtFtpUploadMinutes
      // 
      this.txtFtpUploadMinutes.Location = new System.Drawing.Point(214, 451);
      this.txtFtpUploadMinutes.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
      this.txtFtpUploadMinutes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtFtpUploadMinutes.Name = "txtFtpUploadMinutes";
      this.txtFtpUploadMinutes.Size = new System.Drawing.Size(360, 21);
      this.txtFtpUploadMinutes.TabIndex = 27;
      this.txtFtpUploadMinutes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.txtFtpUploadMinutes.Value = new decimal(new int[] {
            11,
            0,
            0,
            0});
      // 
      // lblFtpUploadMinutes
      // 
      this.lblFtpUploadMinutes.AutoSize = true;
      this.lblFtpUploadMinutes.Location = new System.Drawing.Point(86, 453);
      this.lblFtpUploadMinutes.Name = "lblFtpUploadMinutes";
      this.lblFtpUploadMinutes.Size = new System.Drawing.Size(117, 15);
      this.lblFtpUploadMinutes.TabIndex = 26;
      this.lblFtpUploadMinutes.Text = "Ftp Upload Minutes:";
      // 
      // btnChangeBackIcon
      // 
      this.btnChangeBackIcon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnChangeBackIcon.Location = new System.Drawing.Point(214, 197);
      this.btnChangeBackIcon.Name = "btnChangeBackIcon";
      this.btnChangeBackIcon.Size = new System.Drawing.Size(170, 31);
      this.btnChangeBackIcon.TabIndex = 11;
      this.btnChangeBackIcon.Text = "Change Back Icon";
      this.btnChangeBackIcon.UseVisualStyleBackColor = true;
      this.btnChangeBackIcon.Click += new System.EventHandler(this.btnChangeBackIcon_Click);
      // 
      // lblBrowserBackButton
      // 
      this.lblBrowserBackButton.AutoSize = true;
      this.lblBrowserBackButton.Location = new System.Drawing.Point(80, 116);
      this.lblBrowserBackButton.Name = "lblBrowserBackButton";
      this.lblBrowserBackButton.Size = new System.Drawing.Size(123, 15);
      this.lblBrowserBackButton.TabIndex = 5;
      this.lblBrowserBackButton.Text = "Back Button Browser:";
      // 
      // cmbBackButtonLocation
      // 
      this.cmbBackButtonLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbBackButtonLocation.FormattingEnabled = true;
      this.cmbBackButtonLocation.Items.AddRange(new object[] {
            "[ Don\'t Show ]",
            "Top Left Location",
            "Top Center Location",
            "Top Right Location",
            "Midle Right Location",
            "Bottom Right Location",
            "Bottom Center Location",
            "Bottom Left Location",
            "Midle Left Location",
            "Center Location"});
      this.cmbBackButtonLocation.Location = new System.Drawing.Point(214, 112);
      this.cmbBackButtonLocation.Name = "cmbBackButtonLocation";
      this.cmbBackButtonLocation.Size = new System.Drawing.Size(170, 23);
      this.cmbBackButtonLocation.TabIndex = 6;
      // 
      // cmbBackButtonSize
      // 
      this.cmbBackButtonSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbBackButtonSize.FormattingEnabled = true;
      this.cmbBackButtonSize.Items.AddRange(new object[] {
            "Small Size",
            "Medium Size",
            "Big Size"});
      this.cmbBackButtonSize.Location = new System.Drawing.Point(404, 112);
      this.cmbBackButtonSize.Name = "cmbBackButtonSize";
      this.cmbBackButtonSize.Size = new System.Drawing.Size(170, 23);
      this.cmbBackButtonSize.TabIndex = 7;
      // 
      // btnChangeImageLoader
      // 
      this.btnChangeImageLoader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnChangeImageLoader.Location = new System.Drawing.Point(404, 244);
      this.btnChangeImageLoader.Name = "btnChangeImageLoader";
      this.btnChangeImageLoader.Size = new System.Drawing.Size(170, 31);
      this.btnChangeImageLoader.TabIndex = 15;
      this.btnChangeImageLoader.Text = "Change Image Loader";
      this.btnChangeImageLoader.UseVisualStyleBackColor = true;
      this.btnChangeImageLoader.Click += new System.EventHandler(this.btnChangeImageLoader_Click);
      // 
      // cmbHomeButtonSize
      // 
      this.cmbHomeButtonSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbHomeButtonSize.FormattingEnabled = true;
      this.cmbHomeButtonSize.Items.AddRange(new object[] {
            "Small Size",
            "Medium Size",
            "Big Size"});
      this.cmbHomeButtonSize.Location = new System.Drawing.Point(404, 155);
      this.cmbHomeButtonSize.Name = "cmbHomeButtonSize";
      this.cmbHomeButtonSize.Size = new System.Drawing.Size(170, 23);
      this.cmbHomeButtonSize.TabIndex = 10;
      // 
      // cmbHomeButtonLocation
      // 
      this.cmbHomeButtonLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbHomeButtonLocation.FormattingEnabled = true;
      this.cmbHomeButtonLocation.Items.AddRange(new object[] {
            "[ Don\'t Show ]",
            "Top Left Location",
            "Top Center Location",
            "Top Right Location",
            "Midle Right Location",
            "Bottom Right Location",
            "Bottom Center Location",
            "Bottom Left Location",
            "Midle Left Location",
            "Center Location"});
      this.cmbHomeButtonLocation.Location = new System.Drawing.Point(214, 155);
      this.cmbHomeButtonLocation.Name = "cmbHomeButtonLocation";
      this.cmbHomeButtonLocation.Size = new System.Drawing.Size(170, 23);
      this.cmbHomeButtonLocation.TabIndex = 9;
      // 
      // lblHomeButton
      // 
      this.lblHomeButton.AutoSize = true;
      this.lblHomeButton.Location = new System.Drawing.Point(73, 159);
      this.lblHomeButton.Name = "lblHomeButton";
      this.lblHomeButton.Size = new System.Drawing.Size(130, 15);
      this.lblHomeButton.TabIndex = 8;
      this.lblHomeButton.Text = "Home Button Browser:";
      // 
      // btnChangeHomeIcon
      // 
      this.btnChangeHomeIcon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnChangeHomeIcon.Location = new System.Drawing.Point(404, 197);
      this.btnChangeHomeIcon.Name = "btnChangeHomeIcon";
      this.btnChangeHomeIcon.Size = new System.Drawing.Size(170, 31);
      this.btnChangeHomeIcon.TabIndex = 12;
      this.btnChangeHomeIcon.Text = "Change Home Icon";
      this.btnChangeHomeIcon.UseVisualStyleBackColor = true;
      this.btnChangeHomeIcon.Click += new System.EventHandler(this.btnChangeHomeIcon_Click);
      // 
      // cmbImageLoaderSize
      // 
      this.cmbImageLoaderSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbImageLoaderSize.FormattingEnabled = true;
      this.cmbImageLoaderSize.Items.AddRange(new object[] {
            "Small Size",
            "Medium Size",
            "Big Size"});
      this.cmbImageLoaderSize.Location = new System.Drawing.Point(214, 248);
      this.cmbImageLoaderSize.Name = "cmbImageLoaderSize";
      this.cmbImageLoaderSize.Size = new System.Drawing.Size(170, 23);
      this.cmbImageLoaderSize.TabIndex = 14;
      // 
      // lblImageLoader
      // 
      this.lblImageLoader.AutoSize = true;
      this.lblImageLoader.Location = new System.Drawing.Point(68, 252);
      this.lblImageLoader.Name = "lblImageLoader";
      this.lblImageLoader.Size = new System.Drawing.Size(135, 15);
      this.lblImageLoader.TabIndex = 13;
      this.lblImageLoader.Text = "Browser Image Loader:";
      // 
      // btnScheduleTask
      // 
      this.btnScheduleTask.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnScheduleTask.Location = new System.Drawing.Point(214, 492);
      this.btnScheduleTask.Name = "btnScheduleTask";
      this.btnScheduleTask.Size = new System.Drawing.Size(170, 31);
      this.btnScheduleTask.TabIndex = 29;
      this.btnScheduleTask.Text = "Schedule Task";
      this.btnScheduleTask.UseVisualStyleBackColor = true;
      this.btnScheduleTask.Click += new System.EventHandler(this.btnScheduleTask_Click);
      // 
      // FormMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(622, 600);
      this.Controls.Add(this.btnScheduleTask);
      this.Controls.Add(this.cmbImageLoaderSize);
      this.Controls.Add(this.lblImageLoader);
      this.Controls.Add(this.btnChangeHomeIcon);
      this.Controls.Add(this.cmbHomeButtonSize);
      this.Controls.Add(this.cmbHomeButtonLocation);
      this.Controls.Add(this.lblHomeButton);
      this.Controls.Add(this.btnChangeImageLoader);
      this.Controls.Add(this.cmbBackButtonSize);
      this.Controls.Add(this.cmbBackButtonLocation);
      this.Controls.Add(this.lblBrowserBackButton);
      this.Controls.Add(this.btnChangeBackIcon);
      this.Controls.Add(this.txtFtpUploadMinutes);
      this.Controls.Add(this.lblFtpUploadMinutes);
      this.Controls.Add(this.txtFtpPort);
      this.Controls.Add(this.txtFtpHost);
      this.Controls.Add(this.lblFtpHost);
      this.Controls.Add(this.btnChangeStatus);
      this.Controls.Add(this.btnSaveSettings);
      this.Controls.Add(this.txtStartAfterSeconds);
      this.Controls.Add(this.txtBrowserInactivitySeconds);
      this.Controls.Add(this.lblStartAfterSeconds);
      this.Controls.Add(this.txtFtpFilename);
      this.Controls.Add(this.txtFtpPassword);
      this.Controls.Add(this.txtFtpUsername);
      this.Controls.Add(this.lblFtpFilename);
      this.Controls.Add(this.txtBrowserUrl);
      this.Controls.Add(this.lblFtpCredentials);
      this.Controls.Add(this.lblBrowserInactivitySeconds);
      this.Controls.Add(this.lblBrowserUrl);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.Name = "FormMain";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "WelroNix ";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormSettings_FormClosed);
      this.Load += new System.EventHandler(this.FormSettings_Load);
      ((System.ComponentModel.ISupportInitialize)(this.txtBrowserInactivitySeconds)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtStartAfterSeconds)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtFtpPort)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtFtpUploadMinutes)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
