/*
 * Each member names one way to render a token's value as text. Its attributes supply a display
 * label, a .NET format string, a strftime- or printf-style string, the token classes it applies to
 * (Time, Counter, Date, MarkIn, MarkOut, Framerate) and a tooltip with a sample result.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary.Tokens
{
    /// <summary>
    /// XmlSerializer writes enum values by member name in this namespace, so renaming a member
    /// changes serialized documents. Members take implicit values 0, 1, 2… in declaration order, so
    /// inserting one shifts the numbers of all that follow.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:obratia.net:soa:core")]
    public enum TokenFormat
    {
        /// <summary>
        /// The .NET string "hh.mm.ss tt" renders 18:45:00 as "06.45.00 PM". "%I.%M.%S %p" gives the
        /// same result in strftime.
        /// </summary>
        [TokenFormatString("HH.MM.SS (12-Hour)", "hh.mm.ss tt", "%I.%M.%S %p")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Example: 06.45.00 PM")]
        TwelveHour,
        [TokenFormatString("HH.MM.SS (24-Hour)", "HH.mm.ss", "%H.%M.%S")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Example: 18.45.00")]
        TwentyFourHour,
        [TokenFormatString("HH (12-Hour)", "hh", "%I")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Example: 06")]
        Hour12Hour,
        [TokenFormatString("HH (24-Hour)", "HH", "%H")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Example: 18")]
        Hour24Hour,
        /// <summary>
        /// The label "MM" is also used by Month, so the label alone cannot tell the two apart.
        /// Their TokenType and format strings differ: "mm" means minutes and "MM" means months in
        /// .NET.
        /// </summary>
        [TokenFormatString("MM", "mm", "%M")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Example: 45")]
        Minute,
        [TokenFormatString("SS", "ss", "%S")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Example: 00")]
        Second,
        [TokenFormatString("AM/PM", "tt", "%p")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Example: PM")]
        AmPm,
        [TokenFormatString("Time zone offset", "zzz", "%z")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Example: -07:00")]
        Zone,
        /// <summary>
        /// The counter formats are zero-padded numeric patterns. For a value of 7, "000" and "%03d"
        /// both give "007". A value wider than the pattern is not truncated: 1234 with "00" gives
        /// "1234".
        /// </summary>
        [TokenFormatString("1", "0", "%d")]
        [TokenType(typeof(Counter))]
        [TokenFormatToolTip("Example: 1")]
        OneDigit,
        [TokenFormatString("01", "00", "%02d")]
        [TokenType(typeof(Counter))]
        [TokenFormatToolTip("Example: 01")]
        TwoDigits,
        [TokenFormatString("001", "000", "%03d")]
        [TokenType(typeof(Counter))]
        [TokenFormatToolTip("Example: 001")]
        ThreeDigits,
        [TokenFormatString("0001", "0000", "%04d")]
        [TokenType(typeof(Counter))]
        [TokenFormatToolTip("Example: 0001")]
        FourDigits,
        [TokenFormatString("00001", "00000", "%05d")]
        [TokenType(typeof(Counter))]
        [TokenFormatToolTip("Example: 00001")]
        FiveDigits,
        [TokenFormatString("MM-DD-YYYY", "MM-dd-yyyy", "%m-%d-%Y")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: 04-26-2010")]
        MonthDayYear,
        [TokenFormatString("DD-MM-YYYY", "dd-MM-yyyy", "%d-%m-%Y")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: 26-04-2010")]
        DayMonthYear,
        [TokenFormatString("YYYY-MM-DD", "yyyy-MM-dd", "%Y-%m-%d")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: 2010-04-26")]
        YearMonthDay,
        [TokenFormatString("YYYY", "yyyy", "%Y")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: 2010")]
        Year4Digit,
        [TokenFormatString("YY", "yy", "%y")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: 10")]
        Year2Digit,
        [TokenFormatString("MM", "MM", "%m")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: 04")]
        Month,
        [TokenFormatString("Month (full)", "MMMM", "%B")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: April")]
        MonthText,
        [TokenFormatString("Month (short)", "MMM", "%b")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: Apr")]
        MonthTextShort,
        [TokenFormatString("DD", "dd", "%d")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: 26")]
        Day,
        [TokenFormatString("Day of week (full)", "dddd", "%A")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: Friday")]
        DayText,
        [TokenFormatString("Day of week (short)", "ddd", "%a")]
        [TokenType(typeof(Date))]
        [TokenFormatToolTip("Example: Fri")]
        DayTextShort,
        /// <summary>
        /// This member carries two TokenType attributes, so it applies to both mark-in and mark-out
        /// tokens. Per the tooltip, drop-frame timecode shows a semicolon before the frame field
        /// and non-drop shows a period.
        /// </summary>
        [TokenFormatString("00.00.00.00", "00.00.00;00", "00.00.00;00")]
        [TokenType(typeof(MarkIn))]
        [TokenType(typeof(MarkOut))]
        [TokenFormatToolTip("Non-drop frame Example: 00.01.01.29\nDrop frame Example: 00.01.01;02")]
        TimeCode,
        /// <summary>
        /// The pattern "00.00" renders 29.97 with two integer and two fractional digits. The " FPS"
        /// suffix appears only in the label and tooltip.
        /// </summary>
        [TokenFormatString("00.00 FPS", "00.00", "00.00")]
        [TokenType(typeof(Framerate))]
        [TokenFormatToolTip("Example: 29.97 FPS")]
        Framerate,
        /// <summary>
        /// The .NET "fff" gives milliseconds as three digits, so 1 ms renders as "001".
        /// </summary>
        [TokenFormatString("mmm", "fff", "%S")]
        [TokenType(typeof(Time))]
        [TokenFormatToolTip("Milliseconds: 001")]
        Milli
    }
}
