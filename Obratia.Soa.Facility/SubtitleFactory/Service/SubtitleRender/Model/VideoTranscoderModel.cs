/*
 * Runs subtitle and caption conversion in two passes around a metadata analyzer. Begin builds the
 * analyzer from the named configuration properties and must run before any Write. In the first
 * pass, Write sends each video sample through the mpl converter into the analyzer, or sends each
 * subtitle sample straight to the analyzer. At end of stream it writes the analyzer's results out
 * as a subtitle document, an overlay MOV with alpha, or an MCC caption file. In the final pass
 * with SameAsSource, Write reads an MCC file, converts its samples two ways and merges the caption
 * metadata into each video sample before passing it on. End turns the accumulated outputDuration
 * into a manifest summary and then releases every filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Facility.Transcoder;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
    internal class VideoTranscoderModel : SubtitleTranscoderModel
    {
        /// <summary>
        /// Created in Begin and configured there, fed during the first pass, read back by the three
        /// writer methods, and ended and disposed in End.
        /// </summary>
        private CMetadataAnalyzer analyzer;
        /// <summary>
        /// Exists only when Begin receives video properties; while it is null, first-pass samples
        /// go straight to the analyzer instead.
        /// </summary>
        private CMetadataConverter mpl;
        /// <summary>
        /// Final-pass converter whose outputs are matched to video samples by decode position,
        /// elapsedVideo divided by the sample duration; only this instance gets the
        /// container-specific formatter stage.
        /// </summary>
        private CMetadataConverter sameAsSourceOrderedMpl;
        /// <summary>
        /// Final-pass converter whose outputs are matched to video samples by presentation
        /// position, which adds the sample's composition offset to elapsedVideo before dividing.
        /// </summary>
        private CMetadataConverter sameAsSourceUnorderedMpl;
        /// <summary>
        /// Opened on the first final-pass sample when SameAsSource is set; from then on its being
        /// non-null means the same-as-source setup has already run.
        /// </summary>
        private CContainerReader mccFileReader;
        /// <summary>
        /// Set once the MCC reader hands back a null sample; after that, Write takes metadata only
        /// from the samples already buffered.
        /// </summary>
        private bool mccEndOfStreamReached;
        /// <summary>
        /// Total duration of the video samples distributed so far in the final pass, in the
        /// stream's timescale; after three samples of duration 1001 it is 3003, which makes 3 the
        /// next frame index.
        /// </summary>
        private long elapsedVideo;
        /// <summary>
        /// Outputs of the ordered converter in arrival order; a slot is set to null once its sample
        /// has been merged, so each entry is consumed only once.
        /// </summary>
        private List<CMediaSample> mccSamplesFromOrderedMpl;
        /// <summary>
        /// Outputs of the unordered converter in arrival order; slots are nulled when taken so that
        /// a sample disposed after use is not picked up again.
        /// </summary>
        private List<CMediaSample> mccSamplesFromUnorderedMpl;
        /// <summary>
        /// When this or outputTeletext is true, Begin turns on the analyzer's caption output.
        /// </summary>
        private bool outputCaptions;
        /// <summary>
        /// Turns on bitmap output in Begin, and at end of the first pass selects the overlay MOV
        /// writer when OutputFormat is 0.
        /// </summary>
        private bool outputBitmaps;
        private bool outputTeletext;
        /// <summary>
        /// Passed to the analyzer as its DropFrame property only when a value is present.
        /// </summary>
        private bool? sourceDropFrame;
        /// <summary>
        /// Used only for subtitle input, where it supplies the frame duration and so the frame rate
        /// that Begin derives.
        /// </summary>
        private long? sourceFrameDuration;
        private string trimRanges;
        /// <summary>
        /// uint.MaxValue matches none of the container constants tested in Write, so no formatter
        /// stage is set and the merged metadata replaces the video sample's own metadata.
        /// </summary>
        private uint sameAsSourceFormat = uint.MaxValue;

        /// <summary>
        /// Builds the configuration only when the transcoder identifier matches the subtitle
        /// transcoder; otherwise configuration stays unset and the message check below is skipped.
        /// </summary>
        public VideoTranscoderModel(
            SubtitleFactory.Vocabulary.Transcoder transcoder,
            IEnumerable<Selection> selections
            )
        {
            Console.WriteLine("TranscoderModel - Create - creating video transcoder");
            this.name = transcoder.Name;
            if (transcoder.Identifier == SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleTranscoderIdentifier)
            {
                this.configuration = new Transcoder.Model.CiemConfiguration(transcoder.Parameters, selections, transcoder.ParameterSetCollections);
            }

            if (configuration != null && configuration.Messages.Count > 0)
            {
                // Joins all configuration messages with newlines into one exception text, so
                // messages "A" and "B" become "A\nB"; the separator goes only between messages.
                string exceptionString = "";
                foreach (Obratia.Soa.Vocabulary.Message msg in configuration.Messages)
                {
                    if (exceptionString != "")
                        exceptionString += "\n";

                    exceptionString += msg.MessageValue;
                }

                // Any configuration message at all makes construction fail, so a model never
                // exists with a configuration that reported problems.
                throw new Exception(exceptionString);
            }
        }

        /// <summary>
        /// Write-only pass-through to the configuration, which therefore must have been built by
        /// the constructor.
        /// </summary>
        public int DesiredThreads
        {
            set { configuration.DesiredThreads = value; }
        }

        public bool OutputCaptions
        {
            get { return outputCaptions; }
            set { outputCaptions = value; }
        }

        public bool OutputBitmaps
        {
            get { return outputBitmaps; }
            set { outputBitmaps = value; }
        }

        public bool OutputTeletext
        {
            get { return outputTeletext; }
            set { outputTeletext = value; }
        }

        public uint SameAsSourceFormat
        {
            get { return sameAsSourceFormat; }
            set { sameAsSourceFormat = value; }
        }

        public bool? SourceDropFrame
        {
            get { return sourceDropFrame; }
            set { sourceDropFrame = value; }
        }

        public long? SourceFrameDuration
        {
            get { return sourceFrameDuration; }
            set { sourceFrameDuration = value; }
        }

        public string TrimRanges
        {
            get { return trimRanges; }
            set { trimRanges = value; }
        }

        /// <summary>
        /// Writes the analyzer's results as an MCC caption track: each analysis result becomes an
        /// empty I-frame video sample that carries the result's metadata. The loop ends on a null
        /// sample, after which a null write and EndIndex close the file. Returns without writing
        /// anything when SubtitleFileOut is null.
        /// </summary>
        public void WriteMcc()
        {
            Result result = new ResultOK();

            if (SubtitleFileOut == null) return;

            // Keeps the output directory and base name and swaps only the extension, so
            // "/out/job.scc" becomes "/out/job.mcc".
            String mccPath = Path.ChangeExtension(SubtitleFileOut.LocalPath, "mcc");
            Console.WriteLine("WriteMcc() path: " + mccPath);

            // SubtitleFileOut is replaced so that later users of the property see the file that
            // was actually written.
            SubtitleFileOut = new Uri(mccPath);

            CContainerWriter writer = CContainerWriter.Create(new CString(mccPath), ContainerFormat.MCC);
            if (writer == null)
            {
                Console.WriteLine("WriteMcc() error: MCC writer == null");
                throw new SystemException("An error occurred in the caption converter: Couldn't create output file " + mccPath);
            }

            // Switches the analyzer to C708 output before the cache is reset and read, so the
            // results read below carry 708 caption data.
            analyzer.SetOutputFormat(SubtitleFormat.C708);

            CVideoProperties properties = new CVideoProperties();
            // The track's timescale and frame duration come from the analyzer's output; the
            // progress and duration sums below divide by this same timescale.
            properties.SetTimeScale(analyzer.GetOutputProperties().GetTimeScale());
            properties.SetFrameDuration(analyzer.GetOutputProperties().GetFrameDuration());

            // The drop-frame flag goes on the track only when CaptionOutputDropFrame is
            // configured; otherwise the writer's default applies.
            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputDropFrame))
            {
                if (value != null)
                {
                    Boolean dropFrame = value.ToBoolean();
                    properties.SetProperty(CodeBookProperty.CiemAnalyzer.DropFrame, dropFrame);
                }
            }

            // The track has to be added before BeginIndex; it becomes track 0, which every
            // WriteVideoSample call below addresses.
            result = writer.AddVideoMedia(properties);

            if (!result.Succeeded())
            {
                Console.WriteLine("WriteMcc() error: writer.AddVideoMedia()");
                throw new SystemException("An error occurred in the caption converter - AddVideoMedia() returned: " + result.GetDetails());
            }

            Console.WriteLine("WriteMcc() begin index timescale=" + properties.GetTimeScale() + " frameduration=" + properties.GetFrameDuration());

            result = writer.BeginIndex();

            if (!result.Succeeded())
            {
                Console.WriteLine("WriteMcc() error: writer.BeginIndex() " + result);
                throw new SystemException("An error occurred in the caption converter - BeginIndex() returned: " + result.GetDetails());
            }

            // Get first sample

            analyzer.ResetCache();
            
            // Passed by ref so the analyzer can hand back each next result; a null sample marks
            // the end of the analysis.
            CMediaSample sample = null;

            // The loop leaves only on a null sample; every error path calls EndIndex before
            // throwing, so the writer's index is closed when this method fails.
            while (true)
            {
                try
                {
                    result = analyzer.GetAnalysisResult(ref sample);
                }
                catch (Exception e)
                {
                    writer.EndIndex();
                    throw e;
                }

                if (!result.Succeeded())
                {
                    Console.WriteLine("WriteMcc() analyzer returned error");
                    writer.EndIndex();
                    throw new SystemException("An error occurred in the caption converter - Analyzer returned: " + result.GetErrorMessage() + " - " + result.GetDetails());
                }

                if (sample == null)
                {
                    Console.WriteLine("WriteMcc() null sample");
                    break;
                }

                Console.WriteLine("WriteMcc() sample time=" + sample.GetTime());

                // Progress in seconds from the sample time: time 90090 at timescale 30000 gives
                // 3.003.
                firstPassOutputProgress = (double)(sample.GetTime()) / (double)(properties.GetTimeScale());

                // The metadata is fetched before the source sample is disposed a few lines below.
                CMetadata metadata = sample.GetMetadata();

                // A new I-frame with the analyzer sample's duration and no payload; only the time
                // and metadata are carried over.
                CVideoSample videoSample = new CVideoSample(CVideoSample.I, sample.GetDuration(), 0);

                videoSample.SetTime(sample.GetTime());
                sample.Dispose();

                // After SetMetadata the local metadata reference is no longer needed and is
                // disposed here.
                if (metadata != null)
                {
                    videoSample.SetMetadata(metadata);
                    metadata.Dispose();
                }

                AttachMetadata(properties, videoSample);

                result = writer.WriteVideoSample(0, videoSample);

                // Accumulates written seconds for End; a duration of 1001 at timescale 30000 adds
                // about 0.0334 seconds per frame.
                outputDuration += (double)videoSample.GetDuration() / (double)properties.GetTimeScale();

                // Disposed before the result is checked, so no exit path keeps the sample alive.
                videoSample.Dispose();

                if (!result.Succeeded())
                {
                    Console.WriteLine("WriteMcc() WriteVideoSample returned error");

                    writer.EndIndex();
                    throw new SystemException("An error occurred in the caption converter - WriteVideoSample() returned: " + result.GetDetails());
                }
            }

            // A null sample marks end of stream for the track and must precede EndIndex.
            result = writer.WriteVideoSample(0, null);
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteMcc() WriteVideoSample(null) returned error");
                writer.EndIndex();
                throw new SystemException("An error occurred in the caption converter - WriteVideoSample(null) returned: " + result.GetDetails());
            }

            result = writer.EndIndex();
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteMcc() EndIndex returned error");
                writer.EndIndex();
                throw new SystemException("An error occurred in the caption converter - EndIndex() returned: " + result.GetDetails());
            }
        }

        /// <summary>
        /// Reads the analyzer's results from the start of its cache and hands each one, as a
        /// subtitle sample, to every output stream. Nothing is written to a file here; the output
        /// streams receive the samples. An analyzer error throws; a null sample ends the loop.
        /// </summary>
        public void WriteSubtitleDocument()
        {
            Result result = new ResultOK();

            // Each of the three writers resets the cache first so reading starts from the first
            // analysis result.
            analyzer.ResetCache();
            CMediaProperties properties = analyzer.GetOutputProperties();

            for (CMediaSample sample = null; ; )
            {
                result = analyzer.GetAnalysisResult(ref sample);

                if (!result.Succeeded())
                {
                    Console.WriteLine("WriteSubtitleDocument() analyzer returned error");
                    throw new SystemException("An error occurred in the subtitle converter - Analyzer returned: " + result.GetDetails());
                }

                // End of stream (analysis end of stream)
                if (sample == null)
                {
                    Console.WriteLine("WriteSubtitleDocument() null sample");
                    break;
                }

                // Same seconds arithmetic as WriteMcc: sample time over the output timescale.
                firstPassOutputProgress = (double)(sample.GetTime()) / (double)(properties.GetTimeScale());

                outputDuration += (double)(sample.GetDuration()) / (double)(properties.GetTimeScale());

                // Upcast views the same sample as a subtitle sample; it is disposed only after it
                // has been passed to every output stream.
                CSubtitleSample subtitleSample = CSubtitleSample.Upcast(sample);

                foreach (StreamModel stream in OutputStreams)
                    DistributeSample(stream, subtitleSample);

                sample.Dispose();
            }
        }

        /// <summary>
        /// Renders the analyzer's bitmap results into a MOV overlay track with alpha, passing each
        /// frame through a pixel format converter, then a compressor, then the MOV writer. Frames
        /// marked Reuse skip the converter and compressor. At the end, null samples flush first the
        /// converter and then the compressor before the writer gets its own end-of-stream sample
        /// and EndIndex. When the analysis yields no first sample, it returns before BeginIndex.
        /// </summary>
        public void WriteOverlayMov()
        {
            Result result = new ResultOK();

            if (SubtitleFileOut == null) return;

            // Same extension swap as WriteMcc, here to ".mov", and SubtitleFileOut is updated to
            // the new path.
            String movPath = Path.ChangeExtension(SubtitleFileOut.LocalPath, "mov");
            Console.WriteLine("WriteOverlayMov() path: " + movPath);

            SubtitleFileOut = new Uri(movPath);

            CContainerWriter writer = CContainerWriter.Create(new CString(movPath), ContainerFormat.MOV);
            if (writer == null)
            {
                Console.WriteLine("WriteOverlayMov() error: writer == null");
                throw new SystemException("An error occurred in the subtitle converter: Couldn't create writer for file: " + movPath);
            }

            // Describes the analyzer output as full-range sRGB, progressive, packed BGRA with
            // alpha; this agrees with Begin, which sets PackedBGRA output whenever OutputFormat is
            // 0, the only case that reaches this method.
            CVideoProperties analyzerOutputProperties = new CVideoProperties(analyzer.GetOutputProperties());
            analyzerOutputProperties.SetColorSpace(CVideoProperties.sRGB);
            analyzerOutputProperties.SetVideoRange(CVideoProperties.VideoRange_Full);
            analyzerOutputProperties.SetProperty(VideoProperty.AlphaChannel, true);
            analyzerOutputProperties.SetFieldOrder(CVideoProperties.Progressive);
            analyzerOutputProperties.SetFormat(VideoFormat.PackedBGRA);
            Console.WriteLine("output properties: format=" + analyzerOutputProperties.GetFormat() + " size=" + analyzerOutputProperties.GetWidth() + "x" + analyzerOutputProperties.GetHeight() + " timescale=" + analyzerOutputProperties.GetTimeScale() + " frameDuration=" + analyzerOutputProperties.GetFrameDuration());

            uint converterOutputFormat;
            uint compressorOutputFormat;
            uint compressorFilterType;
            // An exact match on "ProRes 4444" picks the ProRes compressor fed 32-bit float AYUV;
            // any other value, including null, picks the RLE compressor fed packed ARGB.
            if (OutputCompressor == "ProRes 4444")
            {
                compressorOutputFormat = VideoFormat.ProRes4444;
                converterOutputFormat = VideoFormat.Packed444AYUV_32f;
                compressorFilterType = FilterType.AppleProResCompressor;
            }
            else
            {
                compressorOutputFormat = VideoFormat.AppleRLE;
                converterOutputFormat = VideoFormat.PackedARGB;
                compressorFilterType = FilterType.AnimationCompressor;
            }

            // The converter takes the BGRA description and must produce exactly the intermediate
            // format the chosen compressor expects.
            CVideoConverter converter = CVideoConverterInventory.CreateInstance(FilterType.VideoFormatConverter);
            converter.SetInputProperties(new CVideoProperties(analyzerOutputProperties));
            converter.SetOutputFormat(converterOutputFormat);
            converter.SetProperty(VideoProperty.AlphaChannel, true);
            result = converter.Begin();
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteOverlayMov() error: converter.Begin()");
                throw new SystemException("An error occurred in the subtitle converter: Couldn't create video converter.");
            }
            // Begin can succeed with a different output format, so the format actually negotiated
            // is compared and a mismatch stops the job.
            if (converter.GetOutputFormat() != converterOutputFormat)
            {
                throw new SystemException("An error occurred in the subtitle converter: Couldn't convert to the output format.");
            }

            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(compressorFilterType);
            // The compressor input is built from the converter's actual output properties so the
            // two stages agree on size, timing and format.
            compressor.SetInputProperties(new CVideoProperties(converter.GetOutputProperties()));
            compressor.SetOutputFormat(compressorOutputFormat);
            compressor.SetProperty(VideoProperty.AlphaChannel, true);
            // PreserveAlpha is set whichever compressor was chosen.
            compressor.SetProperty(CodeBookProperty.AppleProResCompressor.PreserveAlpha, true);
            result = compressor.Begin();
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteOverlayMov() error: compressor.Begin()");
                throw new SystemException("An error occurred in the subtitle converter: Couldn't create video compressor.");
            }
            if (compressor.GetOutputFormat() != compressorOutputFormat)
            {
                throw new SystemException("An error occurred in the subtitle converter: Couldn't compress to the output format.");
            }

            // The writer track is described by a copy of the compressor's output properties with
            // one extra property set on it.
            CVideoProperties compressorOutputProperties = new CVideoProperties(compressor.GetOutputProperties());
            compressorOutputProperties.SetProperty(VideoProperty.Mpeg4GraphicsMode, 0x0100); // Experimental ffdshow/MPlayerC-made flag indicating that the track includes an alpha channel

            result = writer.AddVideoMedia(compressorOutputProperties);
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteOverlayMov() error: writer.AddVideoMedia()");
                throw new SystemException("An error occurred in the subtitle converter - AddVideoMedia() returned: " + result.GetDetails());
            }

            Console.WriteLine("WriteOverlayMov() begin index timescale=" + analyzerOutputProperties.GetTimeScale() + " frameduration=" + analyzerOutputProperties.GetFrameDuration());

            // When Container.TimeCode is configured, its text becomes the container timecode and
            // the timecode track mode is set to TrackPresent | TrackEnabled, value 3.
            using (CVariant timeCode = Configuration.NamedProperties.GetProperty(PropertyName.Create("Container.TimeCode")))
            {
                if (timeCode != null)
                {
                    using (CString valueString = timeCode.ToString())
                    {
                        String value = valueString.GetChars();
                        writer.SetProperty(ContainerProperty.Container.TimeCode, value);
                        writer.SetProperty(ContainerProperty.Mpeg4ContainerReader.TimeCodeMode, (int)(TimeCodeMode.TrackPresent | TimeCodeMode.TrackEnabled));
                    }
                }
            }

            // The first result is read before BeginIndex, so an empty analysis returns early
            // without opening the index.
            CMediaSample sample = null;
            analyzer.ResetCache();
            result = analyzer.GetAnalysisResult(ref sample);
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteOverlayMov() GetAnalysisResult() result=" + result);
                throw new SystemException("An error occurred in the subtitle converter - Analyzer returned: " + result.GetDetails());
            }
            if (sample == null)
            {
                Console.WriteLine("WriteOverlayMov() null first sample");
                return;
            }

            result = writer.BeginIndex();
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteOverlayMov() error: writer.BeginIndex() " + result);
                throw new SystemException("An error occurred in the subtitle converter - BeginIndex() returned: " + result.GetDetails());
            }

            // Declared outside the loop because the flush code after the loop reuses it for
            // draining the compressor.
            CVideoSample videoSample = null;
            // Never reassigned, so only the Reuse hint decides between the two branches below.
            Boolean updateTexture = true;
            while (sample != null)
            {
                Console.WriteLine("WriteOverlayMov() sample time=" + sample.GetTime());

                firstPassOutputProgress = (double)(sample.GetTime()) / (double)(analyzerOutputProperties.GetTimeScale());
                outputDuration += (double)(sample.GetDuration()) / (double)(analyzerOutputProperties.GetTimeScale());

                // A result hinted Reuse becomes a payload-less I-frame carrying the same time,
                // duration and Reuse hint, and goes straight to the writer without passing through
                // the converter or compressor.
                if (updateTexture && ((sample.GetHint() & CMediaSample.Reuse) == CMediaSample.Reuse))
                {
                    CVideoSample reuseSample = new CVideoSample(CVideoSample.I, sample.GetDuration(), 0);
                    reuseSample.SetTime(sample.GetTime());
                    reuseSample.SetHint(reuseSample.GetHint() | CMediaSample.Reuse);

                    result = writer.WriteVideoSample(0, reuseSample);

                    reuseSample.Dispose();
                    sample.Dispose();
                }
                else
                {
                    // Pixel data moves into a fresh I-frame by data reference; the local reference
                    // is released once it is set, and the time and hint are copied from the
                    // analyzer sample.
                    CVideoSample outputSample = new CVideoSample(CVideoSample.I, sample.GetDuration(), 0);
                    CDataReference pixelRef = sample.GetDataReference();
                    if (pixelRef == null) Console.WriteLine("pixelRef == null");
                    outputSample.SetDataReference(pixelRef);
                    if (pixelRef != null) pixelRef.Dispose();
                    outputSample.SetTime(sample.GetTime());
                    outputSample.SetHint(sample.GetHint());
                    sample.Dispose();

                    // The converter and compressor can hold frames back, so each ReadSample is
                    // repeated until it returns null, draining the converter into the compressor
                    // and the compressor into the writer.
                    converter.WriteSample(outputSample);
                    outputSample.Dispose();

                    CVideoSample convertedSample;
                    converter.ReadSample(out convertedSample);
                    while (convertedSample != null)
                    {
                        compressor.WriteSample(convertedSample);
                        convertedSample.Dispose();

                        compressor.ReadSample(out videoSample);
                        while (videoSample != null)
                        {
                            // Only the last write's result survives to the check below; if the
                            // converter produced nothing this round, result still holds the
                            // preceding successful analyzer call.
                            result = writer.WriteVideoSample(0, videoSample);
                            videoSample.Dispose();

                            compressor.ReadSample(out videoSample);
                        }

                        converter.ReadSample(out convertedSample);
                    }
                }

                if (!result.Succeeded())
                {
                    Console.WriteLine("WriteOverlayMov() write error result=" + result);
                    writer.EndIndex();
                    throw new SystemException("An error occurred in the subtitle converter - WriteVideoSample() returned: " + result.GetDetails());
                }

                // The next result is fetched at the bottom of the loop; a null sample ends it, and
                // an analyzer exception closes the index before being rethrown.
                try
                {
                    result = analyzer.GetAnalysisResult(ref sample);
                }
                catch (Exception e)
                {
                    writer.EndIndex();
                    throw e;
                }

                if (!result.Succeeded())
                {
                    Console.WriteLine("WriteOverlayMov() GetAnalysisResult() result=" + result);
                    writer.EndIndex();
                    throw new SystemException("An error occurred in the subtitle converter - Analyzer returned: " + result.GetDetails());
                }
            }

            // A null sample flushes the frames the converter and then the compressor still hold.
            // These are drained before the writer's own end-of-stream marker.
            converter.WriteSample(null);

            // Drains what the converter released after its null sample, pushing each frame through
            // the compressor to the writer as in the main loop.
            CVideoSample flushedSample;
            converter.ReadSample(out flushedSample);
            while (flushedSample != null)
            {
                compressor.WriteSample(flushedSample);
                flushedSample.Dispose();

                compressor.ReadSample(out videoSample);
                while (videoSample != null)
                {
                    writer.WriteVideoSample(0, videoSample);
                    videoSample.Dispose();
                    compressor.ReadSample(out videoSample);
                }

                converter.ReadSample(out flushedSample);
            }

            // The compressor gets its own null only after the converter is empty, so the
            // converter's last frames reach it before its flush.
            compressor.WriteSample(null);

            compressor.ReadSample(out videoSample);
            while (videoSample != null)
            {
                writer.WriteVideoSample(0, videoSample);
                videoSample.Dispose();
                compressor.ReadSample(out videoSample);
            }

            // The writer's end-of-stream sample comes after both filters are drained; then
            // EndIndex closes the file.
            result = writer.WriteVideoSample(0, null);
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteOverlayMov() error: WriteVideoSample(null) " + result);
                throw new SystemException("An error occurred in the subtitle converter - WriteVideoSample(null) returned: " + result.GetDetails());
            }

            result = writer.EndIndex();
            if (!result.Succeeded())
            {
                Console.WriteLine("WriteOverlayMov() error: EndIndex() " + result);
                throw new SystemException("An error occurred in the subtitle converter - EndIndex() returned: " + result.GetDetails());
            }
        }

        /// <summary>
        /// Builds the manifest summary from outputDuration, then ends and releases the three
        /// converters, the MCC reader and the analyzer, setting each field to null. Fields already
        /// null are skipped.
        /// </summary>
        public override void End()
        {
            // Splits outputDuration into whole days, hours, minutes and seconds and truncates any
            // fraction: 3725.6 seconds gives 0 days, 1 hour, 2 minutes and 5 seconds, leaving 5.6
            // in outputDuration.
            int days = (int)(outputDuration / 86400);
            outputDuration = outputDuration - (days * 24 * 60 * 60);
            int hours = (int)(outputDuration / 3600);
            outputDuration = outputDuration - (hours * 60 * 60);
            int minutes = (int)(outputDuration / 60);
            outputDuration = outputDuration - (minutes * 60);
            int seconds = (int)outputDuration;

            TimeSpan outputDurationTs = new TimeSpan(days, hours, minutes, seconds);
            // Defaults of 30000/1001 and drop frame apply when there is no analyzer to read the
            // real rate from.
            double framerate = (double)30000 / 1001;
            Boolean dropframe = true;
            int width = 0;
            int height = 0;
            if (analyzer != null)
            {
                CVideoProperties outputProperties = new CVideoProperties(analyzer.GetOutputProperties());
                framerate = outputProperties.GetFrameRate().ToDouble();
                // Drop frame is chosen for rates within 0.01 of 29.97 or 59.94: 30000/1001 ≈
                // 29.97003 selects it, 25 does not.
                dropframe = (Math.Abs(framerate - 29.97) < 0.01) || (Math.Abs(framerate - 59.94) < 0.01);
                width = outputProperties.GetWidth();
                height = outputProperties.GetHeight();
            }
            // The duration string is a timecode at the output frame rate, built from the truncated
            // TimeSpan.
            String duration = TimeCode.FromTimeSpan(outputDurationTs, framerate, dropframe).ToString();

            Summary summary = new Summary();
            FormatSummary formatSummary = new FormatSummary();
            formatSummary.Duration = new Field<string>(duration);
            VideoSummary videoSummary = new VideoSummary();
            videoSummary.Framerate = new Field<double>(framerate);
            // Width and height go in only when both are non-zero, which also leaves them out when
            // no analyzer existed.
            if (width != 0 && height != 0)
            {
                videoSummary.Width = new Field<int>(width);
                videoSummary.Height = new Field<int>(height);
            }
            summary.Format = formatSummary;
            summary.Video = videoSummary;

            output.Media.Manifests.Add(summary);

            // Each converter is ended, then disposed, then nulled, so a repeated End does not
            // touch it again.
            if (mpl != null)
            {
                mpl.End();
                mpl.Dispose();
                mpl = null;
            }

            if (sameAsSourceOrderedMpl != null)
            {
                sameAsSourceOrderedMpl.End();
                sameAsSourceOrderedMpl.Dispose();
                sameAsSourceOrderedMpl = null;
            }

            if (sameAsSourceUnorderedMpl != null)
            {
                sameAsSourceUnorderedMpl.End();
                sameAsSourceUnorderedMpl.Dispose();
                sameAsSourceUnorderedMpl = null;
            }
            
            // The MCC reader exists only when the final pass ran with SameAsSource; its index is
            // ended before disposal.
            if (mccFileReader != null)
            {
                mccFileReader.EndIndex();
                mccFileReader.Dispose();
                mccFileReader = null;
            }

            if (analyzer != null)
            {
                // The analyzer is ended last; an End failure throws with the error message and
                // details, after the other filters have already been released.
                Result result = analyzer.End();
                if (result.Failed())
                {                   
                    throw new SystemException(result.GetErrorMessage() + ": " + result.GetDetails());
                }
                analyzer.Dispose();
                analyzer = null;
            }
        }

        /// <summary>
        /// Pushes one sample into the current pass; a null sample means end of stream. The first
        /// pass buffers samples into the analyzer and, at end of stream, writes its output and ends
        /// the output streams. The final pass with SameAsSource attaches caption metadata from the
        /// MCC file to each video sample and sends it to output stream 0. Writer exceptions become
        /// messages and a ResultError instead of propagating.
        /// </summary>
        public override Obratia.Soa.Facility.Transcoder.Model.TResult Write(StreamModel stream, CMediaSample sample, out MessageList messages)
        {
            Result result = new ResultOK();
            messages = null;

            // FinalPass comes from the base model; false means the analysis pass.
            if (!FinalPass)
            {
                if (sample == null)
                {
                    // The flush flag is set on every end-of-stream path, in either pass.
                    flush = true;

                    if (mpl != null)
                    {
                        // A null sample makes mpl release what it still holds; every released
                        // sample goes to the analyzer before the analyzer itself gets its null.
                        mpl.WriteSample(null);
                        while (true)
                        {
                            CMediaSample flushedSample;
                            mpl.ReadSample(out flushedSample);
                            if (flushedSample == null)
                                break;

                            analyzer.WriteSample(flushedSample);
                            flushedSample.Dispose();
                        }
                    }

                    if (analyzer != null)
                        result = analyzer.WriteSample(null);

                    try
                    {
                        // The flag is true only while the chosen writer runs; the finally block
                        // clears it even when the writer throws.
                        isWritingFirstPassOutput = true;

                        // Selection order: any non-zero OutputFormat writes a subtitle document,
                        // otherwise bitmaps produce the MOV overlay, otherwise an MCC file is
                        // written.
                        if (OutputFormat != 0)
                            WriteSubtitleDocument();
                        else if (outputBitmaps)
                            WriteOverlayMov();
                        else
                            WriteMcc();
                    }
                    catch (Exception e)
                    {
                        // messages starts null and is created only when a writer fails, so callers
                        // get null when there is nothing to report.
                        if (messages == null)
                            messages = new MessageList();

                        messages.Add(e.Message);

                        result = new ResultError(e.Message);
                    }
                    finally
                    {
                        isWritingFirstPassOutput = false;
                    }
                    // Output streams are ended whether the writer succeeded or threw.
                    DistributeEndOfStream();
                }
                else if (mpl != null)
                {
                    // pre-process MPL
                    mpl.WriteSample(sample);
                }
                else
                {
                    // Without mpl, subtitle samples go directly into the analyzer and nothing is
                    // produced until end of stream.
                    analyzer.WriteSample(sample);
                    return result;
                }

                // Reached after the end-of-stream branch and after mpl accepts a sample; moves
                // whatever mpl has ready into the analyzer so the converter does not build up
                // output.
                if (mpl != null)
                {
                    // stuff the first pass buffer
                    while (true)
                    {
                        CMediaSample mplSample;
                        mpl.ReadSample(out mplSample);
                        if (mplSample == null)
                            break;

                        analyzer.WriteSample(mplSample);
                        mplSample.Dispose();
                    }
                }
            }
            else
            {
                // In the final pass end of stream flushes the two same-as-source converters, then
                // ends the output streams.
                if (sample == null)
                {
                    flush = true;
                    // When both converters exist, the returned result is the one from the
                    // unordered converter.
                    if (sameAsSourceOrderedMpl != null)
                        result = sameAsSourceOrderedMpl.WriteSample(null);

                    if (sameAsSourceUnorderedMpl != null)
                        result = sameAsSourceUnorderedMpl.WriteSample(null);

                    DistributeEndOfStream();
                }
                else
                {
                    // One-time setup: opens the MCC file, then creates and begins the two
                    // converters; the non-null reader keeps it from running again.
                    if (SameAsSource && mccFileReader == null)
                    {
                        // With no input subtitle file the method returns OK and this sample is not
                        // distributed.
                        if (configuration.SubtitleFileIn == null)
                            return result;

                        // The MCC path is SubtitleFileIn with its extension changed to "mcc", in
                        // the same directory.
                        CString mccFilename = new CString(Path.ChangeExtension(configuration.SubtitleFileIn.LocalPath, "mcc"));
                        mccFileReader = CContainerReader.Create(mccFilename, ContainerFormat.MCC);
                        // Sets the reader's ReadTimeout to 5000, then opens the index before any
                        // sample is read.
                        mccFileReader.SetProperty(ContainerProperty.ContainerReader.ReadTimeout, 5000);
                        mccFileReader.BeginIndex();

                        sameAsSourceOrderedMpl = CMetadataConverterInventory.CreateInstance(FilterType.MplConverter);
                        sameAsSourceUnorderedMpl = CMetadataConverterInventory.CreateInstance(FilterType.MplConverter);


                        mccSamplesFromOrderedMpl = new List<CMediaSample>();
                        mccSamplesFromUnorderedMpl = new List<CMediaSample>();

                        // A single stage that deserializes ancillary data is given to both
                        // converters; the array is disposed once both have been set from it.
                        CVariantArray stages = new CVariantArray(1);

                        stages.Set(0, CDibUtils.CreateStage(MetadataType.Ancillary, MetadataType.Ancillary));   // deserialize ANC

                        sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.Deformatters, stages);

                        sameAsSourceUnorderedMpl.SetProperty(CodeBookProperty.MplConverter.Deformatters, stages);

                        if (stages != null) stages.Dispose();

                        // Only the ordered converter gets a formatter, chosen by container: MXF
                        // OP1a, GXF or TIFO ancillary; other formats get none.
                        if (sameAsSourceFormat == ContainerFormat.MXF_OP1A)
                        {
                            CVariantArray formatters = new CVariantArray(1);

                            formatters.Set(0, CDibUtils.CreateStage(MetadataType.Ancillary, MetadataType.MxfAncillary));

                            sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.Formatters, formatters);

                            if (formatters != null) formatters.Dispose();
                        }
                        else if (sameAsSourceFormat == ContainerFormat.GXF)
                        {
                            CVariantArray formatters = new CVariantArray(1);

                            formatters.Set(0, CDibUtils.CreateStage(MetadataType.Ancillary, MetadataType.GxfAncillary));

                            sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.Formatters, formatters);

                            if (formatters != null) formatters.Dispose();
                        }
                        else if (sameAsSourceFormat == ContainerFormat.TIFO)
                        {
                            CVariantArray formatters = new CVariantArray(1);

                            formatters.Set(0, CDibUtils.CreateStage(MetadataType.Ancillary, MetadataType.TifoAtom));

                            sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.Formatters, formatters);

                            if (formatters != null) formatters.Dispose();
                        }

                        // Reordering is off on both converters, so their outputs keep the MCC
                        // sample order that the list indices rely on.
                        sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.ReorderEnabled, false);

                        // The ordered path converts ancillary data to 708, derives 608 from 708
                        // and formats DIF ancillary data.
                        sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.DeformatAncToC708, true);
                        sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.Enable708To608, true);
                        sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.FormatDifAncFromAnc, true);

                        // Frame rate from the analyzer input: 30000/1001 ≈ 29.97 falls within 0.01
                        // and enables 608 formatting for both fields; 25 does not.
                        double fps = (double)(analyzer.GetInputProperties().GetTimeScale()) / (double)(analyzer.GetInputProperties().GetFrameDuration());
                        if (Math.Abs(fps - 29.97) < 0.01)
                        {
                            sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.FormatDifC608ToC608Field1, true);
                            sameAsSourceOrderedMpl.SetProperty(CodeBookProperty.MplConverter.FormatDifC608ToC608Field2, true);
                        }

                        // The unordered path also converts 708 to 608, and builds 708 from A53 and
                        // SEI data.
                        sameAsSourceUnorderedMpl.SetProperty(CodeBookProperty.MplConverter.DeformatAncToC708, true);
                        sameAsSourceUnorderedMpl.SetProperty(CodeBookProperty.MplConverter.Enable708To608, true);
                        sameAsSourceUnorderedMpl.SetProperty(CodeBookProperty.MplConverter.FormatA53ToC708, true);
                        sameAsSourceUnorderedMpl.SetProperty(CodeBookProperty.MplConverter.FormatSeiToC708, true);

                        sameAsSourceUnorderedMpl.SetProperty(CodeBookProperty.MplConverter.ReorderEnabled, false);

                        // Both converters take the analyzer's input properties and output format
                        // 0; a failing Begin returns its result and the sample is not distributed.
                        sameAsSourceOrderedMpl.SetInputProperties(analyzer.GetInputProperties());
                        sameAsSourceOrderedMpl.SetOutputFormat(0);
                        result = sameAsSourceOrderedMpl.Begin();

                        if (!result.Succeeded())
                            return result;

                        sameAsSourceUnorderedMpl.SetInputProperties(analyzer.GetInputProperties());
                        sameAsSourceUnorderedMpl.SetOutputFormat(0);
                        result = sameAsSourceUnorderedMpl.Begin();

                        if (!result.Succeeded())
                            return result;
                    }

                    // Per-sample work: find the MCC metadata for this frame, merge the two
                    // converter outputs and attach the result before distributing.
                    if (SameAsSource)
                    {
                        CVideoSample videoSample = sample as CVideoSample;

                        // A null first-track subtitle property from the reader is reported as a
                        // failure to read the first-pass file.
                        CObject mccFirstSample = mccFileReader.GetSubtitleProperties(0);

                        if (mccFirstSample == null)
                            return new ResultError("Couldn't read 1st pass temp file.");

                        CSubtitleSample mccSample;
                        CMediaSample metadataSample = null;
                        // Frame indices from elapsedVideo: with 3003 elapsed, duration 1001 and
                        // composition offset 2002, the decode index is 3 and the presentation
                        // index is 5.
                        long currentVideoSampleInOrder = elapsedVideo / videoSample.GetDuration();
                        long currentVideoSampleOutOfOrder = (long)(elapsedVideo + videoSample.GetCompositionOffset()) / videoSample.GetDuration();
                        Console.WriteLine("video sample " + videoSample.GetTime() + " inOrderOffset=" + currentVideoSampleInOrder + " outOfOrderOffset=" + currentVideoSampleOutOfOrder);

                        // A negative presentation index skips the lookup, and the sample is
                        // distributed without added metadata.
                        if (currentVideoSampleOutOfOrder >= 0)
                        {
                            if (!mccEndOfStreamReached)
                            {
                                // Reads MCC samples while the reader reports media within 1000,
                                // until the unordered list reaches the needed index; the loop also
                                // stops when the reader returns null, when the ordered converter
                                // yields nothing, or when WaitForMedia returns false.
                                while (mccFileReader.WaitForMedia(1000))
                                {
                                    if (currentVideoSampleOutOfOrder < mccSamplesFromUnorderedMpl.Count)
                                    {
                                        metadataSample = mccSamplesFromUnorderedMpl[(int)currentVideoSampleOutOfOrder];
                                        // The slot is nulled so this sample, disposed after use,
                                        // is never handed out a second time.
                                        mccSamplesFromUnorderedMpl[(int)currentVideoSampleOutOfOrder] = null;
                                        break;
                                    }

                                    mccFileReader.ReadSubtitleSample(0, out mccSample);
                                    if (mccSample == null)
                                    {
                                        mccEndOfStreamReached = true;
                                        break;
                                    }
                                    else
                                    {
                                        // Each MCC subtitle sample is rewrapped as an I-frame with
                                        // the same time, duration and metadata, and its timecode
                                        // element is removed before conversion.
                                        CVideoSample mccVideoSample = new CVideoSample(CVideoSample.I, mccSample.GetDuration(), 0);
                                        mccVideoSample.SetTime(mccSample.GetTime());
                                        mccVideoSample.SetMetadata(mccSample.GetMetadata());
                                        mccVideoSample.GetMetadata().RemoveElement(MetadataType.TimeCode);

                                        CMediaSample outputSample = null;
                                        // The unordered converter gets the sample first; it only
                                        // adds to its list when it produces output, so that list
                                        // can be shorter than the ordered one.
                                        sameAsSourceUnorderedMpl.WriteSample(mccVideoSample);
                                        sameAsSourceUnorderedMpl.ReadSample(out outputSample);
                                        mccSample.Dispose();
                                        if (outputSample != null)
                                            mccSamplesFromUnorderedMpl.Add(outputSample);

                                        outputSample = null;
                                        // The same rewrapped sample then goes to the ordered
                                        // converter; the MCC sample was disposed after the first
                                        // write and the wrapper is disposed after this one.
                                        sameAsSourceOrderedMpl.WriteSample(mccVideoSample);
                                        sameAsSourceOrderedMpl.ReadSample(out outputSample);
                                        mccVideoSample.Dispose();
                                        if (outputSample == null)
                                            break;

                                        mccSamplesFromOrderedMpl.Add(outputSample);
                                    }
                                }
                            }
                            else if(currentVideoSampleOutOfOrder < mccSamplesFromUnorderedMpl.Count)
                            {
                                metadataSample = mccSamplesFromUnorderedMpl[(int)currentVideoSampleOutOfOrder];
                                mccSamplesFromUnorderedMpl[(int)currentVideoSampleOutOfOrder] = null;
                            }
                        }

                        // The outgoing sample is a new video sample built from the incoming one;
                        // metadata is attached to it, not to the input.
                        CVideoSample outputVideoSample = new CVideoSample(sample as CVideoSample);

                        if (metadataSample != null)
                        {
                            CMetadata metadataOOO = metadataSample.GetMetadata();

                            CMediaSample metadataSampleIO = null;
                            // When the ordered list has no entry at the decode index, the
                            // out-of-range exception is ignored and only the unordered metadata is
                            // used.
                            try
                            {
                                metadataSampleIO = mccSamplesFromOrderedMpl[(int)currentVideoSampleInOrder];
                            }
                            catch (ArgumentOutOfRangeException) { }


                            if (metadataSampleIO != null)
                            {
                                // The 708 user data and the 608 data from the presentation-order
                                // output are moved into the decode-order metadata; the old 608
                                // element is removed first so the new one replaces it.
                                CMetadata metadataIO = metadataSampleIO.GetMetadata();

                                metadataIO.AddElement(metadataOOO.GetElement(MetadataType.A53C708UserData));
                                metadataIO.AddElement(metadataOOO.GetElement(MetadataType.A72C708UserData));
                                metadataIO.RemoveElement(MetadataType.C608);
                                metadataIO.AddElement(metadataOOO.GetElement(MetadataType.C608));

                                metadataOOO = metadataIO;

                                // The ordered slot is nulled so it is not merged again for a later
                                // frame.
                                mccSamplesFromOrderedMpl[(int)currentVideoSampleInOrder] = null;
                            }

                            CMetadata metadata = outputVideoSample.GetMetadata();

                            // For MXF OP1a and GXF the caption metadata merges into the video's
                            // existing metadata; for any other container it replaces that metadata
                            // entirely.
                            if(sameAsSourceFormat == ContainerFormat.MXF_OP1A || sameAsSourceFormat == ContainerFormat.GXF)
                                metadata.Merge(metadataOOO);
                            else
                                metadata = metadataOOO;

                            outputVideoSample.SetMetadata(metadata);

                            // Attach uses the properties of output stream 0, the only stream this
                            // path feeds.
                            metadata.Attach(outputStreamMap[0].Properties, outputVideoSample);

                            metadataSample.Dispose();
                            metadataSample = null;
                        }

                        // elapsedVideo advances for every distributed frame, with or without
                        // metadata, so later indices stay aligned to video frames.
                        elapsedVideo += outputVideoSample.GetDuration();
                        outputDuration += (double)(outputVideoSample.GetDuration()) / (double)(outputStreamMap[0].Properties.GetTimeScale());

                        DistributeSample(outputStreamMap[0], outputVideoSample);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Attaches a sample's own metadata to it under the given properties and releases the
        /// fetched reference; a sample without metadata is left unchanged.
        /// </summary>
        private void AttachMetadata(CMediaProperties properties, CMediaSample sample)
        {
            CMetadata metadata = sample.GetMetadata();
            if (metadata != null)
            {
                metadata.Attach(properties, sample);
                metadata.Dispose();
            }
        }        

        /// <summary>
        /// Bit flags combined with |; WriteOverlayMov sets TrackPresent and TrackEnabled, value 3,
        /// and leaves TrackVisible clear.
        /// </summary>
        private enum TimeCodeMode : uint
        {
            TrackPresent = 1,
            TrackEnabled = 2,
            TrackVisible = 4
        }

        /// <summary>
        /// Typed access to the inherited configuration, used for all named-property lookups.
        /// </summary>
        private Obratia.Soa.Facility.Transcoder.Model.SubtitleConfiguration Configuration
        {
            get { return configuration; }
        }

        /// <summary>
        /// Creates and configures the analyzer, begins it, then gives every output stream its
        /// properties and begins it. For video input it also creates and begins mpl in front of the
        /// analyzer. Each configuration property is read only if present, and most are sent to the
        /// analyzer only when they differ from a default. Every SetProperty has to come before
        /// analyzer.Begin near the end.
        /// </summary>
        public override void Begin(StreamModel inputStream, CMediaProperties property, MessageList messages)
        {
            // Reset so End reports only what this run writes.
            outputDuration = 0;

            Result result = new ResultOK();

            analyzer = CMetadataAnalyzerInventory.CreateInstance(FilterType.CiemAnalyzer);

            // frameRate stays 0 unless the input supplies one; 0 keeps the automatic output rate
            // from being set later.
            double frameRate = 0;
            UInt16 defaultLanguage = 0;

            // The language is found by matching the configured text to a culture's EnglishName;
            // without a match defaultLanguage stays 0 and no language is set.
            using (CVariant languageValue = Configuration.NamedProperties.GetProperty(PropertyName.Create("subtitle.stream_language")))
            {
                if (languageValue != null)
                {
                    using (CString languageString = languageValue.ToString())
                    {
                        String language = languageString.GetChars();
                        CultureInfo culture = (from s in CultureInfo.GetCultures(CultureTypes.AllCultures) where (s.EnglishName == language) select s).FirstOrDefault();
                        if (culture != null)
                        {
                            char[] isoLanguageArray = culture.ThreeLetterISOLanguageName.ToCharArray();
                            // Packs the three-letter code into 15 bits, five per letter as (char −
                            // 0x60) & 0x1f: "eng" gives 5, 14 and 7, so (5<<10)|(14<<5)|7 = 5575,
                            // 0x15C7.
                            defaultLanguage = (UInt16)(((isoLanguageArray[0] - 0x60 & 0x1f) << 10) | ((isoLanguageArray[1] - 0x60 & 0x1f) << 5) | (isoLanguageArray[2] - 0x60 & 0x1f));
                        }
                    }
                }
            }

            // first pass
            if (property is CVideoProperties)
            {
                // Video input: mpl is set to insert its default ancillary, 608, 708 and timecode
                // deformatters, plus an explicit VBI stage.
                mpl = CMetadataConverterInventory.CreateInstance(FilterType.MplConverter);

                mpl.SetProperty(CodeBookProperty.MplConverter.InsertDefaultAncillaryDeformatters, true);
                mpl.SetProperty(CodeBookProperty.MplConverter.InsertDefaultC608Deformatters, true);
                mpl.SetProperty(CodeBookProperty.MplConverter.InsertDefaultC708Deformatters, true);
                mpl.SetProperty(CodeBookProperty.MplConverter.InsertDefaultTimeCodeDeformatters, true);

                CVariantArray stages = new CVariantArray(1);

                stages.Set(0, CDibUtils.CreateStage(MetadataType.Vbi, MetadataType.Vbi));
                mpl.SetProperty(CodeBookProperty.MplConverter.Deformatters, stages);

                if (stages != null) stages.Dispose();

                mpl.SetInputProperties(property as CVideoProperties);

                // The analyzer's input is a separate properties object built from the source, so
                // setting the language does not alter what mpl was given.
                CVideoProperties mplProperties = new CVideoProperties(property as CVideoProperties);

                if (defaultLanguage != 0)
                    mplProperties.SetLanguage(defaultLanguage);

                analyzer.SetInputProperties(mplProperties);
                mpl.SetOutputFormat(0);
                result = mpl.Begin();
                if (result.Failed())
                {
                    throw new SystemException(result.GetErrorMessage());
                }

                // Frame rate as timescale over frame duration: 30000/1001 ≈ 29.97, or 25 for 25/1.
                frameRate = (double)(mpl.GetInputProperties().GetTimeScale()) / (double)(mpl.GetInputProperties().GetFrameDuration());
            }
            else if (property is CSubtitleProperties)
            {
                // Subtitle input: the analyzer gets video properties that carry only the subtitle
                // format, timescale and an optional frame duration.
                CSubtitleProperties subtitleProperties = property as CSubtitleProperties;

                CVideoProperties properties = new CVideoProperties();
                properties.SetFormat(subtitleProperties.GetFormat());
                properties.SetTimeScale(subtitleProperties.GetTimeScale());

                // Without sourceFrameDuration no frame duration is set and frameRate stays 0,
                // except for DVB and DVBT, which set 25 below.
                if (sourceFrameDuration.HasValue)
                {
                    properties.SetFrameDuration(sourceFrameDuration.Value);
                    frameRate = (double)(properties.GetTimeScale()) / (double)(properties.GetFrameDuration());
                }

                // The matching format extension is copied over for STL, VTT, DVB, DVBT, TTML and
                // SCC; any other format gets none.
                if (properties.GetFormat() == SubtitleFormat.STL)
                    properties.AddExtension(subtitleProperties.GetExtension(CStlProperties.Type));
                else if (properties.GetFormat() == SubtitleFormat.VTT)
                    properties.AddExtension(subtitleProperties.GetExtension(CVttProperties.Type));
                else if (properties.GetFormat() == SubtitleFormat.DVB)
                {
                    properties.AddExtension(subtitleProperties.GetExtension(CDvbSubtitleProperties.Type));
                    frameRate = 25;
                }
                else if (properties.GetFormat() == SubtitleFormat.DVBT)
                {
                    properties.AddExtension(subtitleProperties.GetExtension(CDvbTeletextProperties.Type));
                    frameRate = 25;
                }
                else if (properties.GetFormat() == SubtitleFormat.TTML)
                    properties.AddExtension(subtitleProperties.GetExtension(CTtmlProperties.Type));
                else if (properties.GetFormat() == SubtitleFormat.SCC)
                    properties.AddExtension(subtitleProperties.GetExtension(CCaptionProperties.Type));

                
                if (defaultLanguage != 0)
                    properties.SetLanguage(defaultLanguage);

                analyzer.SetInputProperties(properties);

                // SCC and C708 sources are flagged as captions; every other subtitle source is
                // explicitly flagged as not captions.
                if (properties.GetFormat() == SubtitleFormat.SCC || properties.GetFormat() == SubtitleFormat.C708)
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SourceIsCaptions, true);
                else
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SourceIsCaptions, false);
            }

            // Caption output serves both captions and teletext.
            if (outputCaptions || outputTeletext)
            {
                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.EnableCaptionOutput, true);
            }

            if (outputBitmaps)
            {
                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.EnableBitmapOutput, true);
            }

            // A non-zero OutputFormat is a subtitle format for the analyzer; 0 means bitmap or MCC
            // output and sets PackedBGRA, which WriteOverlayMov expects.
            if (OutputFormat != 0)
            {
                analyzer.SetOutputFormat(OutputFormat);
            }
            else
            {
                analyzer.SetOutputFormat(VideoFormat.PackedBGRA);
            }

            // DVBT output with no known input rate falls back to 25.
            if (OutputFormat == SubtitleFormat.DVBT && frameRate == 0)
                frameRate = 25;

            if (sourceDropFrame.HasValue)
            {
                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.DropFrame, sourceDropFrame.Value);
            }

            // The retime rate is configured as a percentage: 105 becomes 1.05.
            using (CVariant rateValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.CaptionRetimeRate))
            {
                if (rateValue != null)
                {
                    double value = rateValue.ToDouble();
                    value /= 100;
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionRetimeRate, value);
                }
            }

            // The start time is converted from timecode to seconds as TotalFrames / FrameRate: 250
            // frames at 25 gives 10.0.
            using (CVariant timeValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.CaptionRetimeStartTime))
            {
                if (timeValue != null)
                {
                    TimeCode timeCode = TimeCode.Parse(timeValue.ToString().GetChars());
                    double time = (double)timeCode.TotalFrames / (double)timeCode.FrameRate;
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionRetimeStartTime, time);
                }
            }

            // The offset is turned into seconds the same way and negated when
            // CaptionNegativeOffset is true.
            using (CVariant offsetValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.CaptionOffsetTime))
            {
                if (offsetValue != null)
                {
                    TimeCode offsetTimeCode = TimeCode.Parse(offsetValue.ToString().GetChars());
                    double offsetTime = ((double)offsetTimeCode.TotalFrames / (double)offsetTimeCode.FrameRate);

                    using (CVariant negativeOffsetValue = Configuration.NamedProperties.GetProperty(PropertyName.Create("CaptionNegativeOffset")))
                    {
                        if (negativeOffsetValue != null && negativeOffsetValue.ToBoolean())
                        {
                            offsetTime = offsetTime * -1;
                        }
                    }

                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionOffsetTime, offsetTime);
                }
            }

            // The ripple time is handled like the offset: seconds from the timecode, negated when
            // CaptionNegativeRipple is true.
            using (CVariant rippleTimecode = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.CaptionRippleTimecode))
            {
                if (rippleTimecode != null)
                {
                    TimeCode timeCode = TimeCode.Parse(rippleTimecode.ToString().GetChars());
                    double rippleTime = ((double)timeCode.TotalFrames / (double)timeCode.FrameRate);

                    using (CVariant negativeRippleValue = Configuration.NamedProperties.GetProperty(PropertyName.Create("CaptionNegativeRipple")))
                    {
                        if (negativeRippleValue != null && negativeRippleValue.ToBoolean())
                        {
                            rippleTime = rippleTime * -1;
                        }
                    }

                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionRippleTimecode, rippleTime);
                }
            }

            // A configured output rate wins, and drop frame is then taken from configuration only
            // for rates near 29.97 or 59.94; otherwise a known input rate is used and drop frame
            // is derived from it.
            using (CVariant frameRateValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputFrameRate))
            {
                if (frameRateValue != null)
                {
                    double value = frameRateValue.ToDouble();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputFrameRate, value);
                    if ((Math.Abs(value - 29.97) < 0.01) || (Math.Abs(value - 59.94) < 0.01))
                    {
                        using (CVariant dropFrameValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputDropFrame))
                        {
                            if (dropFrameValue != null)
                            {
                                Boolean dropFrame = dropFrameValue.ToBoolean();
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputDropFrame, dropFrame);
                            }
                        }
                    }
                }
                else if (frameRate > 0)
                {
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputFrameRate, frameRate);
                    Boolean dropFrame = (Math.Abs(frameRate - 29.97) < 0.01) || (Math.Abs(frameRate - 59.94) < 0.01);
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputDropFrame, dropFrame);
                }
            }

            if (trimRanges != null)
            {
                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTrimRanges, trimRanges);
            }

            // Overlay size: input dimensions first, then Subtitle.OverlayWidth/Height overrides,
            // then a fallback when either is still 0.
            int width = 0;
            int height = 0;
            if (analyzer.GetInputProperties().GetWidth() > 0)
                width = analyzer.GetInputProperties().GetWidth();

            if (analyzer.GetInputProperties().GetHeight() > 0)
                height = analyzer.GetInputProperties().GetHeight();

            using (CVariant overlayWidthValue = Configuration.NamedProperties.GetProperty(PropertyName.Create("Subtitle.OverlayWidth")))
            {
                if (overlayWidthValue != null)
                {
                    width = overlayWidthValue.ToInt32();
                }
            }

            using (CVariant overlayHeightValue = Configuration.NamedProperties.GetProperty(PropertyName.Create("Subtitle.OverlayHeight")))
            {
                if (overlayHeightValue != null)
                {
                    height = overlayHeightValue.ToInt32();
                }
            }

            // If either side is 0 both are reset: width 720, and height 576 for an output rate of
            // exactly 25 or 50, otherwise 480.
            if (width == 0 || height == 0)
            {
                width = 720;

                // Starts from the input rate, then reads the analyzer's CaptionOutputFrameRate
                // into the same variable through GetProperty.
                double outputFrameRate = (double)(analyzer.GetInputProperties().GetTimeScale()) / (double)(analyzer.GetInputProperties().GetFrameDuration());
                analyzer.GetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputFrameRate, ref outputFrameRate);
                if (outputFrameRate == 25 || outputFrameRate == 50)
                {
                    height = 576;
                }
                else
                {
                    height = 480;
                }
            }

            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleBitmapWidth, width);
            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleBitmapHeight, height);

            // The literal "(default)" means leave the analyzer's font choice alone.
            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringFontFamily))
            {
                if (value != null)
                {
                    using (CString stringValue = value.ToString())
                    {
                        String s = stringValue.GetChars();
                        if (s != null && s != "(default)")
                        {
                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringFontFamily, s);
                        }
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringFontFamilySecondary))
            {
                if (value != null)
                {
                    using (CString stringValue = value.ToString())
                    {
                        String s = stringValue.GetChars();
                        if (s != null && s != "(default)")
                        {
                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringFontFamilySecondary, s);
                        }
                    }
                }
            }

            // A foreground color is sent only when Subtitle.ForegroundEnabled is true, converted
            // from #AARRGGBB to #RRGGBBAA.
            using (CVariant value = Configuration.NamedProperties.GetProperty(PropertyName.Create("Subtitle.ForegroundEnabled")))
            {
                if (value != null && value.ToBoolean())
                {
                    using (CVariant colorValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringForegroundColor))
                    {
                        using (CString colorString = colorValue.ToString())
                        {
                            String s = colorString.GetChars();
                            if (s != null)
                            {
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringForegroundColor, ColorStringArgbToRgba(s));
                            }
                        }
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(PropertyName.Create("Subtitle.OutlineEnabled")))
            {
                if (value != null && value.ToBoolean())
                {
                    using (CVariant colorValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringOutlineColor))
                    {
                        using (CString colorString = colorValue.ToString())
                        {
                            String s = colorString.GetChars();
                            if (s != null)
                            {
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringOutlineColor, ColorStringArgbToRgba(s));
                            }
                        }

                        Double outlineSize = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringOutlineSize).ToDouble();
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringOutlineSize, outlineSize);
                    }
                }
            }

            // Font scale: "%" divides by 100, "px" keeps the number, and any other unit leaves 1;
            // a value of 1 is not sent, so 150% sends 1.5 and 100% sends nothing.
            Double fontScalePrimary = 1;
            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScale))
            {
                if (value != null)
                {
                    String unit = "%";
                    using (CVariant unitValue = Configuration.NamedProperties.GetProperty(PropertyName.Create("FontUnit")))
                    {
                        if (unitValue != null)
                        {
                            using (CString unitCString = unitValue.ToString())
                            {
                                unit = unitCString.GetChars();
                            }
                        }
                        if (unit == "%")
                        {
                            fontScalePrimary = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScale).ToDouble() / 100;
                        }
                        else if (unit == "px")
                        {
                            fontScalePrimary = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScale).ToDouble();
                        }
                        if (fontScalePrimary != 1)
                        {
                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScale, fontScalePrimary);
                        }
                    }
                }
            }

            // Same unit rules as the primary scale, using FontUnitSecondary.
            Double fontScaleSecondary = 1;
            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScaleSecondary))
            {
                if (value != null)
                {
                    String unit = "%";
                    using (CVariant unitValue = Configuration.NamedProperties.GetProperty(PropertyName.Create("FontUnitSecondary")))
                    {
                        if (unitValue != null)
                        {
                            using (CString unitCString = unitValue.ToString())
                            {
                                unit = unitCString.GetChars();
                            }
                        }
                        if (unit == "%")
                        {
                            fontScaleSecondary = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScaleSecondary).ToDouble() / 100;
                        }
                        else if (unit == "px")
                        {
                            fontScaleSecondary = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScaleSecondary).ToDouble();
                        }
                        if (fontScaleSecondary != 1)
                        {
                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScaleSecondary, fontScaleSecondary);
                        }
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(PropertyName.Create("Subtitle.BackgroundEnabled")))
            {
                if (value != null && value.ToBoolean())
                {
                    using (CVariant colorValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundColor))
                    {
                        if (colorValue != null)
                        {
                            using (CString colorString = colorValue.ToString())
                            {
                                String s = colorString.GetChars();
                                // Substring(3) drops "#" and the two alpha digits, then the
                                // opacity byte is appended in hex: "#80112233" with opacity 50
                                // gives (0.5 × 255) truncated to 127, so "#1122337f".
                                Byte backgroundOpacity = (Byte)((Configuration.NamedProperties.GetProperty(PropertyName.Create("Subtitle.BackgroundOpacity")).ToDouble() / 100) * 255);
                                s = "#" + s.Substring(3) + string.Format("{0:x2}", backgroundOpacity);

                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionBackgroundColor, s);
                            }
                        }
                    }

                    // The two accepted texts map to modes 1 and 2, and the mode goes to both
                    // string and region override; any other text sends nothing.
                    using (CVariant colorOverrideValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundColorOverrideMode))
                    {
                        if (colorOverrideValue != null)
                        {
                            Int32 colorMode = 0;
                            using (CString colorString = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundColorOverrideMode).ToString())
                            {
                                String s = colorString.GetChars();
                                if (s == "Subtitles with backgrounds")
                                    colorMode = 1;
                                if (s == "Subtitles without backgrounds")
                                    colorMode = 2;

                                if (colorMode != 0)
                                {
                                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundColorOverrideMode, colorMode);
                                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionBackgroundColorOverrideMode, colorMode);
                                }
                            }
                        }
                    }
                }
            }

            // percentages converted to fractions; 10% is the default
            using (CVariant marginValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginLeft))
            {
                // Margins arrive as percentages: 5 sends 0.05, while 10 becomes 0.1, the default,
                // and is not sent.
                if (marginValue != null)
                {
                    double marginLeft = marginValue.ToDouble() / 100;

                    if (marginLeft != 0.1)
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginLeft, marginLeft);
                }
            }

            using (CVariant marginValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginRight))
            {
                if (marginValue != null)
                {
                    double marginRight = marginValue.ToDouble() / 100;

                    if (marginRight != 0.1)
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginRight, marginRight);
                }
            }

            using (CVariant marginValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginTop))
            {
                if (marginValue != null)
                {
                    double marginTop = marginValue.ToDouble() / 100;

                    if (marginTop != 0.1)
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginTop, marginTop);
                }
            }

            using (CVariant marginValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginBottom))
            {
                if (marginValue != null)
                {
                    double marginBottom = marginValue.ToDouble() / 100;

                    if (marginBottom != 0.1)
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginBottom, marginBottom);
                }
            }

            // "No Padding" maps to 1 and "Full Stripe" to 2; any other text leaves the analyzer
            // default.
            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundPaddingType))
            {
                if (value != null)
                {
                    using (CString padValue = value.ToString())
                    {
                        String pad = padValue.GetChars();

                        int padType = 0;
                        if (pad == "No Padding")
                            padType = 1;
                        if (pad == "Full Stripe")
                            padType = 2;

                        if (padType != 0)
                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundPaddingType, padType);
                    }
                }
            }

            // Only a true value is sent; false leaves the analyzer default.
            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringForceBold))
            {
                if (value != null)
                {
                    Boolean forceBold = value.ToBoolean();
                    if (forceBold)
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringForceBold, forceBold);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleNormalizeColors))
            {
                if (value != null)
                {
                    Boolean normalizeColors = value.ToBoolean();
                    if (normalizeColors)
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleNormalizeColors, normalizeColors);
                }
            }

            // When drop shadow is on, its color defaults to "#ff000000" and opacity to 255, which
            // together produce "#000000ff" with the same alpha rewrite as the background.
            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadow))
            {
                if (value != null)
                {
                    Boolean dropShadow = value.ToBoolean();
                    if (dropShadow)
                    {
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadow, dropShadow);
                        String colorValue = "#ff000000";
                        using (CVariant value1 = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowColor))
                        {
                            if (value1 != null)
                            {
                                using (CString colorString = value1.ToString())
                                {
                                    colorValue = colorString.GetChars();
                                }
                            }
                        }
                        Byte opacity = 255;
                        using (CVariant opacityValue = Configuration.NamedProperties.GetProperty(PropertyName.Create("subtitle.drop_shadow.opacity")))
                        {
                            if (opacityValue != null)
                            {
                                opacity = (Byte)((opacityValue.ToDouble() / 100) * 255);
                            }
                        }
                        colorValue = "#" + colorValue.Substring(3) + string.Format("{0:x2}", opacity);

                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowColor, colorValue);

                        using (CVariant angleValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowAngle))
                        {
                            if (angleValue != null)
                            {
                                double angle = angleValue.ToDouble();
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowAngle, angle);

                            }
                        }

                        using (CVariant distanceValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowDistance))
                        {
                            if (distanceValue != null)
                            {
                                // Distance is configured as a percentage and sent as a fraction;
                                // angle and blur radius are sent unchanged.
                                double distance = distanceValue.ToDouble() / 100;
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowDistance, distance);

                            }
                        }
                        using (CVariant blurValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowBlurRadius))
                        {
                            if (blurValue != null)
                            {
                                double blur = blurValue.ToDouble();
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowBlurRadius, blur);

                            }
                        }
                    }
                }
            }

            // When the Restricted property is true, the analyzer is told to apply a watermark.
            using (CVariant value = Configuration.NamedProperties.GetProperty(PropertyName.Create("Restricted")))
            {
                if (value != null && value.ToBoolean())
                {
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleApplyWatermark, true);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleSourceEncoding))
            {
                if (value != null)
                {
                    using (CString encodingString = value.ToString())
                    {
                        String encoding = encodingString.GetChars();
                        if (encoding != null)
                        {
                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleSourceEncoding, encoding);
                        }
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleCaptionChannel))
            {
                if (value != null)
                {
                    Int32 channel = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleCaptionChannel, channel);
                }
            }

            // The teletext page is always set when teletext output is on, 888 unless configured.
            if (outputTeletext)
            {
                // default teletext subtitle page
                Int32 page = 888;

                using (CVariant pageValue = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextPage))
                {
                    if (pageValue != null)
                    {
                        page = pageValue.ToInt32();
                    }
                }

                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextPage, page);
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbColorDepth))
            {
                if (value != null)
                {
                    Int32 colorDepth = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbColorDepth, colorDepth);
                }
            }

            // Each recognised type text maps to its own byte; unmatched text keeps 0x10, and the
            // value is sent in every case.
            using (CVariant type = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbType))
            {
                if (type != null)
                {
                    using (CString typeString = type.ToString())
                    {
                        String typeValue = typeString.GetChars();

                        // default: Normal, No aspect ratio
                        Byte dvbType = 0x10;
                        if (typeValue.Equals("Normal, 4:3"))
                        {
                            dvbType = 0x11;
                        }
                        else if (typeValue.Equals("Normal, 16:9"))
                        {
                            dvbType = 0x12;
                        }
                        else if (typeValue.Equals("Normal, 2.21:1"))
                        {
                            dvbType = 0x13;
                        }
                        else if (typeValue.Equals("Normal, HD"))
                        {
                            dvbType = 0x14;
                        }
                        else if (typeValue.Equals("SDH, No aspect ratio"))
                        {
                            dvbType = 0x20;
                        }
                        else if (typeValue.Equals("SDH, 4:3"))
                        {
                            dvbType = 0x21;
                        }
                        else if (typeValue.Equals("SDH, 16:9"))
                        {
                            dvbType = 0x22;
                        }
                        else if (typeValue.Equals("SDH, 2.21:1"))
                        {
                            dvbType = 0x23;
                        }
                        else if (typeValue.Equals("SDH, HD"))
                        {
                            dvbType = 0x24;
                        }
                        else if (typeValue.Equals("Teletext subtitle page"))
                        {
                            dvbType = 0x02;
                        }
                        else if (typeValue.Equals("Teletext subtitle page for hearing impaired people"))
                        {
                            dvbType = 0x05;
                        }

                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbType, dvbType);
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbPageNumber))
            {
                if (value != null)
                {
                    Int32 pageNumber = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbPageNumber, pageNumber);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbAncillaryPageNumber))
            {
                if (value != null)
                {
                    Int32 pageNumber = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbAncillaryPageNumber, pageNumber);
                }
            }

            // Mode 2 is set first as the default; a configured mode overrides it, and mode 0 also
            // sets StartFrame from SpecifiedStartingTimecode in total frames.
            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.StartingTimecodeMode, 2);
            using (CVariant mode = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.StartingTimecodeMode))
            {
                if (mode != null)
                {
                    Int32 modeValue = mode.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.StartingTimecodeMode, modeValue);
                    if (modeValue == 0)
                    {
                        using (CVariant value = Configuration.NamedProperties.GetProperty(PropertyName.Create("SpecifiedStartingTimecode")))
                        {
                            if (value != null)
                            {
                                TimeCode timecode = TimeCode.Parse(value.ToString().GetChars());
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.StartFrame, timecode.TotalFrames);
                            }
                        }
                    }
                }
            }

            // Known profile names map to 0, 1, 2, 3 or 5; an unknown name stays −1 and is not
            // sent.
            using (CVariant type = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTtmlProfile))
            {
                if (type != null)
                {
                    using (CString typeString = type.ToString())
                    {
                        String value = typeString.GetChars();
                        int profile = -1;
                        if (value == "Basic Subtitles")
                            profile = 0;
                        else if (value == "SMPTE 2052 Captions")
                            profile = 1;
                        else if (value == "IMSC 1.0 Text Subtitles")
                            profile = 2;
                        else if (value == "iTT")
                            profile = 3;
                        else if (value == "IMSC 1.1 Text Subtitles")
                            profile = 5;

                        if (profile != -1)
                        {
                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTtmlProfile, profile);
                        }
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageTag))
            {
                if (value != null)
                {
                    using (CString valueString = value.ToString())
                    {
                        String num = valueString.GetChars();
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageTag, num);
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageCode))
            {
                if (value != null)
                {
                    using (CString valueString = value.ToString())
                    {
                        String lang = valueString.GetChars();
                        int langcode;
                        // With a "-", the text after the first "-" is parsed as hex, so "x-1a"
                        // sends 26; a parse failure is swallowed and no code is sent.
                        if (lang.Contains("-"))
                        {
                            try
                            {
                                lang = lang.Substring(lang.IndexOf("-") + 1);
                                langcode = Int32.Parse(lang, System.Globalization.NumberStyles.HexNumber);
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageCode, langcode);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            UInt16 num;
                            // Two- or three-letter codes go through ConvertToAlpha3IfAlpha2;
                            // longer text is treated as a language name.
                            if (lang.Length == 2 || lang.Length == 3)
                            {
                                num = CMediaProperties.ConvertToAlpha3IfAlpha2(lang);
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageCode, num);
                            }
                            else
                            {
                                num = CMediaProperties.ConvertNameToAlpha2(lang);
                                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageCode, num);
                            }
                        }
                    }
                }
            }

            // The teletext values from here on are passed through unchanged whenever they are
            // present.
            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextDisplayStandard))
            {
                if (value != null)
                {
                    Byte displayStandard = value.ToByte();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextDisplayStandard, displayStandard);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextHeight))
            {
                if (value != null)
                {
                    Boolean doubleheight = value.ToBoolean();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextHeight, doubleheight);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVancLine1))
            {
                if (value != null)
                {
                    Int32 vancLine1 = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVancLine1, vancLine1);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVancLine2))
            {
                if (value != null)
                {
                    Int32 vancLine2 = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVancLine2, vancLine2);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVbiLine1))
            {
                if (value != null)
                {
                    Int32 vbiLine1 = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVbiLine1, vbiLine1);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVbiLine2))
            {
                if (value != null)
                {
                    Int32 vbiLine2 = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVbiLine2, vbiLine2);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextFillType))
            {
                if (value != null)
                {
                    Int32 notFilled = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextFillType, notFilled);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextNationalOption))
            {
                if (value != null)
                {
                    Int32 national = value.ToInt32();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextNationalOption, national);
                }
            }

            using (CVariant type = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.TtmlTimeExpressionMode))
            {
                if (type != null)
                {
                    using (CString typeString = type.ToString())
                    {
                        String format = typeString.GetChars();
                        // Known time formats map to 0 to 4; unknown text leaves the analyzer
                        // default.
                        int expressionMode = -1;

                        if (format == "Default")
                            expressionMode = 0;
                        else if (format == "HH:MM:SS:FF")
                            expressionMode = 1;
                        else if (format == "HH:MM:SS.sss")
                            expressionMode = 2;
                        else if (format == "Frames")
                            expressionMode = 3;
                        else if (format == "Ticks")
                            expressionMode = 4;

                        if (expressionMode != -1)
                        {
                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.TtmlTimeExpressionMode, expressionMode);
                        }
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.TtmlForceIncludeFrameRate))
            {
                if (value != null)
                {
                    Boolean forceIncludeFrameRate = value.ToBoolean();
                    analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.TtmlForceIncludeFrameRate, forceIncludeFrameRate);
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.XdsRating))
            {
                if (value != null)
                {
                    using (CString valueString = value.ToString())
                    {
                        String valueData = valueString.GetChars();
                        // Any rating other than "Pass Through" gets the set content flags appended
                        // in V, S, L, D order: "TV-14" with V and L becomes "TV-14 (VL)", and with
                        // no flags "TV-14 ()".
                        if (valueData != "Pass Through")
                        {
                            valueData += " (";

                            using (CVariant value1 = Configuration.NamedProperties.GetProperty(PropertyName.Create("vchip.v")))
                            {
                                if (value1 != null && value1.ToBoolean())
                                {
                                    valueData += "V";
                                }
                            }
                            using (CVariant value1 = Configuration.NamedProperties.GetProperty(PropertyName.Create("vchip.s")))
                            {
                                if (value1 != null && value1.ToBoolean())
                                {
                                    valueData += "S";
                                }
                            }
                            using (CVariant value1 = Configuration.NamedProperties.GetProperty(PropertyName.Create("vchip.l")))
                            {
                                if (value1 != null && value1.ToBoolean())
                                {
                                    valueData += "L";
                                }
                            }
                            using (CVariant value1 = Configuration.NamedProperties.GetProperty(PropertyName.Create("vchip.d")))
                            {
                                if (value1 != null && value1.ToBoolean())
                                {
                                    valueData += "D";
                                }
                            }

                            valueData += ")";

                            analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.XdsRating, valueData);
                        }
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.XdsProgramName))
            {
                if (value != null)
                {
                    using (CString valueString = value.ToString())
                    {
                        String valueData = valueString.GetChars();
                        // A null program name is sent as an empty string.
                        if (valueData == null)
                            valueData = "";

                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.XdsProgramName, valueData);
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.XdsCgms))
            {
                if (value != null)
                {
                    using (CString valueString = value.ToString())
                    {
                        String valueData = valueString.GetChars();

                        // The APS text is appended only for "No copying is permitted"; the analog
                        // source bit text is appended whatever the CGMS value.
                        if (valueData == "No copying is permitted")
                        {
                            using (CVariant aps = Configuration.NamedProperties.GetProperty(PropertyName.Create("xds.cgms.aps")))
                            {
                                if (aps != null)
                                {
                                    using (CString apsString = aps.ToString())
                                    {
                                        valueData = valueData + ", " + apsString.GetChars();
                                    }
                                }
                            }
                        }
                        using (CVariant value1 = Configuration.NamedProperties.GetProperty(PropertyName.Create("xds.cgms.asb")))
                        {
                            if (value1 != null && value1.ToBoolean())
                            {
                                valueData += ", Analog Source Bit";
                            }
                        }

                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.XdsCgms, valueData);
                    }
                }
            }

            // Snap flags: top is 1 and bottom is 2, so both give 3; 0 is not sent.
            Int32 snapping = 0;
            using (CVariant value = Configuration.NamedProperties.GetProperty(PropertyName.Create("subtitle.snap_top")))
            {
                if (value != null && value.ToBoolean())
                {
                    snapping |= 1;
                }
            }
            using (CVariant value = Configuration.NamedProperties.GetProperty(PropertyName.Create("subtitle.snap_bottom")))
            {
                if (value != null && value.ToBoolean())
                {
                    snapping |= 2;
                }
            }
            if (snapping != 0)
            {
                analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitlePositionSnapping, snapping);
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleWebVttTimestampMap))
            {
                if (value != null)
                {
                    using (CString valueString = value.ToString())
                    {
                        String valueData = valueString.GetChars();
                        analyzer.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleWebVttTimestampMap, valueData);
                    }
                }
            }

            using (CVariant value = Configuration.NamedProperties.GetProperty(MetadataProperty.C608ToC708MetadataTranslator.Encode708WideMode))
            {
                if (value != null)
                {
                    Boolean widescreen = value.ToBoolean();
                    analyzer.SetProperty(MetadataProperty.C608ToC708MetadataTranslator.Encode708WideMode, widescreen);
                }
            }

            // The analyzer starts only after every property above is set; failure throws its error
            // message.
            result = analyzer.Begin();
            if (result.Failed())
            {
                throw new SystemException(result.GetErrorMessage());
            }

            // The map is filled in the order outputStreams.Values enumerates; the final pass of
            // Write uses only element 0.
            outputStreamMap = new StreamModel[outputStreams.Count];
            Int32 outputStreamIndex = 0;

            foreach (StreamModel output in outputStreams.Values)
            {
                if (SameAsSource)
                {
                    // With SameAsSource every output shares the caller's video properties object,
                    // and AlphaChannel is switched off on that object itself.
                    CVideoProperties outputProperties = property as CVideoProperties;
                    outputProperties.SetProperty(VideoProperty.AlphaChannel, false);
                    output.Properties = outputProperties;
                }
                else
                    output.Properties = analyzer.GetOutputProperties();

                outputStreamMap[outputStreamIndex++] = output;
                // Each stream is begun only after its properties are assigned.
                output.Begin(messages);
            }
        }

        /// <summary>
        /// Moves the two alpha digits from the front to the end: "#80FF0000" becomes "#FF000080".
        /// </summary>
        private String ColorStringArgbToRgba(String argb)
        {
            return "#" + argb.Substring(3) + argb.Substring(1, 2);
        }

       
    }
}
