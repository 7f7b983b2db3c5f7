/*
 * Converts between raw LZMA data and the 13-byte-header layout described below, using
 * SharpCompress. decompress reads that header and streams the decoded bytes into the output.
 * CompressFileLZMA produces the same layout.
 */
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SelriRel
{
    // LZMA streams with a 13-byte header: properties (1 byte), dictionary size (4),
    // uncompressed length (4) and compressed length (4), then the compressed bytes.
    public static class Compresser
    {
        /// <summary>
        /// The first 5 header bytes are the LZMA properties that LzmaStream needs, and the two
        /// lengths bound what it reads and produces. The output stream is closed here.
        /// </summary>
        public static void decompress(Stream input, Stream output)
        {
            byte[] header = new byte[13];
            input.Read(header, 0, 13);
            byte[] properties = new byte[5];
            Array.Copy(header, properties, 5);
            long decompLen = BitConverter.ToUInt32(header, 5);
            long compLen = BitConverter.ToUInt32(header, 9);
            LzmaStream lzma = new LzmaStream(properties, input, compLen, decompLen);
            lzma.CopyTo(output);
            output.Flush();
            output.Close();
        }

        public static long CompressFileLZMA(Stream input, Stream output)
        {
            MemoryStream compressed = new MemoryStream();
            // Compresses into memory first, with a 1 << 23 = 8388608-byte dictionary, because the
            // compressed length must be written before the data.
            LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(false, 1 << 23), false, compressed);
            long decompLen = input.Length - input.Position;
            input.CopyTo(lzma);
            lzma.Close(); //writes the rest of the compressed data
            byte[] compData = compressed.ToArray();
            output.Write(lzma.Properties, 0, 5);
            output.Write(BitConverter.GetBytes((uint)decompLen), 0, 4);
            output.Write(BitConverter.GetBytes((uint)compData.Length), 0, 4);
            output.Write(compData, 0, compData.Length);
            return compData.Length;
        }
    }
}
