/*
 * Builds the compressor filters for three video output families, each a
 * VideoTranscoderConfiguration subclass whose constructor reads the requested codec settings and
 * whose CreateCompressor turns them into a started CVideoCompressor. The ProRes and DNxHD
 * constructors translate codec parameters or resolution selections into private fields: output
 * format, alpha flag, dimensions, frame rate, frame type and compression id. UncompressedFormat
 * then tells the caller which raw pixel layout to feed. CreateCompressor applies the fields, calls
 * Begin, and copies the compressor's output properties into every entry of outputStreams. DNxHD
 * state can be completed late: without a resolution selection, CreateCompressor fills width,
 * height, frame type and compression id from the destination properties and the chosen quality, so
 * its UncompressedFormat and size accessors depend on whether CreateCompressor has run. On a
 * failed Begin each CreateCompressor writes a console message and returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obratia.Dib;
using Facility = Obratia.Soa.Facility;
using System.IO;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    using Vocabulary = Obratia.Soa.Vocabulary;

    /// <summary>
    /// Maps a ProRes quality choice onto a ProRes output format and alpha flag, and reports the raw
    /// layout the ProRes compressor should receive.
    /// </summary>
    public class ProResConfiguration: VideoTranscoderConfiguration
    {
        /// <summary>
        /// Output format handed to SetOutputFormat; it starts as the generic VideoFormat.ProRes and
        /// is narrowed by the constructor.
        /// </summary>
        private UInt32   format; // From ProRes.Format class
        /// <summary>
        /// Set to true only for the two alpha-carrying quality choices and passed to the compressor
        /// as PreserveAlpha. The constructor never clears it, so it stays true even if a later
        /// parameter picks a non-alpha quality.
        /// </summary>
        private bool  alpha;
        /// <summary>
        /// Set by Set8BitOutput; when true it overrides the format-based choice in
        /// UncompressedFormat.
        /// </summary>
        private bool  eightBitOutput = false;
        private Capability.AspectRatio aspectRatio = Capability.AspectRatio.AsEncoded;

        public ProResConfiguration(IEnumerable<Vocabulary.Filter> filters,
        IEnumerable<Vocabulary.AssembleFilter> assembleFilters,
        IEnumerable<Vocabulary.ParameterSetCollection> parameterSetCollections,
        IEnumerable<Vocabulary.Parameter>        parameters,
        Vocabulary.Codec codec,
        TranscoderConfiguration.InitInfo initInfo = null) :
         base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            // Stays the result when the codec is null, has no ProResQuality parameter, or names a
            // value the switch does not list.
            format = VideoFormat.ProRes;
            if (codec != null)
            {

                // Every matching parameter is applied in order, so if the codec lists
                // ProResQuality more than once the last one decides the format.
                foreach (Vocabulary.Parameter currentParameter in codec.Parameters)
                {
                    if (currentParameter.Identifier == Obratia.Soa.Facility.Transcoder.Vocabulary.ProResQuality)
                    {
                        Capability.ProResQuality value;

                        // Parse converts the parameter's value to the ProResQuality enum; the
                        // switch below maps each of its eight listed values.
                        value = currentParameter.Parse<Capability.ProResQuality>();
                        switch (value)
                        {
                            case Capability.ProResQuality.HQ:
                                format = VideoFormat.ProRes422_HQ;
                                break;

                            case Capability.ProResQuality.SQ:
                                format = VideoFormat.ProRes422_SQ;
                                break;

                            case Capability.ProResQuality.LT:
                                format = VideoFormat.ProRes422_LT;
                                break;

                            case Capability.ProResQuality.Proxy:
                                format = VideoFormat.ProRes422_Proxy;
                                break;

                            // HQ444 and HQ444A share the 4444 format and differ only in the alpha
                            // flag; XQ444 and XQ444A pair up the same way below.
                            case Capability.ProResQuality.HQ444:
                                format = VideoFormat.ProRes4444;
                                break;

                            case Capability.ProResQuality.HQ444A:
                                format = VideoFormat.ProRes4444;
                                alpha = true;
                                break;

                            case Capability.ProResQuality.XQ444:
                                format = VideoFormat.ProRes4444_XQ;
                                break;

                            case Capability.ProResQuality.XQ444A:
                                format = VideoFormat.ProRes4444_XQ;
                                alpha = true;
                                break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Forces an 8-bit raw input layout; it must be called before UncompressedFormat is read
        /// for the change to show.
        /// </summary>
        public void Set8BitOutput()
        {
            eightBitOutput = true;
        }

        /// <summary>
        /// Chosen in priority order. Example: HQ444A gives format ProRes4444, so the result is
        /// Packed444AYUV_16, but after Set8BitOutput the same configuration returns Packed422UYVY;
        /// an HQ choice without Set8BitOutput returns Packed422UYVY_10.
        /// </summary>
        public override UInt32 UncompressedFormat
        {
            get
            {
                if (eightBitOutput)
                {
                    return VideoFormat.Packed422UYVY;
                }
                else if ((format == VideoFormat.ProRes4444) || (format == VideoFormat.ProRes4444_XQ))
                {
                    return VideoFormat.Packed444AYUV_16;
                }
                else
                {
                    // Every other ProRes format, including the 422 variants and plain ProRes, uses
                    // 10-bit 4:2:2.
                    return VideoFormat.Packed422UYVY_10;
                }
            }
        }


        /// <summary>
        /// Creates the ProRes compressor, configures and starts it, then publishes its output
        /// properties. Returns null when Begin fails, and in that case outputStreams is left as it
        /// was.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties,
        Dictionary<Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.AppleProResCompressor);

            // The compressor is configured from a new CVideoProperties built from the destination
            // properties, and the range adjustment below applies to what the compressor sees.
            CVideoProperties props = new CVideoProperties(converterDestProperties);

            // An unspecified video range is replaced with studio range before the properties go to
            // the compressor; a range the caller already set is kept.
            if (props.GetVideoRange() == CVideoProperties.VideoRange_Unspecified)
            {
                props.SetVideoRange(CVideoProperties.VideoRange_Studio);
            }

            compressor.SetInputProperties(props);
            // Alpha is true only for the HQ444A or XQ444A quality choices.
            compressor.SetProperty(CodeBookProperty.AppleProResCompressor.PreserveAlpha, alpha);
            if (vplStream != null)
            {

                // vplStream is passed through under the H264FanOutCompressor.Stream key when
                // supplied.
                compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
            }
            // format is the value chosen in the constructor, e.g. ProRes422_LT for an LT quality.
            compressor.SetOutputFormat(format);
 
             // Begin must succeed before GetOutputProperties is read below; on failure the method
             // stops here.
             if (compressor.Begin().Failed())
                {
                    System.Console.WriteLine("ERROR! ProResConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
		            return null;
                }

                // Every stream model receives the result of its own GetOutputProperties call; an
                // empty dictionary simply skips this loop.
                foreach (var keyValuePair in outputStreams)
                {
                    keyValuePair.Value.Properties = compressor.GetOutputProperties();
                }
            return compressor;
        }
    }

    /// <summary>
    /// Configuration for the Epitome compressor: the output format is always VideoFormat.Epitome
    /// and the raw input layout is always planar 4:2:2 YUV.
    /// </summary>
    public class EpitomeConfiguration: VideoTranscoderConfiguration
    {
        private UInt32                                   format; // From Epitome.Format class
        private bool  alpha;
        private bool  eightBitOutput = false;

        public EpitomeConfiguration(IEnumerable<Vocabulary.Filter> filters,
        IEnumerable<Vocabulary.AssembleFilter> assembleFilters,
        IEnumerable<Vocabulary.ParameterSetCollection> parameterSetCollections,
        IEnumerable<Vocabulary.Parameter>        parameters,
        Vocabulary.Codec codec) :
         base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            // Fixed output format; no codec parameter changes it.
            format = VideoFormat.Epitome;
            if (codec != null)
            {

                foreach (Vocabulary.Parameter currentParameter in codec.Parameters)
                {
                }

            }
        }

        public void Set8BitOutput()
        {
            eightBitOutput = true;
        }

        public override UInt32 UncompressedFormat
        {
            get
            {
                // Returns Planar422YUV in every case.
                return VideoFormat.Planar422YUV;
            }
        }


        /// <summary>
        /// Creates, configures and starts the Epitome compressor in the same order as the ProRes
        /// version. It hands converterDestProperties over unchanged, without the video-range
        /// default. Returns null if Begin fails, leaving outputStreams untouched.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties,
        Dictionary<Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.EpitomeCompressor);
            compressor.SetInputProperties(converterDestProperties);
            // Alpha goes through the generic VideoProperty.AlphaChannel key rather than a
            // compressor-specific one.
            compressor.SetProperty(VideoProperty.AlphaChannel, alpha);
            if (vplStream != null)
            {

                // Same optional stream pass-through as in the ProRes compressor.
                compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
            }
            compressor.SetOutputFormat(format);
 
             // On success, the loop below copies the compressor's output properties into each
             // output stream model.
             if (compressor.Begin().Failed())
                {
                    System.Console.WriteLine("ERROR! EpitomeConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
		            return null;
                }

                foreach (var keyValuePair in outputStreams)
                {
                    keyValuePair.Value.Properties = compressor.GetOutputProperties();
                }
            return compressor;
        }
    }

    /// <summary>
    /// Turns a DNxHD resolution selection, or failing that a DNxHD quality choice plus the
    /// destination frame size, into a compression id for the Avid DNxHD compressor. It also exposes
    /// the resulting frame geometry and timing.
    /// </summary>
    public class DNxHDConfiguration: VideoTranscoderConfiguration
    {
        /// <summary>
        /// Zero in either field means no resolution selection was applied; the constructor's
        /// quality fallback and the size derivation in CreateCompressor both test for that.
        /// </summary>
        Int32 width = 0, height = 0;
        /// <summary>
        /// Becomes OutputAspectRatio16x9 once a resolution selection sets a width; otherwise it
        /// stays AsEncoded.
        /// </summary>
        Capability.AspectRatio aspectRatio = Capability.AspectRatio.AsEncoded;
        /// <summary>
        /// Set only by the quality fallback in the constructor; CreateCompressor reads it to pick a
        /// compression id when no selection was made.
        /// </summary>
        UInt32 format;
        /// <summary>
        /// Value passed to the compressor as CompressionId; zero until the constructor or
        /// CreateCompressor assigns it. UncompressedFormat also switches on it.
        /// </summary>
        int compressionId = 0;
        /// <summary>
        /// Frames per second. Interlaced selections store the frame rate, e.g. 29.97 for the 1080i
        /// 59.94 format.
        /// </summary>
        double frameRate = 0;
        /// <summary>
        /// Left at the enum default unless a selection or CreateCompressor sets it.
        /// </summary>
        Capability.FrameType frameType;

        public DNxHDConfiguration(IEnumerable<Vocabulary.Filter> filters,
                    IEnumerable<Vocabulary.AssembleFilter> assembleFilters,
                    IEnumerable<Vocabulary.ParameterSetCollection> parameterSetCollections,
                    IEnumerable<Vocabulary.Parameter> parameters,
                    IEnumerable<Vocabulary.Selection> selections,
                    Vocabulary.Codec codec,
       TranscoderConfiguration.InitInfo initInfo = null)
                    : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            // Only the selection whose identifier is DNxHDResolutionSelection is used. Within its
            // selected collection, the DNxHDResolution parameter supplies the variant, and the
            // collection's own identifier names the raster and frame rate.
            if (null != codec.Selections)
            {
                foreach (Vocabulary.Selection selection in codec.Selections)
                {
                    if (selection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHDResolutionSelection)
                    {
                        // Each DNxHDResolution parameter found rewrites all the fields, so if
                        // several are present the last one wins.
                        foreach (Vocabulary.Parameter parameter in selection.SelectedCollection.Parameters)
                        {
                            if (parameter.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHDResolution)
                            {
                                // Each branch first sets the raster, rate and scan type, then its
                                // switch picks compressionId from the variant. A variant the
                                // switch does not list leaves compressionId at its prior value
                                // while the raster is still set.
                                if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080p60_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    frameRate = 60.0;
                                    frameType = Capability.FrameType.Progressive;
                                    switch (parameter.Parse<Capability.DNxHD1080p_60and59_94>())
                                    {
                                        case Capability.DNxHD1080p_60and59_94.DNxHD_440x:
                                            compressionId = 1235;   // 440x
                                            break;
                                        case Capability.DNxHD1080p_60and59_94.DNxHD_440:
                                            compressionId = 1238;    // 440
                                            break;
                                        case Capability.DNxHD1080p_60and59_94.DNxHD_290:
                                            compressionId = 1237;    // 290
                                            break;
                                        case Capability.DNxHD1080p_60and59_94.DNxHD_90:
                                            compressionId = 1253;    // 90
                                            break;
                                    }

                                    parameter.Parse<Capability.DNxHD1080p_60and59_94>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080p59_94_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    // Same ids as the 60 fps branch above; only frameRate differs.
                                    frameRate = 59.94;
                                    frameType = Capability.FrameType.Progressive;
                                    switch (parameter.Parse<Capability.DNxHD1080p_60and59_94>())
                                    {
                                        case Capability.DNxHD1080p_60and59_94.DNxHD_440x:
                                            compressionId = 1235;   // 440x
                                            break;
                                        case Capability.DNxHD1080p_60and59_94.DNxHD_440:
                                            compressionId = 1238;    // 440
                                            break;
                                        case Capability.DNxHD1080p_60and59_94.DNxHD_290:
                                            compressionId = 1237;    // 290
                                            break;
                                        case Capability.DNxHD1080p_60and59_94.DNxHD_90:
                                            compressionId = 1253;    // 90
                                            break;
                                    }

                                    parameter.Parse<Capability.DNxHD1080p_60and59_94>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080p50_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    frameRate = 50.0;
                                    frameType = Capability.FrameType.Progressive;
                                    switch (parameter.Parse<Capability.DNxHD1080p_50>())
                                    {
                                        case Capability.DNxHD1080p_50.DNxHD_365x:
                                            // The 50 fps variants reuse the 60 fps ids: 365x maps
                                            // to 1235 just as 440x does above, so the id alone
                                            // does not carry the rate and frameRate holds it
                                            // separately.
                                            compressionId = 1235;   // 365x
                                            break;
                                        case Capability.DNxHD1080p_50.DNxHD_365:
                                            compressionId = 1238;    // 365
                                            break;
                                        case Capability.DNxHD1080p_50.DNxHD_240:
                                            compressionId = 1237;    // 240
                                            break;
                                        case Capability.DNxHD1080p_50.DNxHD_75:
                                            compressionId = 1253;    // 75
                                            break;
                                    }

                                    parameter.Parse<Capability.DNxHD1080p_50>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080i59_94_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    // The stored rate is the frame rate, half the 59.94 field rate
                                    // named by the format.
                                    frameRate = 29.97;
                                    frameType = Capability.FrameType.InterlacedUpperFieldFirst;
                                    switch (parameter.Parse<Capability.DNxHD1080i_59_94_and_720p_59_94>())
                                    {
                                        case Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_220x:
                                            compressionId = 1241;    // 220x
                                            break;
                                        case Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_220:
                                            compressionId = 1243;     // 220
                                            break;
                                        case Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_145:
                                            compressionId = 1242;     // 145
                                            break;
                                        case Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_100:
                                            // The lowest variant narrows the raster: width becomes
                                            // 1440 after the 1920 set above. Trace: this branch
                                            // ends with 1440x1080, 29.97, upper field first and
                                            // compressionId 1260.
                                            compressionId = 1260;    // 100
                                            width = 1440;
                                            break;
                                    }

                                    parameter.Parse<Capability.DNxHD1080i_59_94_and_720p_59_94>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080i50_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    // Interlaced upper field first like the 59.94 branch, storing
                                    // 25 frames per second for the 50 field format.
                                    frameRate = 25.0;
                                    frameType = Capability.FrameType.InterlacedUpperFieldFirst;
                                    switch (parameter.Parse<Capability.DNxHD1080i_50>())
                                    {
                                        case Capability.DNxHD1080i_50.DNxHD_185x:
                                            compressionId = 1241;    // 185x
                                            break;
                                        case Capability.DNxHD1080i_50.DNxHD_185:
                                            compressionId = 1243;     // 185
                                            break;
                                        case Capability.DNxHD1080i_50.DNxHD_120:
                                            compressionId = 1242;     // 120
                                            break;
                                        case Capability.DNxHD1080i_50.DNxHD_85:
                                            compressionId = 1260;     // 85
                                            width = 1440;
                                            break;
                                    }

                                    parameter.Parse<Capability.DNxHD1080i_50>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080p25_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    frameRate = 25.0;
                                    frameType = Capability.FrameType.Progressive;
                                    switch (parameter.Parse<Capability.DNxHD1080p_25>())
                                    {
                                        case Capability.DNxHD1080p_25.DNxHD_365x:
                                            // The 25 fps progressive list adds a 365x variant with
                                            // id 1256, the one id that makes UncompressedFormat
                                            // return PackedBGRA_64.
                                            compressionId = 1256;   // 365x
                                            break;
                                        case Capability.DNxHD1080p_25.DNxHD_185x:
                                            compressionId = 1235;   // 185x
                                            break;
                                        case Capability.DNxHD1080p_25.DNxHD_185:
                                            compressionId = 1238;    // 185
                                            break;
                                        case Capability.DNxHD1080p_25.DNxHD_120:
                                            compressionId = 1237;    // 120
                                            break;
                                        case Capability.DNxHD1080p_25.DNxHD_85:
                                            // Here the 1440-wide variant uses 1259, while the
                                            // interlaced branches use 1260 for theirs.
                                            compressionId = 1259;    // 85
                                            width = 1440;
                                            break;
                                        case Capability.DNxHD1080p_25.DNxHD_36:
                                            compressionId = 1253;    // 36
                                            break;
                                    }

                                    parameter.Parse<Capability.DNxHD1080p_25>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080p24_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    frameRate = 24.0;
                                    switch (parameter.Parse<Capability.DNxHD1080p_24_and_1080p_23_976>())
                                    {
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_350x:
                                            compressionId = 1256;   // 350x
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_175x:
                                            compressionId = 1235;   // 175x
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_175:
                                            compressionId = 1238;    // 175
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_115:
                                            compressionId = 1237;    // 115
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_80:
                                            compressionId = 1259;    // 80
                                            width = 1440;
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_36:
                                            compressionId = 1253;    // 36
                                            break;
                                    }
                                    // frameType is set after the switch in this branch; the switch
                                    // does not read it, so the result matches setting it earlier.
                                    frameType = Capability.FrameType.Progressive;

                                    parameter.Parse<Capability.DNxHD1080p_24_and_1080p_23_976>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080p23_976_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    frameRate = 23.976;
                                    frameType = Capability.FrameType.Progressive;
                                    switch (parameter.Parse<Capability.DNxHD1080p_24_and_1080p_23_976>())
                                    {
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_350x:
                                            compressionId = 1256;   // 350x
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_175x:
                                            compressionId = 1235;   // 175x
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_175:
                                            compressionId = 1238;    // 175
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_115:
                                            compressionId = 1237;    // 115
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_80:
                                            compressionId = 1259;    // 80
                                            width = 1440;
                                            break;
                                        case Capability.DNxHD1080p_24_and_1080p_23_976.DNxHD_36:
                                            compressionId = 1253;    // 36
                                            break;
                                    }

                                    parameter.Parse<Capability.DNxHD1080p_24_and_1080p_23_976>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD1080p29_97_Format)
                                {
                                    width = 1920;
                                    height = 1080;
                                    frameRate = 29.97;
                                    switch (parameter.Parse<Capability.DNxHD1080p_29_97>())
                                    {
                                        case Capability.DNxHD1080p_29_97.DNxHD_440x:
                                            // At 29.97 progressive the 440x variant also maps to
                                            // 1256, and 220x maps to 1235.
                                            compressionId = 1256;   // 440x
                                            break;
                                        case Capability.DNxHD1080p_29_97.DNxHD_220x:
                                            compressionId = 1235;   // 220x
                                            break;
                                        case Capability.DNxHD1080p_29_97.DNxHD_220:
                                            compressionId = 1238;    // 220
                                            break;
                                        case Capability.DNxHD1080p_29_97.DNxHD_145:
                                            compressionId = 1237;    // 145
                                            break;
                                        case Capability.DNxHD1080p_29_97.DNxHD_100:
                                            compressionId = 1259;    // 100
                                            width = 1440;
                                            break;
                                        case Capability.DNxHD1080p_29_97.DNxHD_45:
                                            compressionId = 1253;    // 45
                                            break;
                                    }
                                    frameType = Capability.FrameType.Progressive;

                                    parameter.Parse<Capability.DNxHD1080p_29_97>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD720p59_94_Format)
                                {
                                    // Width is decided from the variant before the switch: the 100
                                    // variant gives 960, all others 1280, and the switch sets 960
                                    // again for that case. The enum is shared with the 1080i 59.94
                                    // branch, but the ids here come from the 1250, 1251, 1252 and
                                    // 1258 group.
                                    if (parameter.Parse<Capability.DNxHD1080i_59_94_and_720p_59_94>() == Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_100)
                                        width = 960;
                                    else
                                        width = 1280;
                                    height = 720;
                                    frameRate = 59.94;

                                    switch (parameter.Parse<Capability.DNxHD1080i_59_94_and_720p_59_94>())
                                    {
                                        case Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_220x:
                                            compressionId = 1250;    // 220x
                                            break;
                                        case Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_220:
                                            compressionId = 1251;      // 220
                                            break;
                                        case Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_145:
                                            compressionId = 1252;      // 145
                                            break;
                                        case Capability.DNxHD1080i_59_94_and_720p_59_94.DNxHD_100:
                                            compressionId = 1258;     // 100
                                            width = 960;
                                            break;
                                    }
                                    frameType = Capability.FrameType.Progressive;

                                    parameter.Parse<Capability.DNxHD1080i_59_94_and_720p_59_94>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD720p50_Format)
                                {
                                    // Every 720p branch uses ids 1250, 1251, 1252 and 1258 for its
                                    // four variants, with the lowest variant at 960 wide.
                                    width = 1280;
                                    height = 720;
                                    frameRate = 50.0;
                                    switch (parameter.Parse<Capability.DNxHD720p_50>())
                                    {
                                        case Capability.DNxHD720p_50.DNxHD_175x:
                                            compressionId = 1250;    // 175x
                                            break;
                                        case Capability.DNxHD720p_50.DNxHD_175:
                                            compressionId = 1251;     // 175
                                            break;
                                        case Capability.DNxHD720p_50.DNxHD_115:
                                            compressionId = 1252;     // 115
                                            break;
                                        case Capability.DNxHD720p_50.DNxHD_85:
                                            compressionId = 1258;     // 85
                                            width = 960;
                                            break;
                                    }
                                    frameType = Capability.FrameType.Progressive;

                                    parameter.Parse<Capability.DNxHD720p_50>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD720p29_97_Format)
                                {
                                    width = 1280;
                                    height = 720;
                                    frameRate = 29.97;
                                    switch (parameter.Parse<Capability.DNxHD720p_29_97>())
                                    {
                                        case Capability.DNxHD720p_29_97.DNxHD_110x:
                                            compressionId = 1250;     // 110x
                                            break;
                                        case Capability.DNxHD720p_29_97.DNxHD_110:
                                            compressionId = 1251;      // 110
                                            break;
                                        case Capability.DNxHD720p_29_97.DNxHD_75:
                                            compressionId = 1252;      // 75
                                            break;
                                        case Capability.DNxHD720p_29_97.DNxHD_50:
                                            compressionId = 1258;      // 50
                                            width = 960;
                                            break;
                                    }
                                    frameType = Capability.FrameType.Progressive;

                                    parameter.Parse<Capability.DNxHD720p_29_97>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD720p25_Format)
                                {
                                    width = 1280;
                                    height = 720;
                                    frameRate = 25.0;
                                    switch (parameter.Parse<Capability.DNxHD720p_25>())
                                    {
                                        case Capability.DNxHD720p_25.DNxHD_90x:
                                            compressionId = 1250;     // 90x
                                            break;
                                        case Capability.DNxHD720p_25.DNxHD_90:
                                            compressionId = 1251;      // 90
                                            break;
                                        case Capability.DNxHD720p_25.DNxHD_60:
                                            compressionId = 1252;      // 60
                                            break;
                                        case Capability.DNxHD720p_25.DNxHD_45:
                                            compressionId = 1258;      // 45
                                            width = 960;
                                            break;
                                    }
                                    frameType = Capability.FrameType.Progressive;

                                    parameter.Parse<Capability.DNxHD720p_25>();
                                }
                                else if (selection.SelectedCollection.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHD720p23_976_Format)
                                {
                                    width = 1280;
                                    height = 720;
                                    frameRate = 23.976;
                                    switch (parameter.Parse<Capability.DNxHD720p_23_976>())
                                    {
                                        case Capability.DNxHD720p_23_976.DNxHD_90x:
                                            compressionId = 1250;     // 90x
                                            break;
                                        case Capability.DNxHD720p_23_976.DNxHD_90:
                                            compressionId = 1251;      // 90
                                            break;
                                        case Capability.DNxHD720p_23_976.DNxHD_60:
                                            compressionId = 1252;      // 60
                                            break;
                                        case Capability.DNxHD720p_23_976.DNxHD_50:
                                            compressionId = 1258;      // 50
                                            width = 960;
                                            break;
                                    }
                                    frameType = Capability.FrameType.Progressive;

                                    parameter.Parse<Capability.DNxHD720p_23_976>();
                                }
                            }
                        }
                    }
                }
            }

            // dimensionless formats in a 16x9 aspect ratio
            if (width == 1920 || width == 1280 || width == 1440 || width == 960)
            {
                // Every resolution selection sets one of these four widths, so any applied
                // selection yields 16x9; with width 0 the value stays AsEncoded.
                aspectRatio = Capability.AspectRatio.OutputAspectRatio16x9;
            }

            // we need these in the case where the user *didn't* select a dimensionless format
            if (width == 0 || height == 0)
            {
                // Reached when no resolution selection matched. Only the output format is chosen
                // here; width, height, frame type and compressionId are filled later in
                // CreateCompressor from the destination properties.
                if (codec != null)
                {

                    // As with ProRes, a repeated DNxHDQuality parameter lets the last one win; an
                    // unlisted value leaves format unchanged.
                    foreach (Vocabulary.Parameter currentParameter in codec.Parameters)
                    {
                        if (currentParameter.Identifier == Soa.Facility.Transcoder.Vocabulary.DNxHDQuality)
                        {
                            Capability.DNxHDQuality value;

                            value = currentParameter.Parse<Capability.DNxHDQuality>();
                            switch (value)
                            {
                                case Capability.DNxHDQuality.HQ10:
                                    format = VideoFormat.DNxHD_10HQ;
                                    break;

                                case Capability.DNxHDQuality.HQ:
                                    format = VideoFormat.DNxHD_8HQ;
                                    break;

                                case Capability.DNxHDQuality.SQ:
                                    format = VideoFormat.DNxHD_8SQ;
                                    break;

                                case Capability.DNxHDQuality.LQ:
                                    format = VideoFormat.DNxHD_8LQ;
                                    break;

                                case Capability.DNxHDQuality.S100:
                                    format = VideoFormat.DNxHD_8S1;
                                    break;

                                case Capability.DNxHDQuality.HQ444:
                                    format = VideoFormat.DNxHD_444;
                                    break;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Reports 16x9 after a resolution selection and AsEncoded otherwise; CreateCompressor does
        /// not change it.
        /// </summary>
        public Capability.AspectRatio GetAspectRatio
        {
            get
            {
                return aspectRatio;
            }
        }

        /// <summary>
        /// Zero until a resolution selection sets it in the constructor or CreateCompressor copies
        /// it from the destination properties.
        /// </summary>
        public Int32 Width
        {

            get
            {
                return width;
            }
        }

        /// <summary>
        /// Same rule as Width: 720 for the 720p selections, 1080 for all the 1080 ones.
        /// </summary>
        public Int32 Height
        {
            get
            {
                return height;
            }
        }

        /// <summary>
        /// Only a resolution selection sets this; in the quality path it stays 0, because
        /// CreateCompressor does not fill it.
        /// </summary>
        public double FrameRate
        {
            get
            {
                return frameRate;
            }
        }

        /// <summary>
        /// Set by a resolution selection, or in the quality path by CreateCompressor from the
        /// destination field order.
        /// </summary>
        public Capability.FrameType FrameType
        {
            get
            {
                return frameType;
            }
        }


        /// <summary>
        /// Depends on compressionId, so in the quality path it returns Packed422UYVY until
        /// CreateCompressor has chosen an id. Example: a 1080p 60 440x selection gives 1235 and
        /// returns Packed422UYVY_10; a 24 fps 350x selection gives 1256 and returns PackedBGRA_64;
        /// 1238 falls to the default Packed422UYVY.
        /// </summary>
        public override UInt32 UncompressedFormat
        {
            get
            {
                switch (compressionId)
                {
                    case 1256:
                        return VideoFormat.PackedBGRA_64;
                    case 1235:
                    case 1241:
                    case 1250:
                    case 1257:
                        // these are 10bit v210 YUV 
                        return VideoFormat.Packed422UYVY_10;
                    default:
                        return VideoFormat.Packed422UYVY;
                }
            }
        }

        /// <summary>
        /// Validates the destination size, completes the DNxHD settings if the constructor left
        /// them open, then creates and starts the compressor. Throws SystemException for an
        /// unsupported size and returns null if Begin fails.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties,
        Dictionary<Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            // Accepted sizes are exactly 1920x1080, 1440x1080, 1280x720 and 960x720. Because &&
            // binds tighter than ||, each width is checked against its height, and the last clause
            // rejects any other width. Example: 1920x720 hits the first clause and throws, while
            // 1280x720 passes. The check runs even when a selection already set width and height,
            // and those values are not compared with these.
            if (converterDestProperties.GetWidth() == 1920 && converterDestProperties.GetHeight() != 1080 ||
                                                converterDestProperties.GetWidth() == 1440 && converterDestProperties.GetHeight() != 1080 ||
                                                converterDestProperties.GetWidth() == 1280 && converterDestProperties.GetHeight() != 720 ||
                                                converterDestProperties.GetWidth() == 960 && converterDestProperties.GetHeight() != 720 ||
                                                converterDestProperties.GetWidth() != 1920 && converterDestProperties.GetWidth() != 1440 && converterDestProperties.GetWidth() != 1280 && converterDestProperties.GetWidth() != 960)
            {
                throw (new System.SystemException("Invalid dimensions specified for DNxHD"));
            }

            // Runs only in the quality path. Because width and height are written here, a second
            // call on the same object skips this block and keeps the first call's compressionId.
            // Combinations no branch below covers, such as DNxHD_8LQ, DNxHD_8S1 or DNxHD_444 at
            // 720, leave compressionId at 0.
            if (width == 0 || height == 0)
            {
                width = converterDestProperties.GetWidth();
                height = converterDestProperties.GetHeight();
                // A field order other than these three leaves frameType as it was.
                if (converterDestProperties.GetFieldOrder() == CVideoProperties.Progressive)
                    frameType = Capability.FrameType.Progressive;
                else if (converterDestProperties.GetFieldOrder() == CVideoProperties.UpperFieldFirst)
                    frameType = Capability.FrameType.InterlacedUpperFieldFirst;
                else if (converterDestProperties.GetFieldOrder() == CVideoProperties.LowerFieldFirst)
                    frameType = Capability.FrameType.InterlacedLowerFieldFirst;
                // the code here is translated from settings in Drastic,
                // which doesn't take into account 50Hz and 720p resolutions.
                if (format == VideoFormat.DNxHD_10HQ)
                {
                    // Example: DNxHD_10HQ with 1920x1080 progressive gives 1235, which
                    // UncompressedFormat maps to Packed422UYVY_10; 1080 interlaced gives 1241.
                    if (height == 1080 && frameType == Capability.FrameType.Progressive)
                        compressionId = 1235;   // 440x
                    else if (height == 720 && frameType == Capability.FrameType.Progressive)
                        compressionId = 1250;     // 220x
                    else if (height == 1080 && frameType != Capability.FrameType.Progressive)
                        compressionId = 1241;    // 220x
                }
                else if (format == VideoFormat.DNxHD_8HQ)
                {
                    // At 1080 interlaced, a 1440 width selects 1244 instead of 1243; none of these
                    // 8-bit HQ ids is in the 10-bit list of UncompressedFormat.
                    if (height == 1080 && frameType == Capability.FrameType.Progressive)
                        compressionId = 1238;    // 440
                    else if (height == 720 && frameType == Capability.FrameType.Progressive)
                        compressionId = 1251;      // 220
                    else if (height == 1080 && frameType != Capability.FrameType.Progressive)
                    {
                        if (width == 1440)    // 175
                            compressionId = 1244;
                        else          // 220
                            compressionId = 1243;     // 220
                    }
                }
                else if (format == VideoFormat.DNxHD_8SQ)
                {
                    if (height == 1080 && frameType == Capability.FrameType.Progressive)
                    {
                        // Example: 1440x1080 progressive gives 1259 and 1920x1080 gives 1237;
                        // below, 960x720 progressive gives 1258.
                        if (width == 1440)    // 100
                            compressionId = 1259;
                        else          // 90
                            compressionId = 1237;
                    }
                    else if (height == 720 && frameType == Capability.FrameType.Progressive)
                    {
                        if (width == 960)     // 50
                            compressionId = 1258;
                        else          // 60
                            compressionId = 1252;      // 60
                    }
                    else if (height == 1080 && frameType != Capability.FrameType.Progressive)
                    {
                        if (width == 1440)    // 80
                            compressionId = 1260;
                        else          // 145
                            compressionId = 1242;     // 145
                    }
                }
                else if (format == VideoFormat.DNxHD_444 && height == 1080 && frameType == Capability.FrameType.Progressive)
                {
                    // DNxHD_444 is handled only at 1080 progressive; its id 1256 makes
                    // UncompressedFormat return PackedBGRA_64.
                    compressionId = 1256;   // 440x
                }
            }

            // The compression id is set before the input properties. The output format is the
            // generic VideoFormat.DNxHD, and the id carries the variant.
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.AvidDNxHDCompressor);
            compressor.SetProperty(CodeBookProperty.AvidDNxHDCompressor.CompressionId, compressionId);
            compressor.SetInputProperties(converterDestProperties);
            // this will be null in the absence of a FanOut parameter
            if (vplStream != null)
            {

                compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
            }

            compressor.SetOutputFormat(VideoFormat.DNxHD);

             // On success every output stream model gets the compressor's output properties, as in
             // the other two configurations.
             if (compressor.Begin().Failed())
                {
                    System.Console.WriteLine("ERROR! DNxHDConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
		            return null;
                }

                foreach (var keyValuePair in outputStreams)
                {
                    keyValuePair.Value.Properties = compressor.GetOutputProperties();
                }
            return compressor;
        }

    }

}
