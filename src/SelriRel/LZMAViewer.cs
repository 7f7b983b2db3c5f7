/*
 * Shows a buffer of one or more LZMA streams, each with a 13-byte header, as a hex listing. The
 * constructor splits the buffer into parts. Picking a part runs getContent on a background thread,
 * which prints the decoded header, decompresses the part into processedData and dumps it in hex.
 * putContent recompresses processedData into rawData, and removeCompression hands the decompressed
 * bytes to the parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace SelriRel{
    class LZMAViewer : HexViewer {
        private int decompSize;
        private int compSize;
        private int numLZMAParts;
        /// <summary>
        /// Header offset of each part in rawData; entry numLZMAParts holds the end of the last
        /// part, so the array doubles when that slot would overflow.
        /// </summary>
        private int[] lzmaPartStart = new int[1000];
        private int partStart;

        public LZMAViewer(ref byte[] rawData_, Parent ourParent_) : base(ref rawData_, ourParent_) {
            findLZMAParts();
            if (numLZMAParts == 1) doRemoveCompression.Visible = true;

        }

        /// <summary>
        /// Walks the parts by header: the 4 bytes at offset 9 give the compressed length, so the
        /// next part starts 13 plus that length later, clamped to the buffer end. For example, with
        /// 100 bytes and a first length of 40, part two starts at 53. The walk stops when fewer
        /// than 13 bytes remain or the length is 2^31 or more, which turns negative as an int.
        /// </summary>
        private void findLZMAParts() {
            lzmaPartStart[0] = 0;
            int curCompSize;
            while (lzmaPartStart[numLZMAParts] < rawData.Length) {
                int start = lzmaPartStart[numLZMAParts];
                if (rawData.Length - start < 13) break;
                curCompSize = (int)BitConverter.ToUInt32(rawData, start + 9);
                if (curCompSize < 0) break;
                if (numLZMAParts + 1 >= lzmaPartStart.Length)
                    Array.Resize(ref lzmaPartStart, lzmaPartStart.Length * 2);
                long nextStart = (long)start + curCompSize + 13;
                lzmaPartStart[numLZMAParts + 1] = (int)Math.Min(nextStart, rawData.Length);
                numLZMAParts++;
            }
            // The selector is 1-based and is shown only when there is more than one part.
            if (numLZMAParts > 1) {
                partChoice.Visible = true;
                partSelector.Maximum = numLZMAParts;
                partSelector.Value = 1;
                nParts.Text = string.Format("of {0}", numLZMAParts);
            }
        }

        public override void showPartHeader() {
            lines[linePos++] = "LZMA header:";
            displayHexCode(ref lines, ref linePos, rawData, partStart, 13);
            if (linePos >= lines.Length)
                Array.Resize(ref lines, lines.Length + 1024);
            linePos++;
            // Header layout: byte 0 holds the properties, bytes 1-4 the dictionary size, 5-8 the
            // uncompressed length and 9-12 the compressed length.
            decompSize = (int)BitConverter.ToUInt32(rawData, partStart + 5);
            compSize = (int)BitConverter.ToUInt32(rawData, partStart + 9);
            int propertyDigit = rawData[partStart];
            // A value of 225 or more only raises a warning, and the lines below still print.
            if (propertyDigit >= (9 * 5 * 5)) { // invalid value
                MessageBox.Show("Incorrect LZMA properties");
            }
            lines[linePos++] = string.Format("# literal context bits: {0}", propertyDigit % 9);
            // The properties byte packs lc + 9*(lp + 5*pb); for example, 93 gives lc 3, lp 0 and
            // pb 2.
            propertyDigit /= 9;
            lines[linePos++] = string.Format("# literal pos bits:     {0}", propertyDigit % 5);
            lines[linePos++] = string.Format("# pos bits:             {0}", propertyDigit / 5);

            lines[linePos++] = string.Format("Dictionary size:        {0} ({1})", BitConverter.ToString(rawData, partStart + 1, 4).Replace("-", " "), BitConverter.ToUInt32(rawData, partStart + 1));
            lines[linePos++] = string.Format("Length uncompressed:    {0} ({1})", BitConverter.ToString(rawData, partStart + 5, 4).Replace("-", " "), decompSize);
            lines[linePos++] = string.Format("Length compressed:      {0} ({1})", BitConverter.ToString(rawData, partStart + 9, 4).Replace("-", " "), BitConverter.ToUInt32(rawData, partStart + 9));
            linePos += 2;
            lines[linePos++] = "File content:";
        }

        public override void getContent() {
            showPartHeader();
            // Lengths of 2^31 or more turn negative in the cast and are rejected before the buffer
            // is allocated.
            if (decompSize < 0)
                throw new SevenZip.DataErrorException();
            // Input runs from the part start to the buffer end, not just to this part's end, and
            // the output buffer is exactly the header's uncompressed length.
            System.IO.MemoryStream inStream = new System.IO.MemoryStream(rawData, partStart, rawData.Length - partStart);
            processedData = new byte[decompSize];
            System.IO.MemoryStream outStream = new System.IO.MemoryStream(processedData);

            Compresser.decompress(inStream, outStream);
            uint dataCRC = Crc32.Compute(processedData);
            lines[linePos++] = string.Format("Checksum {0}", BitConverter.ToString(BitConverter.GetBytes(dataCRC)).Replace("-", " "));
            displayHexCode(ref lines, ref linePos, processedData, 0, decompSize);
            Array.Resize(ref lines, linePos);

            contentLoaded = true;
        }

        public override void putContent() {
            MemoryStream inStream = new MemoryStream(processedData);
            MemoryStream outStream = new MemoryStream();

            long compSize = Compresser.CompressFileLZMA(inStream, outStream);
            // GetBuffer can return spare capacity, so the buffer is cut to 13 header bytes plus
            // compSize, and the new length is written at offset 9.
            rawData = outStream.GetBuffer();
            Array.Resize(ref rawData, (int)compSize + 9 + 4);
            Array.Copy(BitConverter.GetBytes((uint)compSize), 0, rawData, 9, 4);
            lines = new string[24];
            linePos = 0;
            showPartHeader();
            displayHexCode(ref lines, ref linePos, processedData, 0, decompSize);
            Array.Resize(ref lines, linePos);
        }

        public override void showLZMAPart() {
            if (timer1.Enabled) return;
            // Converts the 1-based selector to an index; the early return holds while timer1 is
            // enabled, which happens once a load thread starts.
            int part = (int)(partSelector.Value) - 1;
            partStart = lzmaPartStart[part];
            compSize = (int)BitConverter.ToUInt32(rawData, partStart + 9);
            decompSize = (int)BitConverter.ToUInt32(rawData, partStart + 5);
            lines = new string[24];
            linePos = 0;
            contentLoaded = false;
            System.Threading.Thread thread = new System.Threading.Thread(() => {
                getContent();
            });
            thread.Start();
            timer1.Enabled = true;
        }

        /// <summary>
        /// Passes the decompressed bytes to the parent and closes this viewer; the option is
        /// offered only when there is a single part.
        /// </summary>
        public override void removeCompression() {
            if (visualization != null && !visualization.IsDisposed) visualization.Dispose();
            ourParent.doUpdate(processedData);
            this.Dispose();
        }
    }
}
