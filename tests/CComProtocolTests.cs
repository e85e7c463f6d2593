/*
 * Checks the byte and hex-text helpers in CMethord, then CHuygens55's value request frame and its
 * reply parsing, against fixed frames. The expected numbers give worked cases of checksum
 * wrapping, of reading bytes high first and of which error code a bad reply returns.
 */
using System;
using System.Text;

namespace JYProtocol.Tests
{
    public class CMethordTests
    {
        [Fact]
        public void HexTextKeepsLeadingZeros()
        {
            // Hex text is zero-padded to the full width of the type, so 0x0A becomes "0A" and not
            // "A".
            Assert.Equal("0A", Encoding.ASCII.GetString(CMethord.u8tostr(0x0A)));
            Assert.Equal("00F1", Encoding.ASCII.GetString(CMethord.u16tostr(0x00F1)));
            Assert.Equal("1A2B3C4D", Encoding.ASCII.GetString(CMethord.u32tostr(0x1A2B3C4D)));
        }

        [Fact]
        public void SplitIsBigEndian()
        {
            // Split puts the high byte first, so 0x0102 gives {1, 2}.
            Assert.Equal(new byte[] { 1, 2 }, CMethord.u16tou8((ushort)0x0102));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, CMethord.u32tou8(0x01020304u));
        }

        [Fact]
        public void ReassemblyReadsLeadingBytesAndThrowsOnTooFew()
        {
            // Rejoining reads only the leading bytes and ignores the trailing 9; too few bytes
            // throws instead of returning a value.
            Assert.Equal((ushort)0x0102, CMethord.u16tou8(new byte[] { 1, 2, 9 }));
            Assert.Equal(0x01020304u, CMethord.u32tou8(new byte[] { 1, 2, 3, 4, 9 }));
            Assert.Throws<IndexOutOfRangeException>(() => CMethord.u16tou8(new byte[] { 1 }));
            Assert.Throws<IndexOutOfRangeException>(() => CMethord.u32tou8(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void JoinConcatenatesAndPassesOtherSideOnNull()
        {
            byte[] a = { 1 };
            Assert.Equal(new byte[] { 1, 2, 3 }, CMethord.byteadd(a, new byte[] { 2, 3 }));
            // When one side is null, the other array itself is returned, as Assert.Same shows, not
            // a copy.
            Assert.Same(a, CMethord.byteadd(null, a));
            Assert.Same(a, CMethord.byteadd(a, null));
            Assert.Null(CMethord.byteadd(null, null));
        }

        [Fact]
        public void FittingPadsWithZeros()
        {
            // Each input is fitted to its length before joining: {1,2} to 3 gives 1,2,0 and
            // {9,8,7} to 2 gives 9,8.
            Assert.Equal(new byte[] { 1, 2, 0, 9, 8 }, CMethord.byteadd(new byte[] { 1, 2 }, 3, new byte[] { 9, 8, 7 }, 2));
            Assert.Equal(new byte[] { 1, 0, 0 }, CMethord.byteadd(new byte[] { 1 }, 3));
        }

        [Fact]
        public void FittingCutsTooLongInputAndTreatsNullAsZeros()
        {
            Assert.Equal(new byte[] { 1, 0, 0 }, CMethord.byteadd(new byte[] { 1, 2 }, 1, null, 2));
            Assert.Equal(new byte[] { 0, 0, 5 }, CMethord.byteadd(null, 2, new byte[] { 5 }, 1));
            Assert.Equal(new byte[] { 1, 2 }, CMethord.byteadd(new byte[] { 1, 2, 3 }, 2));
            Assert.Equal(new byte[] { 0, 0 }, CMethord.byteadd(null, 2));
        }
    }

    public class CHuygens55Tests
    {
        [Fact]
        public void RequestFrameForAddress()
        {
            // The last byte is the low byte of the sum of the first seven: 0x55+0x01+0x02=0x58.
            Assert.Equal(new byte[] { 0x55, 0x01, 0x02, 0, 0, 0, 0, 0x58 }, CHuygens55.DealSndRqValue(0x01));
        }

        [Fact]
        public void ReplyGivesReading()
        {
            // 0x22+0x01+0x02+0x03+0x00+0x12+0x34=0x6E matches the last byte, and bytes 4 to 6,
            // 0x001234, read high first, give 4660.
            Assert.Equal(4660, CHuygens55.ReadValueACK(0x01, Convert.FromHexString("220102030012346E")));
        }

        [Fact]
        public void ChecksumWrapsPastFF()
        {
            // 0x55+0xB0+0x02=0x107, and only the low byte 0x07 is kept.
            Assert.Equal(0x07, CHuygens55.DealSndRqValue(0xB0)[7]);
            Assert.Equal(0xFFFFFF, CHuygens55.ReadValueACK(0x01, Convert.FromHexString("22010203FFFFFF25")));
        }

        [Theory]
        [InlineData(null, -1)]
        [InlineData("22010203001234", -2)]
        [InlineData("220102040012346E", -6)]
        [InlineData("220102030012346F", -3)]
        [InlineData("0002000000000000", -6)]
        [InlineData("2202000000000000", -4)]
        [InlineData("2201000000000000", -5)]
        public void ReplyErrorsFirstFailureWins(string reply, int expected)
        {
            // Some frames fail several checks, and the expected code shows which wins:
            // "0002000000000000" has a wrong first byte and a wrong address but gives -6.
            Assert.Equal(expected, CHuygens55.ReadValueACK(0x01, reply == null ? null : Convert.FromHexString(reply)));
        }
    }
}
