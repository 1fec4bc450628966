using System.IO;
using Newtonsoft.Json;

namespace CarteleriaDigitalTool
{
    /// <summary>
    /// The settings FormMain keeps in ToolSettings.json; the initial values are the settings
    /// window's own.
    /// </summary>
    public class ToolSettings
    {
        public string BrowserUrl { get; set; } = "";
        public int BrowserInactivitySeconds { get; set; } = 15;
        public int StartAfterSeconds { get; set; } = 5;

        public string FtpHost { get; set; } = "";
        public int FtpPort { get; set; } = 21;
        public string FtpUsername { get; set; } = "";
        public string FtpPassword { get; set; } = "";
        public string FtpFilename { get; set; } = "";
        public int FtpUploadMinutes { get; set; } = 11;

        public int BackButtonLocation { get; set; }
        public int BackButtonSize { get; set; }
        public int HomeButtonLocation { get; set; }
        public int HomeButtonSize { get; set; }
        public int ImageLoaderSize { get; set; }

        public static ToolSettings Default
        {
            get { return new ToolSettings(); }
        }

        /// <summary>
        /// Throws when the text holds no settings object, so the caller falls back to the defaults.
        /// </summary>
        public static ToolSettings Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<ToolSettings>(json) ?? throw new InvalidDataException("No settings in the file.");
        }

        public void SaveAs(string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
