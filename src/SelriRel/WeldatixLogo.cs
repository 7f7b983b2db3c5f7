/*
 * Shows and replaces an 800x480 logo stored as two bytes per pixel in a firmware buffer. When the
 * form is shown, displayBitmap decodes the buffer into a Bitmap. Loading a .bmp encodes it back
 * into that same buffer through getBitmap and passes the buffer to the parent's doUpdate. Saving
 * writes the current Bitmap as a BMP file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SelriRel
{
    public partial class WeldatixLogo : Form
    {
        Parent ourParent;
        private Bitmap myBitmap;
        private byte[] rawData;
        public WeldatixLogo()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Keeps a reference to the caller's array, so getBitmap writes straight into the caller's
        /// buffer. The parameterless constructor leaves rawData null.
        /// </summary>
        public WeldatixLogo(ref byte[] rawData_, Parent ourParent_) : this()
        {
            rawData = rawData_;
            ourParent = ourParent_;
        }

        private void weldatixLogo_Shown(object sender, EventArgs e)
        {
            displayBitmap();
        }

        public void displayBitmap()
        {
            // Reads 800*480*2 = 768000 bytes from the start of rawData.
            int bufPos = 0;
            myBitmap = new Bitmap(800, 480);
            for (int j = 0; j < myBitmap.Height; j++)
            {
                for (int i = 0; i < myBitmap.Width; i++)
                {
                    // Each pixel is a little-endian 16-bit word. The first byte holds blue in bits
                    // 4-0 and green's low three bits in bits 7-5. The second byte holds red in
                    // bits 7-3 and green's high three bits in bits 2-0. For example, bytes 0xE0,
                    // 0x07 give g = 0x1C + 0xE0 = 252 and r = b = 0.
                    int g = (rawData[bufPos] & 0xE0) >> 3;
                    int b = (rawData[bufPos] & 0x1f) << 3;
                    bufPos++;
                    int r = rawData[bufPos] & 0xF8;
                    g += (rawData[bufPos] & 0x07) << 5;
                    bufPos++;
                    myBitmap.SetPixel(i, j, Color.FromArgb(r, g, b));

                }
            }
            pictureBox1.Image = myBitmap;
        }

        /// <summary>
        /// Reverses displayBitmap's decoding, starting at bufPos. It keeps the top five bits of red
        /// and blue and the top six bits of green. The size check uses the dimensions of the
        /// current myBitmap.
        /// </summary>
        public bool getBitmap(ref byte[] buffer, int bufPos, int len)
        {
            int size = myBitmap.Width * myBitmap.Height * 2;
            // Only writes when len equals width*height*2; an image of any other size leaves buffer
            // unchanged and returns false.
            if (len != size)
            {
                MessageBox.Show(string.Format("Wrong image size: {0}\r\nShould be: {1}", size, len));
                return false;
            }

            for (int j = 0; j < myBitmap.Height; j++)
            {
                for (int i = 0; i < myBitmap.Width; i++)
                {
                    Color pixel = myBitmap.GetPixel(i, j);
                    buffer[bufPos] = (byte)(pixel.B >> 3);
                    buffer[bufPos] += (byte)((pixel.G & 0b00011100) << 3);
                    bufPos++;
                    buffer[bufPos] = (byte)(pixel.G >> 5);
                    buffer[bufPos] += (byte)(pixel.R & 0b11111000);
                    bufPos++;
                }
            }
            return true;
        }

        private void loadImage_Click(object sender, EventArgs e)
        {
            openFileDialog1.ShowDialog();
        }

        private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            fileName.Text = openFileDialog1.FileName;
            // Copying into a new Bitmap lets the loaded Image be disposed, so the file is not held
            // open.
            using (Image image = Image.FromFile(fileName.Text))
            {
                myBitmap = new Bitmap(image);
            }
            pictureBox1.Image = myBitmap;
            if (getBitmap(ref rawData, 0, rawData.Length))
            {
                ourParent.doUpdate(rawData);
            }
            else
            {
                displayBitmap(); //keep showing the logo that stays in the firmware
            }
        }

        private void saveImage_Click(object sender, EventArgs e)
        {
            saveFileDialog1.ShowDialog();
        }

        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            myBitmap.Save(saveFileDialog1.FileName, ImageFormat.Bmp);
        }
    }
}
