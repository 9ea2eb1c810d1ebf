/*
 * Declares an error-reporting callback interface and the option enumerations a transcoder
 * configuration stores in XML. Each XmlEnum attribute sets the text XmlSerializer writes and
 * expects for that member. Renaming a member in code therefore leaves stored documents readable,
 * but changing an XmlEnum string does not. Every member of a base color or range type has a
 * same-named, same-valued member in its Ex counterpart, which adds SAS = -2, so casting a base
 * value to the Ex type keeps its meaning.
 */
namespace Obratia.Soa.Facility.Transcoder
{
    using System.Xml.Serialization;

    public interface IReportError
    {
        bool ReportError(string errorMessage);
    }

    /// <summary>
    /// Values run 0 to 2 from FirstMediaSample, so default(EStartReference) is FirstMediaSample.
    /// </summary>
    public enum EStartReference
    {
        [XmlEnum("First Media Sample")]
        FirstMediaSample = 0,

        [XmlEnum("First Video Sample")]
        FirstVideoSample = 1,

        [XmlEnum("First IFrame")]
        FirstIFrame = 2,
    }

    /// <summary>
    /// Values are not contiguous (-1, 0, 1, 6, 9), so an integer such as 3 still casts without
    /// error while naming no member; Enum.IsDefined tells the two cases apart.
    /// </summary>
    public enum ColorMatrix
    {
        [XmlEnum("Auto")]
        Auto = -1,

        [XmlEnum("Identity (RGB)")]
        Identity = 0,

        [XmlEnum("ITU-R Rec. BT.709")]
        BT709 = 1,

        [XmlEnum("ITU-R Rec. BT.601")]
        BT601 = 6,

        [XmlEnum("ITU-R Rec. BT.2020-1 (Non Constant Luma)")]
        BT2020_1 = 9
    }

    /// <summary>
    /// Auto here carries no Capability.ExcludeAttrib, unlike Auto in ColorPrimariesEx,
    /// ColorTransferFunctionEx and VideoRangeEx.
    /// </summary>
    public enum ColorMatrixEx
    {
        [XmlEnum("Auto")]
        Auto = -1,

        [XmlEnum("Same as source")]
        SAS = -2,

        [XmlEnum("Identity (RGB)")]
        Identity = 0,

        [XmlEnum("ITU-R Rec. BT.709")]
        BT709 = 1,

        [XmlEnum("ITU-R Rec. BT.601")]
        BT601 = 6,

        [XmlEnum("ITU-R Rec. BT.2020-1 (Non Constant Luma)")]
        BT2020_1 = 9
    }

    public enum ColorPrimaries
    {
        [XmlEnum("Auto")]
        Auto = -1,

        [XmlEnum("ITU-R Rec. BT.709")]
        BT709 = 1,

        [XmlEnum("ITU-R Rec. BT.601 PAL")]
        BT601_P = 5,

        [XmlEnum("ITU-R Rec. BT.601 NTSC")]
        BT601_N = 6,

        [XmlEnum("ITU-R Rec. BT.2020")]
        BT2020 = 9,

        [XmlEnum("SMPTE ST.428-1")]
        ST428_1 = 10
    }

    public enum ColorPrimariesEx
    {
        [XmlEnum("Auto")]
        [Capability.ExcludeAttrib]
        Auto = -1,

        [XmlEnum("Same as source")]
        SAS = -2,

        [XmlEnum("ITU-R Rec. BT.709")]
        BT709 = 1,

        [XmlEnum("ITU-R Rec. BT.601 PAL")]
        BT601_P = 5,

        [XmlEnum("ITU-R Rec. BT.601 NTSC")]
        BT601_N = 6,

        [XmlEnum("ITU-R Rec. BT.2020")]
        BT2020 = 9,

        [XmlEnum("SMPTE ST.428-1")]
        ST428_1 = 10,

        /// <summary>
        /// Only the Ex form has value 12, so casting it to ColorPrimaries yields an unnamed value.
        /// </summary>
        [XmlEnum("SMPTE EG432-1 (P3 Display)")]
        SMPTE_EG432_1 = 12
    }

    /// <summary>
    /// Members are declared out of numeric order, so any ordering must use the numbers: BT709 (1)
    /// sorts before BT601 (6), and ST_428_1 (17) sorts before B67_HLG (18).
    /// </summary>
    public enum ColorTransferFunction
    {
       [XmlEnum("Auto")]
        Auto = -1,

        [XmlEnum("ITU-R Rec. BT.601")]
        BT601 = 6,

        [XmlEnum("ITU-R Rec. BT.709")]
        BT709 = 1,

        [XmlEnum("ITU-R Rec. BT.2020")]
        BT2020 = 14,

        [XmlEnum("SMPTE ST.2084 (PQ)")]
        PQ_ST2084 = 16,

        [XmlEnum("ITU-R BT.2100-0 (HLG), ARIB STD-B67")]
        B67_HLG = 18,

        [XmlEnum("SMPTE ST.428-1")]
        ST_428_1 = 17,

        [XmlEnum("Linear")]
        Linear = 8,

        [XmlEnum("IEC_61966-2-4")]
        IEC_61966_2_4 = 11
    }

    public enum ColorTransferFunctionEx
    {
        [XmlEnum("Auto")]
        [Capability.ExcludeAttrib]
        Auto = -1,

        [XmlEnum("Same as source")]
        SAS = -2,

        [XmlEnum("ITU-R Rec. BT.601")]
        BT601 = 6,

        [XmlEnum("ITU-R Rec. BT.709")]
        BT709 = 1,

        [XmlEnum("ITU-R Rec. BT.2020")]
        BT2020 = 14,

        [XmlEnum("SMPTE ST.2084 (PQ)")]
        PQ_ST2084 = 16,

        [XmlEnum("ITU-R BT.2100-0 (HLG), ARIB STD-B67")]
        B67_HLG = 18,

        [XmlEnum("SMPTE ST.428-1")]
        ST_428_1 = 17,

        [XmlEnum("Linear")]
        Linear = 8,

        [XmlEnum("IEC_61966-2-4")]
        IEC_61966_2_4 = 11
    }

    /// <summary>
    /// No member has value 0, so default(TimecodeStyle) names no member; Vitc1 is written to XML as
    /// "Vitc".
    /// </summary>
    public enum TimecodeStyle
    {
        [XmlEnum("Vitc")]
        Vitc1 = 1,

        [XmlEnum("Ltc")]
        Ltc = 2
    }

    public enum VideoRange
    {
        [XmlEnum("Auto")]
        Auto = -1,

        [XmlEnum("Studio Range")]
        StudioRange = 1,

        [XmlEnum("Full Range")]
        FullRange = 2
    }

    public enum VideoRangeEx
    {
        [XmlEnum("Auto")]
        [Capability.ExcludeAttrib]
        Auto = -1,

        [XmlEnum("Same as source")]
        SAS = -2,

        [XmlEnum("Studio Range")]
        StudioRange = 1,

        [XmlEnum("Full Range")]
        FullRange = 2
    }

    /// <summary>
    /// Values rise 0 to 4 with strength, so Default is 2, the middle of the scale, while
    /// default(ENexGuardG2Sterngth) is Lightest (0).
    /// </summary>
    public enum ENexGuardG2Sterngth
    {
        [XmlEnum("Lightest")]
        Lightest = 0,

        [XmlEnum("Lighter")]
        Lighter = 1,

        [XmlEnum("Default")]
        Default = 2,

        [XmlEnum("Stronger")]
        Stronger = 3,

        [XmlEnum("Strongest")]
        Strongest = 4
    }

    /// <summary>
    /// With no XmlEnum attributes, XmlSerializer uses the member names themselves as the XML text.
    /// </summary>
    public enum DibFrameType
    {
        Unknown = 0,
        Progressive = 1,
        UpperFieldFirst = 2,
        LowerFieldFirst = 3
    }

    public enum VplProcessor
    {
        /// <summary>
        /// None has no XmlEnum attribute, so it serializes as "None", while the other two members
        /// use their descriptive strings.
        /// </summary>
        None = 0,

        [XmlEnum("Multi-core 16-bit YCbCr 4:4:4:4")]
        Multicore = 1,

        [XmlEnum("Lightspeed Accelerated 16-bit YCbCr 4:4:4:4")]
        LightspeedAccelerated = 2
    }
}
