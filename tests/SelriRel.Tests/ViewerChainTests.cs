/*
 * Tests viewers opened from other viewers: a part's hex viewer opens an LZMA viewer on its
 * content, which opens a logo viewer. Changes made in an inner viewer are checked by saving the
 * archive, reopening it and reading the part back. Logo builds 800 x 480 images of 16-bit pixels,
 * and Bmp writes two-colour bitmaps to load in their place.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SelriRel.Tests
{
    // The LZMA and logo viewers, opened from the part viewers, and their changes carried back.
    public class ViewerChainTests : MainFormTest
    {
        // an 800 x 480 logo, two bytes a pixel, low byte first, colour chosen by the pixel's position
        static byte[] Logo(Func<int, int, ushort> colour)
        {
            byte[] logo = new byte[800 * 480 * 2];
            for (int pixel = 0; pixel < 800 * 480; pixel++)
            {
                // From pixel index to position: pixel 801 is x 1, y 1.
                BitConverter.GetBytes(colour(pixel % 800, pixel / 800)).CopyTo(logo, pixel * 2);
            }
            return logo;
        }

        static string Bmp(int width, int height, Color top, Color bottom)
        {
            string path = Path.Combine(Gui.NewFolder(), "logo.bmp");
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Rows above the middle take top; for 480 rows that is y below 240.
                        bitmap.SetPixel(x, y, y < height / 2 ? top : bottom);
                    }
                }
                bitmap.Save(path, ImageFormat.Bmp);
            }
            return path;
        }

        // clicks a button of a viewer and returns the viewer that it opens
        static Form ClickOpen(HexViewer viewer, string button)
        {
            Gui.Get<Button>(viewer, button).PerformClick();
            // The viewer keeps the form it opened in visualization.
            return viewer.visualization;
        }

        string SaveAndReopen()
        {
            string saved = Path.Combine(Gui.NewFolder(), "saved.GEL");
            Gui.ChooseFile(form, "saveFileDialog1", saved);
            Open(saved);
            // No error logged means the saved file passed every check on reopening.
            Assert.DoesNotContain(LogLines(), line => line.StartsWith("ERROR"));
            return saved;
        }

        [Fact]
        public void LzmaViewerShowsTheChosenStream()
        {
            Open(Firmware.Write(StandardFile()));
            HexViewer lzma = Loaded((HexViewer)ClickOpen(View("/sys/multi.bin"), "viewLZMA"));

            Assert.IsType<LZMAViewer>(lzma);
            // multi.bin holds two streams, so the selector counts to 2.
            Assert.Equal("of 2", Gui.Get<Label>(lzma, "nParts").Text);
            // Decoded from the properties byte 0x5D = 93 = (2 * 5 + 0) * 9 + 3: pos bits 2,
            // literal pos bits 0, literal context bits 3.
            Assert.Contains("# literal context bits: 3", lzma.lines);
            Assert.Contains("# literal pos bits:     0", lzma.lines);
            Assert.Contains("# pos bits:             2", lzma.lines);
            // Little-endian 0x00800000 is 8388608.
            Assert.Contains("Dictionary size:        00 00 80 00 (8388608)", lzma.lines);
            // 2C 01 is 300, the length of First.
            Assert.Contains("Length uncompressed:    2C 01 00 00 (300)", lzma.lines);
            Assert.Contains("Checksum " + BitConverter.ToString(BitConverter.GetBytes(Crc32.Compute(First))).Replace("-", " "), lzma.lines);
            Assert.Equal(First, lzma.processedData);

            // Selecting stream 2 reloads the view; the test takes the timer stopping as the reload
            // being done.
            Gui.Get<NumericUpDown>(lzma, "partSelector").Value = 2;
            Gui.Pump(() => !Gui.Get<Timer>(lzma, "timer1").Enabled);
            byte[] second = Firmware.Lzma(Second);
            // lines[1] shows the second stream's header at its offset in the part, which is the
            // length of the first stream.
            Assert.StartsWith(string.Format("{0:X8}  {1}", Firmware.Lzma(First).Length, BitConverter.ToString(second, 0, 13).Replace("-", " ")), lzma.lines[1]);
            Assert.Contains("Length uncompressed:    C8 00 00 00 (200)", lzma.lines);
            // The compressed length excludes the 13-byte header.
            Assert.Contains(string.Format("Length compressed:      {0} ({1})", BitConverter.ToString(second, 9, 4).Replace("-", " "), second.Length - 13), lzma.lines);
            Assert.Contains("00000000  00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F  ................", lzma.lines);
            // None of First's bytes, 0x61 each, remain in the listing.
            Assert.DoesNotContain(lzma.lines, line => line?.Contains("61 61 61") == true);
            Assert.Equal(Second, lzma.processedData);
            Assert.Equal(lzma.lines.Length, Gui.Get<ListBox>(lzma, "hexLines").Items.Count);
        }

        [Fact]
        public void RemovedCompressionReachesTheSavedFile()
        {
            Open(Firmware.Write(StandardFile()));
            HexViewer lzma = Loaded((HexViewer)ClickOpen(View("/sys/app.bin"), "viewLZMA"));
            // Takes the compression out of app.bin through the LZMA viewer.
            Gui.Get<Button>(lzma, "doRemoveCompression").PerformClick();
            SaveAndReopen();

            // app.bin's row loses its X, and its checks still pass after saving.
            Assert.Null(Cell(1, 3));
            Assert.Equal(Color.LightGreen, Cell(3, 3).BackColor);
            Assert.Equal(Color.LightGreen, Cell(5, 3).BackColor);
            Assert.Equal(0, Part("/sys/app.bin").rawData[4]);
            // The part's type byte is 0 and its content is the plain App text.
            Assert.Equal(Firmware.App, Part("/sys/app.bin").rawData.Skip(24));
        }

        [Fact]
        public void LogoViewerShowsAndSavesTheLogo()
        {
            // 0x001F is the highest blue and 0xF800 the highest red in 5-6-5 form: left half blue,
            // right half red.
            byte[] logo = Logo((x, y) => x < 400 ? (ushort)0x001F : (ushort)0xF800);
            Open(Firmware.Write(Firmware.Build("DS1000Z", Tuple.Create("/sys/logo.hex", Firmware.Part(Firmware.Lzma(logo), true)))));
            HexViewer lzma = Loaded((HexViewer)ClickOpen(View("/sys/logo.hex"), "viewLZMA"));
            WeldatixLogo viewer = (WeldatixLogo)ClickOpen(lzma, "viewLogo");
            PictureBox picture = Gui.Get<PictureBox>(viewer, "pictureBox1");
            Gui.Pump(() => picture.Image != null);

            // Blue 31 is expected as 248, that is 31 * 8.
            Assert.Equal(Color.FromArgb(0, 0, 248).ToArgb(), ((Bitmap)picture.Image).GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(248, 0, 0).ToArgb(), ((Bitmap)picture.Image).GetPixel(799, 479).ToArgb());
            string bmp = Path.Combine(Gui.NewFolder(), "logo.bmp");
            Gui.ChooseFile(viewer, "saveFileDialog1", bmp);
            using (Bitmap saved = new Bitmap(bmp))
            {
                Assert.Equal(new Size(800, 480), saved.Size);
                // The saved bitmap splits at x = 400, as the data does.
                Assert.Equal(Color.FromArgb(0, 0, 248).ToArgb(), saved.GetPixel(399, 0).ToArgb());
                Assert.Equal(Color.FromArgb(248, 0, 0).ToArgb(), saved.GetPixel(400, 0).ToArgb());
            }
        }

        [Fact]
        public void ChangedLogoReachesTheSavedFile()
        {
            // Every pixel is 0x07E0, the highest green.
            byte[] logo = Logo((x, y) => 0x07E0);
            Open(Firmware.Write(Firmware.Build("DS1000Z", Tuple.Create("/sys/logo.hex", Firmware.Part(Firmware.Lzma(logo), true)))));
            HexViewer lzma = Loaded((HexViewer)ClickOpen(View("/sys/logo.hex"), "viewLZMA"));
            WeldatixLogo viewer = (WeldatixLogo)ClickOpen(lzma, "viewLogo");
            Gui.Pump(() => Gui.Get<PictureBox>(viewer, "pictureBox1").Image != null);

            string wrongSize = Bmp(80, 48, Color.Red, Color.Red);
            string message = Gui.CloseDialog("MessageBox", () => Gui.ChooseFile(viewer, "openFileDialog1", wrongSize));
            // An 80 x 48 bitmap is refused, and the LZMA viewer's data stays as it was.
            Assert.Contains("Wrong image size", message);
            Assert.Equal(logo, lzma.processedData);

            // Colours of 248 map back exactly to 0xF800 and 0x001F, so the data can be compared.
            Gui.ChooseFile(viewer, "openFileDialog1", Bmp(800, 480, Color.FromArgb(248, 0, 0), Color.FromArgb(0, 0, 248)));
            SaveAndReopen();
            byte[] part = Part("/sys/logo.hex").rawData;
            // The part stays compressed after the logo change.
            Assert.Equal(1, part[4]);
            MemoryStream saved = new MemoryStream();
            // Decompresses the content after the 24-byte part header.
            Compresser.decompress(new MemoryStream(part, 24, part.Length - 24), saved);
            Assert.Equal(Logo((x, y) => y < 240 ? (ushort)0xF800 : (ushort)0x001F), saved.ToArray());
        }
    }
}
