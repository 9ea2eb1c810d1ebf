/*
 * Configures and writes the video track of the output container. The constructor keeps the enabled
 * parameters it recognises, and Begin stores the source video properties. Configure applies
 * transport-stream, descriptor and layer settings to a new properties object built from the source
 * properties. It also sets the data container, time code and caption type on the shared writer,
 * then adds the track. Write sends each sample to video index 0. The owning model's End reads the
 * stored properties of the first video stream for the summary, so Begin must run before Configure
 * and before End.
 */
namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
    using Obratia.Dib;
    using Obratia.Soa.Facility.Transcoder;
    using Obratia.Soa.Facility.Transcoder.Model;
    using Obratia.Soa.Media;
    using Obratia.Soa.Vocabulary;
    using System.Linq;

    internal partial class ContainerWriterModel
    {
        internal class VideoStreamModel : ContainerStreamModel
        {
            /// <summary>
            /// Source video properties from Begin. They are null for non-video properties;
            /// Configure then adds nothing, and the summary gets no video data from this stream.
            /// </summary>
            private CVideoProperties properties;
            private readonly Parameter pidParameter;
            private readonly Parameter dvbAuParameter;
            private readonly Parameter videoBitrateParameter;
            private readonly Parameter notLowDelayParam;
            private readonly Parameter quadByteAlignmentParameter;
            private readonly Parameter raiParameter;
            private readonly Parameter alignAuToPesHeaderParameter;
            private readonly Parameter descriptor1Parameter;
            private readonly Parameter descriptor2Parameter;
            private readonly Parameter descriptor3Parameter;
            private readonly Parameter descriptor4Parameter;
            private readonly Parameter descriptor5Parameter;
            /// <summary>
            /// Caption type setting, resolved in Configure.
            /// </summary>
            private readonly Parameter captionTrackParameter;
            /// <summary>
            /// Time code parameter. When present, its value must be a TimeCode, and it applies to
            /// the whole writer.
            /// </summary>
            private readonly Parameter timeCodeParameter;            

            /// <summary>
            /// Same bit flags as in the subtitle model; TrackPresent | TrackEnabled gives mode 3.
            /// </summary>
            private enum TimeCodeMode : uint
            {
                TrackPresent = 0x01,
                TrackEnabled = 0x02,
                TrackVisible = 0x04,
            }

            /// <summary>
            /// Only enabled parameters are kept, and for a repeated identifier the last one wins.
            /// </summary>
            public VideoStreamModel(ContainerWriterModel writerModel, Stream stream) :
                base(writerModel, stream.Name)
            {
                foreach (Parameter parameter in stream.Parameters.Where(p => p.Enabled))
                {
                    if (parameter.Identifier == Vocabulary.PidParam)
                    {
                        this.pidParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.TransportStreamDvbAu)
                    {
                        this.dvbAuParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.VideoBitrateParam)
                    {
                        this.videoBitrateParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.NotLowDelayParam)
                    {
                        this.notLowDelayParam = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.QuadByteAlignmentParam)
                    {
                        this.quadByteAlignmentParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.RandomAccessIndicatorParam)
                    {
                        this.raiParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AlignVideoPesPacketsParam)
                    {
                        this.alignAuToPesHeaderParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.VideoDescriptor1Param)
                    {
                        this.descriptor1Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.VideoDescriptor2Param)
                    {
                        this.descriptor2Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.VideoDescriptor3Param)
                    {
                        this.descriptor3Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.VideoDescriptor4Param)
                    {
                        this.descriptor4Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.VideoDescriptor5Param)
                    {
                        this.descriptor5Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.SameAsSourceCaptionTrack)
                    {
                        this.captionTrackParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.TimeCodeParam)
                    {
                        this.timeCodeParameter = parameter;
                    }
                }
            }

            public CVideoProperties Properties
            {
                get
                {
                    return this.properties;
                }
            }

            public override void Begin(StreamModel stream, CMediaProperties properties, MessageList messages)
            {                
                // Must run before Configure, which reads what is stored here.
                this.properties = properties as CVideoProperties;
            }

            public override void Configure()
            {
                // Without video properties, no track is added and none of the writer-level
                // settings below are made.
                if(this.properties != null)
                {                    
                    // Settings go to this new object, while Properties still returns the object
                    // from Begin.
                    CVideoProperties videoProperties = new CVideoProperties(this.properties);
                    if(this.pidParameter != null)
                    {
                        // Values are unboxed to the exact type each property takes, so a parameter
                        // holding another type throws an InvalidCastException here.
                        videoProperties.SetProperty(MediaProperty.Mpeg2TransportStreamPid, (int)this.pidParameter.Value);
                    }
                    if (this.dvbAuParameter != null)
                    {
                        // The same flag is stored under two property keys from different writer
                        // groups.
                        videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.InsertDvbAu, (bool)this.dvbAuParameter.Value);
                        videoProperties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.InsertDvbAu, (bool)this.dvbAuParameter.Value);
                    }
                    if (this.videoBitrateParameter != null)
                    {
                        videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.VideoBitrate, (int)this.videoBitrateParameter.Value);
                    }
                    if (this.notLowDelayParam != null)
                    {
                        videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.NotLowDelay, (bool)this.notLowDelayParam.Value);
                    }
                    if (this.quadByteAlignmentParameter != null)
                    {
                        videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.QuadByteAlignment, (bool)this.quadByteAlignmentParameter.Value);
                    }
                    if (this.raiParameter != null)
                    {
                        videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.RandomAccessIndicator, (bool)this.raiParameter.Value);
                    }
                    if (this.alignAuToPesHeaderParameter != null)
                    {
                        videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AlignVideoPesPackets, (bool)this.alignAuToPesHeaderParameter.Value);
                    }
                    if (this.descriptor1Parameter != null)
                    {
                        // Each descriptor is a hex string turned into bytes, and a null or empty
                        // value gives a null array. Each buffer is disposed right after
                        // SetProperty returns.
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor1Parameter.Value)))
                        {
                            videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.VideoDescriptor1, descriptor);
                        }
                    }
                    if (this.descriptor2Parameter != null)
                    {
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor2Parameter.Value)))
                        {
                            videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.VideoDescriptor2, descriptor);
                        }
                    }
                    if (this.descriptor3Parameter != null)
                    {
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor3Parameter.Value)))
                        {
                            videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.VideoDescriptor3, descriptor);
                        }
                    }
                    if (this.descriptor4Parameter != null)
                    {
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor4Parameter.Value)))
                        {
                            videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.VideoDescriptor4, descriptor);
                        }
                    }
                    if (this.descriptor5Parameter != null)
                    {
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor5Parameter.Value)))
                        {
                            videoProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.VideoDescriptor5, descriptor);
                        }
                    }

                    videoProperties.SetProperty(VideoProperty.MovVideoLayer, (ushort)1);

                    // Set data container property
                    this.writerModel.Writer.SetProperty(ContainerProperty.MxfContainerWriter.DataContainer, MetadataType.Ancillary);

                    // Set the timecode
                    if (this.timeCodeParameter != null)
                    {
                        // The cast requires the parameter to hold a TimeCode. Its string form
                        // becomes the container time code, and mode 3 marks the track present and
                        // enabled.
                        TimeCode timeCode = (TimeCode)this.timeCodeParameter.Value;
                        this.writerModel.Writer.SetProperty(ContainerProperty.Container.TimeCode, timeCode.ToString());
                        this.writerModel.Writer.SetProperty(ContainerProperty.Mpeg4ContainerReader.TimeCodeMode, (int)(TimeCodeMode.TrackPresent | TimeCodeMode.TrackEnabled));
                    }

                    if (this.captionTrackParameter != null)
                    {                        
                        // An exact string comparison: "708" selects 708 captions, and any other
                        // text, including "708 " with a trailing space, selects 608. With no
                        // parameter at all, 708 is used.
                        if ((string)this.captionTrackParameter.Value == "708")
                        { 
                            this.writerModel.Writer.SetProperty(ContainerProperty.MovContainerWriter.CaptionType, SubtitleFormat.C708);
                        }
                        else
                        {
                            this.writerModel.Writer.SetProperty(ContainerProperty.MovContainerWriter.CaptionType, SubtitleFormat.C608);
                        }
                        
                    }
                    else
                    {
                        this.writerModel.Writer.SetProperty(ContainerProperty.MovContainerWriter.CaptionType, SubtitleFormat.C708);
                    }
                    // The track is added last, after all writer-level settings have been made.
                    this.writerModel.Writer.AddVideoMedia(videoProperties);

                }
            }

            /// <summary>
            /// Always writes to video index 0, whatever order tracks were added in. A null or
            /// non-video sample reaches the writer as null.
            /// </summary>
            public override TResult Write(StreamModel stream, CMediaSample sample, out MessageList messages)
            {
                messages = null;

                // With output suppressed, samples are accepted and discarded.
                if (this.writerModel.suppressOutput)
                {
                    return new ResultOK();
                }

                var result = this.writerModel.Writer.WriteVideoSample(0, sample as CVideoSample);
                // messages stays null on success and also when a failure carries no text. The
                // failed result is still returned.
                if (result.Failed())
                {
                    var message = result.GetErrorMessage();
                    if (!string.IsNullOrEmpty(message))
                    {
                        messages = new MessageList { message };
                    }
                }

                return result;
            }
        }
    }
}
