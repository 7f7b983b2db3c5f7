/*
 * Tests the main form on whole firmware files: opening fills the part table and the log, a file
 * for another device is refused, save and extract write the parts out, the version and footer of a
 * second file can be taken over, and the hex viewers show decoded headers. Inputs come from
 * Firmware and StandardFile, and results are read from private fields through Gui.Get.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SelriRel.Tests
{
    // Open, save, extract and view, from the program's main form.
    public class FirmwareFileTests : MainFormTest
    {
        [Fact]
        public void OpenShowsTheTableAndLogsEachCheck()
        {
            // Three parts plus the footer, shown in table rows 2 to 5.
            byte[] file = StandardFile();
            file[40 + 60 + 40] ^= 1; // the FAT checksum of /sys/app.bin
            Open(Firmware.Write(file));

            Assert.Equal("DS1000Z", Gui.Get<Label>(form, "deviceName").Text);
            Assert.Equal("00.04.04.03.02", Gui.Get<Label>(form, "fwVersion").Text);
            Assert.Equal(new[] { "/sys/SparrowBootloader.sb", "/sys/app.bin", "/sys/multi.bin", "/sys/footer" }, Enumerable.Range(2, 4).Select(row => Cell(0, row).Text));
            // Column 1 holds X for compressed parts; the boot image part is stored uncompressed,
            // so that cell is empty.
            Assert.Null(Cell(1, 2));
            Assert.Equal("X", Cell(1, 3).Text);
            Assert.Equal(Color.LightGreen, Cell(3, 2).BackColor);
            // Column 3 turns salmon only for app.bin, whose table checksum was flipped; column 5
            // of that row is unaffected.
            Assert.Equal(Color.Salmon, Cell(3, 3).BackColor);
            Assert.Equal(Color.LightGreen, Cell(5, 3).BackColor);
            Assert.Equal("280", Cell(6, 2).Text); // 40 + 4 * 60
            Assert.Equal("152", Cell(7, 2).Text); // 24 + 128
            // Messages were logged, so the log window is shown.
            Assert.True(SelriRel.logger.Visible);
            // multi.bin holds the LZMA streams of First and Second back to back.
            Assert.Contains("/sys/multi.bin: Found 2 LZMA parts.", LogLines());
            Assert.Single(LogLines(), line => line.StartsWith("ERROR: /sys/app.bin: Inconsistent checksums. FAT:"));

            // the log window closed by the user comes back for the next file
            SelriRel.logger.Close();
            Open(Firmware.Write(StandardFile()));
            Assert.True(SelriRel.logger.Visible);
            // The second file's own lines reach the same log.
            Assert.Contains(LogLines(), line => line.Contains("DS1000ZUpdate.GEL: Total file size."));
        }

        [Fact]
        public void AFileForAnotherDeviceIsRefused()
        {
            string path = Firmware.Write(Firmware.Build("DS2000Z", Tuple.Create("/sys/app.bin", Firmware.Part(Firmware.App, false))));
            form = new SelriRel();
            form.Show();
            // CloseDialog answers the message box with OK and returns its strings, which hold the
            // message text.
            string message = Gui.CloseDialog("MessageBox", () => Open(path));

            Assert.Contains("Wrong device type: found DS2000Z should be DS1000Z", message);
            // A refused file leaves the form empty: no device name, no table rows and nothing
            // logged.
            Assert.Equal("n/a", Gui.Get<Label>(form, "deviceName").Text);
            Assert.Null(Cell(0, 2));
            Assert.False(SelriRel.logger.hasMessages());
        }

        [Fact]
        public void SaveWritesTheArchiveBack()
        {
            string path = Firmware.Write(StandardFile());
            Open(path);
            string saved = Path.Combine(Gui.NewFolder(), "saved.GEL");
            Gui.ChooseFile(form, "saveFileDialog1", saved);

            // Saving an unchanged archive reproduces the opened file byte for byte.
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(saved));
        }

        [Fact]
        public void ExtractWritesEveryPart()
        {
            Open(Firmware.Write(StandardFile()));
            string folder = Gui.NewFolder();
            Gui.Get<FolderBrowserDialog>(form, "folderBrowserDialog1").SelectedPath = folder;

            // a cancelled folder choice extracts nothing
            Gui.CloseDialog("DialogForm", () => Gui.Get<Button>(form, "extractFiles").PerformClick(), DialogResult.Cancel);
            // Gives any extraction started by mistake time to write before the folder is checked.
            Thread.Sleep(1000);
            Assert.Empty(Directory.GetFileSystemEntries(folder));

            Gui.CloseDialog("DialogForm", () => Gui.Get<Button>(form, "extractFiles").PerformClick());

            string sys = Path.Combine(folder, "sys");
            Func<string, byte[]> read = name => File.Exists(Path.Combine(sys, name)) ? File.ReadAllBytes(Path.Combine(sys, name)) : new byte[0];
            // Extraction finishes later, so the message loop is pumped until every expected file
            // exists with its expected length.
            Gui.Pump(() => read("footer.int32").Length == 6 && read("app.bin").Length == Firmware.App.Length && read("app.bin.7z").Length > 0
                && read("multi.bin").Length > 0 && read("SparrowBootloader.sb").Length > 0 && read("footer").Length > 0);
            // Each part is written without its 24-byte header; a compressed part like app.bin is
            // also unpacked, keeping its packed form as .7z, while multi.bin is written as stored.
            Assert.Equal(Firmware.App, read("app.bin"));
            Assert.Equal(Firmware.Lzma(Firmware.App), read("app.bin.7z"));
            Assert.Equal(Firmware.Lzma(First).Concat(Firmware.Lzma(Second)), read("multi.bin"));
            Assert.Equal(Firmware.BootImage(), read("SparrowBootloader.sb"));
            Assert.Equal(Firmware.Footer, read("footer"));
            // The footer is also written as text, one 32-bit value per line.
            Assert.Equal(new[] { "1", "2", "7" }, File.ReadAllLines(Path.Combine(sys, "footer.int32")));
        }

        [Fact]
        public void ChangeVersionTakesTheVersionAndFooterOfTheOtherFile()
        {
            // The open file holds only app.bin and the footer.
            Open(Firmware.Write(Firmware.Build("DS1000Z", Tuple.Create("/sys/app.bin", Firmware.Part(Firmware.App, false)))));
            byte[] other = StandardFile(); // more parts than the open file
            // Offset 22 lies in the version text at 16, in its third field: 00.04.04.03.02 becomes
            // 00.04.05.03.02.
            Encoding.ASCII.GetBytes("05").CopyTo(other, 22);
            // The footer is the last payload, so this sets the low byte of its third value to 9.
            other[other.Length - 4] = 9;
            // Answering Yes accepts the change of version.
            string message = Gui.CloseDialog("MessageBox", () => Gui.ChooseFile(form, "differentVersionFile", Firmware.Write(other)), DialogResult.Yes);

            Assert.Contains("from 00.04.04.03.02 to 00.04.05.03.02", message);
            Assert.Equal("00.04.05.03.02", Gui.Get<Label>(form, "fwVersion").Text);
            // Only the open file's parts remain; the other file's extra parts are not added.
            Assert.Equal(new[] { "/sys/app.bin", "/sys/footer" }, Gui.Get<Archive>(form, "ourArchive").archiveParts.Select(part => part.fileName));
            Assert.Equal(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0, 9, 0, 0, 0 }, Part("/sys/footer").rawData);
            // The part header's version at offset 16 is rewritten to match the new text.
            Assert.Equal(4050302u, BitConverter.ToUInt32(Part("/sys/app.bin").rawData, 16));
        }

        [Fact]
        public void ViewShowsAPartTheFooterAndTheWholeFile()
        {
            string path = Firmware.Write(StandardFile());
            Open(path);

            HexViewer part = View("/sys/app.bin");
            byte[] content = Firmware.Lzma(Firmware.App);
            Assert.Contains("Type:     01 00 00 00 (1) Requires decompression", part.lines);
            Assert.Contains(string.Format("Length:   {0} ({1})", BitConverter.ToString(BitConverter.GetBytes(content.Length)).Replace("-", " "), content.Length), part.lines);
            // 4040302 is 0x003DA66E, stored low byte first.
            Assert.Contains("Version:  6E A6 3D 00 (00.04.04.03.02)", part.lines);
            Assert.Contains("Checksum " + BitConverter.ToString(BitConverter.GetBytes(Crc32.Compute(content))).Replace("-", " "), part.lines);
            // The content starts with the LZMA properties byte 5D and the dictionary size 00 00 80
            // 00.
            Assert.Contains(part.lines, line => line?.StartsWith("00000000  5D 00 00 80 00 ") == true);

            HexViewer footer = View("/sys/footer");
            // A short last line is padded so the text column lines up; unprintable bytes show as
            // dots.
            Assert.Equal(new[] { "00000000  01 00 00 00 02 00 00 00 07 00 00 00" + new string(' ', 14) + "............" }, footer.lines);

            // Double-clicking the file name opens a viewer on the whole file, titled with its
            // path.
            Gui.Raise(Gui.Get<Label>(form, "fileName"), "OnDoubleClick", EventArgs.Empty);
            HexViewer whole = Loaded(Application.OpenForms.OfType<HexViewer>().Single(viewer => viewer.Text == path));
            // One line per 16 bytes, rounded up.
            Assert.Equal((new FileInfo(path).Length + 15) / 16, whole.lines.Length);
            // The file begins with the device name padded with zero bytes.
            Assert.StartsWith("00000000  44 53 31 30 30 30 5A 00 ", whole.lines[0]);
        }

        [Fact]
        public void ViewDecodesTheBootImageHeader()
        {
            Open(Firmware.Write(StandardFile()));
            HexViewer boot = View("/sys/SparrowBootloader.sb");

            // The boot image part gets the SB viewer rather than a plain hex viewer.
            Assert.IsType<SBformatViewer>(boot);
            Assert.Contains("Signature:             STMP", boot.lines);
            Assert.Contains("Format version:        1.2", boot.lines);
            // 1234 is 0x04D2, low byte first.
            Assert.Contains("Image blocks:          D2 04 00 00 (1234)", boot.lines);
            Assert.Contains("Section count:         03 00 (3)", boot.lines);
            Assert.Contains("Signature:             sgtl", boot.lines);
            Assert.Contains("Timestamp:             00 60 D7 1D 14 00 00 00 (2000-01-02 00:00:00)", boot.lines);
            Assert.Contains(boot.lines, line => line?.StartsWith("Product version:") == true && line.EndsWith("(123.45.6)"));
        }

        [Fact]
        public void ConsistencyChecksReportEachInconsistency()
        {
            byte[] app = Firmware.Part(Firmware.Lzma(Firmware.App), true);
            app[0] ^= 1;        // checksum in the part header
            app[8] += 1;        // content length in the part header
            app[16] += 1;       // version
            app[24 + 9] += 1;   // compressed length in the LZMA header
            byte[] file = Firmware.Build("DS1000Z", Tuple.Create("/sys/app.bin", app), Tuple.Create("/sys/other.bin", Firmware.Part(Firmware.App, false)));
            file[40 + 60 + 36] += 1; // position of /sys/other.bin
            // One extra byte makes the file longer than the table accounts for.
            Open(Firmware.Write(file.Concat(new byte[] { 0 }).ToArray()));

            // Strips the 7-character ERROR: prefix.
            string[] errors = LogLines().Where(line => line.StartsWith("ERROR: ")).Select(line => line.Substring(7)).ToArray();
            // app.bin's payload follows the header and three table entries: app.bin, other.bin and
            // the footer.
            int appLength = app.Length, otherLength = Firmware.App.Length + 24, otherPosition = 40 + 3 * 60 + appLength;
            // Assert.Equal checks the order too: adjacency errors in table order, then app.bin's
            // header checks, then the total size. Moving other.bin's position on by one breaks
            // adjacency both before and after it.
            Assert.Equal(new[]
            {
                string.Format("/sys/other.bin: Non adjacent files. Previous position + file length: {0} current position:{1}", otherPosition, otherPosition + 1),
                string.Format("/sys/footer: Non adjacent files. Previous position + file length: {0} current position:{1}", otherPosition + 1 + otherLength, otherPosition + otherLength),
                string.Format("/sys/app.bin: Inconsistent File length FAT:{0} file header:{1}", appLength, appLength + 1),
                string.Format("/sys/app.bin: Inconsistent compressed file length FAT:{0:X8} LZMA header:{1:X8}", appLength, appLength + 1),
                string.Format("/sys/app.bin: Inconsistent checksums. File header:{0:X8} computed:{1:X8}", BitConverter.ToUInt32(app, 0), Crc32.Compute(app, 24, appLength - 24)),
                "/sys/app.bin: Inconsistent FW version. FAT:00.04.04.03.02 file:00.04.04.03.03",
                string.Format("{0}: Inconsistent total file size. File:{1} FAT:{2}", Gui.Get<Label>(form, "fileName").Text, file.Length + 1, file.Length),
            }, errors);
        }

        [Fact]
        public void CompresserWritesAndReadsTheLzmaHeader()
        {
            MemoryStream packed = new MemoryStream();
            // The returned length counts the compressed data only, not the 13-byte header.
            long compressedLength = Compresser.CompressFileLZMA(new MemoryStream(Firmware.App), packed);
            byte[] stream = packed.ToArray();

            // The 13-byte header: properties and dictionary size, then the uncompressed and
            // compressed lengths as 32-bit values.
            Assert.Equal(new byte[] { 0x5D, 0x00, 0x00, 0x80, 0x00 }, stream.Take(5));
            Assert.Equal((uint)Firmware.App.Length, BitConverter.ToUInt32(stream, 5));
            Assert.Equal((uint)compressedLength, BitConverter.ToUInt32(stream, 9));
            Assert.Equal(13 + compressedLength, stream.Length);

            // a stream followed by another: only the first is read, and the output is closed
            MemoryStream input = new MemoryStream(stream.Concat(Firmware.Lzma(Second)).ToArray());
            MemoryStream output = new MemoryStream();
            Compresser.decompress(input, output);
            Assert.Equal(Firmware.App, output.ToArray());
            // A closed MemoryStream reports CanWrite as false.
            Assert.False(output.CanWrite);
        }
    }
}
