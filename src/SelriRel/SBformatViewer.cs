/*
 * Extends the part viewer's header listing with a decoded SB boot image header, read from the
 * part's raw bytes after the 24-byte part header. showPartHeader first lets the base class write
 * its lines, then appends one line per field using sbField and sbVersion, which print each field's
 * raw bytes in hex followed by its value.
 */
using System;
using System.Text;

namespace SelriRel
{
    // The SparrowBootloader part: its content is an i.MX28 SB boot image.
    class SBformatViewer : ArchivePartViewer
    {
        private const int sbStart = 24; //the boot image follows the part header

        public SBformatViewer(ref byte[] rawData_, Parent ourParent_) : base(ref rawData_, ourParent_)
        {
        }
        public override void showPartHeader()
        {
            base.showPartHeader();
            // Grows the lines array before writing the 20 lines this method adds (18 fields plus 2
            // blank), so the writes below cannot run past its end.
            if (linePos + 32 >= lines.Length)
            {// need more lines;
                Array.Resize(ref lines, lines.Length + 1024);
            }
            DateTime epoch = new DateTime(2000, 1, 1);
            // The stored value counts microseconds from 2000-01-01, hence 10 ticks each;
            // 86400000000 becomes one day later, 2000-01-02 00:00:00.
            ulong timeStamp = BitConverter.ToUInt64(rawData, sbStart + 0x38);
            lines[linePos++] = "SB boot image header:";
            lines[linePos++] = string.Format("Signature:             {0}", Encoding.ASCII.GetString(rawData, sbStart + 0x14, 4));
            lines[linePos++] = string.Format("Format version:        {0}.{1}", rawData[sbStart + 0x18], rawData[sbStart + 0x19]);
            lines[linePos++] = sbField("Flags:", 0x1A, 2);
            lines[linePos++] = sbField("Image blocks:", 0x1C, 4);
            lines[linePos++] = sbField("First boot tag block:", 0x20, 4);
            lines[linePos++] = sbField("First boot section:", 0x24, 4);
            lines[linePos++] = sbField("Key count:", 0x28, 2);
            lines[linePos++] = sbField("Key dictionary block:", 0x2A, 2);
            lines[linePos++] = sbField("Header blocks:", 0x2C, 2);
            lines[linePos++] = sbField("Section count:", 0x2E, 2);
            lines[linePos++] = sbField("Section header size:", 0x30, 2);
            lines[linePos++] = string.Format("Signature:             {0}", Encoding.ASCII.GetString(rawData, sbStart + 0x34, 4));
            // The bound keeps AddTicks from going past DateTime.MaxValue; larger values print as
            // out of range.
            lines[linePos++] = string.Format("Timestamp:             {0} ({1})", BitConverter.ToString(rawData, sbStart + 0x38, 8).Replace("-", " "),
                timeStamp < (ulong)(DateTime.MaxValue.Ticks - epoch.Ticks) / 10 ? epoch.AddTicks((long)timeStamp * 10).ToString("yyyy-MM-dd HH:mm:ss") : "out of range");
            lines[linePos++] = sbVersion("Product version:", 0x40);
            lines[linePos++] = sbVersion("Component version:", 0x4C);
            lines[linePos++] = sbField("Drive tag:", 0x58, 2);
            linePos += 2;
        }
        private string sbField(string name, int offset, int size)
        {
            // Any size other than 2 is read as 32 bits; for example 1234 at 0x1C prints as D2 04
            // 00 00 (1234).
            uint value = size == 2 ? BitConverter.ToUInt16(rawData, sbStart + offset) : BitConverter.ToUInt32(rawData, sbStart + offset);
            return string.Format("{0,-23}{1} ({2})", name, BitConverter.ToString(rawData, sbStart + offset, size).Replace("-", " "), value);
        }
        /// <summary>
        /// The values print in hex so BCD digits read as decimal: 0x0123 shows as 123.
        /// </summary>
        private string sbVersion(string name, int offset)
        {
            // major, minor and sub version: three BCD numbers of 16 bits, each padded to 32 bits
            return string.Format("{0,-23}{1} ({2:X}.{3:X}.{4:X})", name, BitConverter.ToString(rawData, sbStart + offset, 12).Replace("-", " "),
                BitConverter.ToUInt16(rawData, sbStart + offset), BitConverter.ToUInt16(rawData, sbStart + offset + 4), BitConverter.ToUInt16(rawData, sbStart + offset + 8));
        }
    }
}
