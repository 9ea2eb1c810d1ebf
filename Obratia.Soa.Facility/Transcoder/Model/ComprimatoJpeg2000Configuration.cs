/*
 * Turns a codec's selected JPEG 2000 profile and compute settings into a configured, started
 * compressor. The constructor finds the profile collection, either as a top-level "JPEG2000
 * Profile" selection or nested under "Compression". It reads frame geometry, pixel format, bit
 * depth, interlace, aspect ratio and frame rate from it, then forces fixed values for the DCI 2K
 * and 4K profiles. CreateCompressor walks the output streams' codec selections, pushing properties
 * through ProfileConfig and ComputeModeConfig, then calls Begin and copies the compressor's output
 * properties into each stream. The dcpPixelFormat field carries state between these steps: -1 for
 * none, 1 for a DCI profile, 2 for an XYZ pixel format; it steers the color space, uncompressed
 * format and bit depth.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obratia.Dib;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class ComprimatoJpeg2000Configuration : VideoTranscoderConfiguration
    {
        // J2K default / initial values
        private byte bitDepth;
        private Capability.FrameType frameType;
        /// <summary>
        /// Width and height stay 1920x1080 when the profile carries no Width or Height parameter,
        /// or when no profile is found at all.
        /// </summary>
        private Int32 width = 1920;
        private Int32 height = 1080;
        private uint pixelFormat;
        /// <summary>
        /// Marker for the DCI/XYZ path: -1 means neither applies, 1 is set by a DCI profile and 2
        /// by an "XYZ" pixel format. A DCI profile overrides 2 with 1.
        /// </summary>
        private Int32 dcpPixelFormat = -1;
        private double frameRate;
        private Capability.AspectRatio aspectRatio;

        /// <summary>
        /// The codec is read here for frame settings and is not handed to the base constructor,
        /// which receives null in its place.
        /// </summary>
        public ComprimatoJpeg2000Configuration(IEnumerable<Parameter> parameters, IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, Codec codec)
            : base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            var profileCollection = (Collection)null;
            // A top-level "JPEG2000 Profile" selection ends the search at once. A profile nested
            // under "Compression" is recorded, but the outer loop keeps going, so a later
            // selection of either kind can replace it.
            foreach (Selection sel in codec.Selections)
            {
                if (sel.Name == "JPEG2000 Profile")
                {
                    profileCollection = sel.SelectedCollection;
                    break;
                }
                if (sel.Name == "Compression")
                {
                    foreach (Selection parameterSel in sel.SelectedCollection.ParameterSelections)
                    {
                        if (parameterSel.Name == "JPEG2000 Profile")
                        {
                            profileCollection = parameterSel.SelectedCollection;
                            break;
                        }
                    }
                }
            }
            // With no profile, every field keeps its initial value: 1920x1080, dcpPixelFormat -1,
            // zero bit depth and frame rate, and default frame type and aspect ratio.
            if (profileCollection == null) return;

            // The DCI resolution choice is only remembered here, because it matters only if the
            // profile turns out to be DCI. If both the 2K and 4K resolution parameters appear, the
            // last one seen is kept.
            var dciResolutionsParameter = default(Parameter);
            foreach (var parameter in profileCollection.Parameters)
            {
                // Each parameter matches at most one branch of this else-if chain. The casts unbox
                // the parameter value, so it must hold exactly the type named in the cast.
                if (parameter.Identifier == Vocabulary.Width) width = (Int32)parameter.Value;
                else
                    if (parameter.Identifier == Vocabulary.Height) height = (Int32)parameter.Value;
                    else
                        if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000PixelFormat)
                        {
                            // The "XYZ" string check runs before the enum parse. dcpPixelFormat
                            // becomes 2, and pixelFormat still takes the parsed enum value.
                            if ((string)parameter.Value == "XYZ") dcpPixelFormat = 2;
                            pixelFormat = (uint)EnumUtils.Parse<Capability.ComprimatoJPEG2000PixelFormat>(parameter);
                        }
                        else
                            if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000BitDepth && parameter.Enabled) bitDepth = (byte)(Int32)parameter.Value;
                            else
                                if (parameter.Identifier == Vocabulary.InterlaceMode)
                                {
                                    // Only the three listed frame types are copied. Any other
                                    // parsed value leaves frameType as it was.
                                    switch (EnumUtils.Parse<Capability.FrameType>(parameter))
                                    {
                                        case Capability.FrameType.Progressive:
                                            frameType = Capability.FrameType.Progressive;
                                            break;
                                        case Capability.FrameType.InterlacedUpperFieldFirst:
                                            frameType = Capability.FrameType.InterlacedUpperFieldFirst;
                                            break;
                                        case Capability.FrameType.InterlacedLowerFieldFirst:
                                            frameType = Capability.FrameType.InterlacedLowerFieldFirst;
                                            break;
                                    }
                                }
                                else
                                    if (parameter.Identifier == Vocabulary.AspectRatio) aspectRatio = EnumUtils.Parse<Capability.AspectRatio>(parameter);
                                    else
                                        if (parameter.Identifier == Vocabulary.BindableFrameRate)
                                        {
                                            // A disabled frame rate parameter leaves frameRate at
                                            // 0.
                                            if (parameter.Enabled) frameRate = (double)parameter.Value;
                                        }
                                        else
                                            if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000Dci2kResolutions || parameter.Identifier == Vocabulary.ComprimatoJpeg2000Dci4kResolutions)
                                            {
                                                dciResolutionsParameter = parameter;
                                            }
            }

            // For DCI 2K the dimensions come from the remembered resolution parameter, else
            // 2048x1080. The frame is forced progressive, the aspect ratio to AsEncoded, and
            // dcpPixelFormat to 1, whatever the parameters said.
            if (profileCollection.Identifier == Vocabulary.ComprimatoJpeg2000PRF_DCI_2K)
            {
                // ParseDciResolutions switches on the parameter's own identifier, so a 4K
                // resolution parameter under a 2K profile yields 4K dimensions.
                if (dciResolutionsParameter != null) ParseDciResolutions(dciResolutionsParameter); else { width = 2048; height = 1080; }
                frameType = Capability.FrameType.Progressive;
                dcpPixelFormat = 1;
                aspectRatio = Capability.AspectRatio.AsEncoded;
            }
            // Same overrides as the 2K branch, with a 4096x2160 fallback.
            if (profileCollection.Identifier == Vocabulary.ComprimatoJpeg2000PRF_DCI_4K)
            {
                if (dciResolutionsParameter != null) ParseDciResolutions(dciResolutionsParameter); else { width = 4096; height = 2160; }
                frameType = Capability.FrameType.Progressive;
                dcpPixelFormat = 1;
                aspectRatio = Capability.AspectRatio.AsEncoded;
            }
        }

        /// <summary>
        /// Maps a DCI resolution choice to exact pixel sizes; for example AR_239_2K gives 2048x858.
        /// A value matching no case leaves width and height as they were.
        /// </summary>
        private void ParseDciResolutions(Parameter parameter)
        {
            if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000Dci2kResolutions)
            {
                switch (EnumUtils.Parse<Vocabulary.ComprimatoJ2kDci2kRes>(parameter))
                {
                    case Vocabulary.ComprimatoJ2kDci2kRes.AR_185_2K: width = 1998; height = 1080; break;
                    case Vocabulary.ComprimatoJ2kDci2kRes.AR_189_2K: width = 2048; height = 1080; break;
                    case Vocabulary.ComprimatoJ2kDci2kRes.AR_239_2K: width = 2048; height = 858; break;
                }
            }
            else if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000Dci4kResolutions)
            {
                switch (EnumUtils.Parse<Vocabulary.ComprimatoJ2kDci4kRes>(parameter))
                {
                    case Vocabulary.ComprimatoJ2kDci4kRes.AR_185_4K: width = 3996; height = 2160; break;
                    case Vocabulary.ComprimatoJ2kDci4kRes.AR_189_4K: width = 4096; height = 2160; break;
                    case Vocabulary.ComprimatoJ2kDci4kRes.AR_239_4K: width = 4096; height = 1716; break;
                }
            }
        }

        /// <summary>
        /// These properties and the Get* methods below return the same fields.
        /// </summary>
        public int Width => width;

        public int Height => height;

        public Capability.FrameType FrameType => frameType;

        public uint PixelFormat => pixelFormat;

        public double FrameRate => frameRate;

        public Capability.AspectRatio AspectRatio => aspectRatio;

        public override ColorSpace GetConfigurationColorSpace()
        {
            // Returns an XYZ-based color space for both DCI (1) and XYZ (2) and null otherwise.
            // CreateCompressor attaches this color space to stream properties only for DCI.
            return dcpPixelFormat != -1 ? new ColorSpace(ColorSpace.XYZ.color_primaries, ColorSpace.XYZ.matrix_coefficients, 17) : null;
        }

        public override uint UncompressedFormat
        {
            get
            {
                // On the DCI/XYZ path the compressor is fed PackedRGBA_64 whatever pixelFormat was
                // parsed. Otherwise the parsed pixel format is used as-is.
                if (dcpPixelFormat != -1) return VideoFormat.PackedRGBA_64;
                else return pixelFormat;
            }
        }

        /// <summary>
        /// The order of calls matters: input properties are set first, then encoder properties,
        /// then the output format and Begin. Output properties are read only after Begin succeeds.
        /// A failed Begin either throws or returns null.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            var compressor = (CVideoCompressor)CVideoCompressorInventory.CreateInstance(FilterType.ComprimatoJpeg2000Compressor);
            compressor.SetInputProperties(converterDestProperties);

            foreach (var KeyValuePair in outputStreams)
            {
                if (KeyValuePair.Key.SelectedCodec != null)
                {
                    // The codec identifier gives a first Lossless value. A later "Compression"
                    // selection in the same codec can overwrite it.
                    if (KeyValuePair.Key.SelectedCodec.Identifier == Vocabulary.ComprimatoJpeg2000LosslessCodecIdentifier) { compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Lossless, true); }
                    if (KeyValuePair.Key.SelectedCodec.Identifier == Vocabulary.ComprimatoJpeg2000LossyCodecIdentifier) { compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Lossless, false); }

                    foreach (Selection selection in KeyValuePair.Key.SelectedCodec.Selections)
                    {
                        if (selection.Name == "JPEG2000 Profile")
                        {
                            // ProfileConfig pushes the profile's parameters first. The DCI
                            // branches below then overwrite Profile with 100 or 101 and BitRate
                            // with 250000000, so those profile parameters have no effect for DCI.
                            if (!ProfileConfig(selection.SelectedCollection, compressor)) { return compressor; }

                            if (selection.SelectedCollection.Identifier == Vocabulary.ComprimatoJpeg2000PRF_DCI_2K)
                            {
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Profile, 100);
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitRate, 250000000L);
                            }
                            else if (selection.SelectedCollection.Identifier == Vocabulary.ComprimatoJpeg2000PRF_DCI_4K)
                            {
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Profile, 101);
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitRate, 250000000L);
                            }
                        }
                        else
                        if (selection.Name == "Compute Mode")
                        {
                            // Compute mode defaults to CPU unless the chosen collection is CUDA or
                            // OpenCL. Threads is fixed at 8, and the collection's own parameters
                            // are applied afterward by ComputeModeConfig.
                            var mode = CodeBookProperty.ComprimatoJpeg2000Compressor.COMPUTE_MODE.COMPUTE_MODE_CPU;
                            if (selection.SelectedCollection.Identifier == Vocabulary.ComprimatoJpeg2000ComputeModeCuda) mode = CodeBookProperty.ComprimatoJpeg2000Compressor.COMPUTE_MODE.COMPUTE_MODE_CUDA;
                            else
                                if (selection.SelectedCollection.Identifier == Vocabulary.ComprimatoJpeg2000ComputeModeOpenCL) mode = CodeBookProperty.ComprimatoJpeg2000Compressor.COMPUTE_MODE.COMPUTE_MODE_OPENCL;
                            compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.ComputeMode, (Int32)mode);
                            compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Threads, 8);
                            if (!ComputeModeConfig(selection.SelectedCollection.Parameters, compressor)) { return compressor; }
                            continue;
                         }
                        else
                        if (selection.Name == "Compression")
                        {
                            // Lossless is decided by the sub-codec collection, then the first
                            // nested "JPEG2000 Profile" selection is looked up for the profile
                            // settings.
                            var collection = (Collection)null;
                            var sel = selection.SelectedCollection;
                            if (sel.Identifier == Vocabulary.ComprimatoSubcodecLossless)
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Lossless, true);
                            else
                                if (sel.Identifier == Vocabulary.ComprimatoSubcodecLossy)
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Lossless, false);
                            foreach (var s in sel.ParameterSelections)
                            {
                                if (s.Name == "JPEG2000 Profile")
                                {
                                    collection = s.SelectedCollection;
                                    break;
                                }
                            }
                            // A "Compression" selection with no nested profile sets only
                            // Lossless, and the compressor goes on to Begin.
                            if (collection == null) continue;

                            if (!ProfileConfig(collection, compressor)) { return compressor; }

                            // Same DCI overrides as for a top-level profile selection, applied
                            // after ProfileConfig so that they win.
                            if (collection.Identifier == Vocabulary.ComprimatoJpeg2000PRF_DCI_2K)
                            {
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Profile, 100);
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitRate, 250000000L);
                            }
                            else if (collection.Identifier == Vocabulary.ComprimatoJpeg2000PRF_DCI_4K)
                            {
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Profile, 101);
                                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitRate, 250000000L);
                            }
                        }
                    }
                    // This runs after all selections. When any enabled codec parameter is in the
                    // compute-mode category, ComputeMode and Threads are set again: CUDA for the
                    // CUDA codec identifier, otherwise CPU. That replaces whatever a "Compute
                    // Mode" selection chose.
                    if (KeyValuePair.Key.SelectedCodec.Parameters.Where(p => p.Enabled && p.Category == Vocabulary.ComprimatoComputeMode).Count() > 0)
                    {
                        CodeBookProperty.ComprimatoJpeg2000Compressor.COMPUTE_MODE mode = CodeBookProperty.ComprimatoJpeg2000Compressor.COMPUTE_MODE.COMPUTE_MODE_CPU;
                        if (KeyValuePair.Key.SelectedCodec.Identifier == Vocabulary.ComprimatoJpeg2000CUDACodecIdentifier)
                            mode = CodeBookProperty.ComprimatoJpeg2000Compressor.COMPUTE_MODE.COMPUTE_MODE_CUDA;
                        compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.ComputeMode, (Int32)mode);
                        compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Threads, 8);
                        if (!ComputeModeConfig(KeyValuePair.Key.SelectedCodec.Parameters, compressor)) { return compressor; }
                    }
                }
            }

            // Bit depth is settled after all profile work, so it overrides ProfileConfig. DCI
            // always gets 12. XYZ gets the enabled bit depth or, when that is zero, 12. Other
            // cases keep what ProfileConfig set.
            if (dcpPixelFormat == 1)
            {
                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitDepth, 12);
            }
            else if (dcpPixelFormat == 2)
            {
                var depth = (bitDepth > 0) ? bitDepth : (byte)12;
                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitDepth, (int)depth);
            }

            // The stream variant is attached only when one is supplied; otherwise the property is
            // left untouched.
            if (vplStream != null)
            {
                compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
            }
            compressor.SetOutputFormat(VideoFormat.MJPEG2000);
            // On failure a not-supported result code becomes an exception, and so do any details
            // text. Only a failure with neither makes the method return null, so callers must
            // handle a null compressor.
            Result r = compressor.Begin();
            if (r.Failed())
            {
                System.Console.WriteLine("ERROR! ComprimatoJpeg2000Configuration::CreateCompressor() - compressor.Begin() failed!\n");
                if (r.GetResultCode() == ResultNotSupported.Type) throw new Exception("unsupported CUDA in host system!");
                if (!string.IsNullOrEmpty(r.GetDetails())) throw new Exception(r.GetDetails());
                return null;
            }

            // Every output stream gets the compressor's post-Begin output properties. For DCI they
            // are first copied and given the XYZ color space; the XYZ-only case (2) takes them
            // unchanged.
            foreach (var KeyValuePair in outputStreams)
            {
                if (dcpPixelFormat == 1)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitDepth, 12);
                    CVideoProperties newProperties = new CVideoProperties(compressor.GetOutputProperties());
                    newProperties.SetColorSpace(GetConfigurationColorSpace());
                    KeyValuePair.Value.Properties = newProperties;
                }
                else
                    KeyValuePair.Value.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }

        public int GetWidthPixels() { return width; }

        public int GetHeightPixels() { return height; }

        public double GetFrameRate() { return frameRate; }

        public Capability.AspectRatio GetAspectRatio() { return aspectRatio; }

        public Capability.FrameType GetInterlaceMode() { return frameType; }

        /// <summary>
        /// Copies each recognised profile parameter onto a compressor property; unrecognised
        /// identifiers are skipped. A repeated identifier is applied again, so its last occurrence
        /// wins. EnableMCT and an optional bit depth are set after the loop.
        /// </summary>
        private bool ProfileConfig(Collection collection, CVideoCompressor compressor)
        {
            foreach (Parameter parameter in collection.Parameters)
            {
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000Profile)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Profile, (int)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000MainLevel)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Level, (int)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000SubLevel)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.SubLevel, (int)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000TileWidth)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.TileWidth, (int)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000TileHeight)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.TileHeight, (int)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000PrecinctSize)
                {
                    // JPEG2000_notSupplied leaves the precinct size unset. Any other value's enum
                    // number is used for both precinct width and height.
                    if (!EnumUtils.Parse<Capability.ComprimatoJPEG2000PrecinctSize>(parameter).Equals(Capability.ComprimatoJPEG2000PrecinctSize.JPEG2000_notSupplied))
                    {
                        int precinct_size_val = (int)EnumUtils.Parse<Capability.ComprimatoJPEG2000PrecinctSize>(parameter);
                        compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.PrecinctWidth, precinct_size_val);
                        compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.PrecinctHeight, precinct_size_val);
                    }
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000CodedBlockSize)
                {
                    // A value matching none of the cases keeps the 64x64 default block.
                    int blk_w = 64;
                    int blk_h = 64;
                    switch (EnumUtils.Parse<Capability.ComprimatoJPEG2000CodedBlockSize>(parameter))
                    {
                        case Capability.ComprimatoJPEG2000CodedBlockSize.ComprimatoJPEG2000_32x32:
                            blk_w = 32;
                            blk_h = 32;
                            break;
                        case Capability.ComprimatoJPEG2000CodedBlockSize.ComprimatoJPEG2000_32x64:
                            blk_w = 32;
                            blk_h = 64;
                            break;
                        case Capability.ComprimatoJPEG2000CodedBlockSize.ComprimatoJPEG2000_64x32:
                            blk_w = 64;
                            blk_h = 32;
                            break;
                        case Capability.ComprimatoJPEG2000CodedBlockSize.ComprimatoJPEG2000_64x64:
                            blk_w = 64;
                            blk_h = 64;
                            break;
                        case Capability.ComprimatoJPEG2000CodedBlockSize.ComprimatoJPEG2000_128x32:
                            blk_w = 128;
                            blk_h = 32;
                            break;
                        case Capability.ComprimatoJPEG2000CodedBlockSize.ComprimatoJPEG2000_1024x1024:
                            blk_w = 1024;
                            blk_h = 1024;
                            break;
                    }
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.CodeblockWidth, blk_w);
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.CodeblockHeight, blk_h);
                }
                else
                 if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000PacketProgression)
                {
                    // The first assignment is always replaced. The capability enum is converted to
                    // the compressor's PROGRESSION by its numeric value, so the two enums must
                    // number their members alike.
                    var value = CodeBookProperty.ComprimatoJpeg2000Compressor.PROGRESSION.PROGRESSION_RES_COMP;
                    value = (CodeBookProperty.ComprimatoJpeg2000Compressor.PROGRESSION)EnumUtils.Parse<Capability.ComprimatoJPEG2000PacketProgression>(parameter);
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Progression, (int)value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000ResolutionCount)
                    {
                    // The parameter value is one less than the count the compressor takes; for
                    // example 5 sends 6.
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.ResolutionCount, (int)parameter.Value + 1);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000QuantizationCoefficient)
                {
                    // Zero leaves the compressor's quantization unset. Otherwise the value is read
                    // as hundredths, for example 75 becomes 0.75, with the division done in
                    // decimal before conversion to double.
                    var quantization = (int)parameter.Value;
                    if (quantization != 0)
                    {
                        var clampedValue = (decimal)quantization / 100;
                        compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.Quantization, (double)clampedValue);
                    }
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000TLMMarkers)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.InsertTLMMarkers, (bool)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000EPHMarkers)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.InsertEPHMarkers, (bool)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000StartOfPacketMarkers)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.InsertSOPMarkers, (bool)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.Bitrate)
                {
                    // Both Int32 and Int64 bitrates are passed through with their own types. A
                    // value of any other type sets nothing.
                    if (parameter.Value is Int32)
                    {
                        compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitRate, (Int32)parameter.Value);
                    }
                    else
                    if (parameter.Value is Int64)
                    {
                        compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitRate, (Int64)parameter.Value);
                    }
                }
            }

            // Multi-component transform is enabled only for the four packed RGB/BGR formats and
            // disabled for every other pixel format, including the default 0.
            bool MCT = false;
            if ((pixelFormat == VideoFormat.PackedBGRA_64) ||
                (pixelFormat == VideoFormat.PackedBGRA) ||
                (pixelFormat == VideoFormat.PackedBGR) ||
                (pixelFormat == VideoFormat.PackedRGB))
            {
                MCT = true;
            }

            // Only a non-zero bit depth is sent. For DCI and XYZ output, CreateCompressor sets bit
            // depth again later and overrides this value.
            if (bitDepth != 0)
                compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.BitDepth, (Int32)bitDepth);
            compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.EnableMCT, MCT);
            return true;
        }

        /// <summary>
        /// Maps the compute-mode parameters onto compressor properties: CUDA memory and tile
        /// limits, queue size, encoding mode, and OpenCL platform and device indices. Any other
        /// parameter is ignored.
        /// </summary>
        private bool ComputeModeConfig(ObservableCollection<Parameter> parameters, CVideoCompressor compressor)
        {
            foreach (Parameter parameter in parameters)
            {
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000CudaMemLimit)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.MemoryLimit, (int)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000CudaTileLimit)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.TileLimit, (int)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000EncoderQueueSize)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.QueueSize, (int)parameter.Value);
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000EncodingMode)
                {
                    // The encoding mode, platform index and device index are parsed as enums and
                    // sent as their numeric values.
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.EncodingMode, (int)EnumUtils.Parse<Capability.ComprimatoJPEG2000EncodingMode>(parameter));
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000PlatformIndex)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.PlatformIndex, (int)EnumUtils.Parse<Capability.ComprimatoJPEG2000OpenclPlatformIndex>(parameter));
                }
                else
                if (parameter.Identifier == Vocabulary.ComprimatoJpeg2000DeviceIndex)
                {
                    compressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.DeviceIndex, (int)EnumUtils.Parse<Capability.ComprimatoJPEG2000OpenclDeviceIndex>(parameter));
                }
            }
            // Every parameter has been handled by this point, so the caller's early-return check
            // is not reached from here.
            return true;
        }

    }
}
