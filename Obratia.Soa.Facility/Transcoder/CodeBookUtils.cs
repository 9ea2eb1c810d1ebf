/*
 * Drives the media filters used in transcoding and builds a Summary of stream properties. Most
 * helpers share one pattern: write a sample into a filter, then call ReadSample until it yields
 * null, because one input can produce zero, one or many outputs. A null entry in an input list
 * marks end of stream: it is copied to the output and processing stops, and in CompressAudio and
 * the single-sample ConvertAudio the filter is flushed first. Flush helpers write a null sample,
 * drain what remains, then call Flush. The Create helpers pick and set up decompressors, and a
 * true result with a null decompressor means no decompression is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obratia.Dib;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder
{
    public static class CodeBookUtils
    {
        /// <summary>
        /// Format and Meta are always set, Video only when videoProperties is non-null, and Audio
        /// only when audioProperties is non-null. Audio holds one entry per stream in enumeration
        /// order, and the ObservableCollection constructor enumerates the Select at once.
        /// </summary>
        public static Summary CreateSummary(CVideoProperties videoProperties, IEnumerable<CAudioProperties> audioProperties)
        {
            Summary summary = new Summary();
            summary.Format = new FormatSummary();
            if (videoProperties != null)
            {
                // Display aspect ratio is pixel aspect ratio times frame size. For 1440x1080 with
                // a 4/3 pixel aspect this gives 5760/3240, which is 16/9 in lowest terms. The
                // products are computed in int.
                Rational32 aspectRatio = new Rational32() { numerator = (int)((int)videoProperties.GetPixelAspectRatio().numerator * videoProperties.GetWidth()),
                    denominator = (int)((int)videoProperties.GetPixelAspectRatio().denominator * videoProperties.GetHeight()) };
                // A zero denominator (zero height or a zero pixel-aspect denominator) skips
                // Simplify, and the raw pair is stored unchanged.
                if (aspectRatio.denominator != 0)
                {
                    aspectRatio = MathUtils.Simplify(aspectRatio);
                }
                // AspectWidth takes the numerator and AspectHeight the denominator, so for 16/9
                // AspectWidth is 16 and AspectHeight is 9.
                summary.Video = new VideoSummary()
                {
                    Width = new Field<int>(videoProperties.GetWidth()), 
                    Height = new Field<int>(videoProperties.GetHeight()),
                    AspectHeight = new Field<int>((int)aspectRatio.denominator),
                    AspectWidth = new Field<int>((int)aspectRatio.numerator),
                    Interlaced = new Field<bool>(videoProperties.GetFieldOrder() > CVideoProperties.Progressive),
                    Order = new Field<bool>(videoProperties.GetFieldOrder() == CVideoProperties.UpperFieldFirst),
                    Codec = new Field<string>(videoProperties.GetFormat().ToString()),
                    Bitrate = new Field<int>((int)videoProperties.GetBitRate())
                };
                // Frames per second is the time scale over the frame duration: 30000/1001 gives
                // 29.97002… and 24000/1001 gives 23.97602….
                double fps = (double)videoProperties.GetTimeScale() / (double)videoProperties.GetFrameDuration();
                // T sets how many decimals survive truncation: 100 keeps two and 1000 keeps three.
                int T = 100;
                // Only rates strictly between 23 and 24 get three decimals, so 23.976 is kept,
                // where two decimals would give 23.97.
                if (fps > 23 && fps < 24)
                {
                    T = 1000;
                }
                // The int cast truncates rather than rounds. 23.97602 × 1000 = 23976.02 becomes
                // 23976 and then 23.976, and 29.97002 × 100 = 2997.002 becomes 29.97.
                double fr = (int)(fps * T) / (double)T;
                summary.Video.Framerate = new Field<double>(fr);
                // The whole-number rate passed to TimeCode is the truncated frame rate rounded up,
                // so 29.97 gives 30 and 23.976 gives 24.
                TimeCode timecode = new TimeCode(videoProperties.GetTimeScale(), videoProperties.GetFrameDuration(), (int)Math.Ceiling(summary.Video.Framerate.Value), false);
                // The frame count is duration divided by frame duration, with the int cast
                // dropping any fraction. A duration of 10010 with a frame duration of 1001 gives
                // 10 frames.
                timecode.TotalFrames = (int)(videoProperties.GetDuration() / videoProperties.GetFrameDuration());
                // The duration is stored as the timecode's text form, not as a number.
                summary.Format.Duration = new Field<string>(timecode.ToString());
            }
            if (audioProperties != null)
            {
                summary.Audio = new System.Collections.ObjectModel.ObservableCollection<AudioSummary>(audioProperties.Select(a => 
                    new AudioSummary()
                    { 
                        Channels = new Field<int>(a.GetChannels()),
                        Bitrate = new Field<int>((int)a.GetBitRate()),
                        BitsPerSample = new Field<int>(a.GetBitsPerSample()),
                        Samplerate = new Field<int>(a.GetSampleRate()),
                        Codec = new Field<string>(a.GetFormat().ToString())
                    })
               );
            }
            summary.Meta = new MetaSummary();

            return summary;
        }

        /// <summary>
        /// Returns an empty list when converter is null. Otherwise every input is signalled with a
        /// null sample, output 0 is drained, and Flush is called last.
        /// </summary>
        public static List<CAudioSample> FlushAudio(CMediaFilter converter)
        {
            var list = new List<CAudioSample>();

            if (converter == null) return list;

            // signal to flush resamplers
            CAudioSample zero = null;
            // A null is written to each input index so that every input stream of a multi-input
            // filter is told it has ended.
            for (int i = 0; i < converter.GetInputMediaCount(); i++)
            {
                converter.WriteSample(i, zero);
            }

            // get remainders
            CMediaSample rem = null;
            do
            {
                // Only output 0 is read, both here and in ConvertAudio.
                converter.ReadSample(0, out rem);
                if (rem != null)
                {
                    // Each read sample is upcast to an audio sample for the result, and the
                    // media-sample handle returned by ReadSample is disposed right after.
                    list.Add(CAudioSample.Upcast(rem));
                    rem.Dispose();
                }
            }
            while (rem != null);

            // trigger resampler to process remainders
            converter.Flush();

            return list;
        }

        /// <summary>
        /// Same flush sequence for a single-stream compressor. The returned samples are not
        /// disposed here, so the caller owns them.
        /// </summary>
        public static List<CAudioSample> FlushAudioCompressor(CAudioCompressor compressor)
        {
            var list = new List<CAudioSample>();

            if (compressor == null) return list;

            // signal to flush resamplers
            CAudioSample zero = null;
            compressor.WriteSample(zero);

            // get remainders
            CAudioSample rem = null;
            do
            {
                compressor.ReadSample(out rem);
                if (rem != null)
                {
                    list.Add(rem);
                }
            }
            while (rem != null);

            // trigger resampler to process remainders
            compressor.Flush();

            return list;
        }

        /// <summary>
        /// A null sample means end of stream. The result is then the converter's flushed remainder
        /// followed by a null marker, so later stages also see the end.
        /// </summary>
        public static List<CAudioSample> ConvertAudio(CMediaFilter converter, CAudioSample sample, bool dispose)
        {
            if (sample == null)
            {
                var list = new List<CAudioSample>();
                list.AddRange(CodeBookUtils.FlushAudio(converter));
                list.Add(null);
                return list;
            }
            else
            {
                // A non-null sample is wrapped in a one-element list and written to input 0.
                return CodeBookUtils.ConvertAudio(converter, new List<CAudioSample>() { sample }, dispose);
            }
        }

        /// <summary>
        /// Defaults the input index to 0.
        /// </summary>
        public static List<CAudioSample> ConvertAudio(CMediaFilter converter, List<CAudioSample> samples, bool dispose)
        {
            return CodeBookUtils.ConvertAudio(converter, samples, 0, dispose);
        }

        /// <summary>
        /// With a null converter the same list object is returned and dispose is not applied.
        /// Entries after the first null are ignored.
        /// </summary>
        public static List<CAudioSample> ConvertAudio(CMediaFilter converter, List<CAudioSample> samples, int index, bool dispose)
        {
            if (converter == null) return samples;

            var list = new List<CAudioSample>();

            foreach (CAudioSample sample in samples)
            {
                // The null terminator is copied and the loop stops. This overload does not flush,
                // so remainders stay in the converter.
                if (sample == null)
                {
                    list.Add(null);
                    break;
                }
                else if (sample.GetDuration() > 0)
                {
                    // The sample is written to the given input index, while output is always read
                    // from index 0.
                    converter.WriteSample(index, sample);
                    if (sample != null)
                    {
                        // With dispose set, the caller's sample is released right after the write
                        // and must not be used afterwards.
                        if (dispose) sample.Dispose();
                    }

                    CMediaSample reading = null;
                    // A single write can produce several outputs or none, so reading continues
                    // until the converter returns null.
                    do
                    {
                        converter.ReadSample(0, out reading);
                        if (reading != null)
                        {
                            list.Add(CAudioSample.Upcast(reading));
                            reading.Dispose();
                        }
                    }
                    while (reading != null);
                }
            }

            return list;
        }

        /// <summary>
        /// Writes a null sample to mark the end, collects the remaining decoded frames, then calls
        /// Flush. The caller owns the returned frames.
        /// </summary>
        public static List<CVideoSample> FlushVideoDecompressor(CVideoDecompressor converter)
        {
            var list = new List<CVideoSample>();

            if (converter == null) return list;

            // signal to flush 
            CVideoSample zero = null;
            converter.WriteSample(zero);

            //// get remainders
            CVideoSample rem = null;
            do
            {
                converter.ReadSample(out rem);
                if (rem != null)
                {
                    list.Add(rem);
                }
            }
            while (rem != null);

            // trigger resampler to process remainders
            converter.Flush();

            return list;
        }

        /// <summary>
        /// With a null decompressor the input list itself is returned untouched. Decoded frames are
        /// collected without being disposed.
        /// </summary>
        public static List<CVideoSample> DecompressVideo(
            CVideoDecompressor decompressor,
            List<CVideoSample> samples,
            bool dispose,
            bool clearBuffer)
        {
            if (decompressor == null)
                return samples;
            List<CVideoSample> list = new List<CVideoSample>();
            foreach (CVideoSample sample in samples)
            {
                if (sample == null)
                {
                    list.Add(null);
                    break;
                }
                else
                {
                    // Samples whose duration is zero or less are skipped without being written or
                    // disposed.
                    if (sample.GetDuration() <= 0L)
                        continue;
                    decompressor.WriteSample(sample);
                    if (sample != null)
                    {
                        // clearBuffer detaches the sample's data reference after it has been
                        // written. It runs before the optional Dispose, so both can apply.
                        if (clearBuffer)
                            sample.SetDataReference(null);
                        if (dispose)
                            sample.Dispose();
                    }
                    CVideoSample reading = null;
                    do
                    {
                        decompressor.ReadSample(out reading);
                        if (reading != null)
                            list.Add(reading);
                    }
                    while (reading != null);
                }
            }
            return list;
        }

        /// <summary>
        /// Same flush sequence as the video decompressor, for audio.
        /// </summary>
        public static List<CAudioSample> FlushAudioDecompressor(CAudioDecompressor decompressor)
        {
            List<CAudioSample> list = new List<CAudioSample>();

            if (decompressor == null) return list;

            // signal to flush 
            CAudioSample zero = null;
            decompressor.WriteSample(zero);

            // get remainders
            CAudioSample rem = null;
            do
            {
                decompressor.ReadSample(out rem);
                if (rem != null)
                {
                    list.Add(rem);
                }
            }
            while (rem != null);

            // trigger resampler to process remainders
            decompressor.Flush();

            return list;
        }

        /// <summary>
        /// Mirrors DecompressVideo for audio. The null terminator is copied without flushing the
        /// decompressor.
        /// </summary>
        public static List<CAudioSample> DecompressAudio(CAudioDecompressor decompressor, List<CAudioSample> samples, bool dispose, bool clearBuffer)
        {
            if (decompressor == null) return samples;
            var list = new List<CAudioSample>();
            foreach (CAudioSample sample in samples)
            {
                if (sample == null)
                {
                    list.Add(null);
                    break;
                }
                else if (sample.GetDuration() > 0)
                {
                    decompressor.WriteSample(sample);
                    if (sample != null)
                    {
                        if (clearBuffer) sample.SetDataReference(null);
                        if (dispose) sample.Dispose();
                    }

                    CAudioSample reading = null;
                    do
                    {
                        decompressor.ReadSample(out reading);
                        if (reading != null)
                        {
                            list.Add(reading);
                        }
                    }
                    while (reading != null);
                }
            }
            return list;
        }

        /// <summary>
        /// Unlike the other processing helpers, this one flushes the compressor when it meets the
        /// null terminator. The output then ends with the remaining encoded samples followed by
        /// null.
        /// </summary>
        public static List<CAudioSample> CompressAudio(CAudioCompressor compressor, List<CAudioSample> samples,
            bool dispose, bool clearBuffer)
        {
            if (compressor == null) return samples;

            var list = new List<CAudioSample>();

            foreach (CAudioSample sample in samples)
            {
                if (sample == null)
                {
                    list.AddRange(CodeBookUtils.FlushAudioCompressor(compressor));
                    list.Add(null);
                    break;
                }
                else if (sample.GetDuration() > 0)
                {
                    // The null check done earlier means the sample is known to be non-null here,
                    // so clearBuffer and dispose act on it directly.
                    compressor.WriteSample(sample);
                    if (clearBuffer) sample.SetDataReference(null);
                    if (dispose) sample.Dispose();

                    CAudioSample reading = null;
                    do
                    {
                        compressor.ReadSample(out reading);
                        if (reading != null)
                        {
                            list.Add(reading);
                        }
                    }
                    while (reading != null);
                }
            }

            return list;
        }

        /// <summary>
        /// Flushes a video converter: a null sample marks the end, the remaining frames are
        /// drained, and then Flush is called.
        /// </summary>
        public static List<CVideoSample> FlushVideoConverter(CVideoConverter converter)
        {
            var list = new List<CVideoSample>();

            if (converter == null) return list;

            // signal to flush 
            CVideoSample zero = null;
            converter.WriteSample(zero);

            // get remainders
            CVideoSample rem = null;
            do
            {
                converter.ReadSample(out rem);
                if (rem != null)
                {
                    list.Add(rem);
                }
            }
            while (rem != null);

            // trigger resampler to process remainders
            converter.Flush();

            return list;
        }

        /// <summary>
        /// A null mpl yields ResultOK without touching the samples, and so does an empty list.
        /// Processing stops at the first failing sample and returns its failure, so later samples
        /// are not converted.
        /// </summary>
        public static Result ConvertMetadata(CIndexerTraverser subtitleTraverser, CMetadataConverter subtitleConverter,
            CMetadataConverter mpl, List<CVideoSample> samples, Queue<CMetadata> metadata)
        {
            Result result = new ResultOK();
            if (mpl != null)
            {
                foreach (CVideoSample sample in samples)
                {
                    result = ConvertMetadata(subtitleTraverser, subtitleConverter, mpl, sample, metadata);
                    if (result.Failed()) break;
                }
            }
            return result;
        }

        /// <summary>
        /// When both subtitle objects are given, caption data from one subtitle sample is merged
        /// into the video sample's metadata first. The sample is then passed through mpl, and the
        /// metadata of every output is queued. mpl is not null-checked here.
        /// </summary>
        public static Result ConvertMetadata(CIndexerTraverser subtitleTraverser, CMetadataConverter subtitleConverter,
            CMetadataConverter mpl, CVideoSample sample, Queue<CMetadata> metadata)
        {
            Result result = new ResultOK();

            if (subtitleTraverser != null && subtitleConverter != null)
            {
                CMediaSample subtitled = null;
                int actionNeeded = 0;
                CSubtitleSample units = null;
                // units stays null when the traverser has no subtitle sample, and it is still
                // passed to Convert.
                subtitleTraverser.ReadSubtitleSample(0, ref units);
                // The subtitle is fed on input 1 before the video sample on input 0. The result of
                // the second call is what lands in subtitled.
                subtitleConverter.Convert(
                    units, 1, ref subtitled, ref actionNeeded);
                subtitleConverter.Convert(
                    sample, 0, ref subtitled, ref actionNeeded);
                if (units != null)
                {
                    units.Dispose();
                }

                if (subtitled != null)
                {
                    CMetadata sampleMeta = sample.GetMetadata();
                    CMetadata subtitleMeta = subtitled.GetMetadata();

                    // These early returns skip the mpl step, so nothing is queued for this sample.
                    if (subtitleMeta == null) return new ResultInvalidOperation("Internal Error: subtitle sample has no metadata");

                    if (!subtitleMeta.ContainsElement(MetadataType.A53C708UserData))
                        return new ResultInvalidOperation("Internal Error: subtitle sample has no A53C708UserData metadata");
                    if (sampleMeta != null)
                    {
                        // The sample's existing A53C708UserData element is removed before the
                        // merge, so the caption element afterwards comes from the subtitle
                        // metadata, which was just checked to contain one.
                        sampleMeta.RemoveElement(MetadataType.A53C708UserData);
                        sampleMeta.Merge(subtitleMeta);
                    }

                    // The metadata objects fetched with GetMetadata are disposed here, along with
                    // the subtitled sample. The video sample itself stays alive for the mpl step.
                    subtitleMeta.Dispose();
                    if (sampleMeta != null)
                    {
                        sampleMeta.Dispose();
                    }

                    subtitled.Dispose();
                }
            }

            CMediaSample media = null;
            if (sample != null)
            {
                media = CMediaSample.Upcast(sample);
            }

            CMediaSample convertedSample = null;
            // The media handle is disposed before the result is checked, so it is released on
            // failure too.
            result = mpl.WriteSample(media);
            if (media != null)
            {
                media.Dispose();
            }
            if (result.Failed())
            {
                return result;
            }
            // Any failing read returns at once. Metadata already queued from earlier outputs stays
            // in the queue.
            do
            {
                result = mpl.ReadSample(out convertedSample);
                if (result.Failed())
                {
                    return result;
                }
                if (convertedSample != null)
                {
                    // The queue receives each output's metadata in read order. Those objects are
                    // not disposed here, so the consumer of the queue owns them.
                    metadata.Enqueue(convertedSample.GetMetadata());
                    convertedSample.Dispose();
                }
            } while (convertedSample != null);

            return result;
        }

        /// <summary>
        /// Same loop as the subtitle overload, without subtitle merging. It stops at the first
        /// failure.
        /// </summary>
        public static Result ConvertMetadata(CMetadataConverter mpl, List<CVideoSample> samples, Queue<CMetadata> metadata)
        {
            Result result = new ResultOK();
            if (mpl != null)
            {
                foreach (CVideoSample sample in samples)
                {
                    result = ConvertMetadata(mpl, sample, metadata);
                    if (result.Failed()) break;
                }
            }
            return result;
        }

        /// <summary>
        /// A failed write does not return early: outputs are still drained, and the write result is
        /// returned unless a read fails.
        /// </summary>
        public static Result ConvertMetadata(CMetadataConverter mpl, CVideoSample sample, Queue<CMetadata> metadata)
        {
            Result result = new ResultOK();

            CMediaSample media = null;
            if (sample != null)
            {
                // A null sample is written as a null media sample.
                media = CMediaSample.Upcast(sample);
            }

            result= mpl.WriteSample(media);
            if (media != null)
            {
                media.Dispose();
            }

            while (true)
            {
                CMediaSample convertedSample = null;
                Result readResult = mpl.ReadSample(out convertedSample);
                // The loop ends as soon as no output comes back, before the read result is
                // checked, so a failed read with no output is not reported.
                if (convertedSample == null) break;
                if (readResult.Failed())
                {
                    return readResult;
                }
                metadata.Enqueue(convertedSample.GetMetadata());
                convertedSample.Dispose();
            }

            return result;
        }
        /// <summary>
        /// Video counterpart of the list-based ConvertAudio. The null terminator is copied without
        /// flushing.
        /// </summary>
        public static List<CVideoSample> ConvertVideo(CVideoConverter converter, List<CVideoSample> samples, bool dispose)
        {
            if (converter == null) return samples;

            var list = new List<CVideoSample>();

            foreach (CVideoSample sample in samples)
            {
                if (sample == null)
                {
                    list.Add(null);
                    break;
                }
                else if (sample.GetDuration() > 0)
                {
                    converter.WriteSample(sample);
                    if (sample != null)
                    {
                        if (dispose) sample.Dispose();
                    }

                    CVideoSample reading = null;
                    do
                    {
                        converter.ReadSample(out reading);
                        if (reading != null)
                        {
                            list.Add(reading);
                        }
                    }
                    while (reading != null);
                }
            }

            return list;
        }

        /// <summary>
        /// Drains and disposes every converted frame at once and returns only a status. ResultOK is
        /// returned when converter is null or when no write fails with details.
        /// </summary>
        public static Result ConvertVideoWithStatus(CVideoConverter converter, List<CVideoSample> samples, bool dispose)
        {
            Result result = new ResultOK();

            if (converter == null)
            {
                return result;
            }

            var list = new List<CVideoSample>();

            foreach (CVideoSample sample in samples)
            {
                if (sample == null)
                {
                    list.Add(null);
                    break;
                }
                else if (sample.GetDuration() > 0)
                {
                    Result writeResult = converter.WriteSample(sample);
                    if (sample != null)
                    {
                        if (dispose) sample.Dispose();
                    }
                    // A failed write is returned only when it carries details. A failure whose
                    // GetDetails is null lets processing continue.
                    if (writeResult.Failed() && writeResult.GetDetails() != null)
                    {
                        return writeResult;
                    }

                    CVideoSample reading = null;
                    do
                    {
                        converter.ReadSample(out reading);
                        if (writeResult.Failed() && writeResult.GetDetails() != null)
                        {
                            return writeResult;
                        }
                        if (reading != null)
                        {
                            reading.Dispose();
                        }
                    }
                    while (reading != null);
                }
            }

            return result;
        }

        /// <summary>
        /// Same as the generic overload with alpha set to false.
        /// </summary>
        public static bool CreateVideoDecompressor(CVideoProperties videoProperties, out CVideoDecompressor videoDecompressor)
        {
            return CreateVideoDecompressor(videoProperties, false, out videoDecompressor);
        }

        /// <summary>
        /// Only when accelerate is set and the input is MJPEG2000 is the JPEG 2000 filter built
        /// from the inventory and given device and memory settings. Every other case falls through
        /// to the generic overload, and the hardware arguments are then ignored.
        /// </summary>
        public static bool CreateVideoDecompressor(
            CVideoProperties videoProperties,
            bool alpha,
            bool accelerate,
            bool cudaMode,
            int deviceNumber,
            int memoryLimit,
            int tileLimit,
            int queueSize,
            out CVideoDecompressor videoDecompressor)
        {
            if (accelerate)
            {
                if (videoProperties.GetFormat() == VideoFormat.MJPEG2000)
                {
                    videoDecompressor = CVideoDecompressorInventory.CreateInstance(
                        FilterType.ComprimatoJpeg2000Decompressor);

                    if (videoDecompressor != null)
                    {
                        // The compute mode is 2 when cudaMode is set and 1 otherwise.
                        int computeMode = cudaMode ? 2 : 1;
                        videoDecompressor.SetProperty(
                            CodeBookProperty.ComprimatoJpeg2000Compressor.ComputeMode, computeMode);
                        videoDecompressor.SetProperty(
                            CodeBookProperty.ComprimatoJpeg2000Compressor.DeviceIndex, deviceNumber);
                        videoDecompressor.SetProperty(
                            CodeBookProperty.ComprimatoJpeg2000Compressor.MemoryLimit, memoryLimit);
                        videoDecompressor.SetProperty(
                            CodeBookProperty.ComprimatoJpeg2000Compressor.TileLimit, tileLimit);
                        videoDecompressor.SetProperty(
                            CodeBookProperty.ComprimatoJpeg2000Compressor.QueueSize, queueSize);
                        videoDecompressor.SetInputProperties(videoProperties);
                        CFourList outputFormats = videoDecompressor.GetOutputFormats();
                        // The first listed output format is chosen. Begin runs only when at least
                        // one format exists, yet true is still returned when none does, leaving
                        // the filter not started.
                        if (outputFormats.GetCount() > 0)
                        {
                            uint outputFormat;
                            outputFormats.GetValue(0, out outputFormat);
                            videoDecompressor.SetOutputFormat(outputFormat);
                            videoDecompressor.SetProperty(VideoProperty.AlphaChannel, alpha);
                            videoDecompressor.Begin();
                        }
                        outputFormats.Dispose();
                        return true;
                    }
                    // A failed creation returns false without trying the generic decompressors.
                    return false;
                }
            }

            return CreateVideoDecompressor(videoProperties, alpha, out videoDecompressor);
        }

        /// <summary>
        /// True when the format's canonical family is YUV or RGB. For example, any format that
        /// GetCanonicalFormat maps to VideoFormat.RGB counts as uncompressed.
        /// </summary>
        public static bool IsVideoUncompressed(uint inFormat)
        {
            uint format = VideoFormat.GetCanonicalFormat(inFormat);
            if (format == VideoFormat.YUV || format == VideoFormat.RGB)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the first valid decompressor from the inventory. The list is disposed by the using
        /// block once element 0 is taken. When a decompressor is found it is configured, started
        /// when an output format exists, and true is returned. Otherwise true with a null
        /// decompressor means the input needs no decoding, and false means no decoder matches.
        /// </summary>
        public static bool CreateVideoDecompressor(CVideoProperties videoProperties, bool alpha, out CVideoDecompressor videoDecompressor)
        {
            uint format;

            // check for video decompressor compatibility
            using (CVideoDecompressorList inverse = CVideoDecompressorFilterInventory.GetValidComponents(videoProperties))
            {
                videoDecompressor = inverse.Get(0);
            }

            if (videoDecompressor != null)
            {
                // setup the video decompressor
                videoDecompressor.SetInputProperties(videoProperties);
                using (CFourList outputFormats = videoDecompressor.GetOutputFormats())
                {
                    if (outputFormats.GetCount() > 0)
                    {
                        uint outputFormat;
                        outputFormats.GetValue(0, out outputFormat);
                        videoDecompressor.SetOutputFormat(outputFormat);

                        // The format actually set is read back from the filter. If it is the one
                        // the inline comment labels y416, Packed444AYUV_16 is selected instead.
                        if ((outputFormat = videoDecompressor.GetOutputFormat()) == 0x79343136 /* y416 */)
                        {
                            videoDecompressor.SetOutputFormat(VideoFormat.Packed444AYUV_16);
                        }

                        videoDecompressor.SetProperty(VideoProperty.AlphaChannel, alpha);
                        videoDecompressor.Begin();
                    }
                }
                return true;
            }

            // if the video decompressor is YUV or RGB then there is no need to decompress
            if (IsVideoUncompressed(videoProperties.GetFormat()))
            {
                return true;
            }

            format = videoProperties.GetFormat();
            // Raw planar and packed formats count as not needing a decoder, and so does a format
            // of 0.
            if (format == 0 || format == VideoFormat.Planar411YVU || format == VideoFormat.Planar420YVU || format == VideoFormat.Planar422YVU || format == VideoFormat.Planar444YVU || format == VideoFormat.Planar411YUV || format == VideoFormat.Planar420YUV || format == VideoFormat.Planar422YUV || format == VideoFormat.Planar444YUV || format == VideoFormat.Packed422UYVY || format == VideoFormat.Packed422YUYV || format == VideoFormat.Packed422UYVY_16 || format == VideoFormat.Packed422UYVY_10 || format == VideoFormat.Packed444VYU || format == VideoFormat.PackedARGB || format == VideoFormat.PackedBGRA || format == VideoFormat.PackedRGBA || format == VideoFormat.PackedBGR || format == VideoFormat.PackedRGB || format == VideoFormat.PackedRGB_48B || format == VideoFormat.PackedBGRA_64 || format == VideoFormat.Planar420YUV_10L || format == VideoFormat.Planar422YUV_10L || format == VideoFormat.Planar444YUV_12L || format == VideoFormat.PackedRGB_48)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Identical selection and setup to CreateVideoDecompressor except that Begin is never
        /// called. The caller must start the filter after any further configuration.
        /// </summary>
        public static bool CreateOnlyVideoDecompressor(CVideoProperties videoProperties, bool alpha, out CVideoDecompressor videoDecompressor)
        {
            uint format;

            // check for video decompressor compatibility
            using (CVideoDecompressorList inverse = CVideoDecompressorFilterInventory.GetValidComponents(videoProperties))
            {
                videoDecompressor = inverse.Get(0);
            }

            if (videoDecompressor != null)
            {
                // setup the video decompressor
                videoDecompressor.SetInputProperties(videoProperties);
                using (CFourList outputFormats = videoDecompressor.GetOutputFormats())
                {
                    if (outputFormats.GetCount() > 0)
                    {
                        uint outputFormat;
                        outputFormats.GetValue(0, out outputFormat);
                        videoDecompressor.SetOutputFormat(outputFormat);

                        if ((outputFormat = videoDecompressor.GetOutputFormat()) == 0x79343136 /* y416 */)
                        {
                            videoDecompressor.SetOutputFormat(VideoFormat.Packed444AYUV_16);
                        }

                        videoDecompressor.SetProperty(VideoProperty.AlphaChannel, alpha);
                    }
                }
                return true;
            }

            // if the video decompressor is YUV or RGB then there is no need to decompress
            if (IsVideoUncompressed(videoProperties.GetFormat()))
            {
                return true;
            }

            format = videoProperties.GetFormat();
            if (format == 0 || format == VideoFormat.Planar411YVU || format == VideoFormat.Planar420YVU || format == VideoFormat.Planar422YVU || format == VideoFormat.Planar444YVU || format == VideoFormat.Planar411YUV || format == VideoFormat.Planar420YUV || format == VideoFormat.Planar422YUV || format == VideoFormat.Planar444YUV || format == VideoFormat.Packed422UYVY || format == VideoFormat.Packed422YUYV || format == VideoFormat.Packed422UYVY_16 || format == VideoFormat.Packed422UYVY_10 || format == VideoFormat.Packed444VYU || format == VideoFormat.PackedARGB || format == VideoFormat.PackedBGRA || format == VideoFormat.PackedRGBA || format == VideoFormat.PackedBGR || format == VideoFormat.PackedRGB || format == VideoFormat.PackedRGB_48B || format == VideoFormat.PackedBGRA_64 || format == VideoFormat.Planar420YUV_10L || format == VideoFormat.Planar422YUV_10L || format == VideoFormat.Planar444YUV_12L || format == VideoFormat.PackedRGB_48)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Listed PCM formats return true with a null decompressor, meaning no decoding. Otherwise
        /// the first valid component is chosen and given only its input properties: no output
        /// format is set and Begin is not called, so the caller must finish setup.
        /// </summary>
        public static bool CreateAudioDecompressor(CAudioProperties audioProperties, out CAudioDecompressor audioDecompressor)
        {
            audioDecompressor = null;

            uint format = audioProperties.GetFormat();
            if (format == AudioFormat.Float32L || format == AudioFormat.Float32B || format == AudioFormat.Int8 || format == AudioFormat.UInt8 || format == AudioFormat.Int16L || format == AudioFormat.Int16B || format == AudioFormat.Int20L || format == AudioFormat.Int20B || format == AudioFormat.Int24L || format == AudioFormat.Int24B || format == AudioFormat.Int32B || format == AudioFormat.Int32L)
            {
                return true;
            }

            CAudioDecompressorList inverse = CAudioDecompressorFilterInventory.GetValidComponents(audioProperties);
            audioDecompressor = inverse.Get(0);
            // The component list is disposed after element 0 is taken, and false is returned when
            // nothing matched.
            inverse.Dispose();
            if (audioDecompressor == null)
            {
                return false;
            }
            audioDecompressor.SetInputProperties(audioProperties);

            return true;
        }
    }
}
