/*
 * Shows a loading image in a borderless square window kept centred on the screen; FormBrowser sets
 * its image and size code and shows or closes it around page loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CarteleriaDigitalTool
{
    public partial class FormLoader : Form
    {
        public FormLoader()
        {
            InitializeComponent();
        }

        private void FormLoader_Load(object sender, EventArgs e)
        {
            this.CenterToScreen();
        }

        public void SetImage(Image image)
        {
            this.pbLoading.Image = image;
        }

        /// <summary>
        /// 0 gives 200 pixels square, 2 gives 400, anything else 300; the window is recentred after
        /// each resize.
        /// </summary>
        public void SetSize(int size)
        {
            switch (size)
            {
                case 0:
                    this.Size = new Size(200, 200);
                    break;
                case 2:
                    this.Size = new Size(400, 400);
                    break;
                default:
                    this.Size = new Size(300, 300);
                    break;
            }

            this.CenterToScreen();
        }
    }
}
