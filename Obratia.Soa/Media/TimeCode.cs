/*
 * Represents a timecode as a frame count within one day plus a day counter, tied to a rate kept as
 * scale/duration and to a whole frames-per-second modulus. Values enter through TotalFrames,
 * FromTime, FromDecimal, FromString and the static factories. FramesToTime and TimeToFrames keep
 * the count and the hours:minutes:seconds:frames label in step. In drop-frame mode, frame labels
 * at the start of each minute are skipped except every tenth minute, so a day has fewer than
 * modulus × 86400 frames. Arithmetic, ordering, formatting and a string TypeConverter work on the
 * frame count.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

namespace Obratia.Soa.Media
{

    [TypeConverter(typeof(TimeCodeConverter))]
    public class TimeCode : IComparable<TimeCode>, IComparable
    {
        #region Constants

        /// <summary>
        /// Preset instances. Pal has scale 25, duration 1 and modulus 25; the NTSC presets have
        /// modulus 30.
        /// </summary>
        public readonly static TimeCode Pal = new TimeCode(25, false);
        public readonly static TimeCode NtscNonDropFrame = new TimeCode(29.97, false);
        public readonly static TimeCode NtscDropFrame = new TimeCode(29.97, true);

        /// <summary>
        /// Patterns meant for ToString(string): digit groups split by ':', ';' or '.', with an
        /// optional '@' part that formats the rate.
        /// </summary>
        public static string LongTimeFormat = "00:00:00.000@##.###";

        public const string ShortTimeFormat = "00:00:00.000";
        public const string HoursMinutesSecondsFormat = "00:00:00";

        public static string ShortTimeCodeFormat = "00:00:00:00";
        public static string LongTimeCodeFormat = "00:00:00:00@##.###";
        public static string FracSecondsTimeCodeFormat = "00:00:00.000";
        #endregion

        #region Fields

        /// <summary>
        /// scale/duration is the exact rate, and modulus is the whole frames per second used in
        /// labels. midnight is the number of frames in one day, frames is the count within the
        /// current day, time is its label, and days counts whole days carried out of frames.
        /// </summary>
        private long scale;
        private long duration;
        private int modulus;
        private bool drop;
        private int midnight;
        private int frames;
        private TimeCodeTime time;
        private int days;

        #endregion

        #region Operators

        /// <summary>
        /// Equality compares rate fields, days and the frame count.
        /// </summary>
        public static bool operator ==(TimeCode a, TimeCode b)
        {
            // The casts to Object make these null checks compare references instead of calling
            // this operator again.
            if ((Object)a == null && (Object)b == null) { return true; }
            if ((Object)a == null || (Object)b == null) { return false; }

            if (a.days != b.days) { return false; }
            if (a.scale != b.scale) { return false; }
            if (a.duration != b.duration) { return false; }
            if (a.drop != b.drop) { return false; }
            if (a.frames != b.frames) { return false; }
            return true;
        }

        public static bool operator !=(TimeCode a, TimeCode b)
        {
            if ((Object)a == null && (Object)b == null) { return false; }
            if ((Object)a == null || (Object)b == null) { return true; }

            if (a.days != b.days) { return true; }
            if (a.scale != b.scale) { return true; }
            if (a.duration != b.duration) { return true; }
            if (a.drop != b.drop) { return true; }
            if (a.frames != b.frames) { return true; }
            return false;
        }

        public static bool operator >(TimeCode a, TimeCode b)
        {
            // Ordering ignores the rate, so values at different rates compare their raw day and
            // frame counts.
            if (a.days != b.days) return (a.days > b.days);
            return (a.frames > b.frames);
        }

        public static bool operator >(TimeCode a, int b)
        {
            // The int overloads compare only the frame count within the day, not days.
            return (a.frames > b);
        }

        public static bool operator <(TimeCode a, TimeCode b)
        {
            if (a.days != b.days) return (a.days < b.days);
            return (a.frames < b.frames);
        }

        public static bool operator <(TimeCode a, int b)
        {
            return (a.frames < b);
        }

        public static bool operator >=(TimeCode a, TimeCode b)
        {
            if (a.days != b.days) return (a.days >= b.days);
            return (a.frames >= b.frames);
        }

        public static bool operator >=(TimeCode a, int b)
        {
            return (a.frames >= b);
        }

        public static bool operator <=(TimeCode a, TimeCode b)
        {
            if (a.days != b.days) return (a.days <= b.days);
            return (a.frames <= b.frames);
        }

        public static bool operator <=(TimeCode a, int b)
        {
            return (a.frames <= b);
        }

        public static TimeCode operator +(TimeCode a, TimeCode b)
        {
            // The result takes a's rate, and b's frames are added as a raw count. days is assigned
            // before TotalFrames, because the TotalFrames setter may add a carried day on top. For
            // example, at 25 fps midnight is 2,160,000, so 2,159,990 + 20 frames gives days + 1
            // and frames 10.
            return new TimeCode(a.scale, a.duration, a.modulus, a.drop)
            {
                days = a.days + b.days,
                TotalFrames = a.frames + b.frames
            };
        }

        public static TimeCode operator +(TimeCode a, int b)
        {
            return new TimeCode(a.scale, a.duration, a.modulus, a.drop)
            {
                days = a.days,
                TotalFrames = a.frames + b
            };
        }

        /// <summary>
        /// Subtraction carries the days, borrowing one where needed; a negative result wraps forward
        /// by one day of frames, so 00:00:00:00 minus one frame gives the last frame of the day.
        /// </summary>
        public static TimeCode operator -(TimeCode a, TimeCode b)
        {
            return new TimeCode(a.scale, a.duration, a.modulus, a.drop)
            {
                TotalFrames = (a.days - b.days) * a.midnight + a.frames - b.frames
            };
        }

        public static TimeCode operator -(TimeCode a, int b)
        {
            // Days are folded into the count first. The new instance starts at day 0, so only a
            // result of one full day or more moves back into days.
            return new TimeCode(a.scale, a.duration, a.modulus, a.drop)
            {
                TotalFrames = a.days * a.midnight + a.frames - b
            };
        }

        #endregion

        #region Constructors

        private bool frameRateSpecified = true;

        /// <summary>
        /// The rate is multiplied by 10, up to three times, until it is whole. That becomes scale,
        /// and the number of multiplications sets duration. For example, 12.5 gives scale 125,
        /// duration 10 and modulus ceil(12.5) = 13, while 25 gives 25/1 with modulus 25.
        /// </summary>
        public TimeCode(double rate, bool drop)
        {
            double scaledRate = rate;
            this.duration = 1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Ceiling(scaledRate) == Math.Floor(scaledRate))
                {
                    break;
                }
                scaledRate *= 10;
                this.duration *= 10;
            }
            this.scale = (long)scaledRate;
            this.modulus = (int)Math.Ceiling((double)this.scale / (double)this.duration);
            this.drop = drop;

            // Drop frame is accepted only for modulus 30 or 60.
            if (this.drop && this.modulus != 30 && this.modulus != 60)
            {
                throw new ArgumentException("Drop frame is only applicable for p30, i60 and p60 systems.");
            }
            this.ComputeMidnight();
        }

        public TimeCode(double rate) : this(rate, false)
        {
        }

        private void ComputeMidnight()
        {
            // Frames per day: 25 fps gives 25 × 86400 = 2,160,000. With drop frame, 2 labels are
            // dropped in each of 24 × 54 = 1296 minutes per 30 fps, so 30 fps gives 2,592,000 −
            // 2,592 = 2,589,408.
            this.midnight = Modulus * 3600 * 24;
            if (drop)
            {
                this.midnight -= 2592 * (this.modulus / 30);
            }
        }

        public TimeCode(long scale, long duration, int modulus, bool drop)
        {
            this.scale = scale;
            this.duration = duration;
            this.modulus = modulus;
            this.drop = drop;

            if (this.drop && this.modulus != 30 && this.modulus != 60)
            {
                throw new ArgumentException("Drop frame is only applicable for p30, i60 and p60 systems.");
            }
            ComputeMidnight();
        }

        /// <summary>
        /// Rate-less form used for labels parsed without '@'. A placeholder rate of 1 fps and
        /// FrameRateSpecified false make ToString omit the rate.
        /// </summary>
        public TimeCode(bool drop)
        {
            this.scale = 1;
            this.duration = 1;
            this.modulus = 1;
            this.drop = drop;
            this.frameRateSpecified = false;
            this.midnight = 1;
        }

        public bool FrameRateSpecified
        {
            get { return this.frameRateSpecified; }
        }

        /// <summary>
        /// The copy is rebuilt from the printed text, so its rate comes from the formatted,
        /// three-decimal rate.
        /// </summary>
        public TimeCode Clone()
        {
            return Parse(this.ToString());
        }

        #endregion

        #region Properties

        public long TimeScale
        {
            get { return this.scale; }
            // These setters change only scale or duration; modulus and midnight keep their old
            // values.
            set { this.scale = value; }
        }

        public long FrameDuration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        public double FrameRate
        {
            get { return Math.Round((double)this.scale / (double)this.duration, 3); }
        }

        public int Modulus
        {
            get { return this.modulus; }
            // Changing modulus or drop recomputes midnight and re-derives frames from the current
            // label, so the label is kept and the count changes.
            set { this.modulus = value; this.TimeToFrames(); }
        }

        public bool DropFrame
        {
            get { return this.drop; }
            set { this.drop = value; this.TimeToFrames(); }
        }

        public short Frames
        {
            // The label fields hold whatever FramesToTime or the parse methods last wrote.
            get { return time.Frames; }
        }

        public byte Seconds
        {
            get { return time.Seconds; }
        }

        public byte Minutes
        {
            get { return time.Minutes; }
        }

        public byte Hours
        {
            get { return time.Hours; }
        }

        public int Days
        {
            get { return this.days; }
        }

        [XmlIgnore]
        public int TotalFrames
        {
            get { return this.frames; }
            // Setting runs FramesToTime, which carries whole days into days and refreshes the
            // label.
            set { this.frames = value; this.FramesToTime(); }
        }

        public int Midnight
        {
            get { return this.midnight; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Every whole day past midnight is moved into days; a negative count wraps forward
        /// into the day without changing days.
        /// </summary>
        private void FramesToTime()
        {
            while (midnight > 0 && frames >= midnight)
            {
                days++;
                frames -= midnight;
            }

            while (midnight > 0 && frames < 0)
            {
                frames += midnight;
            }

            int f = frames;

            // Compute dropped frames
            if (drop)
            {
                // Counts the dropped labels before f: minute boundaries passed, minus tenth-minute
                // boundaries. Adding them may push f past another boundary, so the loop repeats
                // until the count stops growing. For example, at 30 fps drop, 1800 gives a = 1 and
                // f = 1802, and the next pass is also 1, so the label is 00:01:00;02.
                int droppedframes = ((modulus / 30) * 2);
                int b = 0;
                int a = 0;
                while (true)
                {
                    b = a;
                    a = (f / (modulus * 60)) - (f / (modulus * 60 * 10));
                    f += ((a - b) * droppedframes);
                    if (a <= b) { break; }
                }
            }

            // Initialize frames in time object
            // Avoid condition where modulus is zero by setting timecode to zero/default.
            if (modulus == 0) 
                return;

            // Splits the label count. At 25 fps, f = 90,061 gives 1 hour (90,000), then 61 gives 0
            // minutes, 2 seconds and 11 frames.
            time.Hours = (byte)(f / (3600 * modulus));
            f %= 3600 * modulus;
            time.Minutes = (byte)(f / (60 * modulus));
            f %= 60 * modulus;
            time.Seconds = (byte)(f / modulus);
            time.Frames = (short)(f % modulus);
        }

        private void TimeToFrames()
        {
            this.ComputeMidnight();

            // Builds the raw label count from hours, minutes, seconds and frames, with modulus
            // frames per second.
            frames = (time.Hours * 60) + time.Minutes;
            frames = (frames * 60) + time.Seconds;
            frames = (frames * modulus) + time.Frames;

            if (drop)
            {
                int droppedframes = ((modulus / 30) * 2);

                for (int a = 0; a < droppedframes; a++)
                {
                    // A label that names a dropped frame, such as ;00 or ;01 at a non-tenth
                    // minute, is moved to the first valid label. For example, 00:01:00;00 becomes
                    // 1802 before the subtraction below.
                    if ((frames % (modulus * 60) == a) && (frames % (modulus * 600) != a))
                    {
                        frames += (droppedframes - a);
                        break;
                    }
                }

                // Subtracts every dropped label before this one: 54 dropped minutes per hour, 9
                // per full ten minutes, plus the minutes past the last tenth. For example,
                // 00:01:00;02 gives 1802 − 2 = 1800.
                frames -= time.Hours * 54 * droppedframes;
                frames -= time.Minutes / 10 * 9 * droppedframes;
                frames -= time.Minutes % 10 * droppedframes;
            }

            // Only one wrap happens here, and days is not changed.
            if (frames >= midnight)
            {
                frames -= midnight;
            }

            if (frames < 0)
            {
                frames += midnight;
            }
        }

        #endregion

        #region TimeCodeTime Helpers

        /// <summary>
        /// Computing frames and then rebuilding the label normalizes it, so a dropped label such as
        /// 00:01:00;00 reads back as 00:01:00;02.
        /// </summary>
        public void FromTime(TimeCodeTime time)
        {
            this.time = time;
            this.TimeToFrames();
            this.FramesToTime();
        }

        /// <summary>
        /// Packs a value into two BCD digits: 45 becomes 0x45.
        /// </summary>
        public static byte BinaryToDecimal(byte value)
        {
            return (byte)((((value / 10) << 4) | (value % 10)));
        }

        public static Int16 BinaryToDecimal(Int16 value)
        {
            return (Int16)((((value / 10) << 4) | (value % 10)));
        }

        public static byte DecimalToBinary(byte value)
        {
            // Unpacks BCD: 0x45 becomes 4 × 10 + 5 = 45.
            return (byte)(((value >> 4) * 10) + (value % 16));
        }

        public static Int16 DecimalToBinary(Int16 value)
        {
            return (Int16)(((value >> 4) * 10) + (value % 16));
        }

        /// <summary>
        /// The fields are BCD. Hours of 24 or more are carried into days, and out-of-range minutes,
        /// seconds or frames throw after the earlier fields are already stored.
        /// </summary>
        private void FromDecimal(TimeCodeTime time)
        {
            this.time.Hours = DecimalToBinary(time.Hours);

            if (this.time.Hours >= 24)
            {
                while (this.time.Hours >= 24)
                {
                    days++;
                    this.time.Hours -= 24;
                }
            }

            this.time.Minutes = DecimalToBinary(time.Minutes);
            if (this.time.Minutes >= 60) throw new FormatException();

            this.time.Seconds = DecimalToBinary(time.Seconds);
            if (this.time.Seconds >= 60) throw new FormatException();

            this.time.Frames = DecimalToBinary(time.Frames);
            if (this.time.Frames >= this.modulus) throw new FormatException();

            this.TimeToFrames();
        }

        public void AddSeconds(double seconds)
        {
            // Converts seconds to label frames at the whole modulus, then for drop frame removes
            // the labels skipped in that span. For example, 60 s at 30 fps drop gives 1800 − 2 =
            // 1798. The result is added to frames, and FramesToTime carries whole days into days.
            int s = (int)Math.Round(seconds * modulus);

            if (drop)
            {
                int droppedframes = ((modulus / 30) * 2);
                int minutes = ((int)seconds / 60) % 60;
                int hours = ((int)seconds / 3600);

                s -= hours * 54 * droppedframes;
                s -= minutes / 10 * 9 * droppedframes;
                s -= minutes % 10 * droppedframes;
            }

            this.frames += s;

            this.FramesToTime();
        }

        public double FromTimeToSeconds()
        {
            return this.ToTimeSpan().TotalSeconds;
        }


        /// <summary>
        /// Positions 2 and 5 must hold ':' or ';', and the character at 8 picks the form: none
        /// (hh:mm:ss), ':' or ';' with two frame digits, or '.' or ',' with fractional seconds.
        /// Hours of 24 or more add to the days this instance already holds.
        /// </summary>
        private void FromString(string value, bool frameRateSpecified)
        {
            TimeCodeTime newTime = new TimeCodeTime();

            if (value[2] != ':' && value[2] != ';') throw new FormatException("Timecode not of the format: 'hh[:|;]mm[:|;][ss[:|;]ff|.sss]'");
            newTime.Hours = Byte.Parse(value.Substring(0, 2));

            if (newTime.Hours >= 24)
            {
                while (newTime.Hours >= 24)
                {
                    this.days++;
                    newTime.Hours -= 24;
                }
            }

            if (value[5] != ':' && value[5] != ';') throw new FormatException("Timecode not of the format: 'hh[:|;]mm[:|;][ss[:|;]ff|.sss]'");
            newTime.Minutes = Byte.Parse(value.Substring(3, 2));
            if (newTime.Minutes >= 60) throw new FormatException("Timecode minutes value out of range, must be between 0 and 60.");

            char c = value.Length > 8 ? value[8] : '\0';
            switch (c)
            {
                case '\0':
                    newTime.Seconds = Byte.Parse(value.Substring(6, 2));
                    if (newTime.Seconds >= 60) throw new FormatException("Timecode seconds value out of range, must be between 0 and 60.");
                    break;
                case ':':
                case ';':
                    newTime.Seconds = Byte.Parse(value.Substring(6, 2));
                    if (newTime.Seconds >= 60) throw new FormatException("Timecode seconds value out of range, must be between 0 and 60.");

                    newTime.Frames = Byte.Parse(value.Substring(9, 2));
                    if (frameRateSpecified && newTime.Frames >= this.modulus) throw new FormatException("Timecode frame value out of range for specified framerate.");
                    break;
                case ',':
                case '.':
                    {
                        // Culture 1033 (en-US) reads the fraction with '.' after commas are
                        // swapped in, whatever the current culture is. For example, "03.5" at
                        // modulus 1000 gives 3500, which becomes seconds 3 and frames 500.
                        CultureInfo info = new CultureInfo(1033, false);
                        double dseconds = double.Parse(value.Substring(6).Replace(',', '.'), info.NumberFormat);
                        int seconds = (int)(dseconds * this.modulus);
                        newTime.Seconds = (byte)(seconds / this.modulus);
                        if (newTime.Seconds >= 60) throw new FormatException();

                        newTime.Frames = (short)(seconds % this.modulus);
                    }
                    break;
                default:
                    throw new FormatException("Unrecognized timecode format.");
            }


            this.time = newTime;

            // Without a rate, only the label is stored; frames is not derived from it.
            if (frameRateSpecified)
            {
                this.TimeToFrames();
            }
            else
            {
                this.frameRateSpecified = false;
            }
        }

        public void FromString(string value)
        {
            this.FromString(value, true);
        }
        #endregion

        #region Static Constructors

        public static TimeCode FromDecimal(TimeCodeTime time, double rate, bool drop)
        {
            TimeCode tc = new TimeCode(rate, drop);
            tc.FromDecimal(time);
            return tc;
        }

        public static TimeCode FromDecimal(TimeCodeTime time, long scale, long duration, int modulus, bool drop)
        {
            TimeCode tc = new TimeCode(scale, duration, modulus, drop);
            tc.FromDecimal(time);
            return tc;
        }

        public static TimeCode FromTime(TimeCodeTime time, double rate, bool drop)
        {
            TimeCode tc = new TimeCode(rate, drop);
            tc.FromTime(time);
            return tc;
        }

        public static TimeCode FromDateTime(DateTime time, double rate, bool drop)
        {
            TimeCode tc = new TimeCode(rate, drop);
            TimeCodeTime ctime = new TimeCodeTime();
            ctime.Hours = (byte)time.Hour;
            ctime.Minutes = (byte)time.Minute;
            ctime.Seconds = (byte)time.Second;
            tc.FromTime(ctime);
            return tc;
        }

        public static TimeCode FromTimeSpan(TimeSpan time, double rate, bool drop)
        {
            TimeCode temp = new TimeCode(rate, drop);
            // Uses the nominal rate, so 10 s at 29.97 gives 299.7, which rounds to 300 frames. An
            // exact .5 rounds down.
            double t = (time.TotalSeconds) * rate;
            double val = 0;

            val = Math.Floor(t);

            if ((t - val) > 0.5)
            {
                val++;
            }

            temp.TotalFrames = (int)val;
            return temp;
        }

        public static TimeCode ConvertToBase(TimeCode source, double rate, bool dropframe)
        {
            // Converts through seconds at the source's whole modulus, then to frames at the target
            // modulus. For example, 50 frames at 25 is 2 s, which becomes 60 frames at 30.
            long ticks = (long)(((double)source.TotalFrames / source.Modulus) * TimeSpan.TicksPerSecond);
            TimeSpan temp = new TimeSpan(ticks);
            TimeCode result = new TimeCode(rate, dropframe);
            double t = temp.TotalSeconds * result.modulus;
            double val = Math.Floor(t);

            if ((t - val) > 0.5)
            {
                val++;
            }

            result.TotalFrames = (int)val;
            return result;
        }

        public static TimeCode FromTime(TimeCodeTime time, long scale, long duration, int modulus, bool drop)
        {
            TimeCode tc = new TimeCode(scale, duration, modulus, drop);
            tc.FromTime(time);

            return tc;
        }

        public static TimeCode Parse(string value)
        {
            CultureInfo info = new CultureInfo(1033, false);
            // "01:00:00:00@25" sets the rate after '@'. Otherwise, a '.' or ',' means milliseconds
            // at rate 1000 kept in the frames field. An 11-character label gives a rate-less
            // value, with drop chosen by ';' at position 8.
            int index = value.IndexOf('@');
            if (index < 0)
            {
                // If there's no @ then it's a situation where the rate isn't specified, such as a 'drop-frame' timecode of HH:MM:SS;FF 
                // or it's an HH:MM:SS.mmm timecode.
                index = value.IndexOf('.');
                if (index < 0)
                {
                    index = value.IndexOf(',');
                }
                if (index > 0)
                {
                    return Parse(value, 1000, 1, 1000);
                }
                if (value.Length == 11)
                {
                    TimeCode temp = new TimeCode(value[8] == ';');
                    temp.FromString(value, false);
                    return temp;
                }

                throw new FormatException(string.Format("Value: \"{0}\" is not valid. Value must be in the format 'hh:mm:ss[:|;]ff@rr[.rrr]' or 'hh:mm:ss.ddd'", value));
            }

            double rate = double.Parse(value.Substring(index + 1).Replace(',', '.'), info.NumberFormat);
            return Parse(value.Substring(0, index), rate);
        }

        public static TimeCode Parse(string value, double rate)
        {
            // With an explicit rate, the label needs frames or a fraction after the seconds. Drop
            // is chosen by ';' at position 8.
            if (value.Length < 11) throw new FormatException("TimeCode.Parse: timecode string must be in the form: \'hh:mm:ss[:|;]ff\' or hh:mm:ss.mmm");
            TimeCode temp = new TimeCode(rate, value[8] == ';');
            temp.FromString(value);
            return temp;
        }

        public static TimeCode Parse(string value, long scale, long duration, int modulus)
        {
            if (value == null)
            {
                // With no text, drop is chosen when integer scale/duration differs from modulus.
                // For example, 30000/1001 = 29 ≠ 30 selects drop, and 25/1 = 25 does not.
                return new TimeCode(scale, duration, modulus, (scale / duration) != modulus);
            }

            TimeCode tc = new TimeCode(scale, duration, modulus, (value[8] == ';'));
            tc.FromString(value);
            return tc;
        }

        #endregion

        #region Formatters

        public override string ToString()
        {
            object[] args = null;
            string value = null;

            // At 1000 fps, frames print as milliseconds after the current culture's decimal
            // separator, such as "01:02:03.500". Rate-less values omit '@'. Otherwise the output
            // is like "01:00:00:00@25", since "##.###" drops trailing zeros.
            if (this.FrameRate == 1000d)
            {
                args = new object[] { time.Hours, time.Minutes, time.Seconds, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, time.Frames };
                value = string.Format("{0:d2}:{1:d2}:{2:d2}{3}{4:d3}", args);
            }
            else if (!this.FrameRateSpecified)
            {
                args = new object[] { time.Hours, time.Minutes, time.Seconds, (this.drop ? ';' : ':'), time.Frames };
                value = string.Format("{0:d2}:{1:d2}:{2:d2}{3}{4:d2}", args);
            }
            else
            {
                args = new object[] { time.Hours, time.Minutes, time.Seconds, (this.drop ? ';' : ':'), time.Frames, this.FrameRate };
                value = string.Format("{0:d2}:{1:d2}:{2:d2}{3}{4:d2}@{5:##.###}", args);
            }
            return value;
        }

        public string ToString(string format)
        {
            char[] separators = new char[] { ':', ';', '.', '-' };
            // Each piece of the format before a separator is a numeric format for hours and then
            // minutes. A ';' in the format prints as ':' when not drop frame.
            int i = format.IndexOfAny(separators);
            if (i < 0) throw new FormatException();
            char separator = format[i];

            //	Build the hours
            string value = time.Hours.ToString(format.Substring(0, i));
            format = format.Substring(i + 1);
            if (separator == ';') separator = this.drop ? ';' : ':';
            value += Char.ToString(separator);

            //	Grab the minutes
            i = format.IndexOfAny(separators);
            if (i < 0) throw new FormatException();
            separator = format[i];
            value += time.Minutes.ToString(format.Substring(0, i));
            format = format.Substring(i + 1);
            if (separator == ';') separator = this.drop ? ';' : ':';
            value += Char.ToString(separator);

            string rate = String.Empty;
            // An '@' part formats the rate and is removed before the seconds are read.
            i = format.IndexOf('@');
            if (i > 0)
            {
                double roundedRate = Math.Round((double)this.scale / (double)this.duration, 3);
                rate = "@" + roundedRate.ToString(format.Substring(i + 1));

                format = format.Substring(0, i);
            }

            i = format.IndexOfAny(separators);
            separator = '\0';

            if (i >= 0)
            {
                separator = format[i];
                if (separator == ';') separator = this.drop ? ';' : ':';
            }

            // With no separator, seconds are printed alone. With '.', seconds plus frames/modulus
            // are printed as one fraction, so "00.000" turns 3 s and 12/25 frames into "03.480".
            // Otherwise seconds, the separator and frames are printed.
            switch (separator)
            {
                case '\0':
                    value += time.Seconds.ToString(format);
                    break;
                case '.':
                    double fractionalSeconds = (double)time.Seconds + (((double)time.Frames) / ((double)this.modulus));
                    value += fractionalSeconds.ToString(format, CultureInfo.InvariantCulture.NumberFormat);
                    break;
                default:
                    value += time.Seconds.ToString(format.Substring(0, i));
                    value += Char.ToString(separator);
                    format = format.Substring(i + 1);
                    value += time.Frames.ToString(format);
                    break;
            }
            value += rate;

            return value;
        }

        #endregion

        #region Conversions

        public System.DateTime ToDateTime()
        {
            // Frames become whole milliseconds by integer division, so frame 12 at 25 fps is 480
            // ms. The date is fixed at 0001-01-01 UTC, and days are ignored.
            int f = (int)this.time.Frames * 1000 / modulus;
            return new DateTime(1, 1, 1, time.Hours, time.Minutes, time.Seconds, f, DateTimeKind.Utc);
        }

        public TimeSpan ToTimeSpan()
        {
            // Uses the exact FrameRate rather than modulus, so 1800 frames at 29.97 is about 60.06
            // s. Days are not included.
            return new TimeSpan((long)(((double)this.TotalFrames / this.FrameRate) * TimeSpan.TicksPerSecond));
        }

        public TimeCodeTime ToTimeCodeTime()
        {
            return this.time;
        }

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            // Defers to operator == for another TimeCode.
            if (obj is TimeCode) return (TimeCode)obj == this;
            return base.Equals(obj);
        }

        /// <summary>
        /// The hash uses the same fields as equality, so equal timecodes hash alike and match as
        /// dictionary or set keys.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = this.scale.GetHashCode();
                hash = (hash * 397) ^ this.duration.GetHashCode();
                hash = (hash * 397) ^ this.drop.GetHashCode();
                hash = (hash * 397) ^ this.frames;
                return hash;
            }
        }

        /// <summary>
        /// Compares days, then the frame count within the day; the rate is ignored.
        /// </summary>
        public int CompareTo(TimeCode other)
        {
            // Returns the difference of days, or of frames when the days are equal, so only the
            // sign is meaningful.
            if (this.days != other.days) return (this.days - other.days);
            return (this.frames - other.frames);
        }

        public int CompareTo(object obj)
        {
            if (obj is TimeCode)
            {
                return this.CompareTo((TimeCode)obj);
            }
            else
            {
                // Any other object, including null, throws instead of being ordered.
                throw new ArgumentException("The supplied object is not a TimeCode.");
            }
        }
        #endregion
    }

    /// <summary>
    /// Lets designers and serializers turn strings into TimeCode through TimeCode.Parse, and back
    /// through ToString. The culture argument is not used.
    /// </summary>
    public class TimeCodeConverter : TypeConverter
    {
        public TimeCodeConverter() { }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string))) return true;
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return TimeCode.Parse(value as string);
            }
            // A value that is not a string gives null instead of throwing.
            return null;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string))) return true;
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
        {
            if (!type.Equals(typeof(string))) return null;
            TimeCode tc = value as TimeCode;
            if (tc == null) return null;
            return tc.ToString();
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            //	This just means we can't go from some shared default timecode instance back to a timecode using 
            //	a form (unlike colors). TimeCode has no default constructor.
            return false;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return null;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return null;
        }
    }
}
