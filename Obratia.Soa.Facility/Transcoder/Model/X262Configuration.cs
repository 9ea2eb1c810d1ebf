/*
 * Turns transcoder parameters and selections into settings on an H.262 compressor filter that
 * outputs MPEG-2 video. The constructor hands the parameters to the base class. It then reads each
 * selection's chosen parameters and finally the top-level parameters into nullable fields, so a
 * top-level value replaces one taken from a selection. CreateCompressor sends only the fields that
 * were set, adds fixed and base-class settings, and then, for each output stream, applies the
 * rate-control choice, starts the compressor and stores the resulting output properties.
 */
using System;
using System.Collections.Generic;
using Obratia.Soa.Vocabulary;
using Soa = Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Keeps every encoder option as a nullable field, where null means the option was never given
    /// and CreateCompressor leaves that compressor property untouched.
    /// </summary>
    public class X262Configuration : VideoTranscoderConfiguration
    {
        private int? gopLength;
        private bool? openGop;
        /// <summary>
        /// Holds the distance between I/P frames. A B-frame count is stored as count plus one,
        /// while an IP-frame or sub-window value is stored as given.
        /// </summary>
        private int? interIPframes;
        private int? intraDC;
        private Capability.X262Chroma? chroma;
        /// <summary>
        /// Uses -1 for "As preset", 0 for disabled, 1 for fast and 2 for optimal.
        /// </summary>
        private int? enableBAdapt;
        private bool? enableFastPSkip;
        /// <summary>
        /// Set to false in the constructor and not changed by the code here, so CreateCompressor
        /// always sends it.
        /// </summary>
        private bool? strictGopStructure;
        private bool? noSceneCut;
        /// <summary>
        /// Sent to the compressor as the scene-cut threshold; 0 goes with noSceneCut being true.
        /// </summary>
        private int? sceneChangeIFrames;
        private int? threads;
        private Capability.X262Presets? preset;
        private Capability.X262Profiles? profile;
        private Capability.X262Levels? level;
        private Capability.X264Tuning? tuning;
        private String commandLine;
        private double? ipRatio;
        private double? pbRatio;
        private double? adaptiveQuantizationStrength;
        private int? lookAhead;
        private bool? improveScQuality;
        /// <summary>
        /// The base constructor receives the parameters in a different order from this signature,
        /// with null as its last argument.
        /// </summary>
        public X262Configuration(IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Selection> selections, IEnumerable<Parameter> parameters) : base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            strictGopStructure = false;
            foreach (var s in selections)
            {
                // The selection's parameters are applied before the GOP check below. That check
                // therefore overrides any scene-cut or B-adapt values the selection itself
                // carried.
                SetParameters(s.SelectedCollection.Parameters);
                // Any GOP choice other than the manual collection turns scene cuts off, with a
                // threshold of 0, and puts B-adapt back to the preset default. A later top-level
                // parameter can still replace these values.
                if (s.Identifier == Vocabulary.GopSelection &&
                    ((Unique)(s.SelectedCollection)).Identifier != Vocabulary.GopManualCollection)
                {
                    noSceneCut = true;
                    sceneChangeIFrames = 0;
                    enableBAdapt = -1;
                }
            }
            // Applied last, so a top-level parameter wins over the same identifier from any
            // selection.
            SetParameters(parameters);
        }

        /// <summary>
        /// Maps each parameter by identifier onto at most one field through an else-if chain.
        /// Identifiers it does not know are ignored, and a repeated identifier keeps the last
        /// value. Each cast expects Value to hold exactly that type.
        /// </summary>
        private void SetParameters(IEnumerable<Parameter> parameters)
        {
            foreach (var p in parameters)
            {
                // Keyint and GopWindowSize both write gopLength, so whichever comes later wins. A
                // B-frames value of 2 stores interIPframes as 3.
                if (p.Identifier == Vocabulary.X262Keyint || p.Identifier == Vocabulary.GopWindowSize) gopLength = (int)p.Value;
                else if (p.Identifier == Vocabulary.X264OpenGop) openGop = (bool)p.Value;
                else if (p.Identifier == Vocabulary.X262BFrames) interIPframes = (int)p.Value + 1;
                else if (p.Identifier == Vocabulary.X262IPFrames || p.Identifier == Vocabulary.GopSubWindowSize)
                    interIPframes = (int)p.Value;
                else if (p.Identifier == Vocabulary.X262IntraDC) intraDC = (int)p.Value;
                else if (p.Identifier == Vocabulary.X262Chroma) chroma = EnumUtils.Parse<Capability.X262Chroma>(p);
                else if (p.Identifier == Vocabulary.X264BAdapt)
                {
                    // If Value is not a string this gives null. A string that matches none of the
                    // four labels leaves enableBAdapt as it was.
                    var value = p.Value as string;
                    if (value == "As preset") enableBAdapt = -1;
                    else if (value == "Disabled") enableBAdapt = 0;
                    else if (value == "Fast") enableBAdapt = 1;
                    else if (value == "Optimal") enableBAdapt = 2;
                }
                else if (p.Identifier == Vocabulary.X262FastPSkip) enableFastPSkip = (bool)p.Value;
                else if (p.Identifier == Vocabulary.X262Threads) threads = (int)p.Value;
                else if (p.Identifier == Vocabulary.X264SceneCutThreshold)
                {
                    // A disabled scene-cut parameter forces a threshold of 0 and ignores its
                    // value. An enabled one with value 40 gives noSceneCut false and
                    // sceneChangeIFrames 40.
                    noSceneCut = !p.Enabled;
                    sceneChangeIFrames = noSceneCut == true ? 0 : (int)p.Value;
                }
                else if (p.Identifier == Vocabulary.X262Profile) profile = EnumUtils.Parse<Capability.X262Profiles>(p);
                else if (p.Identifier == Vocabulary.X262Level) level = EnumUtils.Parse<Capability.X262Levels>(p);
                else if (p.Identifier == Vocabulary.X262Preset) preset = EnumUtils.Parse<Capability.X262Presets>(p);
                else if (p.Identifier == Vocabulary.X264Tuning) tuning = EnumUtils.Parse<Capability.X264Tuning>(p);
                else if (p.Identifier == Vocabulary.X264CommandLine) commandLine = p + "";
                else if (p.Identifier == Vocabulary.X264Lookahead) lookAhead = (int)p.Value;
                else if (p.Identifier == Vocabulary.X264IPRatio) ipRatio = (double) p.Value;
                else if (p.Identifier == Vocabulary.X264PBRatio) pbRatio = (double)p.Value;
                else if (p.Identifier == Vocabulary.X264AdapativeQuantizationStrength) adaptiveQuantizationStrength = (double)p.Value;
                else if (p.Identifier == Vocabulary.ImproveScenChangeQuality) improveScQuality = (bool)p.Value;
            }
        }

        /// <summary>
        /// Only i422 chroma selects planar 4:2:2 input. Null, NotSet and every other chroma value
        /// fall back to planar 4:2:0.
        /// </summary>
        public override uint UncompressedFormat
        {
            get
            {
                if (chroma == Capability.X262Chroma.i422)
                    return Obratia.Dib.VideoFormat.Planar422YUV;
                return Obratia.Dib.VideoFormat.Planar420YUV;
            }
        }

        /// <summary>
        /// Builds and starts the compressor. It returns null if any stream fails to begin.
        /// </summary>
        public override Obratia.Dib.CMediaFilter CreateCompressor(Obratia.Dib.CVideoProperties converterDestProperties, 
            Dictionary<Stream, StreamModel> outputStreams, Obratia.Dib.CVariant vplStream)
        {
            // Input properties are set right after creation, before any encoder property is
            // applied.
            Obratia.Dib.CVideoCompressor compressor = Obratia.Dib.CVideoCompressorInventory.CreateInstance(Obratia.Dib.FilterType.H262Compressor);
            (compressor as Obratia.Dib.CVideoTransformFilterInherit).SetInputProperties(converterDestProperties);
            // Every optional field below is sent only when it is non-null. Profile, tuning, level
            // and chroma also skip NotSet, but preset is sent whenever it is non-null.
            if (gopLength != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.GopLength, gopLength.Value);

            if (strictGopStructure != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.StrictGopStructure, strictGopStructure.Value);


            if (openGop != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.OpenGop, openGop.Value);
            if (interIPframes != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.InterIPFrames, interIPframes.Value);
            // Enum options are passed as their integer values.
            if (chroma != null && chroma != Capability.X262Chroma.NotSet)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.Chroma, (int)chroma.Value);
            if (intraDC != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.IntraDCPrecision, intraDC.Value);
            if (enableBAdapt != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.EnableBAdapt, enableBAdapt.Value);
            if (enableFastPSkip != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.EnableFastPSkip, enableFastPSkip.Value);
            if (sceneChangeIFrames != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.SceneCutThreshold, sceneChangeIFrames.Value);
            if (threads != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.Threads, threads.Value);
            if (profile != null && profile != Capability.X262Profiles.NotSet)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.Profile, (int)profile.Value);
            if (tuning != null && tuning != Capability.X264Tuning.NotSet)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.Tune, (int)tuning.Value);
            if (level != null && level != Capability.X262Levels.NotSet)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.Level, (int)level.Value);
            if (preset != null)
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.Preset, (int)preset.Value);
            // Improved scene-change quality prepends two encoder flags to any user command line. A
            // command line of "--foo" becomes "--max-intrab --max-intrap --foo", and an empty or
            // null one becomes just the two flags.
            string cmdLine = improveScQuality == true ? "--max-intrab --max-intrap" : null;
            if (cmdLine != null)
                commandLine = string.IsNullOrEmpty(commandLine) ? cmdLine : (cmdLine + " " + commandLine);
            if (commandLine != null)
            {
                // The native string is disposed as soon as the property has been set.
                using (var cl = new Obratia.Dib.CString(commandLine))
                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.CommandLine, cl);
            }
            // A lookahead of zero or less is not sent.
            if(lookAhead != null && lookAhead.Value > 0) 
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.Lookahead, lookAhead.Value);
            if (ipRatio != null) compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.IPRatio, ipRatio.Value);
            if (pbRatio != null) compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.PBRatio, pbRatio.Value);
            if (adaptiveQuantizationStrength != null) compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.AdaptiveQuantizationStrength, adaptiveQuantizationStrength.Value);

            // Access-unit delimiters are always requested, set through the H.264 property keys.
            int writeAud = 1;
            compressor.SetProperty(Obratia.Dib.CodeBookProperty.H264Compressor.WriteAud, writeAud);

            // The frame rate is fixed (0) when the base class forces temporal interpolation, and
            // variable (1) otherwise.
            int variableFramerate = this.forceTemporalInterpolate ? 0 : 1;
            compressor.SetProperty(Obratia.Dib.CodeBookProperty.H264Compressor.VariableFramerate, variableFramerate);

            // A statistics input file turns on stat reading and passes the file's local path.
            if (this.statisticsFileIn != null)
            {
                int enableStat = 1;
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H264Compressor.StatRead, enableStat);
                using (var fileName = new Obratia.Dib.CString(this.statisticsFileIn.LocalPath))
                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H264Compressor.StatFileIn, fileName);
            }

            // A statistics output file turns on stat writing in the same way.
            if (this.statisticsFileOut != null)
            {
                int enableStat = 1;
                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H264Compressor.StatWrite, enableStat);
                using (var fileName = new Obratia.Dib.CString(this.statisticsFileOut.LocalPath))
                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H264Compressor.StatFileOut, fileName);
            }

            // Raises the inherited thread count to at least 3 and writes it back to the field; for
            // example, 1 becomes 3. This H.264 thread setting is separate from the H.262 Threads
            // property set earlier from the threads field.
            if (this.desiredThreads < 3)
                this.desiredThreads = 3;
            compressor.SetProperty(Obratia.Dib.CodeBookProperty.H264Compressor.Threads, this.desiredThreads);

            // Each output stream gets its rate control applied, then the compressor is started and
            // its output properties are copied into that stream's model. With no output streams,
            // Begin is never called and the compressor is returned unstarted.
            foreach (var kvPair in outputStreams)
            {
                if (kvPair.Key.SelectedCodec != null)
                {
                    foreach (var sel in kvPair.Key.SelectedCodec.Selections)
                    {
                        // Rate control is found by the selection's display name. Constant rate
                        // factor maps to method 2, constant quantizer to 1, average bitrate to 0
                        // and constant bitrate to 3; any other collection sends no method.
                        if (sel.Name == "Rate Control")
                        {
                            var sc = sel.SelectedCollection;

                            if (sc.Identifier == Vocabulary.X264ConstantRateFactorCollection)
                                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.RateControlMethod, 2);
                            else if (sc.Identifier == Vocabulary.X264ConstantQuantizerCollection)
                                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.RateControlMethod, 1);
                            else if (sc.Identifier == Vocabulary.X264AverageBitRateCollection)
                                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.RateControlMethod, 0);
                            else if (sc.Identifier == Vocabulary.X264ConstantBitRateCollection)
                                compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.RateControlMethod, 3);

                            foreach (var property in sc.Parameters)
                            {
                                if (property.Identifier == Vocabulary.Bitrate)
                                {
                                    // Bitrate is multiplied by 1000, so 5000 becomes 5,000,000.
                                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.VideoCompressor.BitRate, (int)property.Value * 1000);
                                }
                                else if (property.Identifier == Vocabulary.X264Quantizer)
                                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.Quantizer, (int)property.Value);
                                else if (property.Identifier == Vocabulary.X264RateFactor)
                                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.RateFactor, (double)property.Value);
                                else if (property.Identifier == Vocabulary.X264VbvMaximumRate)
                                {
                                    // VBV maximum rate and buffer size are scaled by 1000 in the
                                    // same way. Initial fill and the CBR window size are passed
                                    // unscaled.
                                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.VBVMaxRate, (int)property.Value * 1000);
                                }
                                else if (property.Identifier == Vocabulary.X264VbvBufferSize)
                                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.VBVBufferSize, (int)property.Value * 1000);
                                else if (property.Identifier == Vocabulary.X264VbvInitialFill)
                                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.VBVInitialFill, (int)property.Value);
                                else if (property.Identifier == Vocabulary.X264ConstantBitRateWindowSize)
                                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H262Compressor.BufferDelay, (double)property.Value);
                            }
                        }
                    }
                    foreach (var param in kvPair.Key.SelectedCodec.Parameters)
                    {
                        if (param.Identifier == Vocabulary.X264Lightspeed)
                            bool.Parse(param.ValueString);
                    }
                }

                // The extra stream variant is attached only when one is supplied.
                if (vplStream != null)
                    compressor.SetProperty(Obratia.Dib.CodeBookProperty.H264FanOutCompressor.Stream, vplStream);

                (compressor as Obratia.Dib.CVideoTransformFilterInherit)
                    .SetOutputFormat((uint)Obratia.Dib.VideoFormat.MPEG2);

                // Output format and all properties must be set before Begin. A failure logs to the
                // console and discards the compressor.
                if (compressor.Begin().Failed())
                {
                    Console.WriteLine("ERROR! X262Configuration::CreateCompressor() - compressor.Begin() failed!\n");
                    return null;
                }

                // Stores the started compressor's output properties on the stream model, where
                // later code can read them.
                kvPair.Value.Properties = (compressor as Obratia.Dib.CVideoTransformFilterInherit).GetOutputProperties();
            }
            // Returned only after every output stream has begun successfully.
            return compressor;
        }
    }
}
