/*
 * Renders one subtitle stream into the output container, with the path chosen in Configure from
 * the writer's format name. MCC output gets a video track built from the subtitle timing. SCC
 * output routes samples through an SCC metadata analyzer, which is flushed into a subtitle track
 * at the end. Other outputs get a subtitle track built from the source, DVB subtitle or teletext
 * tracks, or a rendered video track. Write adds each sample's duration to the owning model's
 * outputDuration and, on the closing null sample, adds a duration and frame-rate summary to the
 * output once. Calls run Begin, Configure, Write for each sample, then Write with null.
 */
namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{    
    using Obratia.Dib;
    using Obratia.Soa.Facility.Transcoder;
    using Obratia.Soa.Facility.Transcoder.Model;
    using Obratia.Soa.Media;
    using Obratia.Soa.Vocabulary;

    using System;
    using System.Globalization;
    using System.Linq;
    using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;

    internal partial class ContainerWriterModel
    {
        internal class SubtitleStreamModel : ContainerStreamModel
        {
            /// <summary>
            /// Set by Begin when the source delivers subtitle properties. CreateVideoProperties
            /// reads its format, time scale and drop-frame flag.
            /// </summary>
            private CSubtitleProperties subtitleProperties;
            /// <summary>
            /// Holds either the source's video properties from Begin or ones derived by
            /// CreateVideoProperties. Write uses its time scale for every sample duration, so it
            /// must be set before samples arrive.
            /// </summary>
            private CVideoProperties videoProperties;
            /// <summary>
            /// Created only for SCC output. It is disposed and set to null once flushed, so a
            /// second closing sample does nothing on that path.
            /// </summary>
            private CMetadataAnalyzer sccAnalyzer;
            /// <summary>
            /// Track index passed to the subtitle writes. The MCC and movie paths write video at
            /// index 0 instead.
            /// </summary>
            private int index;
            /// <summary>
            /// Writer format name read in Configure. Write compares it with the same literal
            /// strings to pick its path.
            /// </summary>
            private string format;

            #region OP-1A Parameters
            private readonly Parameter a53ClosedCaptionParam;
            private readonly Parameter scte20ClosedCaptionParam;
            private readonly Parameter scte21ClosedCaptionParam;
            private readonly Parameter seiClosedCaptionParam;
            private readonly Parameter sccFieldParam;
            private readonly Parameter subtitleCompressorParam;
            private readonly Parameter languageParam;

            // MpegTS Parameters
            private readonly Parameter pidParam;
            /// <summary>
            /// Time code parameter, applied to the writer only on the path for video-shaped sources
            /// in Configure.
            /// </summary>
            private readonly Parameter timeCodeParameter;
            /// <summary>
            /// Drop-frame setting written to the writer on the MCC and SCC paths. Write's summary
            /// uses the DropFrame property stored on the video properties instead.
            /// </summary>
            private readonly Parameter dropFrameParameter;

            /// <summary>
            /// Output whose manifests receive the summary on the closing null sample. The check for
            /// an existing summary keeps it to one.
            /// </summary>
            private Output output;
            /// <summary>
            /// Cleared by the first Write on the MCC path, which may drop that first sample.
            /// </summary>
            private bool firstSample = true;

            /// <summary>
            /// Bit flags combined for the writer's time code mode; TrackPresent | TrackEnabled
            /// gives 3.
            /// </summary>
            private enum TimeCodeMode : uint
            {
                TrackPresent = 0x01,
                TrackEnabled = 0x02,
                TrackVisible = 0x04,
            }

            /// <summary>
            /// Unlike the audio and video models, this constructor keeps parameters whether they
            /// are enabled or not. Most uses in Configure check HasValue before reading the value.
            /// </summary>
            public SubtitleStreamModel(ContainerWriterModel writerModel, Stream stream, Output output) :
                base(writerModel, stream.Name)
            {
                this.output = output;
                this.index = 0;
                foreach (Parameter parameter in stream.Parameters)
                {
                    if (parameter.Identifier == Vocabulary.A53ClosedCaptionParam)
                    {
                        this.a53ClosedCaptionParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.Scte20ClosedCaptionParam)
                    {
                        this.scte20ClosedCaptionParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.Scte21ClosedCaptionParam)
                    {
                        this.scte21ClosedCaptionParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.SeiClosedCaptionParam)
                    {
                        this.seiClosedCaptionParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.SccFieldParam)
                    {
                        this.sccFieldParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.SubtitleCompressorParam)
                    {
                        this.subtitleCompressorParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.Language)
                    {
                        this.languageParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.PidParam)
                    {
                        this.pidParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.TimeCodeParam)
                    {
                        this.timeCodeParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.ClosedCaptionDropFrameOutputParam)
                    {
                        this.dropFrameParameter = parameter;
                    }
                }
            }
            #endregion

            public CSubtitleProperties SubtitleProperties
            {
                get
                {
                    return this.subtitleProperties;
                }
            }

            public CVideoProperties VideoProperties
            {
                get
                {
                    return this.videoProperties;
                }
            }

            /// <summary>
            /// Keeps whichever of the two property kinds the source delivered and leaves the other
            /// null. Configure chooses its path from which one is set.
            /// </summary>
            public override void Begin(StreamModel stream, CMediaProperties properties, MessageList messages)
            {
                this.subtitleProperties = properties as CSubtitleProperties;
                this.videoProperties = properties as CVideoProperties;
            }

            public override void Configure()
            {
                Obratia.Dib.Result result = new Obratia.Dib.ResultOK();
                try
                {
                    // A NullReferenceException here, as when the writer is null, skips all
                    // configuration. Start reports a null writer only after every Configure call
                    // has run.
                    this.format = this.writerModel.Writer.GetFormatName();
                }
                catch (NullReferenceException)
                {
                    // No format available, just return.
                    return;
                }

                // On the MCC path the track is added as video media, and drop frame is set on the
                // writer itself when the parameter has a value.
                if (this.format == "MacCaption MCC VANC data file")
                {
                    // Create video properties for stuffing video frames
                    this.CreateVideoProperties();

                    // The video track count before adding is recorded, yet Write still writes MCC
                    // samples at index 0.
                    this.index = this.writerModel.Writer.GetVideoMediaCount();
                    this.writerModel.Writer.AddVideoMedia(this.videoProperties);


                    if (this.dropFrameParameter != null && this.dropFrameParameter.HasValue)
                    {
                        this.writerModel.Writer.SetProperty(CodeBookProperty.CiemAnalyzer.DropFrame, (bool)this.dropFrameParameter.Value);
                    }
                }
                else if (this.format == "Scenarist Closed Caption")
                {
                    // On the SCC path samples are analysed first, and the analyzer output is
                    // written as subtitle samples when Write receives null.
                    this.sccAnalyzer = CMetadataAnalyzerInventory.CreateInstance(FilterType.SccAnalyzer);

                    // Create video properties for analyzer
                    this.CreateVideoProperties();

                    this.sccAnalyzer.SetInputProperties(this.videoProperties);
                    this.sccAnalyzer.SetOutputFormat(0);

                    // Only the exact value "Field 2" changes the analyzer's field setting, to 1.
                    // Any other value leaves the analyzer's own default.
                    if (this.sccFieldParam != null && this.sccFieldParam.HasValue && (string)this.sccFieldParam.Value == "Field 2")
                    {
                        this.sccAnalyzer.SetProperty(CodeBookProperty.SccAnalyzer.SubtitleSCCField, 1);
                    }

                    if (this.dropFrameParameter != null && this.dropFrameParameter.HasValue)
                    {
                        // Drop frame goes to the writer under the SCC reader property key, not the
                        // key used on the MCC path.
                        this.writerModel.Writer.SetProperty(ContainerProperty.SccContainerReader.DropFrame, (bool)this.dropFrameParameter.Value);
                    }

                    // Begin runs before the output time scale is read, and the new subtitle track
                    // takes that analyzer time scale rather than the source's.
                    this.sccAnalyzer.Begin();

                    CSubtitleProperties subtitleProps = new CSubtitleProperties();
                    subtitleProps.SetFormat(SubtitleFormat.SCC);
                    subtitleProps.SetTimeScale(this.sccAnalyzer.GetOutputProperties().GetTimeScale());

                    this.index = this.writerModel.Writer.GetSubtitleMediaCount();
                    this.writerModel.Writer.AddSubtitleMedia(subtitleProps);
                }
                else if (this.subtitleProperties != null)
                {
                    // The track's timing is read from video properties in Write.
                    this.CreateVideoProperties();

                    // Path for sources that delivered subtitle properties. A caption insertion
                    // flag is set on this object only when its parameter carries a value.
                    CSubtitleProperties props = new CSubtitleProperties(this.subtitleProperties);

                    this.index = this.writerModel.Writer.GetSubtitleMediaCount();
                    this.writerModel.Writer.AddSubtitleMedia(props);

                    if (this.a53ClosedCaptionParam != null && this.a53ClosedCaptionParam.HasValue)
                    {
                        props.SetProperty(CodeBookProperty.SubtitleAttacher.InsertA53, (bool)this.a53ClosedCaptionParam.Value);
                    }
                    if (this.scte20ClosedCaptionParam != null && this.scte20ClosedCaptionParam.HasValue)
                    {
                        props.SetProperty(CodeBookProperty.SubtitleAttacher.InsertScte20, (bool)this.scte20ClosedCaptionParam.Value);
                    }
                    if (this.scte21ClosedCaptionParam != null && this.scte21ClosedCaptionParam.HasValue)
                    {
                        props.SetProperty(CodeBookProperty.SubtitleAttacher.InsertScte21, (bool)this.scte21ClosedCaptionParam.Value);
                    }
                    if (this.seiClosedCaptionParam != null && this.seiClosedCaptionParam.HasValue)
                    {
                        props.SetProperty(CodeBookProperty.SubtitleAttacher.InsertSeiUserData, (bool)this.seiClosedCaptionParam.Value);
                    }
                }
                else if (this.videoProperties != null)
                {
                    // For DVB subtitles a track is added only when the properties carry the DVB
                    // subtitle extension. Without it, this stream gets no track.
                    if (this.videoProperties.GetFormat() == SubtitleFormat.DVB)
                    {
                        CMediaPropertiesExtension extension = this.videoProperties.GetExtension(CDvbSubtitleProperties.Type);
                        if (extension != null)
                        {
                            CSubtitleProperties subtitleProps = new CSubtitleProperties();
                            subtitleProps.SetFormat(this.videoProperties.GetFormat());
                            subtitleProps.SetTimeScale(this.videoProperties.GetTimeScale());

                            // Keeps the source language unless the language parameter names a
                            // culture. The culture's code is packed into 15 bits, five per letter;
                            // for example, "eng" gives 5<<10 + 14<<5 + 7 = 5575.
                            ushort language = this.videoProperties.GetLanguage();
                            if (this.languageParam != null)
                            {
                                CultureInfo cultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).Where(s => s.EnglishName == this.languageParam.ToString()).FirstOrDefault();
                                if (cultureInfo != null)
                                {
                                    char[] code = cultureInfo.ThreeLetterISOLanguageName.ToCharArray();
                                    language = (ushort)(((((code[0] - 96) & 31) << 10) + ((((code[1] - 96) & 31) << 5)) + ((code[2] - 96) & 31)));
                                }
                            }
                            subtitleProps.SetLanguage(language);

                            if (this.pidParam != null)
                            {
                                // The PID is read through GetValueAs, unlike the audio and video
                                // models, which unbox the value directly.
                                int pid = this.pidParam.GetValueAs<int>();
                                subtitleProps.SetProperty(MediaProperty.Mpeg2TransportStreamPid, pid);
                            }

                            subtitleProps.AddExtension(extension);

                            this.index = this.writerModel.Writer.GetSubtitleMediaCount();
                            this.writerModel.Writer.AddSubtitleMedia(subtitleProps);

                            // This is a writer-level setting, not a track property, and each DVB
                            // stream sets it again.
                            this.writerModel.Writer.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.InitialPts, 0);
                        }
                    }
                    else if(this.videoProperties.GetFormat() == SubtitleFormat.DVBT)
                    {
                        // Teletext follows the same steps as DVB subtitles but is keyed on the
                        // teletext extension.
                        CMediaPropertiesExtension extension = this.videoProperties.GetExtension(CDvbTeletextProperties.Type);
                        if (extension != null)
                        {
                            CSubtitleProperties subtitleProps = new CSubtitleProperties();
                            subtitleProps.SetFormat(this.videoProperties.GetFormat());
                            subtitleProps.SetTimeScale(this.videoProperties.GetTimeScale());

                            ushort language = this.videoProperties.GetLanguage();
                            if (this.languageParam != null)
                            {
                                CultureInfo cultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).Where(s => s.EnglishName == this.languageParam.ToString()).FirstOrDefault();
                                if (cultureInfo != null)
                                {
                                    char[] code = cultureInfo.ThreeLetterISOLanguageName.ToCharArray();
                                    language = (ushort)(((((code[0] - 96) & 31) << 10) + ((((code[1] - 96) & 31) << 5)) + ((code[2] - 96) & 31)));
                                }
                            }
                            subtitleProps.SetLanguage(language);

                            if (this.pidParam != null)
                            {
                                int pid = this.pidParam.GetValueAs<int>();
                                subtitleProps.SetProperty(MediaProperty.Mpeg2TransportStreamPid, pid);
                            }

                            subtitleProps.AddExtension(extension);

                            this.index = this.writerModel.Writer.GetSubtitleMediaCount();
                            this.writerModel.Writer.AddSubtitleMedia(subtitleProps);

                            this.writerModel.Writer.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.InitialPts, 0);
                        }
                    }
                    else
                    {
                        // Any other video-shaped source is written as rendered graphics: sRGB with
                        // alpha, progressive, in one of two video formats.
                        this.videoProperties.SetColorSpace(CVideoProperties.sRGB);
                        this.videoProperties.SetProperty(VideoProperty.AlphaChannel, true);
                        this.videoProperties.SetFieldOrder(CVideoProperties.Progressive);
                        // Only this exact compressor string picks the first format. Any other
                        // value, or no value, picks the second.
                        if (this.subtitleCompressorParam != null && this.subtitleCompressorParam.HasValue && (string)this.subtitleCompressorParam.Value == "ProRes 4444")
                        {
                            this.videoProperties.SetFormat(VideoFormat.ProRes4444);
                        }
                        else
                        {
                            this.videoProperties.SetFormat(VideoFormat.AppleRLE);
                        }
                        this.videoProperties.SetProperty(VideoProperty.Mpeg4GraphicsMode, 256);

                        // A missing width or height is replaced: width 720, and height 576 when
                        // time scale divided by frame duration is 25 or 50, otherwise 480. For
                        // example, time scale 25 and frame duration 1 give 25, so the frame is
                        // 720x576.
                        if(this.videoProperties.GetWidth() == 0 || this.videoProperties.GetHeight() == 0)
                        {
                            this.videoProperties.SetWidth(720);
                            double rate = this.videoProperties.GetTimeScale() / this.videoProperties.GetFrameDuration();
                            if (rate == 25 || rate == 50)
                            {
                                this.videoProperties.SetHeight(576);
                            }
                            else
                            {
                                this.videoProperties.SetHeight(480);
                            }
                        }

                        this.writerModel.Writer.AddVideoMedia(this.videoProperties);
                    }

                    // The time code parameter applies after any of the three video-shaped
                    // branches, including a DVB branch that found no extension and added no track.
                    if (this.timeCodeParameter != null && this.timeCodeParameter.HasValue)
                    {
                        TimeCode timeCode = (TimeCode)this.timeCodeParameter.Value;
                        this.writerModel.Writer.SetProperty(ContainerProperty.Container.TimeCode, timeCode.ToString());
                        // Mode 3, TrackPresent | TrackEnabled, is stored under the MPEG-4 reader
                        // key.
                        this.writerModel.Writer.SetProperty(ContainerProperty.Mpeg4ContainerReader.TimeCodeMode, (int)(TimeCodeMode.TrackPresent | TimeCodeMode.TrackEnabled));
                    }
                }

            }

            /// <summary>
            /// Returns the result of the last write on the chosen path. On the SCC path this comes
            /// from the analyzer, not from the subtitle writes.
            /// </summary>
            public override TResult Write(StreamModel stream, CMediaSample sample, out MessageList messages)
            {                
                messages = null;

                Obratia.Dib.Result result = new Obratia.Dib.ResultOK();

                // With output suppressed, nothing is counted, summarised or written.
                if (this.writerModel.suppressOutput)
                {
                    return result;
                }

                // A null sample marks the end of the stream. It triggers the summary and then
                // closes the track on the chosen path.
                if (sample == null)
                {
                    // Added only once, and only when no summary exists yet.
                    if(this.output.Media.Manifests.GetSummary() == null)
                    {
                        // Splits the accumulated seconds into days, hours, minutes and whole
                        // seconds, dropping the fraction. For example, 3725.5 s gives 0 days, 1
                        // hour, 2 minutes and 5 seconds.
                        double seconds = this.writerModel.outputDuration;

                        int days = (int)(seconds / 86400);
                        double remainingSeconds = seconds - (days * 24 * 60 * 60);
                        int hours = (int)(remainingSeconds / 3600);
                        remainingSeconds = remainingSeconds - (hours * 60 * 60);
                        int minutes = (int)(remainingSeconds / 60);
                        int intSeconds = (int)(remainingSeconds - (minutes * 60));

                        TimeSpan ts = new TimeSpan(days, hours, minutes, intSeconds);

                        // Needs videoProperties to be set on whichever path ran. Drop frame is
                        // first guessed from rates within 0.01 of 29.97 or 59.94, and GetProperty
                        // can then replace it with the stored DropFrame value.
                        double frameRate = this.videoProperties.GetFrameRate().ToDouble();
                        bool dropFrame = Math.Abs(frameRate - 29.97) < 0.01 || Math.Abs(frameRate - 59.94) < 0.01;
                        this.videoProperties.GetProperty(CodeBookProperty.CiemAnalyzer.DropFrame, ref dropFrame);

                        int width = this.videoProperties.GetWidth();
                        int height = this.videoProperties.GetHeight();

                        // Formats the whole-second duration as a time code at the track's frame
                        // rate.
                        string s = TimeCode.FromTimeSpan(ts, frameRate, dropFrame).ToString();

                        // Add a manifest to the output so it can be exposed via the API/GUI                        
                        Obratia.Soa.Vocabulary.Summary summary = new Obratia.Soa.Vocabulary.Summary();
                        Obratia.Soa.Vocabulary.FormatSummary formatSummary = new Obratia.Soa.Vocabulary.FormatSummary();
                        formatSummary.Duration = new Obratia.Soa.Vocabulary.Field<string>(s);

                        Obratia.Soa.Vocabulary.VideoSummary videoSummary = new Obratia.Soa.Vocabulary.VideoSummary();
                        videoSummary.Framerate = new Obratia.Soa.Vocabulary.Field<double>(frameRate);
                        // Width and height go into the summary only when both are non-zero.
                        if (width != 0 && height != 0)
                        {
                            videoSummary.Width = new Obratia.Soa.Vocabulary.Field<int>(width);
                            videoSummary.Height = new Obratia.Soa.Vocabulary.Field<int>(height);
                        }

                        summary.Format = formatSummary;
                        summary.Video = videoSummary;

                        this.output.Media.Manifests.Add(summary);
                    }
                }
                else
                {
                    // Adds the sample's duration in seconds. For example, 1001 ticks at time scale
                    // 30000 adds about 0.0334 s.
                    this.writerModel.outputDuration += (double)sample.GetDuration() / this.videoProperties.GetTimeScale();
                }

                // On the movie path only video samples and the closing null are written, at video
                // index 0. Other sample types are skipped, though their duration was already
                // counted.
                if (this.format == "QuickTime Movie")
                {
                    if (sample is CVideoSample || sample == null)
                    {
                        result = this.writerModel.writer.WriteVideoSample(0, sample as CVideoSample);
                    }
                }
                else if (this.format == "MacCaption MCC VANC data file")
                {                    
                    // The first sample is dropped when it lasts longer than one frame. For
                    // example, at time scale 30000 with frame duration 1001, a first sample of
                    // 3003 ticks is skipped, though its duration stays counted in outputDuration.
                    if (firstSample)
                    {
                        firstSample = false;

                        // A null first sample, from an empty stream, goes on to close the track.
                        if (sample != null && sample.GetDuration() > this.videoProperties.GetFrameDuration())
                        {
                            return new ResultOK();
                        }
                    }

                    // Non-video samples are wrapped in a new I-frame video sample carrying their
                    // duration, time and metadata. A null sample stays null and closes the track.
                    CVideoSample cVideoSample = sample as CVideoSample;
                    if (sample != null && cVideoSample == null)
                    {
                        cVideoSample = new CVideoSample(CVideoSample.I, sample.GetDuration(), 0);
                        cVideoSample.SetTime(sample.GetTime());
                        cVideoSample.SetMetadata(sample.GetMetadata());
                    }

                    result = this.writerModel.writer.WriteVideoSample(0, cVideoSample);

                }
                else if (this.format == "Scenarist Closed Caption")
                {
                    if (sample == null)
                    {
                        // Draining happens once, because the analyzer is set to null afterwards,
                        // so later null samples do nothing here.
                        if (this.sccAnalyzer != null)
                        {
                            CMediaSample analyzerSample = null;

                            // Flush the SCC metadata analyzer and write subtitle data.
                            for (result = this.sccAnalyzer.GetAnalysisResult(ref analyzerSample); analyzerSample != null; result = this.sccAnalyzer.GetAnalysisResult(ref analyzerSample))
                            {
                                CSubtitleSample cAnalyzerSample = CSubtitleSample.Upcast(analyzerSample);
                                this.writerModel.writer.WriteSubtitleSample(this.index, cAnalyzerSample);
                                analyzerSample.Dispose();
                                cAnalyzerSample.Dispose();
                            }

                            // Write null to close writer subtitle track.
                            this.writerModel.writer.WriteSubtitleSample(this.index, (CSubtitleSample)null);

                            // End and destroy the SCC metadata analyzer.
                            this.sccAnalyzer.End();
                            this.sccAnalyzer.Dispose();
                            this.sccAnalyzer = null;
                        }
                    }
                    else
                    {
                        CVideoSample cVideoSample = sample as CVideoSample;
                        if (sample != null && cVideoSample == null)
                        {
                            cVideoSample = new CVideoSample(CVideoSample.I, sample.GetDuration(), 0);
                            cVideoSample.SetTime(sample.GetTime());
                            cVideoSample.SetMetadata(sample.GetMetadata());
                        }

                        // Until the closing sample, SCC data goes only to the analyzer and nothing
                        // reaches the writer.
                        result = this.sccAnalyzer.WriteSample(cVideoSample);
                    }
                }
                else if (sample == null)
                {
                    // On other formats the null sample is passed on to close the subtitle track.
                    result = this.writerModel.Writer.WriteSubtitleSample(this.index, sample as CSubtitleSample);
                }
                else
                {
                    // The upcast sample is disposed once the write returns.
                    CSubtitleSample cSample = CSubtitleSample.Upcast(sample);
                    result = this.writerModel.Writer.WriteSubtitleSample(this.index, cSample);
                    cSample.Dispose();
                }

                return result;
            }

            /// <summary>
            /// Creates video properties from the subtitle properties, used by the MCC writer and as input of the SCC analyzer.
            /// </summary>
            private void CreateVideoProperties()
            {
                // Runs at most once: later calls keep the existing video properties, including any
                // delivered by Begin. When none exist, subtitleProperties must be set.
                if (this.videoProperties == null)
                {
                    this.videoProperties = new CVideoProperties();

                    this.videoProperties.SetFormat(this.subtitleProperties.GetFormat());
                    this.videoProperties.SetTimeScale(this.subtitleProperties.GetTimeScale());

                    // Time scales 30000, 60000 and 24000 get a frame duration of 1001, giving
                    // about 29.97, 59.94 and 23.976 frames per second. Any other time scale gets
                    // 1, so the time scale itself is the frame rate; for example, 25.
                    switch (this.videoProperties.GetTimeScale())
                    {
                        case 30000L:
                        case 60000L:
                        case 24000L:
                            this.videoProperties.SetFrameDuration(1001L);
                            break;
                        default:
                            this.videoProperties.SetFrameDuration(1L);
                            break;
                    }

                    bool dropFrame;

                    // At 29.97 and 59.94 assume drop frame, unless the subtitle properties say otherwise.
                    switch (this.videoProperties.GetTimeScale())
                    {
                        case 30000L:
                        case 60000L:
                            dropFrame = true;
                            break;
                        default:
                            dropFrame = false;
                            break;
                    }

                    // GetProperty can replace the default with the subtitle properties' own
                    // DropFrame value. The result is stored on the video properties, where Write's
                    // summary reads it.
                    this.subtitleProperties.GetProperty(CodeBookProperty.CiemAnalyzer.DropFrame, ref dropFrame);
                    this.videoProperties.SetProperty(CodeBookProperty.CiemAnalyzer.DropFrame, dropFrame);
                }
            }
        }
    }
}
