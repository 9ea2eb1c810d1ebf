// Stand-in for the native media engine (Obratia.Dib): SMPTE time codes with drop-frame counting.
using System;
using System.Globalization;

namespace Obratia.Dib
{
    // A time code is a time in units of 1/timeScale seconds at a rate of timeScale/frameDuration
    // frames a second. Labels count whole frames at the nominal rate (30 for 30000/1001); in drop
    // frame, 2 labels (4 at 60) are skipped each minute except every tenth minute.
    public class CTimeCode : CObject
    {
        private long timeScale;
        private long frameDuration;
        private bool dropFrame;
        private long time;
        private readonly byte[] userGroups = new byte[4];

        public CTimeCode()
            : this(30000, 1001, true)
        {
        }

        public CTimeCode(int frameRate, bool dropFrame)
            : this(frameRate, 1, dropFrame)
        {
        }

        public CTimeCode(long timeScale, long frameDuration, bool dropFrame)
        {
            this.timeScale = timeScale > 0 ? timeScale : 1;
            this.frameDuration = frameDuration > 0 ? frameDuration : 1;
            this.dropFrame = dropFrame;
        }

        internal CTimeCode Copy()
        {
            CTimeCode copy = new CTimeCode(timeScale, frameDuration, dropFrame);
            copy.time = time;
            Array.Copy(userGroups, copy.userGroups, userGroups.Length);
            return copy;
        }

        // The four user (binary) groups carried with the time code.
        public Result GetUserGroupData(ref byte group1, ref byte group2, ref byte group3, ref byte group4)
        {
            group1 = userGroups[0];
            group2 = userGroups[1];
            group3 = userGroups[2];
            group4 = userGroups[3];
            return new ResultOK();
        }

        public long GetTime()
        {
            return time;
        }

        public long GetTimeScale()
        {
            return timeScale;
        }

        public long GetDuration()
        {
            return frameDuration;
        }

        public bool IsDropFrame()
        {
            return dropFrame;
        }

        public double GetFrameRate()
        {
            return (double)timeScale / frameDuration;
        }

        public long GetTotalFrames()
        {
            return FloorDiv(time, frameDuration);
        }

        public Result FromTime(long time)
        {
            this.time = time;
            return new ResultOK();
        }

        public Result AddTime(long time)
        {
            this.time += time;
            return new ResultOK();
        }

        public Result FromString(CString text)
        {
            if (text == null)
            {
                return new ResultNullPointer("text");
            }
            return FromString(text.GetChars(), false);
        }

        // "HH:MM:SS:FF", or with ';' (or '.') before the frames for drop frame. When
        // takeDropFrame is set, the separator also sets this time code's drop-frame mode.
        public Result FromString(string text, bool takeDropFrame)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new ResultInvalidOperation("empty time code");
            }
            string trimmed = text.Trim();
            string[] parts = trimmed.Split(':', ';', '.', ',');
            if (parts.Length != 4)
            {
                return new ResultInvalidOperation("not a time code: " + text);
            }
            int[] fields = new int[4];
            for (int i = 0; i < 4; i++)
            {
                if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out fields[i]))
                {
                    return new ResultInvalidOperation("not a time code: " + text);
                }
            }
            if (takeDropFrame)
            {
                char separator = trimmed[trimmed.Length - parts[3].Length - 1];
                dropFrame = separator != ':';
            }
            long fps = NominalRate();
            long frames = ((fields[0] * 60L + fields[1]) * 60L + fields[2]) * fps + fields[3];
            int drop = DroppedPerMinute();
            if (drop > 0)
            {
                long minutes = fields[0] * 60L + fields[1];
                frames -= drop * (minutes - minutes / 10);
            }
            time = frames * frameDuration;
            return new ResultOK();
        }

        public new CString ToString()
        {
            return new CString(Label());
        }

        public CTimeCode __Add__(CTimeCode other)
        {
            CTimeCode sum = Copy();
            sum.time += other.TimeIn(timeScale);
            return sum;
        }

        public CTimeCode __Subtract__(CTimeCode other)
        {
            CTimeCode difference = Copy();
            difference.time -= other.TimeIn(timeScale);
            return difference;
        }

        internal long TimeIn(long scale)
        {
            return scale == timeScale ? time : (long)Math.Round((double)time * scale / timeScale);
        }

        internal string Label()
        {
            long fps = NominalRate();
            long frames = (long)Math.Round((double)time / frameDuration);
            int drop = DroppedPerMinute();
            if (drop > 0)
            {
                long perMinute = fps * 60 - drop;
                long perTenMinutes = perMinute * 10 + drop;
                long day = perTenMinutes * 6 * 24;
                frames = ((frames % day) + day) % day;
                long tens = frames / perTenMinutes;
                long rest = frames % perTenMinutes;
                frames += 9 * drop * tens;
                if (rest > drop)
                {
                    frames += drop * ((rest - drop) / perMinute);
                }
            }
            else
            {
                long day = fps * 86400;
                frames = ((frames % day) + day) % day;
            }
            long ff = frames % fps;
            long totalSeconds = frames / fps;
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}{3}{4:00}",
                totalSeconds / 3600, totalSeconds / 60 % 60, totalSeconds % 60, drop > 0 ? ";" : ":", ff);
        }

        protected long NominalRate()
        {
            return Math.Max(1, (long)Math.Round((double)timeScale / frameDuration));
        }

        // 2 frame labels a minute at 30, 4 at 60; none at other rates or without drop frame.
        private int DroppedPerMinute()
        {
            long fps = NominalRate();
            if (!dropFrame || (fps != 30 && fps != 60))
            {
                return 0;
            }
            return (int)(fps / 15);
        }

        private static long FloorDiv(long a, long b)
        {
            long q = a / b;
            return (a % b != 0 && ((a < 0) != (b < 0))) ? q - 1 : q;
        }
    }
}
