/*
 * Builds and parses fixed-layout byte frames for a serial measuring device. CMethord supplies
 * generic conversions: hex-digit text for 8-, 16- and 32-bit values, big-endian byte splitting and
 * reassembly, and joining or zero-padded fitting of byte arrays. CHuygens55 builds the 8-byte
 * value request for one device address. It validates the 8-byte reply and returns either the
 * 24-bit reading or a negative error code.
 */
namespace JYProtocol
{
    public static class CMethord
    {
        /// <summary>
        /// Maps a nibble 0..15 to its uppercase ASCII hex digit; every caller masks its index to
        /// four bits, so lookups stay in range.
        /// </summary>
        public static byte[] ASIItab = new byte[] { (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7',
                (byte)'8', (byte)'9', (byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E', (byte)'F' };

        /// <summary>
        /// Emits eight ASCII hex digits, most significant nibble first, so 0x1A2B3C4D gives the
        /// bytes of "1A2B3C4D"; leading zeros are kept, so the width is fixed.
        /// </summary>
        public static byte[] u32tostr(uint data)
        {
            byte[] ret = new byte[8];
            ret[0] = ASIItab[(data >> 28) & 0x0f];
            ret[1] = ASIItab[(data >> 24) & 0x0f];
            ret[2] = ASIItab[(data >> 20) & 0x0f];
            ret[3] = ASIItab[(data >> 16) & 0x0f];
            ret[4] = ASIItab[(data >> 12) & 0x0f];
            ret[5] = ASIItab[(data >> 8) & 0x0f];
            ret[6] = ASIItab[(data >> 4) & 0x0f];
            ret[7] = ASIItab[(data >> 0) & 0x0f];
            return ret;
        }

        public static byte[] u16tostr(ushort data)
        {
            byte[] ret = new byte[4];
            ret[0] = ASIItab[(data >> 12) & 0x0f];
            ret[1] = ASIItab[(data >> 8) & 0x0f];
            ret[2] = ASIItab[(data >> 4) & 0x0f];
            ret[3] = ASIItab[(data >> 0) & 0x0f];
            return ret;
        }

        public static byte[] u8tostr(byte data)
        {
            byte[] ret = new byte[2];
            ret[0] = ASIItab[(data >> 4) & 0x0f];
            ret[1] = ASIItab[(data >> 0) & 0x0f];
            return ret;
        }

        /// <summary>
        /// Splits the value into four bytes, most significant first (big-endian), so 0x01020304
        /// gives {1,2,3,4}.
        /// </summary>
        public static byte[] u32tou8(uint data)
        {
            byte[] ret = new byte[4];
            ret[0] = (byte)((data >> 24) & 0xff);
            ret[1] = (byte)((data >> 16) & 0xff);
            ret[2] = (byte)((data >> 8) & 0xff);
            ret[3] = (byte)((data >> 0) & 0xff);
            return ret;
        }

        public static byte[] u16tou8(ushort data)
        {
            byte[] ret = new byte[2];
            ret[0] = (byte)((data >> 8) & 0xff);
            ret[1] = (byte)((data >> 0) & 0xff);
            return ret;
        }

        /// <summary>
        /// Does the reverse of the uint overload by shifting in the first four bytes, so {1,2,3,4}
        /// gives 0x01020304. Later bytes are ignored, and fewer than four throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static uint u32tou8(byte[] src)
        {
            uint ret = 0;
            for (int i = 0; i < 4; i++)
            {
                ret <<= 8;
                ret |= src[i];
            }
            return ret;
        }

        public static ushort u16tou8(byte[] src)
        {
            ushort ret = 0;
            for (int i = 0; i < 2; i++)
            {
                ret <<= 8;
                ret |= src[i];
            }
            return ret;
        }

        /// <summary>
        /// When one side is null, the other array itself is returned rather than a copy, so two
        /// nulls give null.
        /// </summary>
        public static byte[] byteadd(byte[] src1, byte[] src2)
        {
            if (src1 == null)
            {
                return src2;
            }
            if (src2 == null)
            {
                return src1;
            }
            byte[] ret = new byte[src1.Length + src2.Length];
            int index = 0;
            foreach (var item in src1)
            {
                ret[index++] = item;
            }
            foreach (var item in src2)
            {
                ret[index++] = item;
            }
            return ret;
        }

        /// <summary>
        /// Fits a into exactly alen bytes and b into exactly blen bytes, cutting off extra bytes
        /// and filling with zeros; a null array counts as all zeros. Example: a={1,2}, alen=3,
        /// b={9,8,7}, blen=2 gives {1,2,0,9,8}.
        /// </summary>
        public static byte[] byteadd(byte[] a, int alen, byte[] b, int blen)
        {
            byte[] ret = new byte[alen + blen];
            for (int i = 0; i < alen; i++)
            {
                if (a == null)
                {
                    ret[i] = 0;
                    continue;
                }
                if (i < a.Length)
                {
                    ret[i] = a[i];
                }
                else
                {
                    ret[i] = 0;
                }
            }
            for (int j = 0; j < blen; j++)
            {
                if (b == null)
                {
                    ret[alen + j] = 0;
                    continue;
                }
                if (j < b.Length)
                {
                    ret[alen + j] = b[j];
                }
                else
                {
                    ret[alen + j] = 0;
                }
            }
            return ret;
        }

        /// <summary>
        /// Applies the same fitting to one array, so the result is always blen bytes long.
        /// </summary>
        public static byte[] byteadd(byte[] b, int blen)
        {
            byte[] ret = new byte[blen];
            for (int i = 0; i < blen; i++)
            {
                if (b == null)
                {
                    ret[i] = 0;
                    continue;
                }
                if (i < b.Length)
                {
                    ret[i] = b[i];
                }
                else
                {
                    ret[i] = 0;
                }
            }
            return ret;
        }
    }

    public static class CHuygens55
    {
        /// <summary>
        /// The frame is a 0x55 header, the address, command 0x02, four zero bytes, then a checksum.
        /// </summary>
        public static byte[] DealSndRqValue(byte addr)
        {
            byte[] ret = new byte[8];
            ushort index = 0;
            ret[index++] = 0x55;
            ret[index++] = addr;
            ret[index++] = 0x02;
            ret[index++] = 0x00;
            ret[index++] = 0x00;
            ret[index++] = 0x00;
            ret[index++] = 0x00;
            // The checksum is the low byte of the sum of the first seven bytes, and the zeros add
            // nothing. For addr 0x01 it is 0x55+0x01+0x02 = 0x58.
            ret[index++] = (byte)((0x55 + addr + 0x02) & 0xff);
            return ret;
        }

        /// <summary>
        /// A reading is 0..0xFFFFFF, so any negative result is an error: -1 null, -2 shorter than 8
        /// bytes, -6 wrong header or byte 3, -4 other address, -5 wrong command, -3 bad checksum.
        /// The checks run in that order, and the first failure is returned.
        /// </summary>
        public static int ReadValueACK(byte addr, byte[] src)
        {
            if (src == null)
            {
                return -1;
            }
            if (src.Length < 8)
            {
                return -2;
            }
            if (src[0] != 0x22)
            {
                return -6;
            }
            if (src[1] != addr)
            {
                return -4;
            }
            if (src[2] != 0x02)
            {
                return -5;
            }
            if (src[3] != 0x03)
            {
                return -6;
            }
            // Byte addition wraps modulo 256, matching the request's low-byte checksum.
            byte crc = 0;
            for (int i = 0; i < 7; i++)
            {
                crc += src[i];
            }
            if (src[7] != crc)
            {
                return -3;
            }
            // Bytes 4..6 form a big-endian 24-bit value, so 0x00 0x12 0x34 gives 4660; bytes past
            // index 7 are ignored.
            int data = src[4];
            data <<= 8;
            data |= src[5];
            data <<= 8;
            data |= src[6];
            return data;
        }
    }
}
