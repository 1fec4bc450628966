using System.Drawing;
using System.Resources;

namespace CarteleriaDigitalTool.Properties
{
    /// <summary>
    /// The images of Resources.resx that the forms' designers use.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("CarteleriaDigitalTool.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap loader
        {
            get { return (Bitmap)resourceManager.GetObject("loader"); }
        }

        internal static Bitmap home
        {
            get { return (Bitmap)resourceManager.GetObject("home"); }
        }

        internal static Bitmap back_triangle
        {
            get { return (Bitmap)resourceManager.GetObject("back_triangle"); }
        }
    }
}
