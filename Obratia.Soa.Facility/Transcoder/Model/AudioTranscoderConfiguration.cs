using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.ServiceModel;
using Obratia.Dib;
using Obratia.Soa;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Media;
//linq stuff

using Obratia.Soa.Facility.Transcoder.Model;


namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Extends TranscoderConfiguration with audio-specific state. The two assemble converters and
    /// the callback they share belong to each instance, while the compressor and channel-layout
    /// helpers are static and act only on the filter or codec passed in, so they can be used
    /// without a configuration object.
    /// </summary>
    public class AudioTranscoderConfiguration : TranscoderConfiguration
    {
        /// <summary>
        /// Insert converter built by CreateAssembleConverters, and only when some range in
        /// assembleRanges has the exact type InsertRangeModel; until then, and when no such range
        /// exists, it stays null. AssembleSamples and FlushSamples feed audio through it before the
        /// overlay converter.
        /// </summary>
        private CAudioConverter insertConverter;
        /// <summary>
        /// Holds the delegate handed to the converters as their input-sample callback. Keeping it
        /// in a field ties the delegate's lifetime to this object, so it stays referenced for as
        /// long as the configuration does, rather than being reachable only through whatever the
        /// converters keep.
        /// </summary>
        private CMediaFilter.GetInputSample getInputSampleDelegate;
        /// <summary>
        /// Overlay converter, created like insertConverter but only when some range has the exact
        /// type OverlayRangeModel; it is the second stage in AssembleSamples and FlushSamples and
        /// receives what the insert stage produced.
        /// </summary>
        private CAudioConverter overlayConverter;
        /// <summary>
        /// Sample rate parsed from the codec's SampleRate parameter. It stays 0 when no codec is
        /// passed or the codec has no such parameter, so 0 stands for a rate that was not given.
        /// </summary>
        private int sampleRate = 0;

        /// <summary>
        /// Passes the four collections to the base constructor unchanged and reads nothing from
        /// them here; the optional codec is inspected only for its sample rate, and a null codec is
        /// allowed.
        /// </summary>
        public AudioTranscoderConfiguration( IEnumerable<Parameter> parameters, 
                                            IEnumerable<Filter> filters, 
                                            IEnumerable<AssembleFilter> assembleFilters,
                                            IEnumerable<ParameterSetCollection> parameterSetCollections,
                                            Codec codec = null
                ) : base(parameters, 
                        filters, 
                        assembleFilters,
                        parameterSetCollections)
        {
            sampleRate = 0;

            if( codec != null )
            {
                // Every parameter is checked and the loop does not break, so if SampleRate appears
                // more than once, the last occurrence decides the value.
                foreach (Parameter parameter in codec.Parameters)
                {
                    if (parameter.Identifier == Vocabulary.SampleRate)
                    {
                        // Int32.Parse throws FormatException for text that is not an integer,
                        // OverflowException for a value outside the Int32 range and
                        // ArgumentNullException for null, and any of these escapes the
                        // constructor. A ValueString of 48000 gives 48000.
                        sampleRate = Int32.Parse(parameter.ValueString);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a trim converter for audio in the given format. The trim settings come from the
        /// audioOffsetFilterProperties collection held by this configuration; the argument only
        /// supplies the input format. Begin is not called here, so the returned converter is
        /// configured but starting it falls to the caller.
        /// </summary>
        public CAudioConverter CreateAudioTrimConverter(CAudioProperties sourceProperties)
        {

            CAudioConverter converter = CAudioConverterInventory.CreateInstance(FilterType.AudioTrimConverter);
            converter.SetInputProperties(sourceProperties);
            // PopulateParameters runs after SetInputProperties, so the offset parameters are
            // applied to a converter that already has its input format.
            CDibUtils.PopulateParameters(converter, audioOffsetFilterProperties);

            return converter;
        }

        public CAudioConverter CreateAudioTrimConverter(CAudioProperties sourceProperties, CAudioProperties destProperties)
        {

            CAudioConverter converter = CAudioConverterInventory.CreateInstance(FilterType.AudioTrimConverter);
            converter.SetInputProperties(sourceProperties);
            CDibUtils.PopulateParameters(converter, audioOffsetFilterProperties);

            return converter;
        }

        /// <summary>
        /// Adds an audio watermark stage to the end of the filter chain. The stage's input format
        /// is taken from the chain's current output, so the filters whose output should be marked
        /// have to be in the chain before this call. The method checks the sample format and the
        /// license folder, sets the license path and watermark id, starts the converter with
        /// retries, passes the start result to the message list, and appends the converter.
        /// </summary>
        public void CreateNexGuardWatermarkFilter(ref FilterChainRunner filters, 
                                                StreamModel inputStream, 
                                                ref MessageList messages)
        {

            // When the inventory returns no converter the method returns at once, leaving filters
            // and messages untouched, so the job continues without a watermark instead of failing.
            CAudioConverter converter = CAudioConverterInventory.CreateInstance(
                                        FilterType.LegacyNexGuardVideoWatermarkConverter);

            if (converter == null)
                return;

            // The new CAudioProperties is built from the chain's current output property; the cast
            // throws InvalidCastException when that property is not a CAudioProperties.
            CAudioProperties inputProperties = new CAudioProperties((CAudioProperties)filters.GetOutputMediaProperty());

            // A format value of 24 is refused before any file-system or retry work; going by the
            // exception text, GetFormat reports bits per sample here.
            if (inputProperties.GetFormat() == 24)
            {
                throw new SystemException("NexGuard Audio Watermarking does not support 24 bit-per-sample audio.");
            }

            // The same result variable is reused for SetInputProperties, both SetProperty calls
            // and Begin, so the value that reaches ErrorUtils.CheckMessage is the one from the
            // final Begin call.
            Result result = converter.SetInputProperties(inputProperties);

            string licensePath = null;
            // The license folder is a fixed subfolder of the assembly's base directory, joined
            // with a literal backslash; the resulting path is passed to the converter unchanged
            // below.
            licensePath = AssemblyUtils.GetBaseDirectory();
            licensePath += "\\NexGuard Audio Watermarking License";

            // At least one file ending in .lic must be present. If the folder itself does not
            // exist, Directory.GetFiles throws DirectoryNotFoundException instead of this
            // SystemException; in both cases nothing is added to the chain.
            if (Directory.GetFiles(licensePath, "*.lic").Length == 0)
                throw new SystemException("Unable to find NexGuard license.");

            // The folder, not a single license file, is passed as the license path, and the
            // watermark id comes from the configuration's id getter; both are set after the input
            // format and before the remaining watermark settings and Begin.
            result = converter.SetProperty(CodeBookProperty.LegacyNexGuardVideoWatermarkConverter.LicensePath, licensePath);
            result = converter.SetProperty(CodeBookProperty.NexGuardAudioWatermarkConverter.Watermark, this.GetNexGuardIdParam());

            SetNexGuardWatermarkFilterProperties(converter);

            // Counts failed Begin attempts; it never goes above 301, so a ushort is wide enough.
            ushort count = 0;
            // Begin is retried once a second until it succeeds. Trace: each failure with count at
            // 0 through 300 sleeps and increments, so the 302nd Begin runs with count 301; if that
            // one also fails, the exception is thrown after 301 one-second sleeps, a little over
            // the five minutes the message names.
            while (true)
            {
                result = converter.Begin();

                if (!result.Failed())
                    break;

                if (count > 300)
                    throw new SystemException("Unable to attain token within 5 minute limit. Exiting ... ");

                // Thread.Sleep blocks the calling thread for each wait, so a caller of this method
                // can be held for about five minutes before it either gets a started converter or
                // the exception.
                Thread.Sleep(1000);
                ++count;
            }

            // The loop above ends only on a Begin that did not fail or by throwing, so the result
            // handed over here is never a failed one; CheckMessage receives it with the stream
            // name and step labels, and gets messages by reference.
            ErrorUtils.CheckMessage(inputStream.Name, "NexGuard Watermark Filter", "start", result, ref messages);

            // The converter is appended only after Begin has succeeded, so filters never receives
            // a watermark stage whose start failed.
            filters.AddFilter(converter);
        }

        #region Properties
        /// <summary>
        /// Exposes the rate found by the constructor; it is 0 when the codec gave none.
        /// </summary>
        public int SampleRate { get { return sampleRate; } }

        #endregion

        /// <summary>
        /// Sets a PCM channel count by casting the configuration straight to int: a configuration
        /// whose value is 2 sets Channels to 2 and then labels slots 0 and 1.
        /// </summary>
        public static void SetPropertiesFromPcmChannelConfiguration(CMediaFilter filter,
                                                               Capability.PcmChannelConfiguration channelConfiguration)
        {

            int channels = (int)channelConfiguration;
            filter.SetProperty(CodeBookProperty.AudioConverter.Channels, channels);

            // Every slot gets (int)AudioFormat.Unknown as its label, so PCM output carries a
            // channel count but no speaker positions; a count of 0 or below writes no labels at
            // all.
            for (int i = 0; i < channels; i++)
            {
                filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(i), (int)AudioFormat.Unknown);
            }

        }

        /// <summary>
        /// Slot layouts for the lossless compressor, chosen by an AacChannelConfiguration. They
        /// match SetPropertiesFromAacChannelConfiguration except for Surround8, whose slots 6 and 7
        /// are LeftSide and RightSide here instead of LeftCenter and RightCenter. A configuration
        /// with no case writes nothing, leaving the filter's count and labels as they were.
        /// </summary>
        public static void SetPropertiesFromAppleLosslessChannelConfiguration(CMediaFilter filter,
                                                           Capability.AacChannelConfiguration channelConfiguration)
        {
            // In each case Channels is written before the labels, and exactly that many slots are
            // labelled, starting at slot 0, so no slot above the count is touched.
            switch (channelConfiguration)
            {
                // A single channel is labelled Center rather than Left.
                case Capability.AacChannelConfiguration.Mono:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 1);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Center);                // Channel 0: Center
                    break;
                case Capability.AacChannelConfiguration.Stereo:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 2);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    break;
                // Front left and right keep slots 0 and 1 in every multi-channel case; Center is
                // added after them in slot 2.
                case Capability.AacChannelConfiguration.Surround3:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 3);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    break;
                // The fourth channel is a single CenterBack in slot 3, not a back pair.
                case Capability.AacChannelConfiguration.Surround4:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 4);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.CenterBack);           // Channel 3: Center Back
                    break;
                // Without LFE the back pair sits in slots 3 and 4; Surround6 puts LFE at slot 3
                // and moves the pair to slots 4 and 5.
                case Capability.AacChannelConfiguration.Surround5:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 5);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LeftBack);             // Channel 3: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.RightBack);            // Channel 4: Right Back
                    break;
                case Capability.AacChannelConfiguration.Surround6:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 6);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects);  // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);             // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);            // Channel 5: Right Back
                    break;
                // Slots 0 to 5 repeat the Surround6 layout and the side pair is added in slots 6
                // and 7.
                case Capability.AacChannelConfiguration.Surround8:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects);  // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);             // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);            // Channel 5: Right Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.LeftSide);             // Channel 6: Left Side
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.RightSide);            // Channel 7: Right Side
                    break;
            }
        }

        /// <summary>
        /// Slot layouts for the AAC compressor. CreateCompressor calls it after storing the same
        /// configuration's numeric value as Ec3Compressor.ChannelConfiguration, so the count and
        /// labels written here sit next to that code on the compressor. A configuration with no
        /// case writes nothing.
        /// </summary>
        public static void SetPropertiesFromAacChannelConfiguration(CMediaFilter filter,
                                                               Capability.AacChannelConfiguration channelConfiguration)
        {
            switch (channelConfiguration)
            {
                case Capability.AacChannelConfiguration.Mono:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 1);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Center);                 // Channel 0: Center
                    break;
                case Capability.AacChannelConfiguration.Stereo:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 2);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    break;
                case Capability.AacChannelConfiguration.Surround3:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 3);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    break;
                case Capability.AacChannelConfiguration.Surround4:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 4);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.CenterBack);           // Channel 3: Center Back
                    break;
                case Capability.AacChannelConfiguration.Surround5:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 5);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LeftBack);             // Channel 3: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.RightBack);            // Channel 4: Right Back
                    break;
                case Capability.AacChannelConfiguration.Surround6:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 6);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects);  // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);             // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);            // Channel 5: Right Back
                    break;
                // Unlike the lossless and Opus eight-channel layouts, slots 6 and 7 here are
                // LeftCenter and RightCenter rather than a side pair; slots 0 to 5 are the same as
                // in Surround6.
                case Capability.AacChannelConfiguration.Surround8:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects);  // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);             // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);            // Channel 5: Right Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.LeftCenter);           // Channel 6: Left Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.RightCenter);          // Channel 7: Right Center
                    break;
            }
        }

        /// <summary>
        /// Opus layouts keyed on OpusChannelConfiguration, slot for slot the same as the lossless
        /// layouts, including the side pair in slots 6 and 7 for Surround8. A configuration with no
        /// case writes neither count nor labels.
        /// </summary>
        public static void SetPropertiesFromOpusChannelConfiguration(CMediaFilter filter,
                                                Capability.OpusChannelConfiguration channelConfiguration)
        {
            switch (channelConfiguration)
            {
                case Capability.OpusChannelConfiguration.Mono:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 1);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Center);                 // Channel 0: Center
                    break;
                case Capability.OpusChannelConfiguration.Stereo:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 2);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    break;
                case Capability.OpusChannelConfiguration.Surround3:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 3);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    break;
                case Capability.OpusChannelConfiguration.Surround4:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 4);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.CenterBack);           // Channel 3: Center Back
                    break;
                case Capability.OpusChannelConfiguration.Surround5:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 5);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LeftBack);             // Channel 3: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.RightBack);            // Channel 4: Right Back
                    break;
                case Capability.OpusChannelConfiguration.Surround6:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 6);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects);  // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);             // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);            // Channel 5: Right Back
                    break;
                case Capability.OpusChannelConfiguration.Surround8:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects);  // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);             // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);            // Channel 5: Right Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.LeftSide);             // Channel 6: Left Side
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.RightSide);            // Channel 7: Right Side
                    break;
            }
        }

        /// <summary>
        /// Writes one fixed six-slot layout and takes no configuration argument. It differs from
        /// the six-channel layouts of the AAC, Opus and AC3 methods in slots 4 and 5, which are
        /// labelled LeftSurround and RightSurround rather than LeftBack and RightBack.
        /// </summary>
        public static void SetPropertiesFromDTSHDChannelConfiguration(CMediaFilter filter)
        {
            filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 6); // DTS-HD supports only 5.1 (6 channels)
            filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
            filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);                // Channel 1: Right
            filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);               // Channel 2: Center
            filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects);  // Channel 3: LFE
            filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftSurround);         // Channel 4: Left Surround
            filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightSurround);        // Channel 5: Right Surround
        }

        /// <summary>
        /// Sets Channels to 8 for every configuration, before the switch, then labels all eight
        /// slots and marks those a layout does not use as Unused. Positions therefore keep fixed
        /// slots across layouts instead of being packed from 0: Center is in slot 2, LFE in slot 3,
        /// rears in 4 and 5, and slots 6 and 7 are Unused in every case. A value with no case, such
        /// as Surround7_0, still gets the count of 8 but no labels.
        /// </summary>
        public static void SetPropertiesFromSmpteAc3ChannelConfiguration(CMediaFilter filter,
                                              Capability.Ac3ChannelConfiguration channelConfiguration)
        {
            filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
            switch (channelConfiguration)
            {
                // Mono keeps Center at slot 2 with every other slot Unused, so the mono signal is
                // not in slot 0.
                case Capability.Ac3ChannelConfiguration.Mono:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Unused);      // Channel 0: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Unused);      // Channel 1: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);      // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);      // Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);      // Channel 4: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);      // Channel 5: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                // 1+1 means that each channel is monophonic, and dual channel mode is indicated in the bitstream.
                case Capability.Ac3ChannelConfiguration.DualChannel:
                    // DualChannel and Stereo produce identical labels here; only the enum value
                    // differs, and this method does not write that value.
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);
                    break;

                // Two-channel format in which each channel has an LR phase shift of 90 degrees 
                // The first sub-channel on the left is Lt (Left Total) and the second sub-channel on the right is Rt (Right Total). 
                case Capability.Ac3ChannelConfiguration.Stereo:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);
                    break;

                // The 3.0 cases fill slots 0 to 2 with Left, Right and Center; the _LFE variant
                // adds LFE in slot 3.
                case Capability.Ac3ChannelConfiguration.Surround3_0:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);      // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);      // Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);      // Channel 4: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);      // Channel 5: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                case Capability.Ac3ChannelConfiguration.Surround3_0_LFE:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);      // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);      // Channel 4: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);      // Channel 5: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                // The single rear channel goes to slot 4 labelled LeftBack, as in
                // SetPropertiesFromAc3OldChannelConfiguration;
                // SetPropertiesFromAc3ChannelConfiguration labels the same slot CenterBack for
                // this configuration.
                case Capability.Ac3ChannelConfiguration.Surround2_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);      // Channel 2: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);      // Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);    // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);      // Channel 5: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                case Capability.Ac3ChannelConfiguration.Surround2_1_LFE:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);      // Channel 2: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);    // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);      // Channel 5: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                // Surround3_1 means three front channels and one rear in slot 4, with slot 3
                // Unused; the LFE variant is Surround3_1_LFE.
                case Capability.Ac3ChannelConfiguration.Surround3_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);      // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);      // Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);    // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);      // Channel 5: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                case Capability.Ac3ChannelConfiguration.Surround3_1_LFE:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);      // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);    // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);      // Channel 5: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                // Surround2_2 leaves the Center and LFE slots empty and places the back pair in
                // slots 4 and 5.
                case Capability.Ac3ChannelConfiguration.Surround2_2:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);      // Channel 2: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);      // Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);    // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);   // Channel 5: Right Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                // Surround4_1 has no Center: slot 2 is Unused, slot 3 carries LFE and the back
                // pair fills 4 and 5, so the .1 is the LFE.
                case Capability.Ac3ChannelConfiguration.Surround4_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);      // Channel 2: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);    // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);   // Channel 5: Right Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                // The 5.x cases fill slots 0 to 5; only Surround5_1 labels slot 3 as LFE.
                case Capability.Ac3ChannelConfiguration.Surround5_0:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);      // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);      // Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);    // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);   // Channel 5: Right Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;

                case Capability.Ac3ChannelConfiguration.Surround5_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);        // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);       // Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);      // Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack);    // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);   // Channel 5: Right Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Unused);      // Channel 6: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Unused);      // Channel 7: Unused
                    break;
            }
        }

		/// <summary>
		/// Sets labels for layouts whose slots split into a left half and a right half: in
		/// eight-slot layouts a position in slots 0 to 3 has its right partner four slots later, so
		/// Left 0 pairs with Right 4 and LeftBack 2 with RightBack 6. Unlike the other layout
		/// methods, several cases label only some slots, leaving the rest as the filter had them,
		/// and every labelled case also writes Ec3Compressor.ChannelConfiguration itself.
		/// </summary>
		public static void SetPropertiesFromDolbyEChannelConfiguration (CMediaFilter filter, 
                                                Capability.DolbyEChannelConfiguration channelConfiguration)
		{
			switch (channelConfiguration)
			{
                // Start Channel: 1
                case Capability.DolbyEChannelConfiguration.Surround5_1PlusStereo_5_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                 // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Center);               // Channel 1: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.LeftBack);             // Channel 2: Left Back
                    // Slots 3 and 7 are not written in this case; they are the slots
                    // Surround5_1PlusStereo_Pair4 labels, so the two cases together cover all
                    // eight.
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Right);                // Channel 4: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.LowFrequencyEffects);  // Channel 5: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.RightBack);            // Channel 6: Right Back
                    filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 0); // Disable SMPTE Global Metadata
                    break;

                // Only slots 3 and 7 get labels here, Left and Right; the other six keep whatever
                // the filter already had.
                case Capability.DolbyEChannelConfiguration.Surround5_1PlusStereo_Pair4:
				    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
				    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Left);                 // Channel 3: Left
				    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Right);                // Channel 7: Right
                    filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 0); // Disable SMPTE Global Metadata
				    break;

                // QuadStereo_PairN labels slots N-1 and N+3, so Pair1 uses 0 and 4 and Pair3 uses
                // 2 and 6; the other six slots are left as they were.
                case Capability.DolbyEChannelConfiguration.QuadStereo_Pair1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Right);               // Channel 4: Right
					filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 6); // 2 Channel Metadata
					break;

                case Capability.DolbyEChannelConfiguration.QuadStereo_Pair2:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Left);                // Channel 1: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Right);               // Channel 5: Right
					filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 6); // 2 Channel Metadata
					break;

                case Capability.DolbyEChannelConfiguration.QuadStereo_Pair3:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Left);                // Channel 2: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.Right);               // Channel 6: Right
					filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 6); // 2 Channel Metadata
					break;

                case Capability.DolbyEChannelConfiguration.QuadStereo_Pair4:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Left);                // Channel 3: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.Right);               // Channel 7: Right
					filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 6); // 2 Channel Metadata
					break;

                // The only six-slot case keeps the half split with a half of three, so Left 0
                // pairs with Right 3 and LeftBack 2 with RightBack 5, and all six slots are
                // labelled.
                case Capability.DolbyEChannelConfiguration.Surround5_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 6);
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Center);              // Channel 1: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.LeftBack);            // Channel 2: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Right);               // Channel 3: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LowFrequencyEffects); // Channel 4: LFE
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack);           // Channel 5: Right Back
					filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 11); // 5.1 Metadata
					break;

                // All eight slots are labelled, with the side pair in slots 3 and 7 at the end of
                // each half.
                case Capability.DolbyEChannelConfiguration.Surround7_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Center);              // Channel 1: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.LeftBack);            // Channel 2: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LeftSide);            // Channel 3: Left Side
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Right);               // Channel 4: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.LowFrequencyEffects); // Channel 5: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.RightBack);           // Channel 6: Right Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.RightSide);           // Channel 7: Right Side
					filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 22); // 7.1 Metadata
					break;

                // DualStereo_PairN labels slots N-1 and N+1, so Pair1 uses 0 and 2 and Pair2 uses
                // 1 and 3, unlike the four-apart spacing of the quad-stereo pairs.
                case Capability.DolbyEChannelConfiguration.DualStereo_Pair1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);                // Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Right);               // Channel 2: Right
                    filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 19); // 2 Channel Metadata
                    break;

                case Capability.DolbyEChannelConfiguration.DualStereo_Pair2:
                    filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 8);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Left);                // Channel 1: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Right);               // Channel 3: Right
                    filter.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, 19); // 2 Channel Metadata
                    break;

                // Any other value writes nothing, not even the channel count or the configuration
                // code.
                default: 
					break;
			}
		}

		/// <summary>
		/// Handles Mono, with Center in slot 0, and Stereo, with Left and Right in slots 0 and 1;
		/// here the labels are written before the count. Any other value leaves the filter
		/// unchanged.
		/// </summary>
		public static void SetPropertiesFromMpegLayer2ChannelConfiguration(CMediaFilter filter, 
                                               Capability.MpegLayer2ChannelConfiguration channelConfiguration)
		{
			switch(channelConfiguration)
			{
                case Capability.MpegLayer2ChannelConfiguration.Mono:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Center);
					filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 1);
					break;

                case Capability.MpegLayer2ChannelConfiguration.Stereo:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);
					filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 2);
					break;
			}
		}

		/// <summary>
		/// The count comes from the caller; CreateCompressor passes 8 for Surround7_0 and
		/// Surround7_1 and 6 for every other configuration, matching the slots each case labels, 0
		/// to 5, or 0 to 7 for the two seven-channel cases. Positions follow the fixed scheme of
		/// the SMPTE method: Center at 2, LFE at 3, rears at 4 and 5. A count that disagrees with
		/// the configuration is written as given, so Stereo with 8 leaves slots 6 and 7 unlabelled.
		/// </summary>
		public static void SetPropertiesFromAc3ChannelConfiguration(CMediaFilter filter,
								       Capability.Ac3ChannelConfiguration channelConfiguration, int channels)
		{
			filter.SetProperty(CodeBookProperty.AudioConverter.Channels, channels);
			switch (channelConfiguration)
			{
				// Mono puts Center in slot 2, not slot 0.
				case Capability.Ac3ChannelConfiguration.Mono:
		            filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Unused);	// Channel 0: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Unused);	// Channel 1: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);	// Channel 4: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
					break;

		        // 1+1 means that each channel is monophonic, and dual channel mode is indicated in the bitstream.
		        case Capability.Ac3ChannelConfiguration.DualChannel:				
					// DualChannel and Stereo receive the same labels; only the configuration code
					// that CreateCompressor stores beforehand tells them apart.
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);	
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	
                    break;

				// Two-channel format in which each channel has an LR phase shift of 90 degrees 
				// The first sub-channel on the left is Lt (Left Total) and the second sub-channel on the right is Rt (Right Total). 
				case Capability.Ac3ChannelConfiguration.Stereo:						
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);
					break;

				case Capability.Ac3ChannelConfiguration.Surround3_0: 
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);	// Channel 4: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
					break;
		
				case Capability.Ac3ChannelConfiguration.Surround3_0_LFE:									
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);	// Channel 4: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
					break;
		
				// For Surround2_1, its LFE variant, Surround3_1 and Surround3_1_LFE, the single
				// rear channel in slot 4 is labelled CenterBack here, whereas the SMPTE and Ac3Old
				// methods label it LeftBack.
				case Capability.Ac3ChannelConfiguration.Surround2_1:								
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	// Channel 2: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.CenterBack); // Channel 4: Center Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
					break;
		
				case Capability.Ac3ChannelConfiguration.Surround2_1_LFE:					
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	// Channel 2: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.CenterBack); // Channel 4: Center Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
					break;
		
				case Capability.Ac3ChannelConfiguration.Surround3_1:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.CenterBack); // Channel 4: Center Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
					break;
		
				case Capability.Ac3ChannelConfiguration.Surround3_1_LFE:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.CenterBack); // Channel 4: Center Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
					break;
		
				case Capability.Ac3ChannelConfiguration.Surround2_2:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	// Channel 2: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
					break;
		
				// Surround4_1 has LFE in slot 3 and no Center, leaving slot 2 Unused.
				case Capability.Ac3ChannelConfiguration.Surround4_1:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	// Channel 2: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
					break;
		
				case Capability.Ac3ChannelConfiguration.Surround5_0:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
					break;
		
				case Capability.Ac3ChannelConfiguration.Surround5_1:							
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
					break;

				// Only the two seven-channel cases label slots 6 and 7, with the rear-surround
				// pair, and only a count of 8 from the caller covers them.
				case Capability.Ac3ChannelConfiguration.Surround7_0:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.LeftRearSurround);  // Channel 6: Left Rear Surround
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.RightRearSurround); // Channel 7: Right Rear Surround
					break;

				// Surround7_1 is Surround7_0 with LFE in slot 3.
				case Capability.Ac3ChannelConfiguration.Surround7_1:
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(6), CAudioProperties.LeftRearSurround);  // Channel 6: Left Rear Surround
					filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(7), CAudioProperties.RightRearSurround); // Channel 7: Right Rear Surround
					break;
			}
		}
        
        /// <summary>
        /// Six-slot layouts for the legacy configuration enum, used by CreateCompressor for the
        /// flat ChannelConfiguration parameter of the AC3 family. Channels is set to 6 before the
        /// switch, so a value with no case still gets that count but no labels. Slots follow the
        /// fixed scheme, and a single rear channel is labelled LeftBack.
        /// </summary>
        public static void SetPropertiesFromAc3OldChannelConfiguration(CMediaFilter filter,
                                                            Capability.Ac3OldChannelConfiguration channelConfiguration)
        {
            filter.SetProperty(CodeBookProperty.AudioConverter.Channels, 6);
            switch (channelConfiguration)
            {
                case Capability.Ac3OldChannelConfiguration.Mono:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Unused);	// Channel 0: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Unused);	// Channel 1: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);	// Channel 4: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
                    break;

                // 1+1 means that each channel is monophonic, and dual channel mode is indicated in the bitstream.
                case Capability.Ac3OldChannelConfiguration.DualChannel:
                    // Dual channel and stereo share one labelling; the configuration code stored
                    // by the caller tells them apart.
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);
                    break;

                // Two-channel format in which each channel has an LR phase shift of 90 degrees 
                // The first sub-channel on the left is Lt (Left Total) and the second sub-channel on the right is Rt (Right Total). 
                case Capability.Ac3OldChannelConfiguration.Stereo:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround3_0:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);	// Channel 4: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround3_0_LFE:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.Unused);	// Channel 4: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround2_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	// Channel 2: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround2_1_LFE:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	// Channel 2: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround3_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround3_1_LFE:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.Unused);	// Channel 5: Unused
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround2_2:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	// Channel 2: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
                    break;

                // Slot 2 stays Unused because 4.1 here has no Center; LFE is in slot 3.
                case Capability.Ac3OldChannelConfiguration.Surround4_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Unused);	// Channel 2: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround5_0:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.Unused);	// Channel 3: Unused
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
                    break;

                case Capability.Ac3OldChannelConfiguration.Surround5_1:
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(0), CAudioProperties.Left);	// Channel 0: Left
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(1), CAudioProperties.Right);	// Channel 1: Right
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(2), CAudioProperties.Center);	// Channel 2: Center
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(3), CAudioProperties.LowFrequencyEffects); // Channel 3: LFE
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(4), CAudioProperties.LeftBack); // Channel 4: Left Back
                    filter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(5), CAudioProperties.RightBack); // Channel 5: Right Back
                    break;
            }
        }
        
        /// <summary>
        /// Builds a compressor for the codec: the identifier picks the compressor type, and the
        /// codec's parameters, plus selections for the AC3 family and DTSX, set its properties;
        /// Begin is not called here. Parameters are applied in list order, so a later parameter
        /// that sets the same property overrides an earlier one. A null codec throws
        /// NullReferenceException at the first identifier check, and an identifier that matches no
        /// branch returns null.
        /// </summary>
        public static CAudioCompressor CreateCompressor( Codec codec )
        {
            // Stays null unless one of the identifier branches below creates a compressor.
            CAudioCompressor compressor = null;

            if (codec.Identifier == Vocabulary.AacCodecIdentifier)
            {
                compressor = CAudioCompressorInventory.CreateInstance(FilterType.MainConceptAacCompressor);

                // Parameters other than profile, channel configuration and bitrate are ignored for
                // this codec.
                foreach (Parameter parameter in codec.Parameters)
                {
                    if (parameter.Identifier == Vocabulary.EncodingProfile)
                    {
                        Capability.AacObjectType objectType = EnumUtils.Parse<Capability.AacObjectType>(parameter);
                        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Profile, (int)objectType);
                    }
                    else if (parameter.Identifier == Vocabulary.ChannelConfiguration)
                    {
                        Capability.AacChannelConfiguration aacChannelConfiguration =
                                                                    EnumUtils.Parse<Capability.AacChannelConfiguration>(parameter);
                        // The configuration is stored twice: its enum value as the
                        // Ec3Compressor.ChannelConfiguration code, and then as a count and slot
                        // labels by the layout method; the MPEG layer 2, Opus and legacy AC3 paths
                        // do the same.
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, (int)aacChannelConfiguration);

                        SetPropertiesFromAacChannelConfiguration(compressor, aacChannelConfiguration);
                    }
                    else if (parameter.Identifier == Vocabulary.Bitrate)
                    {
                        // The bitrate Value is multiplied by 1000, so 128 becomes 128000. A null
                        // Value still sets the property, to 0, and a Value boxed as a type other
                        // than int throws InvalidCastException.
                        int bitRate = 0;
                        if (parameter.Value != null)
                            bitRate = ((int)parameter.Value * 1000);
                        compressor.SetProperty(CodeBookProperty.AudioCompressor.BitRate, bitRate);
                    }
                }
            }
            else if (codec.Identifier == Vocabulary.MpegLayer2CodecIdentifier)
            {
                // Only the channel configuration is read for this codec; other parameters, bitrate
                // included, are ignored.
                compressor = CAudioCompressorInventory.CreateInstance(FilterType.MainConceptLayer2Compressor);

                foreach (Parameter parameter in codec.Parameters)
                {
                    if (parameter.Identifier == Vocabulary.ChannelConfiguration)
                    {
                        Capability.MpegLayer2ChannelConfiguration mpegLayer2ChannelConfiguration =
                                                                    EnumUtils.Parse<Capability.MpegLayer2ChannelConfiguration>(parameter);
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, (int)mpegLayer2ChannelConfiguration);

                        SetPropertiesFromMpegLayer2ChannelConfiguration(compressor, mpegLayer2ChannelConfiguration);
                    }
                }
            }
            else if (codec.Identifier == Vocabulary.OpusCodecIdentifier)
            {
                compressor = CAudioCompressorInventory.CreateInstance(FilterType.OpusCompressor);

                foreach (Parameter parameter in codec.Parameters)
                {
                    if (parameter.Identifier == Vocabulary.ChannelConfiguration)
                    {
                        Capability.OpusChannelConfiguration opusChannelConfiguration =
                                                                    EnumUtils.Parse<Capability.OpusChannelConfiguration>(parameter);
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, (int)opusChannelConfiguration);

                        SetPropertiesFromOpusChannelConfiguration(compressor, opusChannelConfiguration);
                    }
                    else if (parameter.Identifier == Vocabulary.OpusComplexityParameter)
                    {
                        // Complexity is unboxed with a direct cast and no null check, so a null
                        // Value throws NullReferenceException and a non-int Value throws
                        // InvalidCastException.
                        compressor.SetProperty(CodeBookProperty.OpusCompressor.Complexity, (int)parameter.Value);
                    }
                    else if (parameter.Identifier == Vocabulary.Bitrate)
                    {
                        int bitRate = 0;
                        if (parameter.Value != null)
                            bitRate = ((int)parameter.Value * 1000);
                        // Opus writes its bit rate through its own OpusCompressor.BitRate key
                        // rather than the AudioCompressor key used for AAC, with the same factor
                        // of 1000.
                        compressor.SetProperty(CodeBookProperty.OpusCompressor.BitRate, bitRate);
                    }
                }
            }
            else if (codec.Identifier == Vocabulary.DTSHDCodecIdentifier)
            {
                // Only Bitrate is read from this codec's parameters; its channel layout is fixed
                // below.
                compressor = CAudioCompressorInventory.CreateInstance(FilterType.DtsHdCompressor);

                foreach (Parameter parameter in codec.Parameters)
                {
                    if (parameter.Identifier == Vocabulary.Bitrate)
                    {
                        int bitRate = 0;

                        if (parameter.Value != null)
                            bitRate = ((int)parameter.Value * 1000);

                        compressor.SetProperty(CodeBookProperty.DtsHdCompressor.BitRate, bitRate);
                    }
                }

                // Set correct settings based on channel configuration
                //
                compressor.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, (int)Capability.Ac3ChannelConfiguration.Surround5_1);
                // The configuration code is the Ac3ChannelConfiguration.Surround5_1 value and the
                // layout is the fixed six-slot one, so no channel setting in the codec can change
                // either.
                SetPropertiesFromDTSHDChannelConfiguration(compressor);
            }
            else if (codec.Identifier == Vocabulary.Ac3CodecIdentifier ||
                     codec.Identifier == Vocabulary.Eac3CodecIdentifier ||
                     codec.Identifier == Vocabulary.Ac3MxfCodecIdentifier)
            {
                // Three identifiers share one compressor type; they differ in the default profile
                // set next and, for the MXF identifier, in the byte order.
                compressor = CAudioCompressorInventory.CreateInstance(FilterType.Ec3Compressor);

                // This profile is a default only: an EncodingProfile parameter in the flat list or
                // in a selected collection overwrites it, since both loops run afterwards.
                if (codec.Identifier == Vocabulary.Ac3CodecIdentifier || codec.Identifier == Vocabulary.Ac3MxfCodecIdentifier)
                {
                    compressor.SetProperty(CodeBookProperty.Ec3Compressor.Profile, (int)Capability.Ac3Profile.AC3);
                }
                else
                {
                    compressor.SetProperty(CodeBookProperty.Ec3Compressor.Profile, (int)Capability.Ac3Profile.EC3);
                }

                // Only the MXF identifier writes a byte order; for the other two identifiers the
                // ByteOrder property is not set here.
                if (codec.Identifier == Vocabulary.Ac3MxfCodecIdentifier)
                {
                    compressor.SetProperty(CodeBookProperty.Ec3Compressor.ByteOrder, (int)Capability.Ac3ByteOrder.MXF);
                }


                // legacy equations
                //
                foreach (Parameter parameter in codec.Parameters)
                {
                    // Flat parameters are applied first and selected-collection parameters after,
                    // so when both supply the same property, such as the profile, bitstream mode,
                    // surround mode, phase shift, Evolution flag or channel configuration, the
                    // selection's value is the one left on the compressor.
                    if (parameter.Identifier == Vocabulary.EncodingProfile)
                    {
                        Capability.Ac3Profile profile = EnumUtils.Parse<Capability.Ac3Profile>(parameter);
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.Profile, (int)profile);
                    }
                    else if (parameter.Identifier == Vocabulary.ChannelConfiguration)
                    {
                        // The flat configuration goes through the legacy enum and produces a
                        // six-slot layout.
                        Capability.Ac3OldChannelConfiguration channelConfiguration = EnumUtils.Parse<Capability.Ac3OldChannelConfiguration>(parameter);
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, (int)channelConfiguration);
                        SetPropertiesFromAc3OldChannelConfiguration(compressor, channelConfiguration);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3BitstreamMode)
                    {
                        Capability.Ac3BitstreamMode bitstreamMode =  EnumUtils.Parse<Capability.Ac3BitstreamMode>(parameter);
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.BitstreamMode, (int)bitstreamMode);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3DolbySurroundMode)
                    {
                        Capability.Ac3DolbySurroundMode dsMode = EnumUtils.Parse<Capability.Ac3DolbySurroundMode>(parameter);
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.DolbySurroundMode, (int)dsMode);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3NinetyDegreePhaseShift)
                    {
                        // This and the other bool and int values below are unboxed with a direct
                        // cast, so a Value that is null or boxed as another type throws, and
                        // CreateCompressor ends with that exception instead of returning the
                        // compressor.
                        bool nintyDegreePhaseShift = (bool)parameter.Value;
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.NinetyDegreePhaseShift, nintyDegreePhaseShift);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3DialogNormalization)
                    {

                        int normalization = (int)parameter.Value;
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.DialogNormalization, normalization);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3EnableEvolutionFramework)
                    {
                        bool enable = (bool)parameter.Value;
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.EvolutionEnable, enable);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3DrcLineModeProfile)
                    {
                        // Line-mode and RF-mode DRC profiles parse into the same enum but are
                        // written to separate properties.
                        Capability.Ac3CompressionProfile lineModeProfile = EnumUtils.Parse<Capability.Ac3CompressionProfile>(parameter);
                       compressor.SetProperty(CodeBookProperty.Ec3Compressor.DrcLineModeProfile, (int)lineModeProfile);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3DrcRfModeProfile)
                    {
                        Capability.Ac3CompressionProfile rfModeProfile = EnumUtils.Parse<Capability.Ac3CompressionProfile>(parameter);
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.DrcRfModeProfile, (int)rfModeProfile);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3CopyrightProtected)
                    {
                        bool copyRight = (bool)parameter.Value;
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.CopyrightProtected, copyRight);
                    }
                    else if (parameter.Identifier == Vocabulary.Ac3OriginalBitstream)
                    {
                        bool original = (bool)parameter.Value;
                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.OriginalBitstream, original);
                    }
                }    

                // new selection model heirarchy, there would be at most 1 selection
                //
                foreach (Selection selection in codec.Selections)
                {
                    // coll is read only in the channel configuration branch; a selection with no
                    // selected collection throws there, or, for other names, in the parameter loop
                    // further down.
                    Obratia.Soa.Vocabulary.Collection coll = selection.SelectedCollection;

                    // Selections are matched by name: only one named exactly Channel Configuration
                    // sets the layout, while every selection, whatever its name, has its
                    // collection's parameters applied below.
                    if( selection.Name == "Channel Configuration" )
                    {
                        // Stereo is the fallback: a collection identifier that matches none of the
                        // branches below still stores Stereo and a six-slot layout.
                        Capability.Ac3ChannelConfiguration channelConfiguration = Capability.Ac3ChannelConfiguration.Stereo;
                        if (coll.Identifier == Vocabulary.ChannelConfig70Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround7_0;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig71Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround7_1;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig51Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround5_1;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig50Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround5_0;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig41Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround4_1;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig31Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround3_1;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig31LFECollection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround3_1_LFE;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig30Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround3_0;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig30LFECollection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround3_0_LFE;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig22Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround2_2;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig21Collection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround2_1;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfig21LFECollection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Surround2_1_LFE;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfigStereoCollection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Stereo;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfigMonoCollection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.Mono;
                        }
                        else if (coll.Identifier == Vocabulary.ChannelConfigOnePlusOneCollection)
                        {
                            channelConfiguration = Capability.Ac3ChannelConfiguration.DualChannel;
                        }

                        compressor.SetProperty(CodeBookProperty.Ec3Compressor.ChannelConfiguration, (int)channelConfiguration);
                        // Eight slots for the two seven-channel configurations, six for all
                        // others. Trace: a 7.1 collection gives Surround7_1, a count of 8 and
                        // labels in slots 0 to 7; a 5.0 collection gives Surround5_0, a count of 6
                        // and labels in slots 0 to 5.
                        int ch = 6;
                        if (channelConfiguration == Capability.Ac3ChannelConfiguration.Surround7_0 || channelConfiguration == Capability.Ac3ChannelConfiguration.Surround7_1)
                        {
                            ch = 8;
                        }

                        SetPropertiesFromAc3ChannelConfiguration(compressor, channelConfiguration, ch);
                    }

                    // This loop runs for every selection, the channel configuration one included,
                    // so that collection's parameters are applied after its layout has been set.
                    foreach (Parameter parameter in selection.SelectedCollection.Parameters)
                    {
                        // Profile is tested in its own if ahead of the else-if chain; an
                        // EncodingProfile parameter matches none of the later tests, so the
                        // outcome is the same as one chain.
                        if (parameter.Identifier == Vocabulary.EncodingProfile)
                        {
                            Capability.Ac3Profile profile = EnumUtils.Parse<Capability.Ac3Profile>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.Profile, (int)profile);
                        }

                        if (parameter.Identifier == Vocabulary.Ac3BitstreamMode)
                        {
                            Capability.Ac3BitstreamMode bitstreamMode = EnumUtils.Parse<Capability.Ac3BitstreamMode>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.BitstreamMode, (int)bitstreamMode);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3EnableEvolutionFramework)
                        {
                            bool enable = (bool)parameter.Value;
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.EvolutionEnable, enable);
                        }
                        else if (parameter.Identifier == Vocabulary.Bitrate)
                        {
                            // The selected bitrate is passed on as given, with no factor of 1000
                            // and no null check. The parameter object is also appended to the
                            // codec's own Parameters, so CreateCompressor changes its argument,
                            // and a second call with the same codec appends it a second time.
                            int rate = (int)parameter.Value;

                            // this one is important - need it later when the collection is serialized
                            //
                            ((Obratia.Soa.Vocabulary.Collection)codec).Parameters.Add(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.BitRate, rate);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3RoomType)
                        {
                            // Room type, mixing level and the parameters after them are read only
                            // from selected collections; the flat loop above has no branch for
                            // them.
                            Capability.Ac3RoomType iVal = EnumUtils.Parse<Capability.Ac3RoomType>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.RoomType, (int)iVal);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3MixingLevel)
                        {
                            int level = (int)parameter.Value;
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.MixingLevel, level);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3DolbySurroundMode)
                        {
                            Capability.Ac3DolbySurroundMode dsMode = EnumUtils.Parse<Capability.Ac3DolbySurroundMode>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.DolbySurroundMode, (int)dsMode);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3NinetyDegreePhaseShift)
                        {
                            bool nintyDegreePhaseShift = (bool)parameter.Value;
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.NinetyDegreePhaseShift, nintyDegreePhaseShift);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3ThreeDecibelAttenuation)
                        {
                            bool decibelAttenuation = (bool)parameter.Value;
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.ThreeDecibelAttenuation, decibelAttenuation);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3EnableLfeLowPassFilter)
                        {
                            bool lfeLowPassFilter = (bool)parameter.Value;
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.EnableLfeLowPassFilter, lfeLowPassFilter);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3AnalogToDigitalConverterType)
                        {
                            Capability.Ac3AnalogToDigitalConverterType iVal = EnumUtils.Parse<Capability.Ac3AnalogToDigitalConverterType>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.AnalogToDigitalConverterType, (int)iVal);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3SurroundExMode)
                        {
                            Capability.Ac3SurroundExMode iVal = EnumUtils.Parse<Capability.Ac3SurroundExMode>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.SurroundExMode, (int)iVal);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3StereoDownmixPreference)
                        {
                            Capability.Ac3StereoDownmixPreference iVal = EnumUtils.Parse<Capability.Ac3StereoDownmixPreference>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.StereoDownmixPreference, (int)iVal);
                        }
                        else if (parameter.Identifier == Vocabulary.Eac3StereoDownmixPreference)
                        {
                            // The Ac3 and Eac3 downmix preferences parse into different enums but
                            // write the same StereoDownmixPreference property, so whichever comes
                            // later in the collection wins.
                            Capability.Eac3StereoDownmixPreference iVal = EnumUtils.Parse<Capability.Eac3StereoDownmixPreference>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.StereoDownmixPreference, (int)iVal);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3LtRtCenterMixLevel)
                        {
                            // LtRt and LoRo center levels share one enum, as do the two surround
                            // levels; each value goes to its own property.
                            Capability.Ac3LRCenterMixLevel mixValue = EnumUtils.Parse<Capability.Ac3LRCenterMixLevel>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.LtRtCenterMixLevel, (int)mixValue);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3LtRtSurroundMixLevel)
                        {
                            Capability.Ac3LRSurroundMixLevel  mixValue = EnumUtils.Parse<Capability.Ac3LRSurroundMixLevel>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.LtRtSurroundMixLevel, (int)mixValue);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3LoRoCenterMixLevel)
                        {
                            Capability.Ac3LRCenterMixLevel  mixValue = EnumUtils.Parse<Capability.Ac3LRCenterMixLevel>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.LoRoCenterMixLevel, (int)mixValue);
                        }
                        else if (parameter.Identifier == Vocabulary.Ac3LoRoSurroundMixLevel)
                        {
                            Capability.Ac3LRSurroundMixLevel  mixValue = EnumUtils.Parse<Capability.Ac3LRSurroundMixLevel>(parameter);
                            compressor.SetProperty(CodeBookProperty.Ec3Compressor.LoRoSurroundMixLevel, (int)mixValue);
                        }
                    }
                }

            }
            else if (codec.Identifier == Vocabulary.Ec3JocCodecIdentifier)
            {
                // All settings for this codec, including its integrated loudness, are applied by
                // SetEc3JocCompressorProperties.
                compressor = CAudioCompressorInventory.CreateInstance(FilterType.Ec3JocCompressor);
                SetEc3JocCompressorProperties(compressor, codec);
            }
            else if (codec.Identifier == Vocabulary.AppleLosslessCodecIdentifier)
            {
                compressor = CAudioCompressorInventory.CreateInstance(FilterType.AppleLosslessCompressor);

                { 
                    // The lossless compressor is set up as stereo regardless of the codec; none of
                    // its parameters are read and no configuration code is stored.
                    Capability.AacChannelConfiguration aacChannelConfiguration = Capability.AacChannelConfiguration.Stereo;
                    SetPropertiesFromAppleLosslessChannelConfiguration(compressor, aacChannelConfiguration);
                }
            }
            else if (codec.Identifier == Vocabulary.DTSXCodecIdentifier )
            {
                compressor = CAudioCompressorInventory.CreateInstance(FilterType.DtsXCompressor);
                // Settings come from the codec's first selection and from its flat parameters; see
                // SetDTSXCompressorProperties.
                SetDTSXCompressorProperties(compressor, codec);
            }
            // Null here means the identifier matched none of the branches above.
            return compressor;
        }

        /// <summary>
        /// Input callback for the insert and overlay converters, handed to them as a
        /// CMediaFilter.GetInputSample delegate. index selects a range through AssembleRange, and
        /// outputSample is the address of a native pointer slot that receives the sample's handle.
        /// The two context pointers are not read, and every path returns ResultOK.Type, so the
        /// return value does not say whether a sample was supplied.
        /// </summary>
        private Int32 GetInput(IntPtr outputSample, Int32 index, IntPtr context1, IntPtr context2)
        {
            // A null model, for an index with no range, is not reported as an error.
            AssembleRangeModel model = AssembleRange(index);

            if (model == null)
            {
                outputSample = IntPtr.Zero;
                return ResultOK.Type;
            }

            CMediaSample sampleToLock = null;
            // The range model fills sampleToLock through the ref argument and may leave it null
            // when it has nothing to give.
            model.GetInput(ref sampleToLock);

            if (sampleToLock == null)
            {
                outputSample = IntPtr.Zero;
            }
            else
            {
                // Acquire is called before the handle is written out, so the hold on the sample is
                // taken before the native side can reach it.
                sampleToLock.Acquire();
                // Marshal.WriteIntPtr stores the sample's native handle at the address in
                // outputSample, which must point to writable memory large enough for one pointer.
                System.Runtime.InteropServices.Marshal.WriteIntPtr(outputSample, CMediaSample.getCPtr(sampleToLock).Handle);
            }

            return ResultOK.Type;
        }

        /// <summary>
        /// Builds and starts the insert and overlay converters for audio in the given format, and
        /// attaches an AudioAssembleProcessor to each range whose stream format is known. Each
        /// converter receives namedProperties just before it is started, so the ranges and their
        /// named properties, such as those added by ProcessOverlayFilter, should be in place before
        /// this call.
        /// </summary>
        public void CreateAssembleConverters(CAudioProperties properties)
        {
            // One delegate instance is created from GetInput and shared by both converters; the
            // field keeps it referenced for as long as this object lives.
            getInputSampleDelegate = this.GetInput;

            // GetType equality matches only objects whose exact type is InsertRangeModel, so an
            // instance of a subclass would not create the converter. Any throws
            // ArgumentNullException if assembleRanges is null, so this method needs the list to
            // exist.
            if (assembleRanges.Any(a => a.GetType() == typeof(InsertRangeModel)))
            {
                insertConverter = CAudioConverterInventory.CreateInstance(FilterType.InsertConverter);
                insertConverter.SetInputProperties(properties);
                insertConverter.SetProperties(namedProperties);
                // Input and output share the format from properties.GetFormat().
                insertConverter.SetOutputFormat(properties.GetFormat());
                // The two IntPtr.Zero values are the context pointers that GetInput receives and
                // does not read.
                insertConverter.SetGetInputSample(getInputSampleDelegate, IntPtr.Zero, IntPtr.Zero);
                // Begin runs only after the input format, named properties, output format and
                // callback are all set.
                insertConverter.Begin();
            }

            // The overlay converter is built the same way, for ranges of exact type
            // OverlayRangeModel; when both kinds of range exist, both converters are started here,
            // the insert one first.
            if (assembleRanges.Any(a => a.GetType() == typeof(OverlayRangeModel)))
            {
                overlayConverter = CAudioConverterInventory.CreateInstance(FilterType.OverlayConverter);
                overlayConverter.SetInputProperties(properties);
                overlayConverter.SetProperties(namedProperties);
                overlayConverter.SetOutputFormat(properties.GetFormat());
                overlayConverter.SetGetInputSample(getInputSampleDelegate, IntPtr.Zero, IntPtr.Zero);
                overlayConverter.Begin();
            }

            // A range gets a processor only when both its stream and the stream's properties are
            // non-null; the processor is built from the range's own format and the main format.
            // The as-cast yields null when the stream properties are not CAudioProperties, and
            // that null is passed on.
            foreach (AssembleRangeModel model in assembleRanges)
            {
                if (model.Stream != null && model.Stream.Properties != null)
                {
                    CAudioProperties aproperties = model.Stream.Properties as CAudioProperties;
                    model.AssembleProcessor = new AudioAssembleProcessor(aproperties, properties);
                }
            }
        }
        
        /// <summary>
        /// True only when assembleRanges exists and holds at least one range; AssembleSamples
        /// returns its input unchanged when it is false.
        /// </summary>
        public bool RequiresAssemble
        {
            get { return (assembleRanges != null && assembleRanges.Count > 0); }
        }

        /// <summary>
        /// Drains the insert converter, pushes what it released through the overlay converter, then
        /// drains the overlay converter and appends that remainder. The order keeps the pipeline
        /// intact: samples held back by the insert stage pass through the overlay before the
        /// overlay is flushed, so they too receive the overlay.
        /// </summary>
        public List<CAudioSample> FlushSamples()
        {
            List<CAudioSample> flushedSamples = CodeBookUtils.FlushAudio(this.insertConverter);
            List<CAudioSample> outSamples = CodeBookUtils.ConvertAudio(this.overlayConverter as CMediaFilter, flushedSamples, true);
            List<CAudioSample> overflushedSamples = CodeBookUtils.FlushAudio(this.overlayConverter);

            outSamples.AddRange(overflushedSamples);
            return outSamples;
        }

        /// <summary>
        /// Returns null until CreateAssembleConverters has created an insert converter, and stays
        /// null if no insert range existed.
        /// </summary>
        public CAudioConverter InsertConverter()
        {
            return insertConverter;
        }

        /// <summary>
        /// Returns the overlay converter, with the same null rule as InsertConverter.
        /// </summary>
        public CAudioConverter OvertlayConverter()
        {
            return overlayConverter;
        }
        

        /// <summary>
        /// Passes a batch through the insert stage and then the overlay stage and returns the
        /// overlay's output. When RequiresAssemble is false the very same list object is returned,
        /// so the caller cannot assume a new list.
        /// </summary>
        public List<CAudioSample> AssembleSamples(List<CAudioSample> samples )
        {
            if (!RequiresAssemble)
            {
                return samples;
            }

            List<CAudioSample> intermediateOut = CodeBookUtils.ConvertAudio(this.insertConverter as CMediaFilter, samples, true);
            // The overlay stage receives only what the insert stage produced, not the original
            // samples.
            List<CAudioSample> outSamples = CodeBookUtils.ConvertAudio(this.overlayConverter as CMediaFilter, intermediateOut, true);

            return outSamples;
        }

        /// <summary>
        /// Turns an overlay assemble filter into an OverlayRangeModel plus three named properties
        /// keyed by that range's property names. The filter is ignored unless it carries an
        /// OverlayStartTimeParam whose Value is a TimeCode, since the as-cast gives null otherwise.
        /// The assemble format written is SameAsOutput in every case, as no parameter sets it.
        /// </summary>
        public override void ProcessOverlayFilter(AssembleFilter assembleFilter)
        {
            TimeCode startTime = null;
            Capability.AssembleFormat assembleFormat = Capability.AssembleFormat.SameAsOutput;

            // With several start time parameters, the last one read decides startTime.
            foreach (Parameter parameter in assembleFilter.Parameters)
            {
                if (parameter.Identifier == Vocabulary.OverlayStartTimeParam)
                {
                    startTime = parameter.Value as TimeCode;
                }
            }
            
            if (startTime != null)
            {
                OverlayRangeModel rangeModel = null;
                // The range takes the current overlayInstance, which is incremented once per
                // accepted overlay after its properties are written, so successive overlays get
                // consecutive instance numbers.
                rangeModel = new OverlayRangeModel(assembleFilter.Stream.Name, overlayInstance);

                assembleRanges.Add(rangeModel);

                namedProperties.SetProperty(rangeModel.GetPropertyName("Id") , rangeModel.InstanceId);
                // Start time is stored as float seconds: a time code whose TimeSpan is 90 seconds
                // is written as 90.0.
                namedProperties.SetProperty(rangeModel.GetPropertyName("StartTime") , (float)startTime.ToTimeSpan().TotalSeconds);
                namedProperties.SetProperty(rangeModel.GetPropertyName("AssembleFormat"),(int)assembleFormat); 

                overlayInstance++;
            }
        }
        
        /// <summary>
        /// Applies the codec's flat parameters to the Ec3Joc compressor, then sets
        /// IntegratedLoudness from either the dialogue loudness or the Ec3JocItuLoudness value
        /// according to the gating setting. The choice is made after the loop, so parameter order
        /// does not affect it. With no gating parameter the speech-gated setting is assumed and the
        /// dialogue value is used, and with no loudness parameters that value is 0.
        /// </summary>
        private static void SetEc3JocCompressorProperties(CAudioCompressor compressor, Codec codec )
        {
            Capability.Ec3JocLoudnessGatingEnum ituLoudnessGatingSetting = Capability.Ec3JocLoudnessGatingEnum.DDP_JOC_PRO_ENC_PREPARE_DPLM_SPEECH_GATED;
            double ituLoudness = 0;
            double dialogueLoudness = 0;
            foreach (Parameter parameter in codec.Parameters)
            {
                if (parameter.Identifier == Vocabulary.Bitrate)
                {
                    // The bit rate is passed as given, without the factor of 1000 used in the AAC,
                    // Opus and DTSHD branches.
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.BitRate, (int)parameter.Value);
                }
                else if (parameter.Identifier == Vocabulary.MediaStartTimeParam)
                {
                    // A Value that is not a TimeCode gives null, and the next line then throws
                    // NullReferenceException; the end time below behaves the same way.
                    TimeCode startTime = parameter.Value as TimeCode;
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.StartTime, (float)startTime.ToTimeSpan().TotalSeconds);
                }
                else if (parameter.Identifier == Vocabulary.MediaEndTimeParam)
                {
                    TimeCode endTime = parameter.Value as TimeCode;
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.EndTime, (float)endTime.ToTimeSpan().TotalSeconds);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocDialogueLoudness)
                {
                    // Each loudness value is both sent to its own property and kept for the
                    // integrated-loudness choice after the loop.
                    dialogueLoudness = (double)parameter.Value;
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.IntegratedSpeechGatedLoudness, dialogueLoudness);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocItuLoudness)
                {
                    ituLoudness = (double)parameter.Value;
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.IntegratedLevelGatedLoudness, ituLoudness);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocLoudnessGating)
                {
                    ituLoudnessGatingSetting = EnumUtils.Parse<Capability.Ec3JocLoudnessGatingEnum>(parameter);
                    // The (int)(uint) cast goes through the enum's unsigned value; a value above
                    // Int32.MaxValue wraps to a negative int in the default unchecked context
                    // rather than throwing. The other (int)(uint) casts below work the same way.
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.IntegratedLoudnessGating, (int)(uint)ituLoudnessGatingSetting);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocSpeechPercentage)
                {
                    double param = (double)parameter.Value;
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.IntegratedSpeechPercentage, param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocLoudnessRange)
                {
                    double param = (double)parameter.Value;
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.IntegratedLoudnessRange, param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocSamplePeak)
                {
                    double param = (double)parameter.Value;
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.SamplePeak, param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocTruePeak)
                {
                    double param = (double)parameter.Value;
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.TruePeak, param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocLineModeProfile)
                {
                    Capability.Ec3JocLineModeProfileEnum param = EnumUtils.Parse<Capability.Ec3JocLineModeProfileEnum>(parameter);
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.DynamicRangeLineModeProfile, (int)(uint)param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocRFmodeProfile)
                {
                    // The RF-mode profile is parsed with the same enum as the line-mode profile
                    // and written to its own property.
                    Capability.Ec3JocLineModeProfileEnum param = EnumUtils.Parse<Capability.Ec3JocLineModeProfileEnum>(parameter);
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.DynamicRangeRFModeProfile, (int)(uint)param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocPreferredStereoDownmix)
                {
                    Capability.Ec3JocPreferredStereoDownmixEnum param = EnumUtils.Parse<Capability.Ec3JocPreferredStereoDownmixEnum>(parameter);
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.DownMixMode, (int)(uint)param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocLoRocenter)
                {
                    // Center levels use Ec3JocDownmixLevelEnum and surround levels
                    // Ec3JocDownmixSurroundLevelEnum, both cast straight to int.
                    Capability.Ec3JocDownmixLevelEnum param = EnumUtils.Parse<Capability.Ec3JocDownmixLevelEnum>(parameter);
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.LoRoCenterMixLevel, (int)param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocLtRtcenter)
                {
                    Capability.Ec3JocDownmixLevelEnum param = EnumUtils.Parse<Capability.Ec3JocDownmixLevelEnum>(parameter);
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.LtRtCenterMixLevel, (int)param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocLoRoSurround)
                {
                    Capability.Ec3JocDownmixSurroundLevelEnum param = EnumUtils.Parse<Capability.Ec3JocDownmixSurroundLevelEnum>(parameter);
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.LoRoSurroundMixLevel, (int)param);
                }
                else if (parameter.Identifier == Vocabulary.Ec3JocLtRtSurround)
                {
                    Capability.Ec3JocDownmixSurroundLevelEnum param = EnumUtils.Parse<Capability.Ec3JocDownmixSurroundLevelEnum>(parameter);
                    compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.LtRtSurroundMixLevel, (int)param);
                }
            }
            // set integrated loudness
            //
            if( ituLoudnessGatingSetting == Capability.Ec3JocLoudnessGatingEnum.DDP_JOC_PRO_ENC_PREPARE_DPLM_SPEECH_GATED )
                compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.IntegratedLoudness, dialogueLoudness);
            else 
                compressor.SetProperty(CodeBookProperty.Ec3JocCompressor.IntegratedLoudness, ituLoudness);
        }

        /// <summary>
        /// Reads two levels of selection and then the flat parameters. The codec's first parameter
        /// selection decides T1CC and the loudness mode, and the first selection inside that
        /// collection supplies the bit rate; further selections at either level are not read. The
        /// flat parameters then set LKFS, the sync interval and the start time code with its
        /// frame-rate code.
        /// </summary>
        private static void SetDTSXCompressorProperties(CAudioCompressor compressor, Codec codec)
        {
            // select the first one 
            //
            var firstSelection = codec.ParameterSelections.FirstOrDefault();
            // With no selection, or none selected, EnableT1CC, the loudness mode and the bit rate
            // are not written here at all.
            Collection iso = firstSelection != null ? firstSelection.SelectedCollection : null;
            if( iso != null )
            {
                bool t1cc = false;
                // T1CC is on only for the DTSXWithT1CC collection; any other selected collection
                // sets it to false explicitly.
                if (iso.Identifier == Vocabulary.DTSXWithT1CC)
                    t1cc = true;

                compressor.SetProperty(CodeBookProperty.DtsXCompressor.EnableT1CC, t1cc);

                foreach (Parameter parameter in iso.Parameters)
                {
                    // Either loudness identifier writes the same LoudnessMeasurement property, so
                    // the one that comes last wins.
                    if (parameter.Identifier == Vocabulary.DTSXLoudnessWithoutT1CC ||
                        parameter.Identifier == Vocabulary.DTSXLoudnessWithT1CC)
                    {
                        Capability.DTSXLoudNessMode mode = EnumUtils.Parse<Capability.DTSXLoudNessMode>(parameter);
                        compressor.SetProperty(CodeBookProperty.DtsXCompressor.LoudnessMeasurement, (int)(uint)mode);
                    }
                }

                var bitrateSelection = iso.ParameterSelections.FirstOrDefault();
                Collection bitrate = bitrateSelection != null ? bitrateSelection.SelectedCollection : null;
                if (bitrate != null)
                {
                    foreach (Parameter parameter in bitrate.Parameters)
                    {
                        if (parameter.Identifier == Vocabulary.Bitrate)
                        {
                            // A Value of 768 is sent as 768000; a null or non-int Value throws at
                            // this cast.
                            int br = (int)parameter.Value;
                            // need to convert kbps here
                            compressor.SetProperty(CodeBookProperty.DtsXCompressor.BitRate, br * 1000);
                        }
                    }
                }
            }

            // std params
            //
            foreach (Parameter parameter in codec.Parameters)
            {
                if (parameter.Identifier == Vocabulary.DTSXLkfs)
                {
                    // The Value is unboxed as double, so an int stored in it throws
                    // InvalidCastException instead of being converted.
                    compressor.SetProperty(CodeBookProperty.DtsXCompressor.LKFS, (double)parameter.Value);
                }
                else if (parameter.Identifier == Vocabulary.DTSXSyncInterval)
                {
                    compressor.SetProperty(CodeBookProperty.DtsXCompressor.SyncInterval, (int)parameter.Value);
                }
                else if (parameter.Identifier == Vocabulary.MediaStartTimeParam)
                {
                    // time code stuff
                    Dictionary<Double, uint> TcFrameMap = new Dictionary<double,uint>();
                    // Maps a frame rate to the compressor's frame-rate code. The lookup uses exact
                    // double equality, so the time code's rate has to be exactly one of these
                    // eight keys; any other rate, 48 for example, makes the indexer throw
                    // KeyNotFoundException.
                    TcFrameMap.Add(23.976, 0);
                    TcFrameMap.Add(24,     1);
                    TcFrameMap.Add(25,     2);
                    TcFrameMap.Add(29.97,  3);	
                    TcFrameMap.Add(30,     5);			
                    TcFrameMap.Add(50,     7);
                    TcFrameMap.Add(59.94,  9);
                    TcFrameMap.Add(60,     11);

                    // A Value that is not a TimeCode gives null here, and reading FrameRate on the
                    // next line throws.
                    TimeCode timecode = parameter.Value as TimeCode;
                    UInt32 tcFrameRate = TcFrameMap[timecode.FrameRate];

                    // Only the codes for 29.97 and 30 have a drop-frame variant, and a non-drop
                    // time code moves them one code up. Trace: 29.97 with DropFrame false gives 3
                    // + 1 = 4; with DropFrame true it stays 3; 25 stays 2 either way.
                    if (tcFrameRate == 3 || tcFrameRate == 5)
                    {
                        // If drop frame then use DF
                        //
                        if (!timecode.DropFrame)
                        {
                            // Using non-drop frame format
                            tcFrameRate++;
                        }
                    }

                    // The code goes to the compressor as a UInt32.
                    compressor.SetProperty(CodeBookProperty.DtsXCompressor.FrameRate, tcFrameRate );
                    // The time code is formatted with ShortTimeCodeFormat and wrapped in a CString
                    // that the using block disposes as soon as SetProperty returns.
                    using (CString tcString = new CString(timecode.ToString(Soa.Media.TimeCode.ShortTimeCodeFormat)))
                    {
                        compressor.SetProperty(CodeBookProperty.DtsXCompressor.StartTimeCode, tcString);
                    }
                }
            }
        }
    }
}
