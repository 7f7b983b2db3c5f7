namespace SelriRel
{
    // The standard CRC-32, handed on to the Crc32.NET package.
    public static class Crc32
    {
        public static uint Compute(byte[] data)
        {
            return Force.Crc32.Crc32Algorithm.Compute(data);
        }
        public static uint Compute(byte[] data, int offset, int length)
        {
            return Force.Crc32.Crc32Algorithm.Compute(data, offset, length);
        }
    }
}
