using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;


namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// Enumeration of Capabilities names.
    /// </summary>
    /// <remarks>
    /// The XmlEnum elements guarantee that the enumeration values are stable; additions to or deletions of the list will not affect existing mappings.
    /// Additions must only be made at the end of the enumeration (prior to the trailing right brace).
    /// </remarks>
    public partial class Capability
    {
        /// <summary>
        /// Enumeration of AVC-Intra 50 profile names.
        /// </summary>
        public enum Avci50ProfilesFormatted : ulong
        {
            /// <summary>
            /// No profile specified
            /// </summary>
            [InvisisbleEntry]
            [XmlEnum("Not Defined")]
            NotDefined = (ulong) 0x0000000000000000UL,

            /// <summary>
            /// Frame rate: 24p, Frame width: 960, Frame height: 720, Fourcc: ai5z
            /// </summary>
            [XmlEnum("Class 50 720p 23.98 4:2:0 (960 x 720)")]
            Avci50_720p24 = (ulong) 0x000000006169357AUL,

            /// <summary>
            /// Frame rate: 50p, Frame width: 960, Frame height: 720, Fourcc: ai5q
            /// </summary>
            [XmlEnum("Class 50 720p 50 4:2:0 (960 x 720)")]
            Avci50_720p50 = (ulong) 0x0000000061693571UL,

            /// <summary>
            /// Frame rate: 59.94p, Frame width: 960, Frame height: 720, Fourcc: ai5p
            /// </summary>
            [XmlEnum("Class 50 720p 60 4:2:0 (960 x 720)")]
            Avci50_720p60 = (ulong) 0x0000000061693570UL,

            /// <summary>
            /// Frame rate: 25i, Frame width: 1440, Frame height: 1080, Fourcc: ai55
            /// </summary>
            [XmlEnum("Class 50 1080i 25 4:2:0 (1440 x 1080)")]
            Avci50_1080i50 = (ulong) 0x0000000061693535UL,

            /// <summary>
            /// Frame rate: 29.97i, Frame width: 1440, Frame height: 1080, Fourcc: ai56
            /// </summary>
            [XmlEnum("Class 50 1080i 29.97 4:2:0 (1440 x 1080)")]
            Avci50_1080i60 = (ulong) 0x0000000061693536UL,

            /// <summary>
            /// Frame rate: 23.98p, Frame width: 1440, Frame height: 1080, Fourcc: ai5y
            /// </summary>
            [XmlEnum("Class 50 1080p 23.98 4:2:0 (1440 x 1080)")]
            Avci50_1080p24 = (ulong) 0x0000000061693579UL,

            /// <summary>
            /// Frame rate: 25p, Frame width: 1440, Frame height: 1080, Fourcc: ai52
            /// </summary>
            [XmlEnum("Class 50 1080p 25 4:2:0 (1440 x 1080)")]
            Avci50_1080p25 = (ulong) 0x0000000061693532UL,

            /// <summary>
            /// Frame rate: 30p, Frame width: 1440, Frame height: 1080, Fourcc: ai53
            /// </summary>
            [XmlEnum("Class 50 1080p 30 4:2:0 (1440 x 1080)")]
            Avci50_1080p30 = (ulong) 0x0000000061693533UL,
        }

        /// <summary>
        /// Enumeration of CAEN ratings.
        /// </summary>
        /// <remarks>
        /// Taken from "Reglement sur les classifications des films" from Regie du cinema, Chapiter 2, Article 3.
        /// Regardless of the actual ratings, there are two flags which are either set or clear: "le terme G est accompagne de la mention (violence)" and "le terme PG est accompagne de la mention (violence)".
        /// The way Transcoder is written is to have the "(violence)" as part of the rating itself, so as to have rating values which will map directly to a specific value in the MetadataInformation.
        /// </remarks>
        public enum CAENRatings : int
        {
            /// <summary>
            /// Exempt du visionnement
            /// </summary>
            [XmlEnum("E")] E = 0,
            /// <summary>
            /// Enfants: tous
            /// </summary>
            [XmlEnum("C")] C = 1,
            /// <summary>
            /// 8 ans et plus
            /// </summary>
            [XmlEnum("C8+")] Over8 = 2,
            /// <summary>
            /// General: tous
            /// </summary>
            [XmlEnum("G")] G = 3,
            /// <summary>
            /// Parental quand un adulte est present pour donner des explications
            /// </summary>
            [XmlEnum("PG")] PG = 4,
            /// <summary>
            /// 14 ans et plus
            /// </summary>
            [XmlEnum("14+")] Over14 = 5,
            /// <summary>
            /// 18 ans et plus
            /// </summary>
            [XmlEnum("18+")] Over18 = 6,
        }

        /// <summary>
        /// Enumeration of CAFR ratings.
        /// </summary>
        public enum CAFRRatings : int
        {
            /// <summary>
            /// Exempter du visionnement
            /// </summary>
            [XmlEnum("E")] E = 0,
            /// <summary>
            /// General: tous
            /// </summary>
            [XmlEnum("G")] G = 1,
            /// <summary>
            /// 8 ans et plus
            /// </summary>
            [XmlEnum("8 ans +")] Over8 = 2,
            /// <summary>
            /// 13 ans et plus
            /// </summary>
            [XmlEnum("13 ans +")] Over13 = 3,
            /// <summary>
            /// 16 ans Et plus
            /// </summary>
            [XmlEnum("16 ans +")] Over16 = 4,
            /// <summary>
            /// 18 ans et plus
            /// </summary>
            [XmlEnum("18 ans +")] Over18 = 5,
        }

        /// <summary>
        /// Enumeration of HDCP CGMS options in MXF files
        /// </summary>
        public enum CGMS_A_Options : int
        {
            /// <summary>
            /// Not set
            /// </summary>
            [XmlEnum("Not Set")] NotSet = 0,
            /// <summary>
            /// Copy freely (0,0)
            /// </summary>
            [XmlEnum("Copy Freely (0,0)")] CopyFreely_0_0 = 1,
            /// <summary>
            /// Copy no more (0,1)
            /// </summary>
            [XmlEnum("Copy No More (0,1)")] CopyNoMore_0_1 = 2,
            /// <summary>
            /// Copy once (1,0)
            /// </summary>
            [XmlEnum("Copy Once (1,0)")] CopyOnce_1_0 = 3,
            /// <summary>
            /// Copy never (1,1)
            /// </summary>
            [XmlEnum("Copy Never (1,1)")] CopyNever_1_1 = 4,
        }

        /// <summary>
        /// Enumeration of chroma siting options
        /// </summary>
        public enum ChromaSitingChoice : int
        {
            /// <summary>
            /// Cosited is 0, the default value of the enum, so a field that was never set writes
            /// and reads as "Cosited (default)". The label text is what the XML holds; changing it
            /// stops older documents from reading back.
            /// </summary>
            [XmlEnum("Cosited (default)")]
            Cosited = 0, // horizontal & vertical cositing (MPEG-2)

            /// <summary>
            /// 1 stays Horizontal; the number and the label are both stored, so neither may change.
            /// </summary>
            [XmlEnum("Horizontal")]
            Horizontal = 1, // horizontal cositing in between horizontally

            /// <summary>
            /// Highest number in use; a new siting option takes 3.
            /// </summary>
            [XmlEnum("Interstitial")]
            Interstitial = 2, // all positions in between pixels
        }

        /// <summary>
        /// Enumeration of ARMIRA color space change options.
        /// </summary>
        public enum ColorSpaceChange : int
        {
            /// <summary>
            /// Before gamma and contrast.
            /// </summary>
            [XmlEnum("Before Gamma and Contrast")] BeforeGamma = 0,
            /// <summary>
            /// After gamma and contrast.
            /// </summary>
            [XmlEnum("After Gamma and Contrast")] AfterGamma = 1
        }

        /// <summary>
        /// Enumeration of Bit (color space) options
        /// </summary>
        public enum ColorSpaceChoice: int
        {
            /// <summary>
            /// The numbers are not in declaration order: BT.709 is 2, but it is listed after
            /// BT.601N (3) and BT.601P (4). Each value is given explicitly, so moving a line never
            /// changes a stored number. A new entry needs an unused number, 6 or above. AutoDetect
            /// is 0, so a field that was never set reads and writes as "Auto-Detect".
            /// </summary>
            [XmlEnum("Auto-Detect")]
            AutoDetect = 0,
            /// <summary>
            /// BT.601 stays a member with number 1 and label "BT.601", so stored values and XML
            /// that hold it still map back to this member.
            /// </summary>
            [InvisisbleEntry]
            [XmlEnum("BT.601")]
            rec601 = 1,
            /// <summary>
            /// 3 is taken here even though 2 appears later in the list; do not reuse 3 when
            /// inserting near it.
            /// </summary>
            [XmlEnum("BT.601N")]
            rec601N = 3,
            [XmlEnum("BT.601P")]
            rec601P = 4,
            /// <summary>
            /// The number 2 must stay with BT.709 wherever the line sits; stored documents hold the
            /// number, not the position.
            /// </summary>
            [XmlEnum("BT.709")]
            rec709 = 2,
            /// <summary>
            /// Highest number in use; the next addition starts at 6.
            /// </summary>
            [XmlEnum("BT.2020")]
            bt2020 = 5,
        }

        /// <summary>
        /// Enumeration of color space options
        /// </summary>
        public enum ColorSpaceParam : uint
        {
            /// <summary>
            /// Do not specify
            /// </summary>
            [XmlEnum("Do not specify")]
            DoNotSpecify = (uint)0x00000000,    /** Color space is unspecified by the SMPTE RDD 41 (IMF DCP standard) */

            /// <summary>
            /// ITU-R Recommendation BT.709
            /// </summary>
            [XmlEnum("ITU-R Recommendation BT.709")]
            ITUREC = (uint)0x72373039,            /** ITU-R Rec BT.709 Color Space - Rec. ITU-R BT.709-3 */

            /// <summary>
            /// XYZ with SMPTE 428-1 (DCDM) Transfer Characteristics
            /// </summary>
            [XmlEnum("XYZ with SMPTE 428-1 (DCDM) Transfer Characteristics")]
            XYZWithSMPTE = (uint)0x6458595A,    /** XYZ with SMPTE 428-1 DCDM Transfer Characteristics Color Space - ST 428-1*/

            /// <summary>
            /// RGB with BT.709 Color Primaries.
            /// </summary>
            [XmlEnum("RGB with BT.709 Color Primaries.")]
            RGBWithBT709 = (uint)0x73524742,    /** RGB with BT.709 Color Primaries */

            /// <summary>
            /// ITU-R Recommendation BT.601 with SMPTE-C Color Primaries (NTSC)
            /// </summary>
            [XmlEnum("ITU-R Recommendation BT.601 with SMPTE-C Color Primaries (NTSC)")]
            ITURBT601WithSMPTE = (uint)0x6E363031,    /** ITU-R Rec BT.601 with SMPTE-C Color Primaries (NTSC) */

            /// <summary>
            /// ITU-R Recommendation BT.601 with EBU3213 Color Primaries (PAL)
            /// </summary>
            [XmlEnum("ITU-R Recommendation BT.601 with EBU3213 Color Primaries (PAL)")]
            ITURB601WithEBU = (uint)0x70363031,    /** ITU-R Rec BT.601 with EBU3213 Color Primaries (PAL) */

            /// <summary>
            /// ITU-R Recommendation BT.2020
            /// </summary>
            [XmlEnum("ITU-R Recommendation BT.2020")]
            ITURBT2020 = (uint)0x72323032,    /** ITU-R Rec BT.2020 (standard gamma) Color Space */

            /// <summary>
            /// ITU-R Recommendation BT.2020 with PQ Transfer Characteristics
            /// </summary>
            [XmlEnum("ITU-R Recommendation BT.2020 with PQ Transfer Characteristics")]
            ITURBT2020PQ = (uint)0x72325051,    /** ITU-R Rec BT.2020 with SMPTE 2084 PQ Transfer Characteristics Color Space */
        }

        /// <summary>
        /// Enumeration of JPEG2000 Coded Block Size options
        /// </summary>
        public enum ComprimatoJPEG2000CodedBlockSize : int
        {
            /// <summary>
            /// Size will be 32 x 32
            /// </summary>
            [XmlEnum("32x32")]
            ComprimatoJPEG2000_32x32 = 1,

            /// <summary>
            /// Size will be 32 x 64
            /// </summary>
            [XmlEnum("32x64")]
            ComprimatoJPEG2000_32x64 = 2,

            /// <summary>
            /// Size will be 64 x 32
            /// </summary>
            [XmlEnum("64x32")]
            ComprimatoJPEG2000_64x32 = 3,

            /// <summary>
            /// Size will be 64 x 64
            /// </summary>
            [XmlEnum("64x64")]
            ComprimatoJPEG2000_64x64 = 4,

            /// <summary>
            /// Size will be 128 x 32
            /// </summary>
            [XmlEnum("128x32")]
            ComprimatoJPEG2000_128x32 = 5,

            /// <summary>
            /// Size will be 1024 x 1024
            /// </summary>
            [XmlEnum("1024x1024")]
            ComprimatoJPEG2000_1024x1024 = 6,
        }

        /// <summary>
        /// Enumeration of JPEG 2000 Encoding Mode options.
        /// </summary>
        public enum ComprimatoJPEG2000EncodingMode : int
        {
            /// <summary>
            /// Do not disable any pre-encoding filters.
            /// </summary>
            [XmlEnum("Default")]
            ComprimatoJPEG2000_ENC_MODE_DEFAULT = 0,

            /// <summary>
            /// Disable pre-encoding filters and use only rate-distortion optimized quantization.
            /// </summary>
            [XmlEnum("Fast")]
            ComprimatoJPEG2000_ENC_MODE_FAST = 1,
        }

        /// <summary>
        /// Enumeration of JPEG2000 OpenCL Device Index options
        /// </summary>
        public enum ComprimatoJPEG2000OpenclDeviceIndex : int
        {
            /// <summary>
            /// Device index will be automatically chosen
            /// </summary>
            [XmlEnum("unspecified")]
            unspecified = -1,

            /// <summary>
            /// Device index will be 0
            /// </summary>
            [XmlEnum("Device 0")]
            device0 = 0,

            /// <summary>
            /// Device index will be 1
            /// </summary>
            [XmlEnum("Device 1")]
            device1 = 1,

            /// <summary>
            /// Device index will be 2
            /// </summary>
            [XmlEnum("Device 2")]
            device2 = 2,

            /// <summary>
            /// Device index will be 3
            /// </summary>
            [XmlEnum("Device 3")]
            device3 = 3,

            /// <summary>
            /// Device index will be 4
            /// </summary>
            [XmlEnum("Device 4")]
            device4 = 4,

            /// <summary>
            /// Device index will be 5
            /// </summary>
            [XmlEnum("Device 5")]
            device5 = 5,

            /// <summary>
            /// Device index will be 6
            /// </summary>
            [XmlEnum("Device 6")]
            device6 = 6,

            /// <summary>
            /// Device index will be 7
            /// </summary>
            [XmlEnum("Device 7")]
            device7 = 7,
        }

        /// <summary>
        /// Enumeration of JPEG2000 OpenCL Platform Index options
        /// </summary>
        public enum ComprimatoJPEG2000OpenclPlatformIndex : int
        {
            /// <summary>
            /// Platform index will be automatically chosen
            /// </summary>
            [XmlEnum("unspecified")]
            unspecified = -1,

            /// <summary>
            /// Platform index will be 0
            /// </summary>
            [XmlEnum("Platform 0")]
            platform0 = 0,

            /// <summary>
            /// Platform index will be 1
            /// </summary>
            [XmlEnum("Platform 1")]
            platform1 = 1,

            /// <summary>
            /// Platform index will be 2
            /// </summary>
            [XmlEnum("Platform 2")]
            platform2 = 2,

            /// <summary>
            /// Platform index will be 3
            /// </summary>
            [XmlEnum("Platform 3")]
            platform3 = 3,
        }

        /// <summary>
        /// Enumeration of JPEG2000 Packet Progression options
        /// </summary>
        public enum ComprimatoJPEG2000PacketProgression: int
        {
            /// <summary>
            /// Layer position component, resolution (LRCP)
            /// </summary>
            [XmlEnum("LRCP")]
            ComprimatoJPEG2000_LRCP = 0,

            /// <summary>
            /// Resolution, layer position, component (RLCP)
            /// </summary>
            [XmlEnum("RLCP")]
            ComprimatoJPEG2000_RLCP = 1,

            /// <summary>
            /// Resolution, position, component, layer (RPCL)
            /// </summary>
            [XmlEnum("RPCL")]
            ComprimatoJPEG2000_RPCL = 2,

            /// <summary>
            /// Position, component, resolution, layer (PCRL)
            /// </summary>
            [XmlEnum("PCRL")]
            ComprimatoJPEG2000_PCRL = 3,

            /// <summary>
            /// Component, position, resolution, layer, (CPRL)
            /// </summary>
            [XmlEnum("CPRL")]
            ComprimatoJPEG2000_CPRL = 4,
        }

        /// <summary>
        /// Enumeration of JPEG2000 Pixel Format options
        /// </summary>
        public enum ComprimatoJPEG2000PixelFormat : int
        {
            /// <summary>
            /// The pixel format will be packed BGRA 64
            /// </summary>
            [XmlEnum("RGB 4:4:4 16 bit")]
            PackedBGRA_64 = (int)0x4134364C,

            /// <summary>
            /// The pixel format will be packed BGRA
            /// </summary>
            [XmlEnum("PackedBGRA")]
            PackedBGRA = (int)0x42475241,

            /// <summary>
            /// The pixel format will be packed BGR
            /// </summary>
            [XmlEnum("PackedBGR")]
            PackedBGR = (int)0x32344247,

            /// <summary>
            /// The pixel format will be packed RGB
            /// </summary>
            [XmlEnum("PackedRGB")]
            PackedRGB = (int)0x00000018,

            /// <summary>
            /// The pixel format will be 4:4:4 planar YUV packed LSB
            /// </summary>
            [XmlEnum("Planar444YUV_12L")]
            Planar444YUV_12L = (int)0x4934434C,

            /// <summary>
            /// The pixel format will be 4:4:4 planar YUV packed LSB
            /// </summary>
            [XmlEnum("Planar444YUV_10L")]
            Planar444YUV_10L = (int)0x4934414C,

            /// <summary>
            /// The pixel format will be 4:2:2 planar YUV packed LSB
            /// </summary>
            [XmlEnum("Planar422YUV_10L")]
            Planar422YUV_10L = (int)0x4932414C,

            /// <summary>
            /// The pixel format will be 4:2:0 planar YUV packed LSB
            /// </summary>
            [XmlEnum("Planar420YUV_10L")]
            Planar420YUV_10L = (int)0x4930414C,
            
            /// <summary>
            /// The pixel format will be 4:4:4 planar YUV
            /// </summary>
            [XmlEnum("Planar444YUV")]
            Planar444YUV = (int)0x49343434,

            /// <summary>
            /// The pixel format will be 4:2:2 planar YUV
            /// </summary>
            [XmlEnum("Planar422YUV")]
            Planar422YUV = (int)0x49343232,

            /// <summary>
            /// The pixel format will be 4:2:0 planar YUV
            /// </summary>
            [XmlEnum("Planar420YUV")]
            Planar420YUV = (int)0x49343230,

            /// <summary>
            /// The pixel format will be 4:2:2 packed YUYV
            /// </summary>
            [XmlEnum("Packed422YUYV")]
            Packed422YUYV = (int)0x59555956,

            /// <summary>
            /// The pixel format will be 4:2:2 packed UYVY
            /// </summary>
            [XmlEnum("Packed422UYVY")]
            Packed422UYVY = (int)0x55595659,

            /// <summary>
            /// The pixel format will be 4:2:2 packed UYVY
            /// </summary>
            [XmlEnum("Packed422UYVY_10")]
            Packed422UYVY_10 = (int)0x76323130,

        }

        /// <summary>
        /// Enumeration of JPEG2000 Precinct Size options
        /// </summary>
        public enum ComprimatoJPEG2000PrecinctSize : int
        {
            /// <summary>
            /// Precinct size was not supplied
            /// </summary>
            [XmlEnum("not supplied")]
            JPEG2000_notSupplied = 0,

            /// <summary>
            /// Size will be 4 x 4
            /// </summary>
            [XmlEnum("4x4")]
            JPEG2000_4x4 = 4,

            /// <summary>
            /// Size will be 8 x 8
            /// </summary>
            [XmlEnum("8x8")]
            JPEG2000_8x8 = 8,

            /// <summary>
            /// Size will be 16 x 16
            /// </summary>
            [XmlEnum("16x16")]
            JPEG2000_16x16 = 16,

            /// <summary>
            /// Size will be 32 x 32
            /// </summary>
            [XmlEnum("32x32")]
            JPEG2000_32x32 = 32,

            /// <summary>
            /// Size will be 64 x 64
            /// </summary>
            [XmlEnum("64x64")]
            JPEG2000_64x64 = 64,

            /// <summary>
            /// Size will be 128 x 128
            /// </summary>
            [XmlEnum("128x128")]
            JPEG2000_128x128 = 128,

            /// <summary>
            /// Size will be 256 x 256
            /// </summary>
            [XmlEnum("256x256")]
            JPEG2000_256x256 = 256,

            /// <summary>
            /// Size will be 512 x 512
            /// </summary>
            [XmlEnum("512x512")]
            JPEG2000_512x512 = 512,

            /// <summary>
            /// Size will be 1024 x 1024
            /// </summary>
            [XmlEnum("1024x1024")]
            JPEG2000_1024x1024 = 1024,

            /// <summary>
            /// Size will be 2048 x 2048
            /// </summary>
            [XmlEnum("2048x2048")]
            JPEG2000_2048x2048 = 2048,

            /// <summary>
            /// Size will be 4096 x 4096
            /// </summary>
            [XmlEnum("4096x4096")]
            JPEG2000_4096x4096 = 4096,

            /// <summary>
            /// Size will be 8192 x 8192
            /// </summary>
            [XmlEnum("8192x8192")]
            JPEG2000_8192x8192 = 8192,

            /// <summary>
            /// Size will be 16384 x 16384
            /// </summary>
            [XmlEnum("16384x16384")]
            JPEG2000_16384x16384 = 16384,

            /// <summary>
            /// Size will be 32768 x 32768
            /// </summary>
            [XmlEnum("32768x32768")]
            JPEG2000_32768x32768 = 32768,
        }

        /// <summary>
        /// Enumeration of reinterlace mode options.
        /// </summary>
        public enum ConstrainedReinterlaceMode : int
        {
            /// <summary>
            /// As its name suggests.
            /// </summary>
            [XmlEnum("Subsampling")]
            Subsampling = 0,

            /// <summary>
            /// As its name suggests.
            /// </summary>
            [XmlEnum("Filtered Subsampling")]
            FilteredSubsampling = 1,

            /// <summary>
            /// Standard 1-1-1-1 3:2:3:2 24p to 60i conversion
            /// </summary>
            [XmlEnum("Telecine (3:2:3:2)")]
            Telecine3232 = 3,      /* standard 1-1-1-1 3:2:3:2 24p to 60i conversion */

            /// <summary>
            /// Standard 1-1-1-1 3:3:2:2 24p to 60i conversion
            /// </summary>
            [XmlEnum("Telecine (3:3:2:2)")]
            Telecine3322 = 4,      /* standard 1-1-1-1 3:3:2:2 24p to 60i conversion */

        }

        /// <summary>
        /// Enumeration of copy control options
        /// </summary>
        public enum CopyControl : int
        {
            /// <summary>
            /// Copying permitted without restrictions.
            /// </summary>
            [XmlEnum("Copying permitted without restriction")]
            CopyFreely = 0,

            /// <summary>
            /// One generation of copies has already been made, so no further copying.
            /// </summary>
            [XmlEnum("One generation of copies has already been made; no further copying is allowed")]
            CopyNoMore = 1,

            /// <summary>
            /// One generation of copies may be made.
            /// </summary>
            [XmlEnum("One generation of copies may be made")]
            CopyOnce = 2,

            /// <summary>
            /// No copying is permitted.
            /// </summary>
            [XmlEnum("No copying permitted")]
            CopyNever = 3,
        }

        /// <summary>
        /// Enumeration of DCP container pixel format options
        /// </summary>
        public enum DCPPixelFormat : int
        {
            /// <summary>
            /// Pixel format is 12 bit XYZ
            /// </summary>
            [XmlEnum("XYZ 12 bit")]
            XYZ_12bit = 1,
            /// <summary>
            /// This member has no XmlEnum, so XmlSerializer writes and reads it by its member name
            /// "XYZ". Renaming the member changes the XML text it uses. 0 is not listed, so a
            /// cleared field needs a value before it is written.
            /// </summary>
            XYZ = 2,
        }

        /// <summary>
        /// Enumeration of DNxHD 1920 x 1080i 25 options.
        /// </summary>
        public enum DNxHD1080i_50 : int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("185 Mb/s 10 bit")]
            DNxHD_185x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("185 Mb/s")]
            DNxHD_185 = 1,

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("120 Mb/s")]
            DNxHD_120 = 2,

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("85 Mb/s")]
            DNxHD_85 = 4, // note:  intentionally out of order here

        }

        /// <summary>
        /// Enumeration of DNxHD 720p 59.94 and 1920 x 1080i 29.97 options.
        /// </summary>
        public enum DNxHD1080i_59_94_and_720p_59_94 : int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("220 Mb/s 10 bit")]
            DNxHD_220x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("220 Mb/s")]
            DNxHD_220 = 1,

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("145 Mb/s")]
            DNxHD_145 = 2,

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("100 Mb/s")]
            DNxHD_100 = 4, // note: intentionally out of order here

        }

        /// <summary>
        /// Enumeration of DNxHD 1080p 24 and 1080p 23.976 options.
        /// </summary>
        public enum DNxHD1080p_24_and_1080p_23_976 : int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11X5).
            /// </summary>
            [XmlEnum("350 Mb/s 10 bit")]
            DNxHD_350x = 5,

            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("175 Mb/s 10 bit")]
            DNxHD_175x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("175 Mb/s")]
            DNxHD_175 = 1,

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("115 Mb/s")]
            DNxHD_115 = 2,

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("80 Mb/s")]
            DNxHD_80 = 4, // note: intentionally out of order here

            /// <summary>
            /// Offline quality (SMPTE Variant 2X).
            /// </summary>
            [XmlEnum("36 Mb/s")]
            DNxHD_36 = 3,

        }

        /// <summary>
        /// Enumeration of DNxHD 1280 x 1080p 25 and 1920 x 1080p 25 options.
        /// </summary>
        public enum DNxHD1080p_25 : int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11X5).
            /// </summary>
            [XmlEnum("365 Mb/s 10 bit")]
            DNxHD_365x = 5,

            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("185 Mb/s 10 bit")]
            DNxHD_185x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("185 Mb/s")]
            DNxHD_185 = 1,

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("120 Mb/s")]
            DNxHD_120 = 2,

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("85 Mb/s")]
            DNxHD_85 = 4, // note: intentionally out of order here

            /// <summary>
            /// Offline quality (SMPTE Variant 2X).
            /// </summary>
            [XmlEnum("36 Mb/s")]
            DNxHD_36 = 3,

        }

        /// <summary>
        /// Enumeration of DNxHD 1080p 29.97 options.
        /// </summary>
        public enum DNxHD1080p_29_97 : int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11X5).
            /// </summary>
            [XmlEnum("440 Mb/s 10 bit")]
            DNxHD_440x = 5,

            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("220 Mb/s 10 bit")]
            DNxHD_220x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("220 Mb/s")]
            DNxHD_220 = 1,

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("145 Mb/s")]
            DNxHD_145 = 2,

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("100 Mb/s")]
            DNxHD_100 = 4, // note: intentionally out of order here

            /// <summary>
            /// Offline quality (SMPTE Variant 2X).
            /// </summary>
            [XmlEnum("45 Mb/s")]
            DNxHD_45 = 3,

        }

        /// <summary>
        /// Enumeration of DNxHD 1080p 50 options.
        /// </summary>
        public enum DNxHD1080p_50 : int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11X6).
            /// </summary>
            [XmlEnum("365 Mb/s 10 bit")]
            DNxHD_365x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("365 Mb/s")]
            DNxHD_365 = 1,

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("240 Mb/s")]
            DNxHD_240 = 2,

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("75 Mb/s")]
            DNxHD_75 = 4, // note: intentionally out of order here

        }

        /// <summary>
        /// Enumeration of DNxHD 1920 1080p 60 and 1920 x 1080p 59.94 options.
        /// </summary>
        public enum DNxHD1080p_60and59_94 : int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11X6).
            /// </summary>
            [XmlEnum("440 Mb/s 10 bit")]
            DNxHD_440x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("440 Mb/s")]
            DNxHD_440 = 1,

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("290 Mb/s")]
            DNxHD_290 = 2,

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("90 Mb/s")]
            DNxHD_90 = 4, // note: intentionally out of order here

        }

        /// <summary>
        /// Enumeration of DNxHD 720p 23.976 options.
        /// </summary>
        public enum DNxHD720p_23_976:int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("90 Mb/s 10 bit")]
            DNxHD_90x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("90 Mb/s")]
            DNxHD_90 = 4, // Intentionally out of order. SMPTE variant ID for 90 Mb/s is HR.

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("60 Mb/s")]
            DNxHD_60 = 3, 

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("50 Mb/s")]
            DNxHD_50 = 2, 
        }

        /// <summary>
        /// Enumeration of DNxHD 720p 25 options.
        /// </summary>
        public enum DNxHD720p_25:int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("90 Mb/s 10 bit")]
            DNxHD_90x = 0, 

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("90 Mb/s")]
            DNxHD_90 = 4, // Intentionally out of order. SMPTE variant ID for 90 Mb/s is HR.

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("60 Mb/s")]
            DNxHD_60 = 3, 

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("45 Mb/s")]
            DNxHD_45 = 2,
        }

        /// <summary>
        /// Enumeration of DNxHD 720p 29.97 options.
        /// </summary>
        public enum DNxHD720p_29_97 : int
        {
            /// <summary>
            /// With 10-bit high-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("110 Mb/s 10 bit")]
            DNxHD_110x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("110 Mb/s")]
            DNxHD_110 = 1, 

            /// <summary>
            /// Medium-quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("75 Mb/s")]
            DNxHD_75 = 4, 

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("50 Mb/s")]
            DNxHD_50 = 3,
        }

        /// <summary>
        /// Enumeration of DNxHD 720p 50 options.
        /// </summary>
        public enum DNxHD720p_50:int
        {
            /// <summary>
            /// With 10-bit hi-quality encoding (SMPTE Variant 11XH).
            /// </summary>
            [XmlEnum("175 Mb/s 10 bit")]
            DNxHD_175x = 0,

            /// <summary>
            /// With hi-quality encoding (SMPTE Variant HR).
            /// </summary>
            [XmlEnum("175 Mb/s")]
            DNxHD_175 = 1, 

            /// <summary>
            /// Medium quality (SMPTE Variant 04).
            /// </summary>
            [XmlEnum("115 Mb/s")]
            DNxHD_115 = 2, 

            /// <summary>
            /// Low/standard quality (SMPTE Variant 1X).
            /// </summary>
            [XmlEnum("85 Mb/s")]
            DNxHD_85 = 4, // Intentionally out of order. SMPTE variant ID for 85 Mb/s is 1X.
        }

        /// <summary>
        /// DNxHD quality levels with fixed numbers 0 to 5. The numbers are not sorted by bit rate:
        /// 100 Mbps (4) sits above 36 Mbps (3). Code that compares numbers therefore cannot treat a
        /// larger number as a higher rate. The default value 0 is the 10-bit 220 Mbps level.
        /// </summary>
        public enum DNxHDQuality : int
        {
            /// <summary>
            /// Number 0, so a field that was never set picks this level.
            /// </summary>
            [XmlEnum("220 Mbps (10-bit)")]
            HQ10 = 0,
            /// <summary>
            /// 1 is the 8-bit level at the same 220 Mbps rate as number 0.
            /// </summary>
            [XmlEnum("220 Mbps")]
            HQ = 1,
            /// <summary>
            /// 2 is 145 Mbps, which keeps the rate order of 0 and 1.
            /// </summary>
            [XmlEnum("145 Mbps")]
            SQ = 2,
            /// <summary>
            /// The frame-size limit is only in the label; nothing in this enum stops LQ from being
            /// chosen for other frame sizes.
            /// </summary>
            [XmlEnum("36 Mbps (1920 x 1080p only)")]
            LQ = 3,
            /// <summary>
            /// 4 was added after LQ took 3, so it does not follow the rate order of the levels
            /// above.
            /// </summary>
            [XmlEnum("100 Mbps")]
            S100 = 4,
            /// <summary>
            /// Highest number in use; a new level needs 6 or above.
            /// </summary>
            [XmlEnum("440 Mbps (4:4:4)")]
            HQ444 = 5,
        }

        /// <summary>
        /// Enumeration of DNxHR quality.
        /// </summary>
        public enum DNxHRQuality:int
        {
            /// <summary>
            /// As its name suggests.
            /// </summary>
            [XmlEnum("DNX 444")]
            DNX444 = 0, 

            /// <summary>
            /// Useful master format.
            /// </summary>
            [XmlEnum("DNX HQX")]
            HQX = 1, 

            /// <summary>
            /// As its name suggests.
            /// </summary>
            [XmlEnum("DNX HQ")]
            HQ = 2,

            /// <summary>
            /// As its name suggests.
            /// </summary>
            [XmlEnum("DNX SQ")]
            SQ = 3, 

            /// <summary>
            /// As its name suggests
            /// </summary>
            [XmlEnum("DNX LB")]
            LB = 4, 

            /// <summary>
            /// Useful for delivering 10bit AVC replacements.
            /// </summary>
            [XmlEnum("DNX HQX 12-bit")]
            HQX12 = 5,

            /// <summary>
            /// As its name suggests.
            /// </summary>
            [XmlEnum("DNX 444 12-bit")]
            DNX44412 = 6,
        }

        /// <summary>
        /// Enumeration of DTSHD output format options
        /// </summary>
        public enum DTSHDFormats : uint
        {
            /// <summary>
            /// There is no member for 0, so a field of this type must be set to one of these values
            /// before XmlSerializer writes it. The numbers are fixed codes and must not be
            /// renumbered; only the labels describe the sample format.
            /// </summary>
            [XmlEnum("16 Bit Little Endian")]
            Int16Little = 0x736F7774,

            /// <summary>
            /// Same rule as above: keep this code paired with this label.
            /// </summary>
            [XmlEnum("24 Bit Little Endian")]
            Int24Little = 0x34326E69,
        }

        /// <summary>
        /// Enumeration of DTSX loudness mode options
        /// </summary>
        public enum DTSXLoudNessMode : uint
        {
            /// <summary>
            /// Don't do loudness measurement.
            /// </summary>
            [XmlEnum("None")]
            LoudnessMeasurement_None = 0u,

            /// <summary>
            /// Ignore <see cref="DTSXAudioSource::DialoguepNorm" /> when determining the loudness measurement method after the loudness is measured once for the file.
            /// </summary>
            [XmlEnum("Detect")]
            LoudnessMeasurement_Detect = 1,

            /// <summary>
            /// Use <see cref="DTSXAudioSource::DialoguepNorm" /> as the opcode loudness value.
            /// </summary>
            [XmlEnum("Input")]
            LoudnessMeasurement_Input = 2,

            /// <summary>
            /// Use the given value attached to this option as the opcode loudness value.
            /// </summary>
            [XmlEnum("Target")]
            LoudnessMeasurement_Target = 3,
        }

        /// <summary>
        /// Enumeration of DTSX loudness modes for TC11 values options
        /// </summary>
        public enum DTSXLoudNessWithTC11Mode : uint
        {
            /// <summary>
            /// This option will cause the first encoder to run a loudness metering.
            /// </summary>
            [XmlEnum("Detect")]
            LoudnessMeasurement_Detect = 1,

            /// <summary>
            /// Use the given value attached to this option as the opcode loudness value.
            /// </summary>
            [XmlEnum("Target")]
            LoudnessMeasurement_Target = 3,
        }

        /// <summary>
        /// Enumeration of Device memory types for NvEnc
        /// </summary>
        public enum DeviceMemType : int
        {
            /// <summary>
            /// Send user DX9 memory to the encoder
            /// </summary>
            [XmlEnum("DX9")]
            NVENCDX9 = 0,

            /// <summary>
            /// Send user CUDA memory to the encoder
            /// </summary>
            [XmlEnum("CUDA")]
            NVENCCUDA = 1,
        }

        /// <summary>
        /// Values start at 1 so that 0 can mean no ratio was given. That 0 has no label, so set a
        /// field of this type to 4:3 or 16:9 before XmlSerializer writes it, or leave it out of the
        /// XML.
        /// </summary>
        public enum DisplayAspectRatioEnum:int
        {
            /// <summary>
            /// 4:3 takes 1, the lowest listed number; 0 is not used by any member.
            /// </summary>
            [XmlEnum("4:3")]
            DAR_4_3 = 1, // allow default clear to be non-specified
            /// <summary>
            /// Keep 2 for 16:9; a new ratio needs 3 or above, since 0 stays reserved for
            /// unspecified.
            /// </summary>
            [XmlEnum("16:9")]
            DAR_16_9 = 2,
        }

        /// <summary>
        /// Enumeration of Dolby E channel configuration options.
        /// </summary>
        public enum DolbyEChannelConfiguration : int
        {
            /// <summary>
            /// 5.1 + 2.0 (L R C LFE Ls Rs L R)
            /// </summary>
            [XmlEnum("5.1 + 2.0 (L R C LFE Ls Rs L R)")] Surround5_1PlusStereo_5_1,

            /// <summary>
            /// 5.1 + 2.0 (L4 R4)
            /// </summary>
            [XmlEnum("5.1 + 2.0 (L4 R4)")] Surround5_1PlusStereo_Pair4,

            /// <summary>
            /// 4 x 2.0 (L1 R1)
            /// </summary>
            [XmlEnum("4 x 2.0 (L1 R1)")] QuadStereo_Pair1,

            /// <summary>
            /// 4 x 2.0 (L2 R2)
            /// </summary>
            [XmlEnum("4 x 2.0 (L2 R2)")] QuadStereo_Pair2,

            /// <summary>
            /// 4 x 2.0 (L3 R3)
            /// </summary>
            [XmlEnum("4 x 2.0 (L3 R3)")] QuadStereo_Pair3,

            /// <summary>
            /// 4 x 2.0 (L4 R4)
            /// </summary>
            [XmlEnum("4 x 2.0 (L4 R4)")] QuadStereo_Pair4,

            /// <summary>
            /// 5.1 (L R C LFE Ls Rs)
            /// </summary>
            [XmlEnum("5.1 (L R C LFE Ls Rs)")] Surround5_1,

            /// <summary>
            /// 2 x 2.0 (L1 R1)
            /// </summary>
            [XmlEnum("2 x 2.0 (L1 R1)")] DualStereo_Pair1,

            /// <summary>
            /// 2 x 2.0 (L2 R2)
            /// </summary>
            [XmlEnum("2 x 2.0 (L2 R2)")] DualStereo_Pair2,

            /// <summary>
            /// 7.1 (L R C LFE Ls Rs Bsl Bsr)
            /// </summary>
            [XmlEnum("7.1 (L R C LFE Ls Rs Bsl Bsr)")] Surround7_1,
        }

        /// <summary>
        /// Enumeration of drop frame options
        /// </summary>
        public enum DropFrame:int
        {
            /// <summary>
            /// Adopt the drop frame setting of the source.
            /// </summary>
            [XmlEnum("From Source")] FromSource = 1, // Please note that 0 indicates an unspecified value for this enumeration.

            /// <summary>
            /// Force use of non-drop frame timecode.
            /// </summary>
            [XmlEnum("Non-Drop Frame")] NonDropFrame = 2,

            /// <summary>
            /// Force use of drop frame timecode.
            /// </summary>
            [XmlEnum( "Drop Frame" )] DropFrame = 3,

            /// <summary>
            /// Adopt the drop frame setting indicated in the header timecodes of the current item.
            /// </summary>
            [XmlEnum( "Header Timecode Values" )] HeaderTimeCode = 4,
        }

        /// <summary>
        /// Enumeration of DV profiles
        /// </summary>
        public enum DvProfiles : ulong
        {
            /// <summary>
            /// NTSC DV, 720 x 480, YUV 4:1:1
            /// </summary>
            [XmlEnum("NTSC (720 x 480)")]
            Dv_NTSC = 0,

            /// <summary>
            /// PAL DV, 720 x 576, YUV 4:2:0
            /// </summary>
            [XmlEnum("PAL (720 x 576)")]
            Dv_PAL = 1,
        }

        /// <summary>
        /// Enumeration of DV qualitiy types
        /// </summary>
        public enum DvQuality : ulong
        {
            /// <summary>
            /// DV, 25 Mbps
            /// </summary>
            [XmlEnum("DV 25 Mbps")]
            Dv = 0,

            /// <summary>
            /// DVCPRO, 25 Mbps
            /// </summary>
            [XmlEnum("DVCPRO 25 Mbps")]
            DvcPro_25 = 1,

            /// <summary>
            /// DVCPRO50, 50 Mbps
            /// </summary>
            [XmlEnum("DVCPRO 50 Mbps")]
            DvcPro_50 = 2,
        }

        /// <summary>
        /// The numbers are fixed codes, not positions, and the list is not in numeric order. There
        /// is no member for 0, so a field of this type must be set before it is written as XML. A
        /// new profile needs its own unused code; its place in the list does not matter.
        /// </summary>
        public enum DvcProHDProfiles : ulong
        {
            /// <summary>
            /// The label gives the coded frame size, 960 x 720, which stays the same for every 720p
            /// rate listed here.
            /// </summary>
            [XmlEnum("720p 29.97 (960 x 720)")]
            DVCProHD720p30 = (ulong)0x64766834,

            /// <summary>
            /// 720p at 59.94 shares the 960 x 720 frame.
            /// </summary>
            [XmlEnum("720p 59.94 (960 x 720)")]
            DVCProHD720p60 = (ulong)0x64766870,

            /// <summary>
            /// 720p at 50 shares the 960 x 720 frame.
            /// </summary>
            [XmlEnum("720p 50 (960 x 720)")]
            DVCProHD720p50 = (ulong)0x64766871,

            /// <summary>
            /// At 29.97 the coded frame is 1280 x 1080, while the 25 entries below use 1440 x 1080.
            /// The width in the label follows the rate, not just the line count.
            /// </summary>
            [XmlEnum("1080i 29.97 (1280 x 1080)")]
            DVCProHD1080i60 = (ulong)0x64766836,

            /// <summary>
            /// 1440 x 1080 at 25, unlike the 1280 x 1080 used at 29.97.
            /// </summary>
            [XmlEnum("1080i 25 (1440 x 1080)")]
            DVCProHD1080i50 = (ulong)0x64766835,

            /// <summary>
            /// Progressive 29.97 keeps the 1280 width of the interlaced 29.97 entry.
            /// </summary>
            [XmlEnum("1080p 29.97 (1280 x 1080)")]
            DVCProHD1080p30 = (ulong)0x64766833,

            /// <summary>
            /// Progressive 25 keeps the 1440 width of the interlaced 25 entry.
            /// </summary>
            [XmlEnum("1080p 25 (1440 x 1080)")]
            DVCProHD1080p25 = (ulong)0x64766832,
        }

        /// <summary>
        /// Enumeration of QuickTime timecode track options
        /// </summary>
        public enum EQtTimecode: int
        {
            /// <summary>
            /// The file will not have a timecode track.
            /// </summary>
            [XmlEnum("No Timecode Track")]
            NoTimecode = 0,
            /// <summary>
            /// The file will have a timecode track but it will be hidden.
            /// </summary>
            [XmlEnum("Timecode Track Hidden")]
            TimecomdeHidden = 1,
            /// <summary>
            /// The file will have a timecode track, and it will be visible.
            /// </summary>
            [XmlEnum("Timecode Track Visible")]
            TimecodeVisible = 2
        }

        /// <summary>
        /// Enumeration of Eac3 stereo downmix preferences
        /// </summary>
        public enum Eac3StereoDownmixPreference : int
        {
            /// <summary>
            /// No preference specified, or not available.
            /// </summary>
            [XmlEnum("Not indicated")]
            NotIndicated=0,
            
            /// <summary>
            /// Lt/Rt Dolby Surround.
            /// </summary>
            [XmlEnum("Dolby Surround (Lt/Rt Legacy)")]
            ProLogic = 1,

            /// <summary>
            /// Standard stereo (Lo/Ro).
            /// </summary>
            [XmlEnum("Stereo Lo/Ro")]
            Stereo = 2,

            /// <summary>
            /// Lt/Rt Pro Logic II.
            /// </summary>
            [XmlEnum("Lt/Rt Pro Logic II")]
            ProLogicII = 3
        }

        /// <summary>
        /// Enumeration of EC3_JOC encoder downmix level options
        /// </summary>
        public enum Ec3JocDownmixLevelEnum : int
        {
            /// <summary>
            /// The stored number is a step index. The level in dB is 3.0 - 1.5 x value, so 0 is
            /// +3.0, 2 is 0 and 4 is 3.0 - 6.0 = -3.0. The label holds only that dB figure, with no
            /// unit. Keep new numbers on the same 1.5 dB step, or the index no longer matches the
            /// label.
            /// </summary>
            [XmlEnum("3.0")]
            ATMOS_STORAGE_DDP_MIXLEV_PLUS_3_DB = 0x00,

            /// <summary>
            /// 1 is one 1.5 dB step below +3.0, so 3.0 - 1.5 = +1.5.
            /// </summary>
            [XmlEnum("1.5")]
            ATMOS_STORAGE_DDP_MIXLEV_PLUS_1_5_DB = 0x01,

            /// <summary>
            /// 2 gives 3.0 - 3.0 = 0 dB, no change in level.
            /// </summary>
            [XmlEnum("0")]
            ATMOS_STORAGE_DDP_MIXLEV_0_DB = 0x02,

            /// <summary>
            /// 3 gives 3.0 - 4.5 = -1.5 dB.
            /// </summary>
            [XmlEnum("-1.5")]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_1_5_DB = 0x03,

            /// <summary>
            /// 4 gives 3.0 - 6.0 = -3.0 dB.
            /// </summary>
            [XmlEnum("-3.0")]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_3_DB = 0x04,

            /// <summary>
            /// 5 gives 3.0 - 7.5 = -4.5 dB.
            /// </summary>
            [XmlEnum("-4.5")]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_4_5_DB = 0x05,

            /// <summary>
            /// 6 gives 3.0 - 9.0 = -6.0 dB, the lowest level in this list; there is no -inf here.
            /// </summary>
            [XmlEnum("-6.0")]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_6_DB = 0x06

        }

        /// <summary>
        /// Enumeration of EC3_JOC encoder surround downmix level options
        /// </summary>
        public enum Ec3JocDownmixSurroundLevelEnum:int
        {
            /// <summary>
            /// These numbers match the same-named members of Ec3JocDownmixLevelEnum for 3 to 6, so
            /// a number cast between the two enums keeps its dB level; for example, 5 is -4.5 in
            /// both. 7 breaks the 1.5 dB step and stands for -inf. Nothing here is below 3, so a
            /// zero-cleared field has no label; set it to a listed value before XmlSerializer
            /// writes it.
            /// </summary>
            [XmlEnum( "-1.5" )]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_1_5_DB = 0x03,

            /// <summary>
            /// Same number and level as the matching member of the full downmix list.
            /// </summary>
            [XmlEnum("-3.0")]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_3_DB = 0x04,

            /// <summary>
            /// 5 is -4.5 dB, as in the full downmix list.
            /// </summary>
            [XmlEnum("-4.5")]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_4_5_DB = 0x05,

            /// <summary>
            /// 6 is -6.0 dB, the last value that still follows the 1.5 dB step.
            /// </summary>
            [XmlEnum("-6.0")]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_6_DB = 0x06,

            /// <summary>
            /// Only this list has 7; casting it to Ec3JocDownmixLevelEnum gives a number that enum
            /// does not name.
            /// </summary>
            [XmlEnum("-inf")]
            ATMOS_STORAGE_DDP_MIXLEV_MINUS_INF_DB = 0x07
        }

        /// <summary>
        /// Enumeration of Dynamic Range profile encoding line mode options
        /// </summary>
        public enum Ec3JocLineModeProfileEnum : uint
        {
            /// <summary>
            /// 0 means no compression profile, so a field that was never set asks for none. The
            /// numbers 0 to 5 are consecutive; a new profile takes 6.
            /// </summary>
            [XmlEnum( "None" )]
            ATMOS_STORAGE_DDP_COMPR_NONE = 0x00,

            /// <summary>
            /// The film profiles are 1 and 2, and the music profiles are 3 and 4, each standard
            /// before light.
            /// </summary>
            [XmlEnum( "Film Standard" )]
            ATMOS_STORAGE_DDP_COMPR_FILM_STANDARD = 0x01,

            /// <summary>
            /// Light is one above standard within the film pair.
            /// </summary>
            [XmlEnum( "Film Light" )]
            ATMOS_STORAGE_DDP_COMPR_FILM_LIGHT = 0x02,

            /// <summary>
            /// The music pair starts at 3, right after the film pair.
            /// </summary>
            [XmlEnum( "Music Standard" )]
            ATMOS_STORAGE_DDP_COMPR_MUSIC_STANDARD = 0x03,

            /// <summary>
            /// Light is one above standard within the music pair.
            /// </summary>
            [XmlEnum( "Music Light" )]
            ATMOS_STORAGE_DDP_COMPR_MUSIC_LIGHT = 0x04,
            
            /// <summary>
            /// Speech is the last number in use, 5.
            /// </summary>
            [XmlEnum( "Speech" )]
            ATMOS_STORAGE_DDP_COMPR_SPEECH = 0x05
        }

        /// <summary>
        /// Enumeration of EC3_JOC encoder loudness gating mode options
        /// </summary>
        public enum Ec3JocLoudnessGatingEnum : uint
        {
            /// <summary>
            /// Only 1 and 2 exist, so the default value 0 has no label; set a field of this type to
            /// a listed value before it is written out. The labels are lower case, and
            /// XmlSerializer matches enum text case-sensitively, so "Dialogue" would not read back.
            /// </summary>
            [XmlEnum( "dialogue" )]
            DDP_JOC_PRO_ENC_PREPARE_DPLM_SPEECH_GATED = 1,

            /// <summary>
            /// Keep 2 here; level gating is told apart from dialogue gating only by this number.
            /// </summary>
            [XmlEnum( "level" )]
            DDP_JOC_PRO_ENC_PREPARE_DPLM_LEVEL_GATED = 2
        }

        /// <summary>
        /// Enumeration of EC3_JOC encoder metering modes
        /// </summary>
        public enum Ec3JocMeteringModeEnum : uint
        {
            /// <summary>
            /// The number rises as the BS.1770 revision goes back: 0 is 1770-4 and 3 is 1770-1. The
            /// default value 0 therefore selects the newest revision listed. Leq(A) follows at 4.
            /// </summary>
            [XmlEnum( "ITU-R BS. 1770-4" )]
            DDP_JOC_PRO_ENC_METERING_MODE_BS_1770_4 = 0,

            /// <summary>
            /// The label keeps the space after "BS." and XML text has to match it character for
            /// character.
            /// </summary>
            [XmlEnum( "ITU-R BS. 1770-3" )]
            DDP_JOC_PRO_ENC_METERING_MODE_BS_1770_3 = 1,

            /// <summary>
            /// 2 is BS.1770-2, one revision older than number 1.
            /// </summary>
            [XmlEnum( "ITU-R BS. 1770-2" )]
            DDP_JOC_PRO_ENC_METERING_MODE_BS_1770_2 = 2,

            /// <summary>
            /// 3 is BS.1770-1, the oldest revision listed.
            /// </summary>
            [XmlEnum( "ITU-R BS. 1770-1" )]
            DDP_JOC_PRO_ENC_METERING_MODE_BS_1770_1 = 3,

            /// <summary>
            /// Leq(A) is the only mode here outside the BS.1770 series; keep 4 for it even if more
            /// revisions are added.
            /// </summary>
            [XmlEnum( "Leq(A)" )]
            DDP_JOC_PRO_ENC_METERING_MODE_LEQ_A = 4
        }
    }
}
