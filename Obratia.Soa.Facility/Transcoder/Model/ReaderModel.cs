/*
 * Opens one input media file through a container reader, sets the reader up from the container's
 * parameters, and hands the samples it reads to per-essence StreamModel queues. Create checks the
 * media and container, picks the input path, applies reader properties and builds stream models,
 * trim ranges and loop settings. Configure must then index the file, assign stream properties and
 * create decompressors before Start launches one thread per stream model plus ReaderThread.
 * ReaderThread keeps picking the ready track that has read the least time and lets its TrackModel
 * read, trim, decompress and submit samples. AutoAudioTrackModel replaces the per-track audio
 * handling in auto mode, merging every audio track through a fan-in converter, and a null
 * submitted to each stream marks its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Media;
using System.IO;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Reader side of a transcode graph: one instance owns one container reader and the compressed
    /// and decompressed stream models fed from it; Create is the only way to build one.
    /// </summary>
    public class ReaderModel : IReaderModel, IStreamSource, IAutoStreamSource
    {
        /// <summary>
        /// Factory that returns null and fills messages when the input cannot be read; otherwise it
        /// returns a model that still needs Configure before Start. The auto flag must be set
        /// before CreateContainerReader runs, because that method reads it.
        /// </summary>
        public static ReaderModel Create
            (
            UInt32 format,
            Obratia.Soa.Vocabulary.Media media,
            Obratia.Soa.Vocabulary.Container container,
            TranscoderType transcoderType,
            out MessageList messages
            )
        {
            // This list is separate from the instance messages field, which later calls fill and
            // Messages exposes.
            messages = new MessageList();

            // Nothing is created without both inputs; the caller gets null and one message.
            if (media == null || container == null)
            {
                messages.Add("Input missing media or container");
                return null;
            }

            ReaderModel readerModel = new ReaderModel();
            readerModel.media = media;
            readerModel.containerFormat = format;
            // containerFormat may be overwritten with the probed format in auto mode, so the
            // requested format is kept apart; Clone, ReadTimecode and loop re-initialisation all
            // reopen the file with it.
            readerModel.originalContainerFormat = format;
            readerModel.container = container;
            readerModel.transcoderType = transcoderType;

            // ReaderThread uses flip to change how it picks the next track to read, so only
            // DirectShow input gets the stricter ordering.
            readerModel.flip = format == Obratia.Dib.ContainerFormat.DirectShow;

            // UInt32.MaxValue means no explicit format was requested and the reader format is
            // probed. Auto mode is chosen unless the first enabled audio stream carries
            // PreserveAudioTracksParam set to true; with no enabled audio stream at all, auto is
            // true.
            if (format == UInt32.MaxValue)
            {
                Obratia.Soa.Vocabulary.Stream audioStream =
                    container.EnabledStreams.Where(s => s.Essence == EssenceType.Audio)
                    .FirstOrDefault();

                Parameter preserveAudioTracksParam = null;
                if (audioStream != null)
                {
                    preserveAudioTracksParam = audioStream.Parameters.Where(p => p.Identifier == Vocabulary.PreserveAudioTracksParam)
                        .FirstOrDefault();
                }

                if (preserveAudioTracksParam != null && (bool)preserveAudioTracksParam.Value == true)
                {
                    // With auto false and no explicit format, CreateContainerReader still probes
                    // the format but audio is read per track by TrackModel instead of being merged
                    // by AutoAudioTrackModel.
                    readerModel.auto = false;
                }
                else
                {
                    readerModel.auto = true;
                }
            }

            string inputFilePath = null;
            // For EDL input the reader opens the playlist, not a media file: the first file whose
            // local path contains ".smil" anywhere in it is used, and without one Create fails.
            if (format == Obratia.Dib.ContainerFormat.EDL)
            {
                // Find the smil file
                var smilFile = media.Files
                    .Where(f => f.Location != null && f.Location.Value.LocalPath.Contains(".smil"))
                    .FirstOrDefault();

                if (smilFile != null)
                {
                    inputFilePath = smilFile.Location.Value.LocalPath;
                }
                else
                {
                    messages.Add("The input media file format is Camera but no Playlist files (e.g. SMIL) were input.");
                    return null;
                }
            }
            else
            {
                // Prefers the file whose Aspect is Guid.Empty. Otherwise it takes the first file. A
                // message is reported when Files is empty or that file has no Location.
                var file = media.Files
                    .Where(f => f.Aspect == Guid.Empty)
                    .FirstOrDefault() ?? media.Files.FirstOrDefault();

                if (file == null || file.Location == null || file.Location.Value == null)
                {
                    messages.Add("Input media has no file location");
                    return null;
                }
                inputFilePath = file.Location.Value.LocalPath;
            }

            // For Reader Auto container format doesn't know the instant the object is created
            readerModel.inputMediaPath = inputFilePath;
            // In auto mode this call also creates a new AutoAudioTrackModel and may replace
            // containerFormat with the probed format; a null reader means no reader accepted the
            // path and format.
            readerModel.containerReader = readerModel.CreateContainerReader(readerModel.inputMediaPath, format);
            if (readerModel.containerReader == null)
            {
                messages.Add("The input media file format is not supported");
                return null;
            }

            // The start-reference choice is parsed into EStartReference and passed as an int, and
            // only when the parameter is enabled.
            Parameter startReferenceParam = container.Parameters.Where(p => p.Identifier == Vocabulary.StartReferenceParam)
                .FirstOrDefault();
            if (startReferenceParam != null && startReferenceParam.Enabled)
            {
                readerModel.containerReader.SetProperty(ContainerProperty.Mpeg2TransportContainerReader.ReferenceMode,
                        (int)EnumUtils.Parse<EStartReference>(startReferenceParam));
            }

            Parameter loopMediaTimeParam = container.Parameters.Where(p => p.Identifier == Vocabulary.LoopMediaTimeParam)
                .FirstOrDefault();
            if (loopMediaTimeParam != null && loopMediaTimeParam.Enabled)
            {
                // loopTimeCode stays null when the value is not a TimeCode; any non-null value
                // turns on loop mode in VerifyLoopSettings, CreateTracks and ReaderThread.
                readerModel.loopTimeCode = loopMediaTimeParam.Value as TimeCode;
            }

            Parameter openFileParameter = container.Parameters.Where(p => p.Identifier == Vocabulary.OpenFile)
                .FirstOrDefault();
            Parameter openFileTimeoutParameter = container.Parameters.Where(p => p.Identifier == Vocabulary.OpenFileTimeout)
                .FirstOrDefault();
            // Both parameters are kept so Configure can apply the timeout again after the reader
            // has been indexed.
            readerModel.openFileParameter = openFileParameter;
            readerModel.openFileTimeoutParameter = openFileTimeoutParameter;
            if (openFileParameter != null && (bool)openFileParameter.Value)
            {
                // The timeout parameter is in seconds and the property in milliseconds; with the
                // open-file flag set and no timeout parameter, 1000 ms is used, and a timeout of
                // 30 gives 30000.
                int readTimeoutMs = 1000;
                if (openFileTimeoutParameter != null)
                {
                    readTimeoutMs = readTimeoutMs * (int)openFileTimeoutParameter.Value;
                }
                readerModel.containerReader.SetProperty(ContainerProperty.ContainerReader.ReadTimeout, readTimeoutMs);
            }

            Parameter ignoreMarkinMarkoutParam = container.Parameters.Where(p => p.Identifier == Vocabulary.IgnoreMarkinMarkout)
                .FirstOrDefault();
            if (ignoreMarkinMarkoutParam != null && (bool)ignoreMarkinMarkoutParam.Value)
            {
                readerModel.containerReader.SetProperty(ContainerProperty.TifoContainerReader.IngnoreMarkInMarkOut, true);
            }

            Parameter tifoEOSReadMarginParam = container.Parameters.Where(p => p.Identifier == Vocabulary.TifoEOSReadMargin)
                .FirstOrDefault();
            // The margin is given in megabytes and converted to bytes, so 4 becomes 4 * 1024 *
            // 1024 = 4194304; it is applied whenever the parameter exists, whether or not it is
            // enabled.
            if (tifoEOSReadMarginParam != null)
            {
                int eosMarginInMegs = (int)tifoEOSReadMarginParam.Value;
                readerModel.containerReader.SetProperty(ContainerProperty.ContainerReader.ReadMargin,
                    eosMarginInMegs * 1024 * 1024);
            }

            Parameter redHalfResolutionParam = container.Parameters.Where(p => p.Identifier == Vocabulary.R3DHalfResolution)
                .FirstOrDefault();
            // The decode mode is set only when the R3DHalfResolution parameter exists; without it
            // the reader's own default stays.
            if (redHalfResolutionParam != null)
            {
                if ((bool)redHalfResolutionParam.Value == true)
                {
                    // half resolution
                    readerModel.containerReader.SetProperty(ContainerProperty.RedContainerReader.DecodeMode, 1145590343);
                }
                else
                {
                    // full resolution
                    readerModel.containerReader.SetProperty(ContainerProperty.RedContainerReader.DecodeMode, 1145459280);
                }
            }

            Parameter redLightSpeedParam = container.Parameters.Where(p => p.Identifier == Vocabulary.R3DLightSpeed)
                .FirstOrDefault();
            // Processing mode is 1 when R3DLightSpeed is true and 0 when it is false; without the
            // parameter nothing is set.
            if (redLightSpeedParam != null)
            {
                if ((bool)redLightSpeedParam.Value == true)
                {
                    readerModel.containerReader.SetProperty(ContainerProperty.RedContainerReader.ProcessingMode, 1);
                }
                else
                {
                    readerModel.containerReader.SetProperty(ContainerProperty.RedContainerReader.ProcessingMode, 0);
                }
            }

            Parameter useSMILTimecode = container.Parameters.Where(p => p.Identifier == Vocabulary.UseSMILFileTimecode)
                .FirstOrDefault();
            // When set, the EDL reader is told to use the SMIL file's start timecode (UseSOM).
            if (useSMILTimecode != null && (bool)useSMILTimecode.Value)
            {
                readerModel.containerReader.SetProperty(ContainerProperty.EdlContainerReader.UseSOM, true);
            }

            // DirectShow-only settings: AlwaysUseVirtualFlip is applied whatever its Enabled flag,
            // while ForceDecoder is applied only when enabled and non-null. Each CString is
            // disposed right after SetProperty.
            if (format == Obratia.Dib.ContainerFormat.DirectShow)
            {
                foreach (Parameter param in container.Parameters)
                {
                    if (param.Identifier == Vocabulary.AlwaysUseVirtualFlip)
                    {
                        bool vFlip = (bool)param.Value;
                        readerModel.containerReader.SetProperty(
                            ContainerProperty.DirectShowContainerReader.AlwaysUseVirtualFlip, vFlip);
                    }
                    if (param.Identifier == Vocabulary.ForceDecoder && param.Enabled)
                    {
                        if (param.Value != null)
                        {
                            using (CString str = new CString((string)param.Value))
                            {
                                readerModel.containerReader.SetProperty(ContainerProperty.DirectShowContainerReader.ForceDecoder, str);
                            }
                        }
                    }
                }

                // The forced decoder is read back from the reader and parsed as a Guid; when it
                // equals Guid.Empty, the decoder identifier recorded on the media's container, if
                // any, is forced instead.
                string identifierString = null;
                CString identifierCString = new CString(identifierString);
                readerModel.containerReader.GetProperty(ContainerProperty.DirectShowContainerReader.ForceDecoder, out identifierCString);
                if (identifierCString != null)
                {
                    identifierString = identifierCString.GetChars();
                }

                if (new Guid(identifierString) == Guid.Empty)
                {
                    if (media.Container != null && media.Container.DecoderIdentifier != null)
                    {
                        using (CString str = new CString(media.Container.DecoderIdentifier))
                        {
                            readerModel.containerReader.SetProperty(ContainerProperty.DirectShowContainerReader.ForceDecoder, str);
                        }
                    }
                }
            }

            if (format == Obratia.Dib.ContainerFormat.TTML)
            {
                // TTML subtitles are read without segmentation.
                readerModel.containerReader.SetProperty(ContainerProperty.TtmlContainerReader.SubtitleSegmentation, false);
            }

            // This container identifier selects GPU JPEG 2000 decoding; Configure then throws
            // unless the created video decompressor is of that type.
            Guid jpeg2000AccelTypeId = new Guid("{A62E8918-B7DF-4E5E-ABBF-13DF71728B96}");
            if (container.Identifier == jpeg2000AccelTypeId)
            {
                readerModel.bJ2KGpuDecoding = true;
            }

            // Only enabled streams get models. Video, audio and ancillary streams each get a
            // compressed and a decompressed StreamModel built from the same vocabulary stream, so
            // later code can feed either or both.
            foreach (Obratia.Soa.Vocabulary.Stream enabledStream in container.Streams.Where(s => s.Enabled == true))
            {
                if (enabledStream.Essence == EssenceType.Video)
                {
                    readerModel.videoStreams.Add(StreamModel.Create(enabledStream, 0, 3.0, 0x40000000)); // 1G
                    readerModel.decompressedVideoStreams.Add(StreamModel.Create(enabledStream, 0, 3.0, 0x80000000)); // 2G
                }
                else if (enabledStream.Essence == EssenceType.Audio)
                {
                    readerModel.audioStreams.Add(StreamModel.Create(enabledStream, 0, 10.0, 0));
                    readerModel.decompressedAudioStreams.Add(StreamModel.Create(enabledStream, 0, 10.0, 0));
                }
                else if (enabledStream.Essence == EssenceType.Subtitle)
                {
                    /* The following is used to handle the legacy configuration
                     * in which legacy closed captioning data was represented using
                     * Subtitle streams, but handled by the CC aux encoder.
                     *
                     * This exists to handle previous SOA graphs built in WC5
                     * that encode outputs using closed captions.
                     */
                    Guid legacyCCIdentifier = new Guid("{7FEC4B8E-1A00-462A-B451-BB6B6BD52BB5}");
                    if (container.Identifier == legacyCCIdentifier)
                    {
                        readerModel.videoStreams.Add(StreamModel.Create(enabledStream, 0, 3.0, 0x40000000));   // 1G
                        readerModel.decompressedVideoStreams.Add(StreamModel.Create(enabledStream, 0, 3.0, 0x80000000));   // 2G
                    }
                    else
                    {
                        // Subtitle streams get only a compressed model, which GetStreamSources
                        // returns whether or not decompression is asked for.
                        readerModel.subtitleStreams.Add(StreamModel.Create(enabledStream, 1024, 0.0, 0));
                    }
                }
                else if (enabledStream.Essence == EssenceType.Anc)
                {
                    readerModel.vancStreams.Add(StreamModel.Create(enabledStream, 0, 3.0, 0));
                    readerModel.decompressedVancStreams.Add(StreamModel.Create(enabledStream, 0, 3.0, 0));
                }
            }

            // Each parameter set of an enabled trim collection yields at most one TrimRange. When
            // a set repeats an identifier, the last value wins, and a media-source-timing value
            // that is not a bool leaves useSourceTimecode false.
            if (container.ParameterSetCollections != null)
            {
                foreach (Obratia.Soa.Vocabulary.ParameterSetCollection pc in
                    container.ParameterSetCollections.Where(p => p.Enabled == true))
                {
                    if (pc.Identifier == Vocabulary.TrimSetCollection)
                    {
                        if (pc.ParameterSets != null)
                        {
                            foreach (Obratia.Soa.Vocabulary.ParameterSet ps in pc.ParameterSets)
                            {
                                TimeCode startTime = null;
                                TimeCode endTime = null;
                                bool useSourceTimecode = false;

                                foreach (Obratia.Soa.Vocabulary.Parameter p in ps.Parameters)
                                {
                                    if (p.Identifier == Vocabulary.MediaStartTimeParam)
                                    {
                                        startTime = p.Value as TimeCode;
                                    }
                                    if (p.Identifier == Vocabulary.MediaEndTimeParam)
                                    {
                                        endTime = p.Value as TimeCode;
                                    }
                                    if (p.Identifier == Vocabulary.MediaSourceVideoTimingParam)
                                    {
                                        Nullable<bool> val = p.Value as Nullable<bool>;
                                        if (val.HasValue && val == true)
                                        {
                                            useSourceTimecode = true;
                                        }
                                    }
                                }

                                // A range is kept when its end is after its start, or when its end
                                // equals a TimeCode built from the start's frame rate and
                                // drop-frame flag, which the TrimRange constructor then stretches
                                // to the end of the file. A range such as start 00:00:10:00 with
                                // end 00:00:05:00 is dropped without a message.
                                TimeCode zeroTimecode = startTime != null ? new TimeCode(startTime.FrameRate, startTime.DropFrame) : null;
                                if (startTime != null && endTime != null && endTime > startTime)
                                {
                                    if (readerModel.trim == null)
                                    {
                                        readerModel.trim = new List<TrimRange>();
                                    }
                                    readerModel.trim.Add(new TrimRange(startTime, endTime, useSourceTimecode));
                                }
                                else if (startTime != null && endTime != null && endTime == zeroTimecode)
                                {
                                    // user specify 0 -> to end of video no touch the orig value endTime
                                    if (readerModel.trim == null)
                                    {
                                        readerModel.trim = new List<TrimRange>();
                                    }
                                    readerModel.trim.Add(new TrimRange(startTime, endTime, useSourceTimecode));
                                }
                            }
                        }
                    }
                }
            }

            // Loop settings are checked only when looping is on, and a bad setting throws rather
            // than adding a message.
            if (readerModel.loopTimeCode != null)
            {
                readerModel.VerifyLoopSettings(readerModel.trim, container);
            }

            return readerModel;
        }

        /// <summary>
        /// Opens a plain reader with no auto handling, flip or cache size; ReadTimecode uses it to
        /// scan the file independently of the main reader.
        /// </summary>
        private CContainerReader CreateDibContainerReader(string path, UInt32 format)
        {
            CContainerReader containerReader;
            using (CString str = new CString(path))
            {
                if (format == UInt32.MaxValue)
                {
                    containerReader = CContainerReader.Create(str);
                }
                else
                {
                    containerReader = CContainerReader.Create(str, format);
                }
            }
            return containerReader;
        }

        /// <summary>
        /// In auto mode the format is always probed, a fresh AutoAudioTrackModel replaces any
        /// earlier one, playlist readers are rejected, virtual flip is forced and the probed format
        /// is stored in containerFormat. Otherwise containerFormat decides between probing and the
        /// explicit format argument.
        /// </summary>
        private CContainerReader CreateContainerReader(string path, UInt32 format)
        {
            CContainerReader containerReader;
            if (auto)
            {
                using (CString cpath = new CString(path))
                {
                    containerReader = CContainerReader.Create(cpath);
                }

                autoAudioModel = new AutoAudioTrackModel();
                if (containerReader != null && containerReader.GetCObjectType() == Obratia.Dib.ContainerFormat.EDL)
                {
                    // Returning null here makes Create report the format as unsupported.
                    messages.Add("Playlist files (e.g. SMIL) cannot be decoded in ‘Auto’ mode.  Please use the Camera decoder.");
                    return null;
                }

                if (containerReader != null)
                {
                    bool vFlip = true;
                    containerReader.SetProperty(ContainerProperty.DirectShowContainerReader.AlwaysUseVirtualFlip, vFlip);
                    containerFormat = containerReader.GetCObjectType();
                }
            }
            else
            {
                using (CString cpath = new CString(path))
                {
                    if (containerFormat == UInt32.MaxValue)
                    {
                        containerReader = CContainerReader.Create(cpath);
                    }
                    else
                    {
                        containerReader = CContainerReader.Create(cpath, format);
                    }
                }
            }

            if (containerReader != null)
            {
                // Every reader that opens gets a cache size of 0x200000 (2097152).
                containerReader.SetProperty(ContainerProperty.Container.CacheSize, 0x200000);
            }

            return containerReader;
        }

        /// <summary>
        /// The compressed lists receive samples as read from the file and the decompressed lists
        /// receive decoder output. Audio and subtitle models are matched to file tracks by
        /// StreamIndex - 1, while the video track uses only the first model of each video and vanc
        /// list.
        /// </summary>
        private List<StreamModel> videoStreams = new List<StreamModel>();
        private List<StreamModel> audioStreams = new List<StreamModel>();
        private List<StreamModel> subtitleStreams = new List<StreamModel>();
        private List<StreamModel> vancStreams = new List<StreamModel>();
        private List<StreamModel> decompressedVideoStreams = new List<StreamModel>();
        private List<StreamModel> decompressedAudioStreams = new List<StreamModel>();
        private List<StreamModel> decompressedVancStreams = new List<StreamModel>();

        /// <summary>
        /// Both flags are copied into each TrackModel when CreateTracks runs, so changing them
        /// after Start only affects tracks created by a later loop pass.
        /// </summary>
        private bool shouldReadMetadata = true;
        private bool shouldReadVideoData = true;

        /// <summary>
        /// ReaderThread waits on this while paused; Resume and Truncate set it, and being
        /// auto-reset it releases one wait per Set.
        /// </summary>
        private AutoResetEvent resumeEvent = new AutoResetEvent(false);

        /// <summary>
        /// Configure and ConfigureAudio succeed only while this list stays empty, so a message
        /// added by any step, including StreamModel.Begin, fails them.
        /// </summary>
        private MessageList messages = new MessageList();

        TranscoderType transcoderType = TranscoderType.Undefined;

        /// <summary>
        /// One span of media to keep, with start and end as TimeCodes. The video track matches it
        /// in frames and the other tracks in seconds, and FramesLocated counts video frames matched
        /// so far.
        /// </summary>
        public class TrimRange
        {
            private TimeCode start;
            private TimeCode end;
            public TimeCode uiEnd;
            private bool useSourceTimecode;
            private int framesLocated;

            /// <summary>
            /// uiEnd holds the end as given; CheckTrim and UpdateTrimProperties read its
            /// TotalFrames to tell a real end from the end-of-file marker.
            /// </summary>
            public TrimRange(TimeCode start, TimeCode end, bool useSourceTimecode = false)
            {
                this.start = start;
                uiEnd = end;
                this.end = end;

                // An end of zero frames means keep to the end of the file; the end becomes
                // Midnight * 2 frames so that no sample time reaches it.
                if (uiEnd.TotalFrames == 0)
                {
                    this.end.TotalFrames = (uiEnd.Midnight * 2);    //var insure to the end of file
                }

                this.useSourceTimecode = useSourceTimecode;

                framesLocated = 0;
            }

            public bool UseSourceTimecode
            {
                get
                {
                    return useSourceTimecode;
                }
            }

            public double StartTimeInSeconds
            {
                get { return start.FromTimeToSeconds(); }
            }

            public double EndTimeInSeconds
            {
                get { return end.FromTimeToSeconds(); }
            }

            public TimeCode Start
            {
                get { return start; }
                set { start = value; }
            }

            public TimeCode End
            {
                get { return end; }
                set { end = value; }
            }

            public int FramesLocated
            {
                get { return framesLocated; }
            }

            /// <summary>
            /// Called by the video CheckTrim for each frame inside this range; when the count
            /// equals end minus start, the range counts as exhausted for the past-last-segment
            /// test.
            /// </summary>
            public void IncrementFramesLocated()
            {
                framesLocated++;
            }
        }

        /// <summary>
        /// Reads one video, audio or subtitle track: it reads sample headers, decides trimming,
        /// loads data, optionally decompresses, and submits to up to four stream models.
        /// CreateTracks builds it and sets its timecode, ReaderThread calls Read repeatedly and
        /// then End, and SendNulls closes the streams.
        /// </summary>
        public class TrackModel
        {
            private CMediaFilter decompressor = null;

            /// <summary>
            /// Sample counters that number raw dump files and are checked against the dump configs'
            /// frame ranges.
            /// </summary>
            private int decomprSampleCnt = 0;
            private int uncomprSampleCnt = 0;

            private int index;
            /// <summary>
            /// Set by Flush, or by Read once discarded samples pass the last trim end; a track at
            /// end of stream is no longer offered media.
            /// </summary>
            protected bool endOfStream = false;
            private long elapsed;
            /// <summary>
            /// The latest trim end in seconds, computed on the first Read; zero means no limit.
            /// </summary>
            protected double lastTrimTime = 0;

            protected StreamModel streamModel;
            protected StreamModel decompressedStreamModel;
            private StreamModel vancStreamModel;
            private StreamModel decompressedVancStreamModel;

            /// <summary>
            /// Guards SendNulls so each stream model gets its end-of-stream null only once, even
            /// though both Flush and ReaderThread call it.
            /// </summary>
            protected bool nullSent = false;

            private EssenceType essenceType;
            private long timeScale;

            protected List<TrimRange> trim;

            /// <summary>
            /// Samples outside every trim range, held with the Exclude hint so that when a kept
            /// sample arrives the earlier pictures of its GOP can still be read and decoded.
            /// </summary>
            private List<CMediaSample> potentialSamples;
            private bool shouldReadMetadata;
            private bool shouldReadVideoData;

            /// <summary>
            /// In loop mode Flush does not end the streams, because ReaderThread starts another
            /// pass and sends the nulls only after the last one.
            /// </summary>
            public bool bLoopMode;
            /// <summary>
            /// Counts samples submitted to the decompressed stream; ReaderThread compares the video
            /// track's count with the loop length, and it is carried over to the next pass's
            /// tracks.
            /// </summary>
            public int sentFrames;

            private CDumpUtils.CDumpConfig dumpConfig = new CDumpUtils.CDumpConfig();
            private CDumpUtils.CDumpConfig uncomprDumpConfig = new CDumpUtils.CDumpConfig();

            protected TranscoderType transcoderType = TranscoderType.Undefined;
            /// <summary>
            /// Used by AutoAudioTrackModel, which sets its fields in Begin instead.
            /// </summary>
            protected TrackModel()
            {
            }

            /// <summary>
            /// Dump settings come from the RawDumpDecompressed and RawDumpUncompressed sections of
            /// TeleConfig.xml. The decompressor is dropped when neither decompressed model (stream
            /// or vanc) has targets, so no decoding work is done for output nobody consumes.
            /// </summary>
            public TrackModel(CContainerReader reader, EssenceType essenceType, long timeScale, int index,
                StreamModel streamModel, StreamModel decompressedStreamModel,
                StreamModel vancStreamModel, StreamModel decompressedvancStreamModel,
                CMediaFilter decompressor, List<TrimRange> trim, bool shouldReadMetadata, bool shouldReadVideoData,
                TranscoderType transcoderType, bool bLoopMode = false)
            {
                this.dumpConfig.ParseXml("TeleConfig.xml", "RawDumpDecompressed");
                this.uncomprDumpConfig.ParseXml("TeleConfig.xml", "RawDumpUncompressed");
                this.bLoopMode = bLoopMode;
                this.transcoderType = transcoderType;
                this.firstReadCall = true;
                this.sourceStartTimeCode = new TimeCode(false);
                this.shouldReadMetadata = shouldReadMetadata;
                this.shouldReadVideoData = shouldReadVideoData;

                this.decompressor = decompressor;
                this.trim = trim;
                elapsed = 0;
                endOfStream = false;
                this.essenceType = essenceType;
                this.index = index;
                this.streamModel = streamModel;
                this.decompressedStreamModel = decompressedStreamModel;
                this.vancStreamModel = vancStreamModel;
                this.decompressedVancStreamModel = decompressedvancStreamModel;
                this.timeScale = timeScale;

                if (this.decompressedStreamModel == null || !decompressedStreamModel.HasTargets)
                {
                    if (this.decompressedVancStreamModel == null || !decompressedVancStreamModel.HasTargets)
                    {
                        this.decompressor = null;
                    }
                }

                this.potentialSamples = new List<CMediaSample>();
            }

            public TimeCode GetTimeCode()
            {
                return sourceStartTimeCode;
            }

            /// <summary>
            /// Stores the result of Clone, so later changes to the caller's TimeCode do not reach
            /// this track.
            /// </summary>
            public void SetTimeCode(TimeCode inTC)
            {
                sourceStartTimeCode = inTC.Clone();
            }

            /// <summary>
            /// Rebuilds a time-based TimeCode at the stream's frame rate: a timescale of 30000 with
            /// a frame duration of 1001 gives 29.97 fps.
            /// </summary>
            private TimeCode TimeToTimecode(TimeCode inTime, bool bDropFrame, double timeScale, double frameDuration)
            {
                double frameRate = timeScale / frameDuration;
                return TimeCode.FromTimeSpan(inTime.ToTimeSpan(), frameRate, bDropFrame);
            }

            /// <summary>
            /// Runs once, on the first video read, so frame-based trim matching uses the stream's
            /// real timing. Ranges whose Start.Modulus is 1000 are rebuilt from their time value;
            /// the rest are retagged in place, and when not looping those are the same objects the
            /// audio and subtitle tracks hold.
            /// </summary>
            private void UpdateTrimProperties(double frameDuration)
            {
                if (trim != null)
                {
                    // The frame rate rounded up to a whole number: 30000 / 1001 gives 30, and 25 /
                    // 1 gives 25.
                    int modulus = (int)Math.Ceiling(timeScale / frameDuration);
                    for (int i = 0; i < trim.Count(); i++)
                    {
                        if (trim[i].Start.Modulus == 1000)
                        {
                            trim[i].Start = TimeToTimecode(trim[i].Start, sourceStartTimeCode.DropFrame, timeScale, frameDuration);
                            trim[i].End = TimeToTimecode(trim[i].End, sourceStartTimeCode.DropFrame, timeScale, frameDuration);
                        }
                        else
                        {
                            trim[i].Start.DropFrame = sourceStartTimeCode.DropFrame;
                            trim[i].Start.FrameDuration = (long)frameDuration;
                            trim[i].Start.TimeScale = timeScale;
                            trim[i].Start.Modulus = modulus;
                            trim[i].End.DropFrame = sourceStartTimeCode.DropFrame;
                            trim[i].End.FrameDuration = (long)frameDuration;
                            trim[i].End.TimeScale = timeScale;
                            trim[i].End.Modulus = modulus;
                            // The end-of-file marker is reapplied with the source start's Midnight
                            // value, since the retagging above may change what a frame count
                            // means.
                            if (trim[i].uiEnd.TotalFrames == 0)
                            {
                                trim[i].End.TotalFrames = (sourceStartTimeCode.Midnight * 2); //var insure to the end of file
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Seconds read so far on this track, counted from sample headers whether or not the
            /// samples were kept; at a timescale of 48000, ten samples of 1024 give about 0.213 s.
            /// ReaderThread reads the track with the lowest value next, which interleaves tracks by
            /// time.
            /// </summary>
            public virtual double ElapsedSeconds
            {
                get
                {
                    return ((double)elapsed) / timeScale;
                }
            }

            public virtual bool EndOfStream
            {
                get
                {
                    return endOfStream;
                }
            }

            /// <summary>
            /// True if any attached model still wants data; ReaderThread stops once no track needs
            /// data even if media remains.
            /// </summary>
            public virtual bool DownstreamNeedsData
            {
                get
                {
                    if ((streamModel != null && streamModel.DownstreamNeedsData()) ||
                       (decompressedStreamModel != null && decompressedStreamModel.DownstreamNeedsData()) ||
                       (vancStreamModel != null && vancStreamModel.DownstreamNeedsData()) ||
                       (decompressedVancStreamModel != null && decompressedVancStreamModel.DownstreamNeedsData()))
                    {
                        return true;
                    }
                    return false;
                }
            }

            public EssenceType EssenceType
            {
                get
                {
                    return essenceType;
                }
            }

            /// <summary>
            /// Video always uses track 0 and the other essences use index; any other essence is
            /// never ready, and a track at end of stream is never ready.
            /// </summary>
            public virtual bool IsMediaReady(CContainerReader reader)
            {
                bool ready = false;
                if (essenceType == EssenceType.Video)
                {
                    ready = reader.IsVideoReady(0);
                }
                else if (essenceType == EssenceType.Audio)
                {
                    ready = reader.IsAudioReady(index);
                }
                else if (essenceType == EssenceType.Subtitle)
                {
                    ready = reader.IsSubtitleReady(index);
                }

                ready = ready && !endOfStream;

                return ready;
            }

            /// <summary>
            /// Reads only the header of the next sample; its data comes later through ReadData, so
            /// trimmed-out samples are never loaded. A null reader gives OK with a null sample,
            /// which is how a truncating ReaderThread forces Read to flush.
            /// </summary>
            public Result ReadSample(CContainerReader reader, out CMediaSample mediaSample)
            {
                Result result = new ResultOK();
                mediaSample = null;
                if (reader == null)
                {
                    return result;
                }
                if (essenceType == EssenceType.Video)
                {
                    CVideoSample videoSample;
                    result = reader.ReadVideoSample(0, out videoSample);
                    mediaSample = videoSample;
                }
                else if (essenceType == EssenceType.Audio)
                {
                    CAudioSample audioSample;
                    result = reader.ReadAudioSample(index, out audioSample);
                    mediaSample = audioSample;
                }
                else if (essenceType == EssenceType.Subtitle)
                {
                    CSubtitleSample subtitleSample;
                    result = reader.ReadSubtitleSample(index, out subtitleSample);
                    mediaSample = subtitleSample;
                }
                if (mediaSample != null)
                {
                    // elapsed moves forward here, before any trim decision, so ElapsedSeconds also
                    // counts discarded samples.
                    elapsed += mediaSample.GetDuration();
                }

                return result;
            }

            /// <summary>
            /// Loads the sample payload; video data and video metadata are each gated by their own
            /// flag, and the metadata read's result is ignored.
            /// </summary>
            public Result ReadData(CContainerReader reader, CMediaSample mediaSample)
            {
                Result result = new ResultOK();
                if (essenceType == EssenceType.Video)
                {
                    if (shouldReadVideoData)
                    {
                        result = reader.ReadVideoData(0, mediaSample as CVideoSample);
                    }
                    if (shouldReadMetadata)
                    {
                        reader.ReadVideoMetadata(0, mediaSample as CVideoSample);
                    }
                }
                else if (essenceType == EssenceType.Audio)
                {
                    result = reader.ReadAudioData(index, mediaSample as CAudioSample);
                }
                else if (essenceType == EssenceType.Subtitle)
                {
                    result = reader.ReadSubtitleData(index, mediaSample as CSubtitleSample);
                }

                return result;
            }

            /// <summary>
            /// Writes one sample to the decompressor (a null sample asks it to flush) and then
            /// drains every output it offers, passing each to TrimAndSubmit with the compressed
            /// sample as the source of trim properties. Callers ensure the decompressor is not
            /// null, and any failing result is thrown by ThrowDibError.
            /// </summary>
            public Result Decompress(CMediaSample mediaSample)
            {
                Result result = new ResultOK();
                CMediaSample decompressedSample = null;
                result = decompressor.WriteSample(0, mediaSample);

                ErrorUtils.ThrowDibError(result, result.GetDetails());

                do
                {
                    result = decompressor.ReadSample(0, out decompressedSample);

                    ErrorUtils.ThrowDibError(result, result.GetDetails());

                    if (essenceType == EssenceType.Video)
                    {
                        CMediaProperties mediaProp = decompressor.GetOutputMedia(0);
                        CVideoProperties videoProperties = CVideoProperties.Upcast(mediaProp);
                        mediaProp.Dispose();

                        if (decompressedSample != null)
                        {
                            // Decoded video frames whose running count falls inside the configured
                            // dump range are written as raw files named after the count.
                            if ((dumpConfig.bEnabled) &&
                                (decomprSampleCnt >= dumpConfig.startFrame) &&
                                (decomprSampleCnt <= dumpConfig.endFrame))
                            {
                                CDumpUtils.DumpRawVideoSample(decompressedSample as CVideoSample,
                                    videoProperties,
                                    dumpConfig.baseFilepath + decomprSampleCnt + ".raw",
                                    dumpConfig.bEnableHeader);
                            }

                            // For 720-wide pictures 512 or 608 lines high, Detach is called on the
                            // sample's metadata, with an empty CMetadata used when the sample has
                            // none.
                            if (videoProperties.GetWidth() == 720)
                            {
                                if ((videoProperties.GetHeight() == 512) ||
                                    (videoProperties.GetHeight() == 608))
                                {
                                    CMetadata decompSampleMetadata = decompressedSample.GetMetadata();
                                    if (decompSampleMetadata == null)
                                    {
                                        decompSampleMetadata = new CMetadata();
                                    }

                                    decompSampleMetadata.Detach(videoProperties, decompressedSample);
                                }
                            }
                            decomprSampleCnt++;
                        }
                    }

                    if (decompressedSample != null)
                    {
                        TrimAndSubmit(mediaSample, decompressedSample);
                    }
                } while (decompressedSample != null);

                return result;
            }

            /// <summary>
            /// Takes the largest trim end in seconds; ranges on source timecode are made relative
            /// to the source start, so an end at 01:00:30:00 with a source start of 01:00:00:00
            /// gives 30 s.
            /// </summary>
            protected void DetermineLastTrimTime()
            {
                if (trim != null)
                {
                    foreach (TrimRange t in trim)
                    {
                        lastTrimTime = Math.Max(lastTrimTime, (t.UseSourceTimecode) ?
                            t.EndTimeInSeconds - sourceStartTimeCode.FromTimeToSeconds() : t.EndTimeInSeconds);
                    }
                }
            }

            protected TimeCode sourceStartTimeCode;
            private bool firstReadCall;

            /// <summary>
            /// One read step: read the header, set up trim on the first call, then flush at end of
            /// file, discard when no model wants the sample, or check trim and either process it or
            /// flush once past the last segment.
            /// </summary>
            public virtual Result Read(CContainerReader reader)
            {
                Result result = new ResultOK();
                double sampleStartTime = ElapsedSeconds;

                CMediaSample mediaSample;
                result = ReadSample(reader, out mediaSample);
                ErrorUtils.ThrowDibError(result, result.GetDetails());

                double sampleEndTime = ElapsedSeconds;
                // Trim setup waits for the first read because the source start timecode is set
                // after construction and the video frame duration is only read here.
                if (firstReadCall)
                {
                    firstReadCall = false;

                    DetermineLastTrimTime();

                    if (mediaSample is CVideoSample)
                    {
                        double frameDuration = 0;
                        using (CVideoProperties props = reader.GetVideoProperties(0))
                        {
                            frameDuration = props.GetFrameDuration();
                        }

                        if (frameDuration != 0)
                        {
                            UpdateTrimProperties(frameDuration);
                        }
                    }
                }

                // The source start in seconds, used by CheckTrim to move source-timecode ranges
                // onto the media timeline.
                double trimOffset = sourceStartTimeCode.FromTimeToSeconds();
                if (mediaSample == null)
                {
                    // Doing a Flush here is ok since we're reached end of file, and we want
                    // to get out any remaining frames that were in the reorder buffer at
                    // the compressor/decompressor
                    Flush();
                }
                else
                {
                    // Discard the sample if downstream won't take it. Don't waste CPU decompressing
                    // content that's not used
                    bool bDiscardSample =
                        (decompressedStreamModel == null || decompressedStreamModel.EmptyStream) &&
                        (streamModel == null || streamModel.EmptyStream) &&
                        (vancStreamModel == null || vancStreamModel.EmptyStream) &&
                        (decompressedVancStreamModel == null || decompressedVancStreamModel.EmptyStream);

                    if (bDiscardSample)
                    {
                        mediaSample.Dispose();
                        if (lastTrimTime > 0 && ElapsedSeconds > lastTrimTime)
                        {
                            endOfStream = true;
                        }
                        return new ResultOK();
                    }

                    CVideoSample videoSample = mediaSample as CVideoSample;
                    if (videoSample != null)
                    {
                        // The composition offset is in timescale units; 3003 at a timescale of
                        // 30000 moves the sample 0.1001 s later, giving its presentation time.
                        double compositionOffset =
                            (double)videoSample.GetCompositionOffset() / (double)timeScale;
                        sampleStartTime += compositionOffset;
                        sampleEndTime += compositionOffset;
                    }

                    bool bPastLastSegment = false;
                    if (CheckTrim(reader, mediaSample,
                        sampleStartTime, sampleEndTime, trimOffset,
                        out bPastLastSegment))
                    {
                        result = ProcessSample(reader, mediaSample);
                    }
                    else if (bPastLastSegment)
                    {
                        Flush();
                    }
                }

                return result;
            }

            /// <summary>
            /// Returns true when the sample, after any queued samples, should be processed now.
            /// Video is matched by presentation frame index against frame counts; other essences
            /// are matched by overlap in seconds. A sample that overlaps only partly is marked with
            /// a StartTrim or EndTrim property.
            /// </summary>
            private bool CheckTrim(CContainerReader reader, CMediaSample mediaSample,
                double sampleStart, double sampleEnd, double trimOffset, out bool bPastLastSegment)
            {
                bPastLastSegment = false;
                bool bVideo = false;
                double compositionOffset = 0;
                double duration = 0;

                // samples in DisplayOrder could be out of order for GOP structure
                // can not use ssample start and end time to determine keep or not
                double adjustedSampleStart = 0;

                Obratia.Dib.CVideoSample videoSample = mediaSample as Obratia.Dib.CVideoSample;
                if (videoSample != null)
                {
                    duration = reader.GetVideoProperties(0).GetFrameDuration();
                    compositionOffset = videoSample.GetCompositionOffset();
                    // The presentation frame index of this sample, since elapsed already includes
                    // it: with a duration of 1001, elapsed 3003 and a composition offset of 2002,
                    // (3003 - 1001 + 2002) / 1001 = 4.
                    adjustedSampleStart = (double)(elapsed - duration + compositionOffset) / duration;
                    bVideo = true;
                }

                if (trim != null)
                {
                    bool bFound = false;

                    // Starts true and is cleared by any range that is not yet finished; it is only
                    // used when no range matches.
                    bPastLastSegment = true;
                    for (int i = 0; i < trim.Count(); i++)
                    {
                        if (bVideo)
                        {
                            double start = trim[i].Start.TotalFrames;
                            double end = trim[i].End.TotalFrames;
                            if (trim[i].UseSourceTimecode)
                            {
                                // Source-timecode ranges are moved to media frames and wrapped by
                                // Midnight until they are not negative: a source start of 90000
                                // frames and a range start of 89000 give -1000 plus Midnight.
                                start -= sourceStartTimeCode.TotalFrames;
                                while (start < 0)
                                {
                                    start += sourceStartTimeCode.Midnight;
                                }
                                // An end-of-file marker end is left as it is, so it stays beyond
                                // every frame.
                                if (trim[i].uiEnd.TotalFrames != 0)
                                {
                                    end -= sourceStartTimeCode.TotalFrames;
                                    while (end < 0)
                                    {
                                        end += sourceStartTimeCode.Midnight;
                                    }
                                }
                            }

                            // at any time adjustedSampleStart < end
                            if (adjustedSampleStart >= start && adjustedSampleStart < end)
                            {
                                bFound = true;
                                trim[i].IncrementFramesLocated();
                                break;
                            }
                            else
                            {
                                // A range counts as finished only when it has matched exactly end
                                // minus start frames; a 100 to 150 range is done after 50 matches.
                                bPastLastSegment = (bPastLastSegment && (trim[i].FramesLocated == (end - start)));
                            }
                        }
                        else
                        {
                            double trimStartTime = trim[i].StartTimeInSeconds;
                            double trimEndTime = trim[i].EndTimeInSeconds;
                            if (trim[i].UseSourceTimecode)
                            {
                                // The length in seconds of one timecode wrap, used to bring
                                // negative source-relative times back into range.
                                double timecodeDurationInSeconds = (double)sourceStartTimeCode.Midnight * (double)sourceStartTimeCode.FrameDuration / sourceStartTimeCode.TimeScale;
                                trimStartTime -= trimOffset;
                                while (trimStartTime < 0)
                                {
                                    trimStartTime += timecodeDurationInSeconds;
                                }
                                if (trim[i].uiEnd.TotalFrames != 0)
                                {
                                    trimEndTime -= trimOffset;
                                    while (trimEndTime < 0)
                                    {
                                        trimEndTime += timecodeDurationInSeconds;
                                    }
                                }
                            }

                            // For non-video samples, the past-last-segment flag survives only if
                            // the sample ends after the end of every range checked before a match.
                            bPastLastSegment = (bPastLastSegment && (sampleEnd > trimEndTime));

                            if ((sampleEnd > trimStartTime) &&
                                (sampleStart < trimEndTime))
                            {
                                bFound = true;
                                // Only one side is marked per sample: a sample from 9.9 to 10.1 s
                                // against a range starting at 10.0 gets StartTrim 0.1, which
                                // TrimAudioSample later cuts.
                                if (sampleStart < trimStartTime)
                                {
                                    mediaSample.SetProperty(PropertyName.Create("StartTrim"),
                                        (float)(trimStartTime - sampleStart));
                                }
                                else if (sampleEnd > trimEndTime)
                                {
                                    mediaSample.SetProperty(PropertyName.Create("EndTrim"),
                                        (float)(sampleEnd - trimEndTime));
                                }
                                break;
                            }
                        }
                    }

                    // If it's the first segment of intra-picture-based media (like uncompressed
                    // video or audio), don't bother queueing the segment to adjust the front end
                    // of the segment
                    if (reader.GetVideoProperties(0) != null &&
                        VideoFormat.IsIntraFormat(reader.GetVideoProperties(0).GetFormat()))
                    {
                        return bFound;
                    }

                    // Check the exclude flag because the parser might want to examine skipped frames
                    if ((mediaSample.GetHint() & CMediaSample.Exclude) == 0)
                    {
                        int potentialSamplesCnt = potentialSamples.Count();
                        // peek the samples in potentialSamples to make sure GOP-based video doesn't lose out-of-order content
                        int iCnt = 0;       // detect the count of the 'I' type to decide clean GOP start
                        int iSampleStartIndex = 0;  // the Index (if exist) should start to process after filter those mis-order video frames
                        for (int checkIndex = potentialSamplesCnt - 1; checkIndex >= 0; checkIndex--)
                        {
                            Obratia.Dib.CVideoSample potentialVideoSample =
                                potentialSamples[checkIndex] as Obratia.Dib.CVideoSample;
                            if (potentialVideoSample is null)
                            {
                                iSampleStartIndex = potentialSamplesCnt;
                                break;
                            }

                            if (potentialVideoSample.GetPictureType() == CVideoSample.I)
                            {
                                iCnt++;
                            }

                            if (iCnt >= 2)
                            {
                                iSampleStartIndex = checkIndex;
                                break;
                            }
                        }

                        if (iSampleStartIndex > 0)
                        {
                            for (int cnt = 0; cnt < iSampleStartIndex; cnt++)
                            {
                                potentialSamples[cnt].Dispose();
                            }
                            potentialSamples.RemoveRange(0, iSampleStartIndex);
                        }
                    }

                    // if we don't find a match or actually have an overlap, queue up a the
                    // sample only if it has not already passed
                    if (!bFound)
                    {
                        if (mediaSample != null)
                        {
                            mediaSample.SetHint(mediaSample.GetHint() | CMediaSample.Exclude);
                            potentialSamples.Add(mediaSample);
                        }
                        else
                        {
                            mediaSample.Dispose();
                        }

                        return false;
                    }
                    else
                    {
                        // On a match, queued samples are processed first in read order, then the
                        // caller processes the current one; their results are not checked.
                        if (potentialSamples.Count > 0)
                        {
                            foreach (CMediaSample potential in potentialSamples)
                            {
                                ProcessSample(reader, potential);
                            }
                            potentialSamples.Clear();
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Loads the data, then sends it to downstream models: straight to the decompressed
            /// models when there is no decompressor, through Decompress otherwise, and to the
            /// compressed and vanc models unless the sample is excluded. A failed data read flushes
            /// the track and returns the failure to ReaderThread.
            /// </summary>
            private Result ProcessSample(CContainerReader reader, CMediaSample mediaSample)
            {
                Result result = new ResultOK();

                result = ReadData(reader, mediaSample);
                if (result.Failed())
                {
                    Flush();
                    return result;
                }

                // If we're not decompressing, we can send video and metadata immediately
                // to downstream (ALE encoders)
                if (decompressor == null)
                {
                    if ((decompressedStreamModel != null && decompressedStreamModel.HasTargets) ||
                        (decompressedVancStreamModel != null && decompressedVancStreamModel.HasTargets))
                    {
                        // With no decompressor the read sample serves as its own decoded output,
                        // so TrimAndSubmit gets the same object twice.
                        TrimAndSubmit(mediaSample, mediaSample);

                        if (streamModel != null && uncomprDumpConfig.bEnabled &&
                            essenceType == EssenceType.Video && mediaSample != null &&
                            uncomprSampleCnt >= uncomprDumpConfig.startFrame &&
                            uncomprSampleCnt <= uncomprDumpConfig.endFrame)
                        {
                            CVideoProperties videoProperties = streamModel.Properties as CVideoProperties;
                            CDumpUtils.DumpRawVideoSample(mediaSample as CVideoSample, videoProperties,
                                uncomprDumpConfig.baseFilepath + uncomprSampleCnt + ".raw",
                                true);

                            uncomprSampleCnt++;
                        }
                    }
                }

                if (decompressor != null)
                {
                    Decompress(mediaSample);
                }

                // Excluded samples go only through decoding above, so a decoder keeps its
                // references while nothing outside the trim reaches the compressed streams.
                if (mediaSample != null && (mediaSample.GetHint() & CMediaSample.Exclude) != CMediaSample.Exclude)
                {
                    if (vancStreamModel != null)
                    {
                        // The vanc model gets a new video sample with the same picture type,
                        // duration and composition offset that carries only the metadata.
                        Obratia.Dib.CVideoSample videoSample = mediaSample as Obratia.Dib.CVideoSample;
                        CMediaSample clone = new CVideoSample(
                            videoSample.GetPictureType(), mediaSample.GetDuration(), videoSample.GetCompositionOffset());
                        using (CMetadata metadata = mediaSample.GetMetadata())
                        {
                            clone.SetMetadata(metadata);
                        }
                        vancStreamModel.Submit(clone);
                    }
                    if (streamModel != null)
                    {
                        // For the Pro transcoder, video metadata is removed after the vanc clone
                        // has taken its copy, so the compressed stream gets the picture without
                        // it.
                        if (transcoderType == TranscoderType.Pro && (mediaSample is CVideoSample))
                        {
                            mediaSample.SetMetadata(null);
                        }

                        streamModel.Submit(mediaSample);
                    }
                }
                return result;
            }

            /// <summary>
            /// Sends one decoded (or pass-through) sample to the decompressed models: audio is cut
            /// by the compressed sample's trim values, vanc gets an I-picture clone holding the
            /// metadata, and sentFrames counts each submission to the decompressed stream. Excluded
            /// decoder output that is a separate object is disposed here.
            /// </summary>
            private void TrimAndSubmit(CMediaSample mediaSample, CMediaSample uncompressedSample)
            {
                bool bSame = (mediaSample == uncompressedSample);

                CAudioSample audioSample = uncompressedSample as CAudioSample;
                if ((uncompressedSample.GetHint() & CMediaSample.Exclude) != CMediaSample.Exclude)
                {
                    if ((audioSample != null) &&
                        (mediaSample != null))
                    {
                        TrimAudioSample(audioSample, mediaSample);
                    }

                    if (decompressedVancStreamModel != null)
                    {
                        CMediaSample clone = new CVideoSample(CVideoSample.I,
                                                                            uncompressedSample.GetDuration(), 0);
                        using (CMetadata metadata = uncompressedSample.GetMetadata())
                        {
                            clone.SetMetadata(metadata);
                        }
                        decompressedVancStreamModel.Submit(clone);
                    }

                    if (decompressedStreamModel != null)
                    {
                        // When the decoded sample is the compressed one, it passes through
                        // CMediaSample.Upcast before submission, because ProcessSample later
                        // submits the same object to the compressed model.
                        if (bSame)
                        {
                            decompressedStreamModel.Submit(CMediaSample.Upcast(uncompressedSample));
                        }
                        else
                        {
                            decompressedStreamModel.Submit(uncompressedSample);
                        }

                        sentFrames++;
                    }
                }
                else
                {
                    if (!bSame)
                    {
                        uncompressedSample.Dispose();
                    }
                }
            }

            /// <summary>
            /// Cuts the front or back of a PCM audio sample by the StartTrim/EndTrim seconds set in
            /// CheckTrim and by the sample's own trim range, and leaves other formats untouched.
            /// Durations are treated as counts of audio frames, each bytesPerSample bytes long.
            /// </summary>
            private void TrimAudioSample(CAudioSample audioSample, CMediaSample sampleWithTrim)
            {
                CAudioProperties audioProps = streamModel.Properties as CAudioProperties;
                int bytesPerSample;
                UInt32 audioFormat = audioProps.GetFormat();
                if (audioFormat == AudioFormat.Float32L ||
                    audioFormat == AudioFormat.Int8 ||
                    audioFormat == AudioFormat.UInt8 ||
                    audioFormat == AudioFormat.Int16L ||
                    audioFormat == AudioFormat.Int16B ||
                    audioFormat == AudioFormat.Int24L ||
                    audioFormat == AudioFormat.Int24B ||
                    audioFormat == AudioFormat.Int32B ||
                    audioFormat == AudioFormat.Int32L) // only implement uncompressed audio for now
                {
                    // Bytes per audio frame: 2 channels of 24 bits give 2 * 24 / 8 = 6.
                    bytesPerSample = audioProps.GetChannels() * audioProps.GetBitsPerSample() / 8;
                }
                else
                {
                    return;
                }

                float start = 0;
                float end = 0;

                bool bTrim = false;
                CVariant value = sampleWithTrim.GetProperty(
                    PropertyName.Create("StartTrim"));
                if (value != null)
                {
                    start = value.ToFloat();
                    bTrim = true;
                }
                else
                {
                    start = 0;
                }
                value = sampleWithTrim.GetProperty(
                    PropertyName.Create("EndTrim"));
                if (value != null)
                {
                    end = value.ToFloat();
                    bTrim = true;
                }
                else
                {
                    end = 0;
                }

                Range32 trimRange = sampleWithTrim.GetTrim();

                if (trimRange.upper > 0)
                {
                    bTrim = true;
                    // The trim range's upper bound is in timescale units; it is turned into
                    // seconds and replaces the end cut only when larger.
                    float trimEndSample = (float)trimRange.upper / timeScale;    // convert to second
                    if (trimEndSample > end)
                    {
                        end = trimEndSample;
                    }
                }

                if (bTrim)
                {
                    int startBytesTrim = 0;
                    int endBytesTrim = 0;
                    long newDuration = audioSample.GetDuration();
                    // Despite their names these hold audio frame counts: StartTrim 0.01 s at 48000
                    // Hz gives 480, which the data offset below multiplies by bytesPerSample (480
                    // * 6 = 2880 bytes).
                    startBytesTrim = (int)(start * audioProps.GetSampleRate());
                    endBytesTrim = (int)(end * audioProps.GetSampleRate());
                    newDuration -= startBytesTrim + endBytesTrim;

                    if (newDuration <= 0)
                    {
                        // The sample is trimmed entirely - don't do anything. We don't
                        // want to send zero length samples downstream.
                        return;
                    }

                    // Adjust the start and duration to reflect the new duration and start
                    CBufferDataReference dataRef =
                        new CBufferDataReference(new CByteArray(audioSample.GetLockedDataReference().GetData() + startBytesTrim * bytesPerSample,
                            (int)(newDuration * bytesPerSample)));
                    audioSample.SetDataReference(dataRef);
                    audioSample.SetDuration(newDuration);
                }
            }

            /// <summary>
            /// Ends the track: marks it ended, drains any frames held in the decompressor, and,
            /// outside loop mode, sends the end-of-stream nulls.
            /// </summary>
            private void Flush()
            {
                Result result = new ResultOK();

                endOfStream = true;

                if (decompressor != null)
                {
                    this.Decompress(null);
                }

                if (!bLoopMode)
                {
                    SendNulls();
                }
            }

            /// <summary>
            /// Submits null once to each attached model, which marks the end of that stream.
            /// </summary>
            public void SendNulls()
            {
                if (!nullSent)
                {
                    if (streamModel != null)
                    {
                        streamModel.Submit(null);
                    }
                    if (decompressedStreamModel != null)
                    {
                        decompressedStreamModel.Submit(null);
                    }
                    if (vancStreamModel != null)
                    {
                        vancStreamModel.Submit(null);
                    }
                    if (decompressedVancStreamModel != null)
                    {
                        decompressedVancStreamModel.Submit(null);
                    }
                    nullSent = true;
                }
            }

            /// <summary>
            /// Releases the decompressor only; the end-of-stream nulls are left to Flush or
            /// SendNulls.
            /// </summary>
            public virtual void End()
            {
                if (decompressor != null)
                {
                    decompressor.End();
                    decompressor.Dispose();
                    decompressor = null;
                }
            }
        }

        /// <summary>
        /// Auto-mode audio: reads every audio track of the file, decodes compressed ones, gives
        /// each channel a label that does not clash, and merges them through a fan-in converter
        /// into one Float32L stream for the decompressed model. Track 0's samples also go unchanged
        /// to the compressed model.
        /// </summary>
        public class AutoAudioTrackModel : TrackModel
        {
            public CContainerReader containerReader = null;

            private CAudioFanInConverter apl;

            private AudioTrackInfo[] tracksInfo;
            private int activeStreams;

            /// <summary>
            /// The order in which free labels are handed to channels that have none or whose label
            /// is already taken; the numbers in the middle are used as they stand, and past the end
            /// of this list GetPrioritizedSpeaker counts on from the index.
            /// </summary>
            static private List<int> prioritizedSpeakers = new List<int>
            {
                CAudioProperties.Left,
                CAudioProperties.Right,
                CAudioProperties.Center,
                CAudioProperties.LowFrequencyEffects,
                CAudioProperties.LeftBack,
                CAudioProperties.RightBack,
                CAudioProperties.LeftCenter,
                CAudioProperties.RightCenter,
                CAudioProperties.CenterBack,
                CAudioProperties.LeftSide,
                CAudioProperties.RightSide,

                CAudioProperties.TopCenterSurround,
                CAudioProperties.TopFrontLeft,
                CAudioProperties.TopFrontCenter,
                CAudioProperties.TopFrontRight,
                CAudioProperties.TopBackLeft,
                CAudioProperties.TopBackCenter,
                CAudioProperties.TopBackRight,
                19,
                20,
                21,
                22,
                23,
                24,
                25,
                26,
                27,
                28,
                29,
                30,
                31,
                32,

                CAudioProperties.LeftTotal,
                CAudioProperties.RightTotal,
                CAudioProperties.Mono,
                CAudioProperties.LeftWide,
                CAudioProperties.RightWide,
                CAudioProperties.LFE2,
                CAudioProperties.LeftRearSurround,
                CAudioProperties.RightRearSurround
            };

            /// <summary>
            /// Per-track timing with three clocks: readDuration in container units counts every
            /// header read, droppedBeforeReadDuration counts samples rejected before their data was
            /// read, and uncompressedDuration counts samples leaving the fan-in. The timescales
            /// stay at 48000 until Begin sets them.
            /// </summary>
            private class AudioTrackInfo
            {
                public CAudioDecompressor decompr;
                public bool bActive;
                public double containerTimescale = 48000;
                public double uncompressedTimescale = 48000;
                public double readDuration;
                public double droppedBeforeReadDuration;
                public double uncompressedDuration;
                public int trackIndex = -1;
                public CAudioProperties properties;

                public double ElapsedSeconds
                {
                    get { return readDuration / containerTimescale; }
                }

                public double DroppedBeforeReadSeconds
                {
                    get { return droppedBeforeReadDuration / containerTimescale; }
                }

                public double UncompressedSeconds
                {
                    get { return uncompressedDuration / uncompressedTimescale; }
                }
            }

            public AutoAudioTrackModel()
            {
                endOfStream = false;
            }

            /// <summary>
            /// Must run before Read. ConfigureAudio calls it, and CreateTracks calls it again on a
            /// new model for each loop pass. It creates a decompressor per compressed track, builds
            /// the fan-in converter's inputs and output, and sets the properties of both stream
            /// models; tracksInfo is indexed by track number.
            /// </summary>
            public Result Begin(CContainerReader reader, StreamModel streamModel, StreamModel decompressedStreamModel, List<TrimRange> trim)
            {
                this.trim = trim;

                this.streamModel = streamModel;
                this.decompressedStreamModel = decompressedStreamModel;

                containerReader = reader;

                apl = CAudioFanInConverterInventory.CreateInstance(FilterType.AplFanInConverter);

                tracksInfo = new AudioTrackInfo[containerReader.GetAudioMediaCount()];
                int channels = 0;
                List<int> trackPrioritySpeakers = new List<int>();
                int currentPriorityPosition = 0;
                int sampleRate = 0;
                bool fullDecompress = true;

                // Go through audio tracks--decompress
                for (int channel = 0; channel < containerReader.GetAudioMediaCount(); channel++)
                {
                    tracksInfo[channel] = new AudioTrackInfo();

                    CAudioProperties props = containerReader.GetAudioProperties(channel);
                    tracksInfo[channel].containerTimescale = props.GetSampleRate();
                    // Compressed tracks get a decompressor with the three Ec3 Drc properties set
                    // to 0 and then add their decoded properties to the mix. If a decoder fails to
                    // start this throws; if none can be created, fullDecompress turns false and
                    // the converter is never begun.
                    if (!IsUncompressed(props.GetFormat()))
                    {
                        tracksInfo[channel].decompr = CDibUtils.CreateAudioDecompressor(props);
                        if (tracksInfo[channel].decompr != null)
                        {
                            tracksInfo[channel].decompr.SetProperty(CodeBookProperty.Ec3Decompressor.DrcMode, 0);
                            tracksInfo[channel].decompr.SetProperty(CodeBookProperty.Ec3Decompressor.DrcBoost, 0);
                            tracksInfo[channel].decompr.SetProperty(CodeBookProperty.Ec3Decompressor.DrcCut, 0);
                            tracksInfo[channel].decompr.SetInputProperties(props);

                            if (tracksInfo[channel].decompr.Begin().Failed())
                            {
                                throw new Exception("Failed to decompress audio track " + channel);
                            }

                            CAudioProperties decompressedProps =
                                tracksInfo[channel].decompr.GetOutputProperties();
                            props = new CAudioProperties(decompressedProps);
                            decompressedProps.Dispose();
                        }
                        else
                        {
                            fullDecompress = false;
                        }
                    }

                    // Set up the input to the fan-in converter

                    // Compute the number of channels and the max sample rate
                    channels += props.GetChannels();
                    sampleRate = Math.Max(sampleRate, props.GetSampleRate());

                    // Assign channel labels to avoid clashes, keeping a track's own label when it is free
                    for (int trackChannel = 0; trackChannel < props.GetChannels(); trackChannel++)
                    {
                        int trackPriorityChannel = CAudioProperties.Unused;
                        int label;
                        if (props.GetChannelLabel(trackChannel, out label).Succeeded())
                        {
                            if (label > CAudioProperties.Unused)
                            {
                                if (!trackPrioritySpeakers.Contains(label))
                                {
                                    trackPriorityChannel = label;
                                }
                            }
                        }

                        if (trackPriorityChannel == CAudioProperties.Unused)
                        {
                            while (trackPrioritySpeakers.Contains(
                                GetPrioritizedSpeaker(currentPriorityPosition)))
                            {
                                currentPriorityPosition++;
                            }
                            trackPriorityChannel = GetPrioritizedSpeaker(currentPriorityPosition);
                        }

                        trackPrioritySpeakers.Add(trackPriorityChannel);

                        // The chosen label is written into the track's properties before they are
                        // added as a converter input.
                        props.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(trackChannel), trackPriorityChannel);
                    }

                    apl.AddInputMedia(props);

                    tracksInfo[channel].bActive = true;
                    tracksInfo[channel].properties = props;
                    tracksInfo[channel].uncompressedTimescale = props.GetSampleRate();
                    tracksInfo[channel].trackIndex = channel;
                    activeStreams++;
                }

                // Finish up setting the output format of the fan in converter
                apl.SetProperty(CodeBookProperty.AudioConverter.SampleRate, sampleRate);
                apl.SetProperty(CodeBookProperty.AudioConverter.Channels, channels);
                for (int channel = 0; channel < channels; channel++)
                {
                    apl.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(channel), trackPrioritySpeakers[channel]);
                }

                if (apl.GetInputMediaCount() == 0)
                {
                    if (containerReader.GetAudioProperties(0).GetFormat() != AudioFormat.DTSX)
                    {
                        throw new Exception("Failed to normalize input audio tracks");
                    }
                }

                // Every merged output is 32-bit float little-endian.
                apl.SetOutputFormat(AudioFormat.Float32L);
                if (fullDecompress && apl.Begin().Failed())
                {
                    throw new Exception("Failed to normalize input audio tracks");
                }

                if (streamModel != null)
                {
                    // The compressed model describes track 0 as stored in the file, while the
                    // decompressed model describes the merged converter output.
                    streamModel.Properties = containerReader.GetAudioProperties(0);
                    CDibUtils.SetVideoInfo(reader, streamModel.Properties);
                }
                if (decompressedStreamModel != null)
                {
                    decompressedStreamModel.Properties = apl.GetOutputProperties();
                    CDibUtils.SetVideoInfo(reader, decompressedStreamModel.Properties);
                }

                return new ResultOK();
            }

            /// <summary>
            /// Returns the label at that position in the priority list; beyond its 40 entries it
            /// returns the index plus one, so index 40 gives 41.
            /// </summary>
            private int GetPrioritizedSpeaker(int prioritizedSpeakerIndex)
            {
                if (prioritizedSpeakerIndex < prioritizedSpeakers.Count)
                {
                    return prioritizedSpeakers[prioritizedSpeakerIndex];
                }
                else
                {
                    return prioritizedSpeakerIndex + 1;
                }
            }

            /// <summary>
            /// Audio trim check in seconds. A sample already marked Exclude is never kept, and no
            /// trim keeps everything. trimOffset is subtracted first, then source-timecode ranges
            /// are moved by the source start and wrapped. When splitting is allowed, a partly
            /// covered sample yields partialSample holding only the covered part.
            /// </summary>
            private bool CheckTrim(CAudioProperties audioProperties, CAudioSample inAudioSample,
                double sampleStart, double sampleEnd, double trimOffset, bool bCanSplitSample, out CAudioSample partialSample, out bool bPastTrimEnd)
            {
                partialSample = null;
                bool bFoundInTrim = 0 == (inAudioSample.GetHint() & CMediaSample.Exclude);
                bPastTrimEnd = false;
                if (bFoundInTrim && trim != null)
                {
                    bFoundInTrim = false;
                    bPastTrimEnd = true;
                    foreach (var range in trim)
                    {
                        double trimStartTime = range.StartTimeInSeconds - trimOffset;
                        double trimEndTime = range.EndTimeInSeconds - trimOffset;
                        if (range.UseSourceTimecode)
                        {
                            double timecodeDurationInSeconds = (double)sourceStartTimeCode.Midnight * (double)sourceStartTimeCode.FrameDuration / sourceStartTimeCode.TimeScale;
                            trimStartTime -= sourceStartTimeCode.FromTimeToSeconds();
                            while (trimStartTime < 0)
                            {
                                trimStartTime += timecodeDurationInSeconds;
                            }
                            trimEndTime -= sourceStartTimeCode.FromTimeToSeconds();
                            while (trimEndTime < 0)
                            {
                                trimEndTime += timecodeDurationInSeconds;
                            }
                        }

                        // Becomes false once any range checked before a match ends at or after the
                        // sample end; only a true value lets Read end the track.
                        bPastTrimEnd = bPastTrimEnd && (sampleEnd > trimEndTime);
                        if ((sampleEnd > trimStartTime) && (sampleStart < trimEndTime))
                        {
                            bFoundInTrim = true;
                            if (!bCanSplitSample)
                            {
                                break;
                            }
                            long duration = 0;
                            long end = inAudioSample.GetDuration();
                            if (sampleStart < trimStartTime)
                            {
                                // Both values are in timescale units: a sample from 9.99 to 10.01
                                // s against a range starting at 10.0 at 48000 cuts 480 units from
                                // the front, leaving 480 of 960.
                                duration = (long)((double)(trimStartTime - sampleStart)
                                    * audioProperties.GetTimeScale());
                            }
                            else if (sampleEnd > trimEndTime)
                            {
                                end = inAudioSample.GetDuration() - (long)((double)(sampleEnd - trimEndTime)
                                    * audioProperties.GetTimeScale());
                            }

                            // No actual trim--exit with a not-trimmed sample.
                            if ((duration == 0) && (end == inAudioSample.GetDuration()))
                            {
                                break;
                            }
                            else
                            {
                                partialSample = new CAudioSample(end - duration);
                            }
                            using (CLockedDataReference dataRef = inAudioSample.GetLockedDataReference())
                            {
                                int bytesPerSample = audioProperties.GetChannels() * audioProperties.GetBitsPerSample() / 8;
                                int length = (int)(end - duration) * bytesPerSample;

                                if (dataRef == null) { break; }
                                using (CByteArray byteArray = new CByteArray(dataRef.GetData() + (int)(duration * bytesPerSample), length))
                                using (CBufferDataReference bufData = new CBufferDataReference(byteArray))
                                {
                                    partialSample.SetDataReference(bufData);
                                }
                            }
                            break;
                        }
                    }
                }
                return bFoundInTrim;
            }

            /// <summary>
            /// Ends one input of the converter and marks the track inactive. Once every track is
            /// inactive, the decompressed model gets its end null and the whole model is at end of
            /// stream.
            /// </summary>
            private void SetEosForTrack(ref AudioTrackInfo minReadTrack)
            {
                apl.WriteSample(minReadTrack.trackIndex, null);
                minReadTrack.bActive = false;

                if (tracksInfo.Where(t => ((t.trackIndex != -1) && (t.bActive == false))).Count()
                    == containerReader.GetAudioMediaCount())
                {
                    if (decompressedStreamModel != null)
                    {
                        decompressedStreamModel.Submit(null);
                    }

                    endOfStream = true;
                }
            }

            /// <summary>
            /// Reads the active track that has read the least time, or, if that one is not ready,
            /// the least-advanced ready track; the reader argument is ignored in favour of the
            /// reader given to Begin. A failed header or data read returns OK and leaves the track
            /// as it was.
            /// </summary>
            public override Result Read(CContainerReader reader)
            {
                Result result = new ResultOK();

                AudioTrackInfo minReadTrack = tracksInfo.Where(t => t.bActive == true).OrderBy(t => t.ElapsedSeconds).FirstOrDefault();

                if ((minReadTrack == null) || (!(containerReader.IsAudioReady(minReadTrack.trackIndex))))
                {
                    minReadTrack = tracksInfo.Where(t => ((t.bActive == true) && (containerReader.IsAudioReady(t.trackIndex))))
                        .OrderBy(t => t.ElapsedSeconds).FirstOrDefault();
                }

                if (minReadTrack != null)
                {
                    CAudioSample inAudioSample;
                    if (containerReader.ReadAudioSample(minReadTrack.trackIndex, out inAudioSample).Failed())
                    {
                        return result;
                    }

                    if (inAudioSample != null)
                    {
                        double sampleStart = minReadTrack.ElapsedSeconds;
                        minReadTrack.readDuration += inAudioSample.GetDuration();
                        double sampleEnd = minReadTrack.ElapsedSeconds;

                        bool bPastTrimEnd = false;
                        CAudioSample partialReadSample;

                        // Check trim without splitting--a sample outside all segments is dropped before its data is read
                        if (!CheckTrim(minReadTrack.properties, inAudioSample, sampleStart, sampleEnd, 0, false, out partialReadSample, out bPastTrimEnd))
                        {
                            // Saved so SubmitUncompressed can shift the ranges: after 5 s were
                            // dropped, an uncompressed clock at 0 s corresponds to source time 5
                            // s, so a range starting at 5 s is compared as 0.
                            minReadTrack.droppedBeforeReadDuration += inAudioSample.GetDuration();
                            if (bPastTrimEnd)
                            {
                                // We're past the last trim segment--send EOF
                                SetEosForTrack(ref minReadTrack);
                            }
                            return new ResultOK();
                        }

                        if (containerReader.ReadAudioData(minReadTrack.trackIndex, inAudioSample).Failed())
                        {
                            return result;
                        }
                    }

                    // Only track 0 feeds the compressed model, including its null at end of
                    // stream.
                    if ((minReadTrack.trackIndex == 0) && (streamModel != null) && streamModel.HasTargets)
                    {
                        streamModel.Submit(inAudioSample == null ? null : CMediaSample.Upcast(inAudioSample));
                    }

                    if ((decompressedStreamModel != null) && (decompressedStreamModel.HasTargets))
                    {
                        if (minReadTrack.decompr != null)
                        {
                            ProcessCompressedSample(minReadTrack, inAudioSample);
                        }
                        else
                        {
                            ProcessUncompressedSample(minReadTrack, inAudioSample);
                        }
                    }

                    // A null header means this track reached its end, so its converter input and
                    // perhaps the whole model are ended.
                    if (inAudioSample == null)
                    {
                        SetEosForTrack(ref minReadTrack);
                    }
                    else
                    {
                        inAudioSample.Dispose();
                    }
                }

                return result;
            }

            /// <summary>
            /// Moves the track's uncompressed clock forward by the converter output's duration,
            /// then trims that output with splitting allowed and submits the whole sample or its
            /// kept part; a rejected sample is not submitted.
            /// </summary>
            private void SubmitUncompressed(AudioTrackInfo minReadTrack, CAudioSample sample)
            {
                if (sample != null)
                {
                    // Do the trim and submit it
                    double sampleStart = minReadTrack.UncompressedSeconds;
                    minReadTrack.uncompressedDuration += sample.GetDuration();
                    double sampleEnd = minReadTrack.UncompressedSeconds;

                    bool bIsPastTrimEnd = false;
                    CAudioSample partialSample;
                    using (CAudioProperties outputProperties = apl.GetOutputProperties())
                    {
                        if (!CheckTrim(outputProperties, sample, sampleStart, sampleEnd,
                            minReadTrack.DroppedBeforeReadSeconds, true, out partialSample, out bIsPastTrimEnd))
                        {
                            return;
                        }
                        else
                        {
                            if (partialSample == null)
                            {
                                decompressedStreamModel.Submit(sample);
                            }
                            else
                            {
                                decompressedStreamModel.Submit(partialSample);
                            }

                            return;
                        }
                    }
                }
            }

            /// <summary>
            /// Sends the raw track sample (null at the end) into its converter input, then submits
            /// every merged sample the converter now offers.
            /// </summary>
            private void ProcessUncompressedSample(AudioTrackInfo minReadTrack, CAudioSample readUncompressedSample)
            {
                // This is normal explicit remixing from the APL filter
                apl.WriteSample(minReadTrack.trackIndex, readUncompressedSample);

                CAudioSample sample = null;
                do
                {
                    apl.ReadSample(ref sample);

                    if (sample != null)
                    {
                        SubmitUncompressed(minReadTrack, sample);
                    }
                } while (sample != null);
            }

            /// <summary>
            /// Sends the sample (null to flush) into the track's decoder and, for each decoded
            /// sample, writes it to the converter and drains the merged output. On a flush a null
            /// is also written to the converter. The loop ends when the decoder has no more output.
            /// </summary>
            private void ProcessCompressedSample(AudioTrackInfo minReadTrack, CAudioSample readSample)
            {
                minReadTrack.decompr.WriteSample(readSample);

                CAudioSample decomprSample;
                do
                {
                    minReadTrack.decompr.ReadSample(out decomprSample);

                    if (decomprSample != null || readSample == null) // second check is because we need to send flush at the end
                    {
                        apl.WriteSample(minReadTrack.trackIndex, decomprSample);
                    }

                    CAudioSample zeroSampleHack = null;
                    do
                    {
                        apl.ReadSample(ref zeroSampleHack);

                        if ((zeroSampleHack != null))
                        {
                            SubmitUncompressed(minReadTrack, zeroSampleHack);
                        }
                    } while (zeroSampleHack != null);

                    if (decomprSample != null)
                    {
                        decomprSample.Dispose();
                    }
                } while (decomprSample != null);

            }

            /// <summary>
            /// Releases the converter and every track decoder; no nulls are sent here.
            /// </summary>
            public override void End()
            {
                if (apl != null)
                {
                    apl.End();
                    apl.Dispose();
                    apl = null;
                }
                foreach (AudioTrackInfo track in tracksInfo)
                {
                    if (track.decompr != null)
                    {
                        track.decompr.End();
                        track.decompr.Dispose();
                        track.decompr = null;
                    }
                }
            }

            /// <summary>
            /// Formats counted as uncompressed; this list also includes Float32B, the Float64
            /// formats and the Int20 formats, which TrimAudioSample does not cut.
            /// </summary>
            private bool IsUncompressed(UInt32 audioFmt)
            {
                bool bRetVal = false;
                if (audioFmt == AudioFormat.Int8
                    || audioFmt == AudioFormat.Int16B
                    || audioFmt == AudioFormat.Int16L
                    || audioFmt == AudioFormat.Float32B
                    || audioFmt == AudioFormat.Float32L
                    || audioFmt == AudioFormat.Float64B
                    || audioFmt == AudioFormat.Float64L
                    || audioFmt == AudioFormat.Int24B
                    || audioFmt == AudioFormat.Int24L
                    || audioFmt == AudioFormat.Int32B
                    || audioFmt == AudioFormat.Int32L
                    || audioFmt == AudioFormat.Int20L
                    || audioFmt == AudioFormat.Int20B)
                {
                    bRetVal = true;
                }
                return bRetVal;
            }

            /// <summary>
            /// The smallest read time of all tracks, ended ones included, so ReaderThread orders
            /// this model by its least-advanced track.
            /// </summary>
            public override double ElapsedSeconds
            {
                get
                {
                    return tracksInfo.Min(t => t.ElapsedSeconds);
                }
            }

            public override bool EndOfStream
            {
                get
                {
                    return endOfStream;
                }
            }

            /// <summary>
            /// Ready while any active track has a sample and the model has not ended; the reader
            /// argument is ignored.
            /// </summary>
            public override bool IsMediaReady(CContainerReader reader)
            {
                return (tracksInfo.Where(t => ((t.bActive == true) && (containerReader.IsAudioReady(t.trackIndex))))
                    .Count() > 0) && (!endOfStream);
            }
        }

        /// <summary>
        /// -1 means not counted yet; the count is taken on first use unless Configure has already
        /// stored it, and stays -1 without a reader.
        /// </summary>
        public int GetVideoCount()
        {
            if (videoCount == -1)
            {
                InitMediaCount();
            }
            return videoCount;
        }

        public int GetAudioCount()
        {
            if (audioCount == -1)
            {
                InitMediaCount();
            }
            return audioCount;
        }

        /// <summary>
        /// Opens the index just long enough to count tracks, then closes it.
        /// </summary>
        private void InitMediaCount()
        {
            if (videoCount != -1)
            {
                return;
            }

            if (containerReader != null)
            {
                containerReader.BeginIndex();
                videoCount = containerReader.GetVideoMediaCount();
                audioCount = containerReader.GetAudioMediaCount();
                containerReader.EndIndex();
            }
        }

        public bool Auto
        {
            get
            {
                return auto;
            }
        }

        public UInt32 ContainerFormat
        {
            get
            {
                return containerFormat;
            }
        }

        /// <summary>
        /// Taken from the first file's Location text.
        /// </summary>
        public String Extension
        {
            get
            {
                return Path.GetExtension(media.Files.FirstOrDefault().Location.ToString());
            }
        }

        public string AutoStreamName
        {
            get
            {
                return autoStreamName;
            }
        }

        /// <summary>
        /// Prepares every decompressed audio model for auto streams.
        /// </summary>
        public void InitializeAutoStreams()
        {
            foreach (var dm in decompressedAudioStreams)
            {
                dm.InitializeAutoStream();
            }
        }

        public bool ShouldReadMetadata
        {
            get
            {
                return shouldReadMetadata;
            }
            set
            {
                shouldReadMetadata = value;
            }
        }

        public bool ShouldReadVideoData
        {
            get
            {
                return shouldReadVideoData;
            }
            set
            {
                shouldReadVideoData = value;
            }
        }

        /// <summary>
        /// Raises the read timeout to at least 300000 ms (five minutes) while a file may still be
        /// open for writing; a larger current value is kept, and false changes nothing.
        /// </summary>
        public void SetOpenFileMode(bool bOpenFileMode)
        {
            if (bOpenFileMode)
            {
                int iCurTimeout = 0;
                using (CVariant prop = containerReader.GetProperty(ContainerProperty.ContainerReader.ReadTimeout))
                {
                    if (prop != null)
                    {
                        iCurTimeout = prop.ToInt32();
                    }
                }

                if (iCurTimeout < 300000)
                {
                    containerReader.SetProperty(ContainerProperty.ContainerReader.ReadTimeout, 300000);
                }
            }
        }

        /// <summary>
        /// Locks on this like End, so the timeout is not set on a reader being disposed, and after
        /// End the null check skips it.
        /// </summary>
        public void OpenModeComplete()
        {
            lock (this)
            {
                if (containerReader != null)
                {
                    containerReader.SetProperty(ContainerProperty.ContainerReader.ReadTimeout, 0);
                }
            }
        }

        /// <summary>
        /// Builds a fresh model, with a new reader and new stream models, from the stored inputs
        /// and the format first requested.
        /// </summary>
        public IStreamSource
            Clone
            (
            out MessageList messages
            )
        {
            return Create
                (
                originalContainerFormat,
                media,
                container,
                transcoderType,
                out messages
                );
        }

        /// <summary>
        /// True when any of the seven lists holds a model with this name.
        /// </summary>
        public bool HasStreamSource
            (
            String name
            )
        {
            return ((
                from s in decompressedVideoStreams
                    .Concat(decompressedAudioStreams)
                    .Concat(decompressedVancStreams)
                    .Concat(videoStreams)
                    .Concat(audioStreams)
                    .Concat(subtitleStreams)
                    .Concat(vancStreams)
                where s.Name == name
                select s)
                .Any());
        }

        public IEnumerable<StreamModel>
            GetDecompressedAudioStreams
            (
            )
        {
            return decompressedAudioStreams;
        }

        /// <summary>
        /// Returns a lazily evaluated query; subtitle models appear in both the compressed and
        /// decompressed sets.
        /// </summary>
        public IEnumerable<StreamModel>
            GetStreamSources
            (
            String name,
            bool decompress
            )
        {
            IEnumerable<StreamModel> sourceStreams = null;
            if (decompress)
            {
                sourceStreams =
                    (from s in
                         decompressedVideoStreams
                         .Concat(decompressedAudioStreams)
                         .Concat(subtitleStreams)
                         .Concat(decompressedVancStreams)
                     where s.Name == name
                     select s);
            }
            else
            {
                sourceStreams =
                    (from s in
                         videoStreams
                         .Concat(audioStreams)
                         .Concat(subtitleStreams)
                         .Concat(vancStreams)
                     where s.Name == name
                     select s);
            }

            return sourceStreams;
        }

        public MessageList Messages
        {
            get
            {
                return messages;
            }
        }

        /// <summary>
        /// A video model counts as stalled when EnqueueStall is above 180, or when DequeueStall is
        /// above 180 while EnqueueStall is 0.
        /// </summary>
        public bool VideoStall
        {
            get
            {
                foreach (StreamModel sm in videoStreams.Concat(decompressedVideoStreams))
                {
                    if (sm.EnqueueStall > 180 || (sm.EnqueueStall == 0 && sm.DequeueStall > 180))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool AudioStall
        {
            get
            {
                foreach (StreamModel sm in audioStreams.Concat(decompressedAudioStreams))
                {
                    if (sm.EnqueueStall > 180 || (sm.EnqueueStall == 0 && sm.DequeueStall > 180))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Subtitle and vanc models are judged on EnqueueStall alone.
        /// </summary>
        public bool SubtitleStall
        {
            get
            {
                foreach (StreamModel sm in subtitleStreams)
                {
                    if (sm.EnqueueStall > 180)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool VancStall
        {
            get
            {
                foreach (StreamModel sm in vancStreams.Concat(decompressedVancStreams))
                {
                    if (sm.EnqueueStall > 180)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPaused
        {
            get
            {
                return isPaused;
            }
        }

        /// <summary>
        /// Protected so instances come from Create.
        /// </summary>
        protected ReaderModel()
        {}

        int videoCount = -1;
        int audioCount = -1;

        /// <summary>
        /// The reader opened by Create. End disposes it and sets it to null; during loop passes
        /// ReaderThread works on replacement readers while this field still holds the first.
        /// </summary>
        public CContainerReader containerReader;
        CVideoDecompressor videoDecompressor;
        public bool bJ2KGpuDecoding = false;

        /// <summary>
        /// Created only by CreateContainerReader in auto mode, and replaced on each call.
        /// </summary>
        private AutoAudioTrackModel autoAudioModel;
        /// <summary>
        /// One entry per audio track, filled by ConfigureAudio outside auto mode; an entry stays
        /// null for a track with no model or with a pass-through decoder.
        /// </summary>
        private CAudioDecompressor[] audioDecompressors;
        private Thread thread;

        private bool auto = false;
        private string autoStreamName;
        private bool flip = false;

        private bool truncate = false;

        private bool isPaused = false;
        private List<TrimRange> trim = null;

        private Obratia.Soa.Vocabulary.Media media;
        private UInt32 originalContainerFormat;
        private UInt32 containerFormat;
        private Obratia.Soa.Vocabulary.Container container;
        private Obratia.Soa.Vocabulary.Parameter openFileParameter;
        private Obratia.Soa.Vocabulary.Parameter openFileTimeoutParameter;

        private TimeCode loopTimeCode;
        private string inputMediaPath;

        /// <summary>
        /// Decompressed audio models that have no source track but ask for silence; ReaderThread
        /// feeds them one silent sample per video read.
        /// </summary>
        private List<StreamModel> silentStreams = new List<StreamModel>();
        private SilentSamplesGenerator silenceGenerator = null;
        private int frameCnt = 0;

        /// <summary>
        /// Must follow Create and come before Start. It indexes the file, applies the open-file
        /// timeout again, attaches the container timecode and interlacing to the video properties,
        /// creates and begins the video decompressor, begins every stream model, configures audio
        /// and maps subtitles. It returns true only if no message was added.
        /// </summary>
        public bool Configure()
        {
            Summary summary = null;
            Result result = containerReader.BeginIndex();
            if (result.Failed())
            {
                messages.Add("Reader (" + containerReader.GetFormatName() + ") failed to read the input file.");
                return false;
            }

            if (openFileParameter != null && openFileTimeoutParameter != null && (bool)openFileParameter.Value)
            {
                containerReader.SetProperty(ContainerProperty.ContainerReader.ReadTimeout, (int)openFileTimeoutParameter.Value * 1000);
            }

            videoCount = containerReader.GetVideoMediaCount();
            audioCount = containerReader.GetAudioMediaCount();

            string timecodeString = null;
            using (CVariant prop = containerReader.GetProperty(ContainerProperty.Container.TimeCode))
            {
                if (prop != null)
                {
                    using (CString str = prop.ToString())
                    {
                        timecodeString = str.GetChars();
                    }
                }
            }

            // The Identify summary is best effort: any failure while reading or parsing it is
            // ignored and summary stays null.
            try
            {
                string identifyString = null;
                using (CVariant prop = containerReader.GetProperty(ContainerProperty.DirectShowContainerReader.Identify))
                {
                    if (prop != null)
                    {
                        using (CString str = prop.ToString())
                        {
                            identifyString = str.GetChars();
                        }
                    }
                    if (!string.IsNullOrEmpty(identifyString))
                    {
                        summary = Document.Deserialize(typeof(Summary), identifyString) as Summary;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Configured video with no video track in the file makes every video model empty
            // instead of failing; with only vanc models configured, the missing properties below
            // fail Configure.
            if (videoStreams.Count > 0 && videoCount == 0)
            {
                foreach (StreamModel sm in videoStreams)
                {
                    sm.Invalidate();
                    sm.MarkAsEmpty();
                }
                foreach (StreamModel sm in decompressedVideoStreams)
                {
                    sm.Invalidate();
                    sm.MarkAsEmpty();
                }
            }
            else if (videoStreams.Count > 0 || vancStreams.Count > 0)
            {
                CVideoProperties videoProperties = containerReader.GetVideoProperties(0);
                if (videoProperties == null)
                {
                    messages.Add("Reader (" + containerReader.GetFormatName() + ") could not determine video properties");
                    return false;
                }

                if (!string.IsNullOrEmpty(timecodeString))
                {
                    using (CString str = new CString(timecodeString))
                    {
                        videoProperties.SetProperty(ContainerProperty.Container.TimeCode, str);
                    }
                }

                if (summary != null && summary.Video != null && summary.Video.InterlacingPattern != null)
                {
                    // InterlacingPattern 1, 2 and 3 set upper-field-first, lower-field-first and
                    // progressive; any other value leaves the field order as the reader gave it.
                    switch (summary.Video.InterlacingPattern.Value)
                    {
                        case 1:
                            videoProperties.SetFieldOrder(CVideoProperties.UpperFieldFirst);
                            break;
                        case 2:
                            videoProperties.SetFieldOrder(CVideoProperties.LowerFieldFirst);
                            break;
                        case 3:
                            videoProperties.SetFieldOrder(CVideoProperties.Progressive);
                            break;
                    }
                }

                if (containerReader.GetFormatName() == "TIFO" && videoProperties.GetFormat() == VideoFormat.MJPEG2000)
                {
                    messages.Add("Jpeg 2000 decompression not supported in reader (" + containerReader.GetFormatName() + ").");
                    return false;
                }

                // When no decompressor can be made, decompressed video and vanc models are marked
                // empty rather than failing, so only compressed output flows.
                if (!CodeBookUtils.CreateOnlyVideoDecompressor(videoProperties, true, out videoDecompressor))
                {
                    foreach (StreamModel sm in decompressedVideoStreams)
                    {
                        sm.MarkAsEmpty();
                    }
                    foreach (StreamModel sm in decompressedVancStreams)
                    {
                        sm.MarkAsEmpty();
                    }
                }

                if (videoDecompressor != null)
                {
                    if (bJ2KGpuDecoding)
                    {
                        if (!videoDecompressor.IsType(FilterType.ComprimatoJpeg2000Decompressor))
                        {
                            throw new Exception("Wrong video essence. Only JPEG 2000 video type is supported by 'JPEG2000 GPU Accelerated' reader");
                        }
                        videoDecompressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.ComputeMode, 3u);
                        videoDecompressor.SetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.MemoryLimit, 750);
                    }

                    result = videoDecompressor.Begin();
                    // CheckMessage returning true means it recorded a failure, named after the
                    // first video model or, without one, the first vanc model.
                    if (ErrorUtils.CheckMessage((videoStreams.Count > 0 ? videoStreams[0] : vancStreams[0]).Name,
                        "Video decompressor", "start", result, ref messages))
                    {
                        return false;
                    }
                }

                foreach (StreamModel sm in videoStreams)
                {
                    // This format at 50000000 is given to the compressed models as 25000000; the
                    // decompressed models keep the reader's values.
                    if (videoProperties.GetFormat() == VideoFormat.XDCAM_EX_1080i60 && videoProperties.GetBitRate() == 50000000)
                    {
                        CVideoProperties adjustedProperties = new CVideoProperties(videoProperties);
                        adjustedProperties.SetBitRate(25000000);
                        sm.Properties = adjustedProperties;
                    }
                    else
                    {
                        sm.Properties = videoProperties;
                    }
                    sm.Begin(messages);
                }
                foreach (StreamModel sm in decompressedVideoStreams)
                {
                    // Decompressed models get the decoder's output description, or the reader's
                    // properties when nothing decodes.
                    sm.Properties = videoDecompressor == null ? videoProperties : videoDecompressor.GetOutputProperties();
                    sm.Begin(messages);
                }
                foreach (StreamModel sm in vancStreams)
                {
                    sm.Properties = videoProperties;
                    sm.Begin(messages);
                }
                foreach (StreamModel sm in decompressedVancStreams)
                {
                    sm.Properties = videoDecompressor == null ? videoProperties : videoDecompressor.GetOutputProperties();
                    sm.Begin(messages);
                }
            }

            if (!ConfigureAudio())
            {
                return false;
            }

            int subtitleStreamCount = subtitleStreams.Count();
            int subtitleTrackCount = containerReader.GetSubtitleMediaCount();
            // Configuring more subtitle streams than the file has fails, except in auto mode when
            // the file has at least one subtitle track.
            if (subtitleStreamCount > subtitleTrackCount)
            {
                if (!auto || subtitleTrackCount == 0)
                {
                    if (subtitleTrackCount == 0)
                    {
                        messages.Add("Reader (" + containerReader.GetFormatName() + ") failed to read any subtitle tracks.");
                    }
                    else
                    {
                        messages.Add("Reader (" + containerReader.GetFormatName() + ") failed to read as many subtitle tracks as were configured.");
                    }
                    return false;
                }
            }

            foreach (StreamModel sm in subtitleStreams)
            {
                // StreamIndex is 1-based; a model with no matching track is marked empty.
                int trackIndex = sm.StreamIndex - 1;
                if (trackIndex >= subtitleTrackCount)
                {
                    sm.MarkAsEmpty();
                }
                else
                {
                    sm.Properties = containerReader.GetSubtitleProperties(trackIndex);
                    sm.Begin(messages);
                }
            }

            return messages.Count() == 0;
        }

        /// <summary>
        /// Reads the model's SilenceGenerationIdentifier parameter; a missing parameter means no
        /// silence.
        /// </summary>
        private bool GenerateSilence(StreamModel model)
        {
            Parameter silenceParam = model[Vocabulary.SilenceGenerationIdentifier];
            if (silenceParam == null)
            {
                return false;
            }
            return (bool)silenceParam.Value;
        }

        /// <summary>
        /// Matches audio models to tracks, creates and begins per-track decompressors, and sets up
        /// silence for decompressed models without a track. Auto mode instead begins the auto model
        /// once. Afterwards it relabels lone mono channels, drops empty decompressed models and
        /// begins the rest.
        /// </summary>
        private bool ConfigureAudio()
        {
            Result result = new ResultOK();
            int audioStreamCount = audioStreams.Count();
            int silentStreamCount = audioStreams.Where(s => GenerateSilence(s)).Count();

            if (silentStreamCount > 0)
            {
                StreamModel videoModel = decompressedVideoStreams.FirstOrDefault();
                if (videoModel != null)
                {
                    // The silence generator takes its timing from the first decompressed video
                    // model's properties.
                    silenceGenerator = new SilentSamplesGenerator(CVideoProperties.Upcast((CObject)videoModel.Properties));
                }
            }

            int trackCount = containerReader.GetAudioMediaCount();
            // Silent models need no track: 3 configured models with 1 silent need 2 tracks, so a
            // file with 1 track fails.
            if (audioStreamCount - silentStreamCount > trackCount)
            {
                if (trackCount == 0)
                {
                    messages.Add("Reader (" + containerReader.GetFormatName() + ") failed to read any audio tracks.");
                }
                else
                {
                    messages.Add("Reader (" + containerReader.GetFormatName() + ") failed to read as many audio tracks as were configured.");
                }
                return false;
            }

            audioDecompressors = new CAudioDecompressor[trackCount];
            // In auto mode only the first compressed and first decompressed model are used; with
            // no tracks, the first decompressed model can still produce silence while the
            // compressed one is marked empty.
            if (Auto)
            {
                StreamModel firstDecompressed = decompressedAudioStreams.FirstOrDefault();
                if (trackCount > 0)
                {
                    autoAudioModel.Begin(containerReader,
                        audioStreams.FirstOrDefault(), decompressedAudioStreams.FirstOrDefault(),
                        trim);
                    StreamModel firstStream = audioStreams.FirstOrDefault();
                    if (firstStream != null)
                    {
                        firstStream.Begin(messages);
                    }
                }
                else if (firstDecompressed != null && GenerateSilence(firstDecompressed))
                {
                    silentStreams.Add(firstDecompressed);
                    firstDecompressed.Properties = silenceGenerator.GetAudioProperties();
                    StreamModel firstStream = audioStreams.FirstOrDefault();
                    if (firstStream != null)
                    {
                        firstStream.MarkAsEmpty();
                    }
                }
            }
            else
            {
                foreach (StreamModel sm in audioStreams)
                {
                    int trackIndex = sm.StreamIndex - 1;
                    if (trackIndex >= trackCount)
                    {
                        sm.MarkAsEmpty();
                    }
                    else
                    {
                        sm.Properties = containerReader.GetAudioProperties(trackIndex);
                        CDibUtils.SetVideoInfo(containerReader, sm.Properties);
                        sm.Begin(messages);
                    }
                }

                foreach (StreamModel sm in decompressedAudioStreams)
                {
                    int trackIndex = sm.StreamIndex - 1;
                    if (trackIndex >= trackCount)
                    {
                        if (GenerateSilence(sm))
                        {
                            silentStreams.Add(sm);
                            sm.Properties = silenceGenerator.GetAudioProperties();
                            CDibUtils.SetVideoInfo(containerReader, sm.Properties);
                        }
                        else
                        {
                            sm.MarkAsEmpty();
                        }
                    }
                    else
                    {
                        CAudioProperties audioProperties = containerReader.GetAudioProperties(trackIndex);
                        // A failed creation marks the model empty; a successful one that yields no
                        // decompressor means the track is used as stored, with the reader's
                        // properties.
                        if (!CodeBookUtils.CreateAudioDecompressor(audioProperties, out audioDecompressors[trackIndex]))
                        {
                            // The stream for this track is marked empty.
                            sm.MarkAsEmpty();
                        }

                        if (audioDecompressors[trackIndex] != null)
                        {
                            audioDecompressors[trackIndex].SetProperty(CodeBookProperty.Ec3Decompressor.DrcMode, 0);
                            audioDecompressors[trackIndex].SetProperty(CodeBookProperty.Ec3Decompressor.DrcBoost, 0);
                            audioDecompressors[trackIndex].SetProperty(CodeBookProperty.Ec3Decompressor.DrcCut, 0);

                            UInt32 outputFormat;
                            // The first output format the decompressor offers is chosen when it is
                            // not zero.
                            audioDecompressors[trackIndex].GetOutputFormats().GetValue(0, out outputFormat);
                            if (outputFormat > 0)
                            {
                                audioDecompressors[trackIndex].SetOutputFormat(outputFormat);
                            }

                            result = audioDecompressors[trackIndex].Begin();
                            if (ErrorUtils.CheckMessage(sm.Name, "Audio decompressor", "start", result, ref messages))
                            {
                                return false;
                            }
                            sm.Properties = audioDecompressors[trackIndex].GetOutputProperties();
                        }
                        else
                        {
                            sm.Properties = audioProperties;
                        }
                        CDibUtils.SetVideoInfo(containerReader, sm.Properties);
                    }
                }
            }

            // With more than one configured decompressed audio model, a single channel labelled
            // Mono is relabelled Unused.
            List<StreamModel> configuredStreams = decompressedAudioStreams.Where(s => s.Properties != null).ToList();
            if (configuredStreams.Count > 1)
            {
                foreach (StreamModel sm in configuredStreams)
                {
                    CAudioProperties props = sm.Properties as CAudioProperties;
                    if (props.GetChannels() == 1)
                    {
                        int label;
                        props.GetChannelLabel(0, out label);
                        if (label == CAudioProperties.Mono)
                        {
                            props.SetChannelLabel(0, CAudioProperties.Unused);
                        }
                    }
                }
            }

            // Empty decompressed models are invalidated and taken out of the list, so Start,
            // HasStreamSource and GetStreamSources no longer see them; the ToList copy allows
            // removal while iterating.
            foreach (StreamModel sm in decompressedAudioStreams.Where(s => s.EmptyStream).ToList())
            {
                sm.Invalidate();
                decompressedAudioStreams.Remove(sm);
            }

            foreach (StreamModel sm in decompressedAudioStreams)
            {
                sm.Begin(messages);
            }

            return messages.Count() == 0;
        }

        /// <summary>
        /// Starts one thread per stream model plus ReaderThread and returns them all for the caller
        /// to wait on. When no model has targets, nothing starts and the list is empty. For files
        /// with more than one video or audio track, a decompressed model with targets that is empty
        /// produces a message.
        /// </summary>
        public List<Thread> Start(out MessageList messages)
        {
            messages = new MessageList();

            if (videoCount > 1)
            {
                foreach (StreamModel sm in decompressedVideoStreams)
                {
                    if (sm != null && sm.HasTargets && sm.EmptyStream)
                    {
                        messages.Add("Reader (" + containerReader.GetFormatName() + ") no video decompressor available");
                    }
                }
            }

            if (audioCount > 1)
            {
                foreach (StreamModel sm in decompressedAudioStreams)
                {
                    if (sm != null && sm.HasTargets && sm.EmptyStream)
                    {
                        this.messages.Add("Reader (" + containerReader.GetFormatName() + ") no audio decompressor available");
                    }
                }
            }

            List<Thread> threads = new List<Thread>();
            if (decompressedVideoStreams
                .Union(videoStreams)
                .Union(audioStreams)
                .Union(decompressedAudioStreams)
                .Union(vancStreams)
                .Union(decompressedVancStreams)
                .Union(subtitleStreams)
                .ToList()
                .Where(s => s != null && s.HasTargets)
                .Count() == 0)
            {
                return threads;
            }

            foreach (StreamModel sm in videoStreams
                .Concat(decompressedVideoStreams)
                .Concat(audioStreams)
                .Concat(decompressedAudioStreams)
                .Concat(subtitleStreams)
                .Concat(vancStreams)
                .Concat(decompressedVancStreams))
            {
                threads.Add(sm.Start());
            }

            thread = new Thread(new ThreadStart(ReaderThread));
            thread.Name = "ReaderThread";
            thread.Start();
            threads.Add(thread);

            return threads;
        }

        /// <summary>
        /// Takes effect at the top of ReaderThread's next iteration, after the current read
        /// finishes.
        /// </summary>
        public void Pause()
        {
            isPaused = true;
        }

        /// <summary>
        /// The flag is cleared before the event is set so the woken ReaderThread does not wait
        /// again.
        /// </summary>
        public void Resume()
        {
            isPaused = false;
            resumeEvent.Set();
        }

        public virtual void End()
        {
            MessageList endMessages;
            End(out endMessages);
        }

        /// <summary>
        /// Closes the index and disposes the reader under the same lock as OpenModeComplete; an
        /// end-of-stream result is expected and not reported.
        /// </summary>
        public virtual void End(out MessageList messages)
        {
            lock (this)
            {
                messages = new MessageList();
                Result result = containerReader.EndIndex();
                if (result.GetResultCode() != ResultEndOfStream.Type)
                {
                    ErrorUtils.CheckMessage((string)null, "container", "complete", result, (CMediaProperties)null, ref messages, true);
                }
                containerReader.Dispose();
                containerReader = null;
            }
        }

        /// <summary>
        /// Makes ReaderThread stop at its next end check, flush every track and end the streams,
        /// waking it first if it is paused.
        /// </summary>
        public void Truncate()
        {
            truncate = true;
            isPaused = false;
            resumeEvent.Set();
        }

        protected void DumpTracksInfo(List<TrackModel> tracks)
        {
        }

        /// <summary>
        /// Parses the container's timecode string at the video frame rate, so a timescale of 60000
        /// with a frame duration of 1001 gives 59.94 fps. With no video, no string or a parse
        /// error, it returns new TimeCode(false) and bFound false.
        /// </summary>
        protected TimeCode DetermineSourceStartTimecode(
            CContainerReader reader,
            out bool bFound)
        {
            TimeCode sourceStart = new TimeCode(false);

            bFound = false;
            CVideoProperties props = reader.GetVideoProperties(0);
            if (props != null)
            {
                double frameRate = (double)props.GetTimeScale() / (double)props.GetFrameDuration();
                string tcstr = null;
                CString cstr;
                reader.GetProperty(ContainerProperty.Container.TimeCode, out cstr);
                if (cstr != null)
                {
                    tcstr = cstr.GetChars();
                    cstr.Dispose();
                }
                if (!string.IsNullOrEmpty(tcstr))
                {
                    try
                    {
                        sourceStart = TimeCode.Parse(tcstr, frameRate);
                        sourceStart.DropFrame = sourceStart.DropFrame;
                        bFound = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return sourceStart;
        }

        /// <summary>
        /// Builds the track list for one pass: a video track fed by the first model of each video
        /// and vanc list, audio as the auto model or one TrackModel per track, and one TrackModel
        /// per subtitle track, all given the source start timecode. In loop mode only the video
        /// track gets trim cut down to the frames still to loop.
        /// </summary>
        private List<TrackModel> CreateTracks(
            CContainerReader reader,
            CVideoDecompressor videoDecompr,
            CAudioDecompressor[] audioDecomprs,
            List<TrackModel> previousTracks)
        {
            List<TrackModel> tracks = new List<TrackModel>();
            int channels = reader.GetAudioMediaCount();

            int subtitleTrackCount = reader.GetSubtitleMediaCount();

            List<TrimRange> inTrim = trim;

            CVideoProperties videoProperties;
            videoProperties = reader.GetVideoProperties(0);
            bool bSourceTimecodeFound = false;
            TimeCode sourceStart = DetermineSourceStartTimecode(reader, out bSourceTimecodeFound);
            // Only when trimming needs it is the slower ReadTimecode scan used to find the source
            // start from frame metadata.
            if (!bSourceTimecodeFound && trim != null && trim.Count() > 0)
            {
                sourceStart = ReadTimecode();
            }

            if (videoProperties != null)
            {
                if (loopTimeCode != null)
                {
                    TrackModel previousVideoTrack = null;
                    if (previousTracks != null)
                    {
                        previousVideoTrack = previousTracks.Where(t => t.EssenceType == EssenceType.Video).FirstOrDefault();
                    }

                    // Frames already sent by the previous pass's video track decide how much of
                    // the loop length remains.
                    int loopedFrames = 0;
                    if (previousVideoTrack != null)
                    {
                        loopedFrames = previousVideoTrack.sentFrames;
                    }

                    inTrim = AdjustTrimForLooping(trim, loopedFrames, videoProperties);
                }

                var videoStream = videoStreams.FirstOrDefault();
                var videoDecompressedStream = decompressedVideoStreams.FirstOrDefault();
                var vancStream = vancStreams.FirstOrDefault();
                var vancDecompressedStream = decompressedVancStreams.FirstOrDefault();

                CVideoProperties properties = reader.GetVideoProperties(0);
                tracks.Add(
                    new TrackModel(reader, EssenceType.Video, properties.GetTimeScale(), 0,
                    videoStream, videoDecompressedStream, vancStream, vancDecompressedStream,
                    videoDecompr, inTrim, shouldReadMetadata, shouldReadVideoData, transcoderType
                    , loopTimeCode != null
                    ));

                ((IProperties)properties).Dispose();
            }
            if (auto && channels > 0)
            {
                // On the first pass ConfigureAudio has already begun the auto model; on later
                // passes the new auto model created by CreateContainerReader is begun here.
                if (previousTracks != null)
                {
                    autoAudioModel.Begin(containerReader,
                        audioStreams.FirstOrDefault(), decompressedAudioStreams.FirstOrDefault(),
                        trim);
                    tracks.Add(autoAudioModel);
                }
                else
                {
                    tracks.Add(autoAudioModel);
                }
            }
            else
            {
                for (int channel = 0; channel < channels; channel++)
                {
                    // Models are matched by StreamIndex - 1; a track without models still reads,
                    // and Read discards its samples because all its models are null.
                    StreamModel x = audioStreams.Where(a => channel == a.StreamIndex - 1).FirstOrDefault();
                    StreamModel y = decompressedAudioStreams.Where(a => channel == a.StreamIndex - 1).FirstOrDefault();
                    using (CAudioProperties properties = reader.GetAudioProperties(channel))
                    {
                        tracks.Add(
                            new TrackModel(reader, EssenceType.Audio, properties.GetTimeScale(), channel,
                            x, y, null, null,
                            audioDecomprs[channel], trim,
                            shouldReadMetadata, shouldReadVideoData, transcoderType));
                    }
                }
            }
            for (int c = 0; c < subtitleTrackCount; c++)
            {
                StreamModel asm =
                    subtitleStreams.Where(a => c == a.StreamIndex - 1).FirstOrDefault();
                tracks.Add(
                    new TrackModel(reader, EssenceType.Subtitle,
                    reader.GetSubtitleProperties(c).GetTimeScale(), c,
                    asm, null, null, null, null, trim, shouldReadMetadata, shouldReadVideoData, transcoderType));
            }
            foreach (TrackModel tr in tracks)
            {
                tr.SetTimeCode(sourceStart);
            }
            return tracks;
        }

        /// <summary>
        /// Opens a second reader on the same file and reads up to the first video sample to take
        /// its timecode metadata, reading and disposing ready audio and subtitle samples on the way
        /// so the reader keeps moving. Any exception is swallowed and the default TimeCode
        /// returned.
        /// </summary>
        protected TimeCode ReadTimecode()
        {
            TimeCode sourceStart = new TimeCode(false);
            try
            {
                CContainerReader conReader = CreateDibContainerReader(inputMediaPath, originalContainerFormat);
                if (conReader.BeginIndex().Failed() || conReader.GetVideoMediaCount() == 0)
                {
                    conReader.EndIndex();
                    return sourceStart;
                }

                while (true)
                {
                    conReader.WaitForMedia(1000);

                    if (conReader.IsVideoReady(0))
                    {
                        CVideoSample vSamp;
                        conReader.ReadVideoSample(0, out vSamp);
                        if (vSamp == null)
                        {
                            break;
                        }

                        conReader.ReadVideoData(0, vSamp);
                        conReader.ReadVideoMetadata(0, vSamp);

                        CMetadataElement metaData = null;
                        vSamp.GetMetadata().Extract(MetadataType.TimeCode, ref metaData);
                        if (metaData != null)
                        {
                            CTimeCodeMetadata timeCodeMeta = CTimeCodeMetadata.Upcast(metaData);
                            if (timeCodeMeta != null)
                            {
                                CTimeCode rawTimeCode = timeCodeMeta.GetTimeCode(
                                    new Rational64(conReader.GetVideoProperties(0).GetTimeScale(), conReader.GetVideoProperties(0).GetFrameDuration()));
                                double frameRate = ((double)conReader.GetVideoProperties(0).GetTimeScale() / (double)conReader.GetVideoProperties(0).GetFrameDuration());
                                sourceStart = TimeCode.Parse(rawTimeCode.ToString().GetChars(), frameRate);
                                // Timecode not stored in display order is moved back by the
                                // sample's composition offset.
                                if (!timeCodeMeta.IsDisplayOrder())
                                {
                                    sourceStart -= vSamp.GetCompositionOffset();
                                }
                            }
                        }
                        vSamp.Dispose();
                        break;
                    }
                    else
                    {
                        for (int i = 0; i < conReader.GetAudioMediaCount(); i++)
                        {
                            if (conReader.IsAudioReady(i))
                            {
                                CAudioSample aSamp;
                                conReader.ReadAudioSample(i, out aSamp);
                                if (aSamp != null)
                                {
                                    aSamp.Dispose();
                                }
                            }
                        }
                        for (int i = 0; i < conReader.GetSubtitleMediaCount(); i++)
                        {
                            if (conReader.IsSubtitleReady(i))
                            {
                                CSubtitleSample sSamp;
                                conReader.ReadSubtitleSample(i, out sSamp);
                                if (sSamp != null)
                                {
                                    sSamp.Dispose();
                                }
                            }
                        }
                    }
                }
                conReader.EndIndex();
            }
            catch
            {
                // Don't fail on this
            }

            return sourceStart;
        }

        // Note: this function drops the old reader/all tracks/untracked samples and then recreates readers
        // and tracks from scratch.
        private void ReinitReadingForNextLoop(ref CContainerReader reader, ref List<TrackModel> tracks)
        {
            // The original reader is closed by End, so only readers opened for earlier loop passes
            // are closed here.
            if (reader != containerReader)
            {
                reader.EndIndex();
            }

            reader = CreateContainerReader(inputMediaPath, originalContainerFormat);
            reader.BeginIndex();

            CVideoDecompressor videoDecompr;
            using (CVideoProperties videoProps = reader.GetVideoProperties(0))
            {
                // A failed decompressor creation during a loop throws instead of adding a message.
                if (!CodeBookUtils.CreateVideoDecompressor(videoProps, true, out videoDecompr))
                {
                    throw new Exception("Failed to created decompressor during looping");
                }
            }

            CAudioDecompressor[] audioDecompressorsMove = null;
            if (!Auto)
            {
                audioDecompressorsMove = new CAudioDecompressor[reader.GetAudioMediaCount()];

                for (int i = 0; i < reader.GetAudioMediaCount(); i++)
                {
                    audioDecompressorsMove[i] = CreateAudioDecompressor(reader, i);
                }
            }

            var newTracks = CreateTracks(reader, videoDecompr, audioDecompressorsMove, tracks);

            // sentFrames is copied by position, which relies on CreateTracks producing the tracks
            // in the same order each pass.
            for (int i = 0; i < tracks.Count; i++)
            {
                newTracks[i].sentFrames = tracks[i].sentFrames;
            }

            tracks = newTracks;
        }

        /// <summary>
        /// Reader loop run on its own thread. Each pass waits while paused, picks a track, reads
        /// one step and feeds silence. It stops on invalid data or when nothing is left to read or
        /// wanted, then flushes when truncating and ends the tracks; in loop mode it starts another
        /// pass instead. After the last pass every track sends its end nulls.
        /// </summary>
        public void ReaderThread()
        {
            List<TrackModel> tracks = CreateTracks(containerReader, videoDecompressor, audioDecompressors, null);

            bool possiblyCorrupted = false;
            CContainerReader reader = containerReader;

            while (true)
            {
                if (isPaused)
                {
                    resumeEvent.WaitOne();
                    continue;
                }

                reader.WaitForMedia(1000);

                TrackModel minReadTrack;
                // Normally the least-advanced ready track is read; for DirectShow input the
                // least-advanced track is waited for 100 ms before falling back to any ready
                // track.
                if (!flip)
                {
                    minReadTrack = tracks
                        .Where(t => t.IsMediaReady(reader))
                        .OrderBy(t => t.ElapsedSeconds).FirstOrDefault();
                }
                else
                {
                    minReadTrack = tracks
                        .OrderBy(t => t.ElapsedSeconds).FirstOrDefault();

                    if (!(minReadTrack.IsMediaReady(reader)))
                    {
                        System.Threading.Thread.Sleep(100);

                        minReadTrack = tracks
                            .Where(t => t.IsMediaReady(reader))
                            .OrderBy(t => t.ElapsedSeconds).FirstOrDefault();
                    }
                }

                if ((minReadTrack != null))
                {
                    Obratia.Dib.Result result = minReadTrack.Read(reader);

                    // One silent sample is generated per video read while video is still running
                    // and is submitted to every silent model, so silence keeps pace with video
                    // frames.
                    if ((silentStreams.Count() > 0) &&
                        (minReadTrack.EssenceType == EssenceType.Video) && !(minReadTrack.EndOfStream))
                    {
                        CAudioSample toSubmit = silenceGenerator.GetSilentSample(frameCnt);
                        silentStreams.ForEach(
                            s =>
                            {
                                s.Submit(CAudioSample.Upcast(toSubmit));
                            });
                        toSubmit.Dispose();
                        frameCnt++;
                    }

                    // -19802: invalid data
                    if (result.GetResultCode() == -19802 || result.GetResultCode() == ResultUnexpected.Type)
                    {
                        messages.Add("Reader (" + reader.GetFormatName() + ") detected invalid data.");
                        truncate = true;
                        break;
                    }

                    // -19100: not enough space
                    possiblyCorrupted |= result.GetResultCode() == -19100;
                }

                // Reading continues while some track has not ended and some track still needs
                // data; otherwise, or on truncate, the readers wind down.
                if (tracks.Select(t => t.EndOfStream).Contains(false) && !(truncate))
                {
                    if (tracks.Select(t => t.DownstreamNeedsData).Contains(true))
                    {
                        continue;
                    }
                }

                silentStreams.ForEach(s => { s.Submit(null); });

                if (truncate)
                {
                    // Read(null) reads no sample and so flushes each track.
                    foreach (TrackModel t in tracks)
                    {
                        t.Read(null);
                    }
                }

                foreach (TrackModel t in tracks)
                {
                    t.End();
                }

                // If we're in loop mode, keep reading until we're done. In that loop
                // we leave the reader open and reinitialize for each loop level, then
                // send all nulls at the end with SendNulls() call below
                if (loopTimeCode != null && tracks[0].sentFrames < loopTimeCode.TotalFrames)
                {
                    this.ReinitReadingForNextLoop(ref reader, ref tracks);
                    continue;
                }
                else
                {
                    break;
                }
            }

            // Send nulls at end of *all* tracks (not done in end in looping mode)
            foreach (TrackModel t in tracks)
            {
                t.SendNulls();
            }

            if (possiblyCorrupted)
            {
                messages.Add("Reader (" + containerReader.GetFormatName() + ") could not read data from the file");
            }
        }

        /// <summary>
        /// Looping accepts only video: any enabled non-video stream throws, and all trim ranges
        /// must agree on UseSourceTimecode.
        /// </summary>
        private void VerifyLoopSettings(List<TrimRange> inTrim, Obratia.Soa.Vocabulary.Container container)
        {
            if (container.Streams.Where(s => s.Enabled == true && s.Essence != EssenceType.Video).Count() > 0)
            {
                throw new Exception("Configuration error: only inputs with single video stream supported when loop is enabled.");
            }

            // All trim segments must use the same timecode setting
            if (inTrim != null && inTrim.Count() > 0)
            {
                bool useSourceTc = inTrim.First().UseSourceTimecode;

                if (inTrim.Where(r => r.UseSourceTimecode != useSourceTc).Count() > 0)
                {
                    throw new Exception("Configuration error: when Loop time is enabled all Media to Keep segments must have same Use source timecode value");
                }
            }
        }

        /// <summary>
        /// Cuts the trim ranges down to the frames still needed for the loop, converting the loop
        /// length to the stream frame rate when they differ by more than 0.01 fps; that conversion
        /// replaces loopTimeCode for later passes.
        /// </summary>
        private List<TrimRange> AdjustTrimForLooping(List<TrimRange> inTrim, int loopedFrames, CVideoProperties videoProperties)
        {
            List<TrimRange> newTrim = new List<TrimRange>();

            double loopTimeCodeFPS = ((double)videoProperties.GetTimeScale() / (double)videoProperties.GetFrameDuration());
            // Just to be sure and safe, but can't happen
            if (Math.Abs(loopTimeCode.FrameRate - loopTimeCodeFPS) > 0.01)
            {
                loopTimeCode = TimeCode.FromTimeSpan(loopTimeCode.ToTimeSpan(),
                    loopTimeCodeFPS, loopTimeCode.DropFrame);
            }

            int framesToTrim = loopTimeCode.TotalFrames - loopedFrames;

            // Now normalize the trim values for the amount of looping and remove
            // what was already combined.
            if (inTrim != null && inTrim.Count() > 0)
            {
                int totalFrames = 0;
                foreach (TrimRange tr in inTrim)
                {
                    TimeCode startTime2 = tr.Start;
                    if (Math.Abs(tr.Start.FrameRate - loopTimeCodeFPS) > 0.01)
                    {
                        startTime2 = TimeCode.FromTimeSpan(tr.Start.ToTimeSpan(),
                            loopTimeCodeFPS, tr.Start.DropFrame);
                    }
                    int framesInSeg = tr.End.TotalFrames - tr.Start.TotalFrames;

                    // With 600 frames left and three 250-frame ranges, the first two are kept
                    // whole (250 and 500 are below 600) and the third is cut to 100 frames from
                    // its start.
                    if (totalFrames + framesInSeg < framesToTrim)
                    {
                        // This whole segment fits within the remaining frames and is kept as is
                        newTrim.Add(new TrimRange(tr.Start, tr.End, tr.UseSourceTimecode));
                    }
                    else
                    {
                        // We're in or past the last segment needed, so shorten it to the remaining frames
                        int overhang = framesToTrim - totalFrames;
                        newTrim.Add(new TrimRange(startTime2, startTime2 + overhang, tr.UseSourceTimecode));
                    }
                    totalFrames += framesInSeg;
                }
            }
            else
            {
                // No extra trim stuff, so determine it from the duration.
                TimeCode trimEnd = new TimeCode(loopTimeCode.FrameRate, loopTimeCode.DropFrame);
                trimEnd.TotalFrames = framesToTrim;
                newTrim.Add(new TrimRange(TimeCode.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 0), loopTimeCode.FrameRate, loopTimeCode.DropFrame), trimEnd, false));
            }

            return newTrim;
        }

        /// <summary>
        /// Sets up one track decoder the same way as ConfigureAudio, for loop passes; it returns
        /// null when creation fails or when the track needs no decoder, and the Begin result is not
        /// checked.
        /// </summary>
        private CAudioDecompressor CreateAudioDecompressor(CContainerReader reader, int track)
        {
            Result result = new ResultOK();
            CAudioDecompressor audioDecompr;

            if (!CodeBookUtils.CreateAudioDecompressor(reader.GetAudioProperties(track), out audioDecompr))
            {
                return null;
            }

            if (audioDecompr != null)
            {
                audioDecompr.SetProperty(CodeBookProperty.Ec3Decompressor.DrcMode, 0);
                audioDecompr.SetProperty(CodeBookProperty.Ec3Decompressor.DrcBoost, 0);
                audioDecompr.SetProperty(CodeBookProperty.Ec3Decompressor.DrcCut, 0);

                // Set up output format
                using (CFourList list = audioDecompr.GetOutputFormats())
                {
                    UInt32 outputFormat;
                    list.GetValue(0, out outputFormat);
                    if (outputFormat > 0)
                    {
                        audioDecompr.SetOutputFormat(outputFormat);
                    }
                }

                audioDecompr.Begin();
            }
            return audioDecompr;
        }

        /// <summary>
        /// Passes the value straight to the reader's ReadTimeout, in milliseconds.
        /// </summary>
        public void SetReaderTimeout(int ms)
        {
            containerReader.SetProperty(ContainerProperty.ContainerReader.ReadTimeout, ms);
        }
    }
}
