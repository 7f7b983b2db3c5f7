/*
 * Builds firmware images in memory for the tests. Part wraps content in a part header, Build
 * places the parts behind a file header and table with the footer added last, and Write stores the
 * result in a fresh temporary folder. Checksums and LZMA data come from the program's own Crc32
 * and Compresser.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SelriRel.Tests
{
    // Builds small firmware files in memory, laid out as Archive and ArchivePart read them.
    static class Firmware
    {
        public const uint Version = 4040302; // shown as 00.04.04.03.02
        public static readonly byte[] App = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 300).Select(i => "line " + i + " of the app\n")));
        /// <summary>
        /// Three 32-bit values, 1, 2 and 7, which extraction is expected to list one per line.
        /// </summary>
        public static readonly byte[] Footer = { 1, 0, 0, 0, 2, 0, 0, 0, 7, 0, 0, 0 };

        public static byte[] Lzma(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            Compresser.CompressFileLZMA(new MemoryStream(data), output);
            return output.ToArray();
        }

        // the 24-byte part header (checksum of the content, type, content length, version), then the content
        public static byte[] Part(byte[] content, bool compressed)
        {
            byte[] part = new byte[24 + content.Length];
            BitConverter.GetBytes(Crc32.Compute(content)).CopyTo(part, 0);
            // Type 1 marks the content as LZMA; bytes 5 to 7 and 12 to 15 stay zero.
            part[4] = (byte)(compressed ? 1 : 0);
            BitConverter.GetBytes(content.Length).CopyTo(part, 8);
            BitConverter.GetBytes(Version).CopyTo(part, 16);
            content.CopyTo(part, 24);
            return part;
        }

        // the 40-byte file header, a 60-byte table entry for each part and for the footer, then the payloads
        public static byte[] Build(string device, params Tuple<string, byte[]>[] parts)
        {
            // The footer always goes last, with an empty name.
            parts = parts.Concat(new[] { Tuple.Create("", Footer) }).ToArray();
            MemoryStream file = new MemoryStream();
            file.Write(Encoding.ASCII.GetBytes(device.PadRight(16, '\0')), 0, 16);
            file.Write(Encoding.ASCII.GetBytes("00.04.04.03.02".PadRight(24, '\0')), 0, 24);
            // Payloads begin after the header and table: three parts plus the footer start at 40 +
            // 4 * 60 = 280.
            int position = 40 + parts.Length * 60;
            foreach (Tuple<string, byte[]> part in parts)
            {
                byte[] entry = new byte[60];
                Encoding.ASCII.GetBytes(part.Item1).CopyTo(entry, 0);
                BitConverter.GetBytes(part.Item2.Length).CopyTo(entry, 32);
                BitConverter.GetBytes(position).CopyTo(entry, 36);
                // Unlike the part header's checksum, which covers only the content, this one
                // covers the whole part, header included.
                BitConverter.GetBytes(Crc32.Compute(part.Item2)).CopyTo(entry, 40);
                file.Write(entry, 0, 60);
                position += part.Item2.Length;
            }
            foreach (Tuple<string, byte[]> part in parts)
            {
                file.Write(part.Item2, 0, part.Item2.Length);
            }
            return file.ToArray();
        }

        // a boot image whose header fields hold known values
        public static byte[] BootImage()
        {
            // Covers the header through the drive tag at 0x58; every field not set here stays
            // zero.
            byte[] image = new byte[0x80];
            Encoding.ASCII.GetBytes("STMP").CopyTo(image, 0x14);
            image[0x18] = 1;
            image[0x19] = 2;
            BitConverter.GetBytes(1234u).CopyTo(image, 0x1C);
            BitConverter.GetBytes((ushort)3).CopyTo(image, 0x2E);
            Encoding.ASCII.GetBytes("sgtl").CopyTo(image, 0x34);
            // Microseconds: one day after the viewer's epoch.
            BitConverter.GetBytes(86400000000UL).CopyTo(image, 0x38);
            BitConverter.GetBytes((ushort)0x0123).CopyTo(image, 0x40);
            BitConverter.GetBytes((ushort)0x45).CopyTo(image, 0x44);
            BitConverter.GetBytes((ushort)0x6).CopyTo(image, 0x48);
            return image;
        }

        public static string Write(byte[] file)
        {
            // A new folder per call keeps the fixed file name from clashing.
            string path = Path.Combine(Gui.NewFolder(), "DS1000ZUpdate.GEL");
            File.WriteAllBytes(path, file);
            return path;
        }
    }
}
