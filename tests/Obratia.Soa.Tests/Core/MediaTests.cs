/*
 * Tests TimeCode parsing, formatting, arithmetic and day carrying, then PatternList byte-signature
 * matching and the wildcard Pattern used for file names, each from literal inputs.
 */
using System;
using Obratia.Soa.Media;
using Obratia.Soa.Media.MediaType;
using Xunit;

namespace Obratia.Soa.Tests.Core
{
    // L10 time codes, L11 media types and wildcard names.
    public class MediaTests
    {
        [Fact]
        public void L10_DropFrameAddAcrossMinute()
        {
            // The drop-frame count is 59 s x 30 + 29 = 1799 frames.
            var tc = TimeCode.Parse("00:00:59;29@29.97");
            Assert.True(tc.DropFrame);
            Assert.Equal(1799, tc.TotalFrames);

            // Minute 1 is not a multiple of ten, so labels ;00 and ;01 are skipped and frame 1800
            // shows as ;02.
            var next = tc + 1;
            Assert.Equal("00:01:00;02@29.97", next.ToString());
            Assert.Equal(1800, next.TotalFrames);

            // Minute 10 is a multiple of ten, so no label is skipped and the next frame reads ;00.
            var tenth = TimeCode.Parse("00:09:59;29@29.97") + 1;
            Assert.Equal("00:10:00;00@29.97", tenth.ToString());
        }

        [Fact]
        public void L10_ParseFormatAndConvert()
        {
            var tc = TimeCode.Parse("01:02:03:04@25");
            // 01:02:03 is 3723 s, and 3723 x 25 + 4 = 93079 frames.
            Assert.Equal((3600 + 120 + 3) * 25 + 4, tc.TotalFrames);
            // Four frames at 25 fps are 0.16 s. This shows in the hundredths field and becomes 160
            // ms in the TimeSpan.
            Assert.Equal("01:02:03.16", tc.ToString("00:00:00.00"));
            Assert.Equal(new TimeSpan(0, 1, 2, 3, 160), tc.ToTimeSpan());
            Assert.Equal(tc, TimeCode.FromTimeSpan(tc.ToTimeSpan(), 25, false));

            // A '.' with no rate reads as milliseconds: the rate is 1000, and 10.5 s is 10500
            // frames.
            var ms = TimeCode.Parse("00:00:10.500");
            Assert.Equal(1000, ms.FrameRate);
            Assert.Equal(10500, ms.TotalFrames);

            // With no @rate the rate is unspecified, and ToString leaves it out.
            var noRate = TimeCode.Parse("10:00:00;00");
            Assert.False(noRate.FrameRateSpecified);
            Assert.Equal("10:00:00;00", noRate.ToString());

            // Minute 61 is out of range, and so is frame 25 at 25 fps, where valid frames run 0 to
            // 24.
            Assert.Throws<FormatException>(() => TimeCode.Parse("00:61:00:00@25"));
            Assert.Throws<FormatException>(() => TimeCode.Parse("00:00:00:25@25"));
            Assert.Throws<ArgumentException>(() => new TimeCode(25, true));
        }

        [Fact]
        public void L10_SubtractWrapsWithinTheDay()
        {
            var zero = TimeCode.Parse("00:00:00:00@25");
            // One frame before midnight wraps to the day's last frame, 23:59:59:24.
            var last = zero - 1;
            Assert.Equal("23:59:59:24@25", last.ToString());
            // 1 s minus 23:59:59 is -86398 s, which wraps by 86400 s to 00:00:02:00.
            Assert.Equal(TimeCode.Parse("00:00:02:00@25"), TimeCode.Parse("00:00:01:00@25") - TimeCode.Parse("23:59:59:00@25"));
        }

        // Only one day was removed past midnight, and ==/CompareTo ignored the days that </> use.
        [Fact]
        public void L10_DaysAreCarriedAndCompared()
        {
            var tc = TimeCode.Parse("00:00:00:10@25");
            // Adding two Midnights moves Days to 2 while the clock, and so ToString, stays at
            // 00:00:00:10.
            var later = tc + 2 * tc.Midnight;
            Assert.Equal(2, later.Days);
            Assert.Equal("00:00:00:10@25", later.ToString());

            // Hours past 24 parse into Days, so 25:00 is day 1 at 01:00. That is later than plain
            // 01:00 and not equal to it.
            var nextDay = TimeCode.Parse("25:00:00:00@25");
            var sameClock = TimeCode.Parse("01:00:00:00@25");
            Assert.Equal(1, nextDay.Days);
            Assert.True(sameClock < nextDay);
            Assert.False(sameClock == nextDay);
            Assert.True(sameClock.CompareTo(nextDay) < 0);
            Assert.Equal(nextDay, sameClock + TimeCode.Parse("24:00:00:00@25"));

            // Subtraction dropped the days.
            var back = TimeCode.Parse("49:00:00:00@25") - 1;
            // 49:00:00:00 minus one frame is day 2 at 00:59:59:24, whether an int or a one-frame
            // TimeCode is subtracted. 24:00 minus one frame lands on day 0 at 23:59:59:24.
            Assert.Equal(2, back.Days);
            Assert.True(back > sameClock);
            Assert.Equal(back, TimeCode.Parse("49:00:00:00@25") - TimeCode.Parse("00:00:00:01@25"));
            Assert.Equal(0, (TimeCode.Parse("24:00:00:00@25") - 1).Days);
        }

        [Fact]
        public void L11_ByteSignaturePatterns()
        {
            // RIFF....WAVE
            var wave = PatternList.Parse("0,4,,52494646&8,4,,57415645");
            // The match length is the farthest byte tested: offset 8 + 4 bytes = 12.
            Assert.Equal(12, wave.MatchLength);
            Assert.True(wave.Matches(new byte[] { 0x52, 0x49, 0x46, 0x46, 1, 2, 3, 4, 0x57, 0x41, 0x56, 0x45 }));
            // Only the second quadruple's bytes differ here, so the AND fails. A four-byte buffer
            // is shorter than 12 bytes and never matches.
            Assert.False(wave.Matches(new byte[] { 0x52, 0x49, 0x46, 0x46, 1, 2, 3, 4, 0x41, 0x56, 0x49, 0x20 }));
            Assert.False(wave.Matches(new byte[] { 0x52, 0x49, 0x46, 0x46 }));

            var masked = PatternList.ParseDirectShow("0,2,FFF0,4710");
            // The FFF0 mask keeps the top 12 bits, so 0x471F masks to 0x4710 and matches.
            Assert.True(masked.Matches(new byte[] { 0x47, 0x1F }));
            // Three fields instead of the four of a quadruple give a FormatException.
            Assert.Throws<FormatException>(() => PatternList.Parse("0,4,52494646"));
        }

        // A malformed quadruple was dropped from the AND-list, so the rest matched too broadly.
        [Fact]
        public void L11_MalformedPatternRejectsTheWholeList()
        {
            // The second quadruple gives only two bytes for a length of 4, and the second list
            // holds a non-hex value. Either way the whole list is rejected rather than matching on
            // its valid part alone.
            Assert.Throws<ArgumentException>(() => PatternList.Parse("0,4,,52494646&8,4,,5741"));
            Assert.Throws<ArgumentException>(() => PatternList.ParseDirectShow("0,4,,52494646,8,4,,ZZZZZZZZ"));
        }

        [Fact]
        public void L11_WildcardFileNames()
        {
            // '|' separates alternatives and the space around them is ignored. '?' stands for
            // exactly one character, so clip1.mov fails.
            var p = new Obratia.Soa.Vocabulary.Pattern { Value = "*.jpg| clip??.mov" };
            Assert.True(p.Match("a.jpg"));
            Assert.True(p.Match("clip01.mov"));
            Assert.False(p.Match("clip1.mov"));
            // Null never matches, and a Pattern with no Value matches anything.
            Assert.False(p.Match(null));
            Assert.True(new Obratia.Soa.Vocabulary.Pattern().Match("anything"));
        }

        // Matching was always case-insensitive, so the '~' prefix did nothing.
        [Fact]
        public void L11_WildcardIsCaseSensitiveUnlessTilde()
        {
            // Without '~' the case must match exactly; with '~' the match ignores case.
            Assert.False(new Obratia.Soa.Vocabulary.Pattern { Value = "*.mov" }.Match("CLIP.MOV"));
            Assert.True(new Obratia.Soa.Vocabulary.Pattern { Value = "~*.mov" }.Match("CLIP.MOV"));
        }
    }
}
