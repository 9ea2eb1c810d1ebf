/*
 * Configures and writes one audio track of the output container. The constructor keeps the enabled
 * stream parameters it recognises. Begin stores the source audio properties and, for any language
 * parameter the output stream lacked, takes one from the incoming stream model. Configure applies
 * language, PID, packetising, descriptor and bitrate settings to a new properties object built
 * from the source and adds it to the shared writer as a track. Write sends each sample to that
 * track at the index recorded in Configure, so the calls must come in the order Begin, Configure,
 * Write. The properties stored by Begin are also read by the owning model's End to build the
 * output summary.
 */
namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
    using Obratia.Dib;
    using Obratia.Soa.Facility.Transcoder;
    using Obratia.Soa.Facility.Transcoder.Model;
    using Obratia.Soa.Vocabulary;
    using System.Globalization;
    using System.Linq;

    internal partial class ContainerWriterModel
    {
        internal class AudioStreamModel : ContainerStreamModel
        {
            /// <summary>
            /// Source audio properties from Begin. They are null when Begin received non-audio
            /// properties, and then Configure adds no track.
            /// </summary>
            private CAudioProperties properties;
            
            /// <summary>
            /// Language name, matched against culture English names in Configure. It is only used
            /// when there is no language code parameter.
            /// </summary>
            private Parameter languageParameter;
            /// <summary>
            /// Three-letter language code. When this parameter is set it takes precedence over the
            /// language name, even if its value is not three characters long, in which case the
            /// source language is kept.
            /// </summary>
            private Parameter languageCodeParameter;

            // MpegTS Parameters
            private Parameter pidParameter;
            private Parameter dvbAc3Descriptor;
            private Parameter alignAuToPesHeaderParameter;
            private Parameter numAUsPerPesPacketParameter;
            private Parameter atscBufferModelParameter;
            private Parameter audioBitrateParameter;
            /// <summary>
            /// Five raw descriptor parameters. Configure turns each one from a hex string into
            /// bytes, and spaces in the string are ignored.
            /// </summary>
            private Parameter descriptor1Parameter;
            private Parameter descriptor2Parameter;
            private Parameter descriptor3Parameter;
            private Parameter descriptor4Parameter;
            private Parameter descriptor5Parameter;
            /// <summary>
            /// Position of this track among the writer's audio tracks. It is set in Configure and
            /// passed to every WriteAudioSample call.
            /// </summary>
            private int index;

            /// <summary>
            /// Only enabled parameters are kept, and when several share an identifier the last one
            /// in the list wins.
            /// </summary>
            public AudioStreamModel(ContainerWriterModel writerModel, Stream stream) :
                base(writerModel, stream.Name)
            {
                this.index = 0;
                foreach (Parameter parameter in stream.Parameters.Where(p => p.Enabled))
                {
                    if (parameter.Identifier == Vocabulary.PidParam)
                    {
                        this.pidParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.Language)
                    {
                        this.languageParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.LanguageCode)
                    {
                        this.languageCodeParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.TransportStreamDvbAc3Descriptor)
                    {
                        this.dvbAc3Descriptor = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AlignAudioPesPacketsParam)
                    {
                        this.alignAuToPesHeaderParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AudioAccessUnitsPerPesPacketParam)
                    {
                        this.numAUsPerPesPacketParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.UseAtscBufferModelParam)
                    {
                        this.atscBufferModelParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AudioBitrateParam)
                    {
                        this.audioBitrateParameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AudioDescriptor1Param)
                    {
                        this.descriptor1Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AudioDescriptor2Param)
                    {
                        this.descriptor2Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AudioDescriptor3Param)
                    {
                        this.descriptor3Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AudioDescriptor4Param)
                    {
                        this.descriptor4Parameter = parameter;
                    }
                    else if (parameter.Identifier == Vocabulary.AudioDescriptor5Param)
                    {
                        this.descriptor5Parameter = parameter;
                    }
                }
            }

            public CAudioProperties Properties
            {
                get
                {
                    return this.properties;
                }
            }

            /// <summary>
            /// Must run before Configure. A language fallback is taken from the incoming stream
            /// model only when the output stream had no enabled parameter of that kind.
            /// </summary>
            public override void Begin(StreamModel stream, CMediaProperties properties, MessageList messages)
            {
                this.properties = properties as CAudioProperties;

                if(this.languageParameter == null)
                {
                    // If this also yields null, Configure keeps the source language.
                    this.languageParameter = stream[Obratia.Soa.Facility.Transcoder.Vocabulary.Language];
                }

                if (this.languageCodeParameter == null)
                {
                    this.languageCodeParameter = stream[Obratia.Soa.Facility.Transcoder.Vocabulary.LanguageCode];
                }
            }

            public override void Configure()
            {
                Obratia.Dib.Result result = new Obratia.Dib.ResultOK();
                if (this.properties != null)
                {
                    // Starts from the source language, which stays in place when neither parameter
                    // yields a code.
                    ushort language = this.properties.GetLanguage();

                    // Settings below go to this new object, while Properties keeps returning the
                    // object stored by Begin.
                    CAudioProperties audioProperties = new CAudioProperties(this.properties);                    

                    if (this.languageCodeParameter != null)
                    {
                        char[] code = this.languageCodeParameter.ValueString.ToCharArray();
                        if (code.Length == 3)
                        {
                            // Packs the three letters into 15 bits, five per letter, with the
                            // first letter highest. Each letter has 96 subtracted and is masked to
                            // five bits, so 'a' is 1 and 'z' is 26. For "eng": e=5, n=14, g=7,
                            // giving 5<<10 + 14<<5 + 7 = 5120 + 448 + 7 = 5575. Upper-case letters
                            // give the same value because they differ from lower-case only above
                            // the low five bits.
                            language = (ushort)(((((code[0] - 96) & 31) << 10) + ((((code[1] - 96) & 31) << 5)) + ((code[2] - 96) & 31)));
                        }
                    }
                    else if (this.languageParameter != null)
                    {
                        // Finds the first culture whose English name equals the parameter's string
                        // form. With no match, the source language is kept.
                        CultureInfo cultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures).Where(s => s.EnglishName == this.languageParameter.ToString()).FirstOrDefault();
                        if (cultureInfo != null)
                        {
                            char[] code = cultureInfo.ThreeLetterISOLanguageName.ToCharArray();
                            // Uses the same 15-bit packing as the code branch, applied to the
                            // culture's three-letter ISO language name.
                            language = (ushort)(((((code[0] - 96) & 31) << 10) + ((((code[1] - 96) & 31) << 5)) + ((code[2] - 96) & 31)));
                        }
                    }

                    audioProperties.SetLanguage(language);

                    // The writer's audio track count before AddAudioMedia is taken as this track's
                    // index. For example, with two audio tracks already added, Write will use
                    // index 2.
                    this.index = this.writerModel.Writer.GetAudioMediaCount();
                    // Set audio properties
                    if (this.pidParameter != null)
                    {
                        // Each optional setting is applied only when its parameter was captured.
                        // The value is unboxed to the exact type the property takes, so a
                        // parameter holding another type throws an InvalidCastException here.
                        audioProperties.SetProperty(MediaProperty.Mpeg2TransportStreamPid, (int)this.pidParameter.Value);
                    }
                    if (this.dvbAc3Descriptor != null)
                    {
                        audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.DvbAc3Descriptor, (bool)this.dvbAc3Descriptor.Value);
                    }
                    if (this.alignAuToPesHeaderParameter != null)
                    {
                        audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AlignAudioPesPackets, (bool)this.alignAuToPesHeaderParameter.Value);
                    }
                    if (this.numAUsPerPesPacketParameter != null)
                    {
                        audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AudioAccessUnitsPerPesPacket, (int)this.numAUsPerPesPacketParameter.Value);
                    }
                    if (this.atscBufferModelParameter != null)
                    {
                        audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.UseAtscBufferModel, (bool)this.atscBufferModelParameter.Value);
                    }
                    if (this.descriptor1Parameter != null)
                    {
                        // A null or empty descriptor makes HexStringToByteArray return null, and
                        // GetDibByteBuffer then throws.
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor1Parameter.Value)))
                        {
                            // The descriptor buffer is disposed as soon as SetProperty returns.
                            audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AudioDescriptor1, descriptor);
                        }
                    }
                    if (this.descriptor2Parameter != null)
                    {
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor2Parameter.Value)))
                        {
                            audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AudioDescriptor2, descriptor);
                        }
                    }
                    if (this.descriptor3Parameter != null)
                    {
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor3Parameter.Value)))
                        {
                            audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AudioDescriptor3, descriptor);
                        }
                    }
                    if (this.descriptor4Parameter != null)
                    {
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor4Parameter.Value)))
                        {
                            audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AudioDescriptor4, descriptor);
                        }
                    }
                    if (this.descriptor5Parameter != null)
                    {
                        using (CByteArray descriptor = CDibUtils.GetDibByteBuffer(ContainerWriterModel.HexStringToByteArray((string)this.descriptor5Parameter.Value)))
                        {
                            audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AudioDescriptor5, descriptor);
                        }
                    }
                    if (this.audioBitrateParameter != null)
                    {
                        audioProperties.SetProperty(ContainerProperty.ManzanitaContainerWriter.AudioBitrate, (int)this.audioBitrateParameter.Value);
                    }

                    // The track is added only after every property is set, and nothing is added
                    // when Begin supplied no audio properties.
                    this.writerModel.Writer.AddAudioMedia(audioProperties);
                }
            }

            /// <summary>
            /// Writes one sample to this track at the index from Configure. A null or non-audio
            /// sample reaches the writer as null.
            /// </summary>
            public override TResult Write(StreamModel stream, CMediaSample sample, out MessageList messages)
            {
                messages = null;

                // With output suppressed, samples are accepted and discarded without touching the
                // writer.
                if (this.writerModel.suppressOutput)
                {
                    return new ResultOK();
                }

                var result = this.writerModel.Writer.WriteAudioSample(this.index, sample as CAudioSample);
                // messages stays null on success and also when a failure carries no text. The
                // failed result is still returned to the caller.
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
