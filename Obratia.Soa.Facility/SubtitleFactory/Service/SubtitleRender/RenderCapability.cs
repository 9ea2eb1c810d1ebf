/*
 * Builds the catalogue of subtitle components this capability offers and hands them out as
 * serialized strings. Enumerate matches a requested kind against four component types: sixteen
 * readers, one subtitle transcoder, twelve writers and a configuration component. For each match
 * it calls the private builders and serializes each result. Every builder creates a new component
 * stamped with the version string in SubtitleComponentVersion, attaches a container with
 * parameters and option lists, and adds streams. Most stream identifiers are made from a template
 * GUID by overwriting byte 4 with the stream number. Nothing is cached, so every Enumerate call
 * rebuilds everything it returns.
 */
using System;
using System.Collections.Generic;

using Obratia.Soa.Constants;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Transcoder;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender
{
    /// <summary>
    /// Derives from Transcoder.Capability and keeps only the version string as state. The instance
    /// builders are private and are called from Enumerate. The selection helpers are protected
    /// static and AddEnumParameterValues is public static, so none of them depends on an instance.
    /// The enum nested at the end supplies the caption-channel option strings.
    /// </summary>
    class RenderCapability : Transcoder.Capability
    {
        /// <summary>
        /// Read once per instance, when the capability is constructed. Each builder wraps this same
        /// string in a new ComponentVersion, so every component built by one instance reports an
        /// identical version, whatever the source returns on later calls.
        /// </summary>
        readonly string SubtitleComponentVersion = VantageVersion.CurrentVantageVersion();

        /// <summary>
        /// In C#, field initialisers run before the base constructor call, so
        /// SubtitleComponentVersion is already set when base() executes. The body adds nothing.
        /// </summary>
        public RenderCapability() : base() { }

        /// <summary>
        /// Returns one serialized string per component of the requested kind, in the order of the
        /// Add calls below, not the order the builders appear in the class. A kind that matches
        /// none of the four types returns an empty list, never null. The four tests are separate
        /// ifs rather than else-ifs, so the result is the union of every block whose kind matches.
        /// Example: the Writer kind yields twelve strings, SCC first and DVB Teletext last; the
        /// Configuration kind yields one.
        /// </summary>
        public List<string> Enumerate(Guid kind)
        {
            // Filled strictly in block order: readers, transcoder, writers, configuration.
            var list = new List<string>();

            // The reader block builds sixteen format readers. Each is constructed, serialized at
            // once and then dropped; only the strings are kept.
            if (kind == Component.GetKind(typeof(Reader)))
            {
                // The as-cast cannot produce null, because VideoContainerReader constructs a
                // Reader. The same holds for every reader builder in this block, so Serialize is
                // never called on a null reference here.
                var reader = VideoContainerReader() as Reader;
                list.Add(reader.Serialize());

                // One local variable serves all readers. That is harmless because each component
                // is serialized before the variable is reassigned.
                reader = SccContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = SrtContainerReader() as Reader;
                list.Add(reader.Serialize());

                // StlContainerReader is the EBU-STL reader. The Spruce STL reader is a separate
                // builder, added further down.
                reader = StlContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = TtmlContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = WebVttContainerReader() as Reader;
                list.Add(reader.Serialize());

                // MCCContainerReader is the only reader that builds its subtitle identifier
                // without the one-pass loop. The identifier it produces is the same.
                reader = MCCContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = PacContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = LambdaCapContainerReader() as Reader;
                list.Add(reader.Serialize());

                // The method name starts with C because a C# identifier cannot begin with a digit.
                // The reader's display name is 890.
                reader = C890ContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = DcpContainerReader() as Reader;
                list.Add(reader.Serialize());

                // The two transport-stream readers and the IMF reader are the only readers with
                // more than one subtitle stream (16, 16 and 32). Every other reader, including the
                // media reader, has exactly one.
                reader = DvbBitmapContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = DvbTeletextContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = SpruceContainerReader() as Reader;
                list.Add(reader.Serialize());

                reader = ImfSubtitleContainerReader() as Reader;
                list.Add(reader.Serialize());

                // Cheetah is serialized last among the readers even though its builder sits near
                // the top of the class.
                reader = CheetahContainerReader() as Reader;
                list.Add(reader.Serialize());
            }
            // The type is fully qualified to tell it apart from the Transcoder name used in
            // Transcoder.Capability and Transcoder.Vocabulary. Exactly one transcoder is produced.
            if(kind == Component.GetKind(typeof(SubtitleFactory.Vocabulary.Transcoder)))
            {
                // SubtitleTranscoder constructs exactly this type, so the cast result is non-null.
                var trans = SubtitleTranscoder() as SubtitleFactory.Vocabulary.Transcoder;
                list.Add(trans.Serialize());
            }
            // This is the costly branch. The MOV and DVB subtitle writers enumerate the installed
            // fonts twice each through the style selection, and the DVB subtitle and DVB Teletext
            // writers list every culture the runtime knows. All of this is repeated on each call.
            if (kind == Component.GetKind(typeof(Writer)))
            {
                // SCC leads the writer list. Its container carries the XDS selection, as do the
                // MCC and Same as Source containers; no other writer has it.
                var writer = SccContainerWriter() as Writer;
                list.Add(writer.Serialize());

                writer = MccContainerWriter() as Writer;
                list.Add(writer.Serialize());

                writer = MovContainerWriter() as Writer;
                list.Add(writer.Serialize());

                // Same as Source and the OP47 MXF writer are the only writers whose containers
                // also declare a video stream and sixteen audio streams alongside the subtitle
                // stream.
                writer = SameAsSourceContainerWriter() as Writer;
                list.Add(writer.Serialize());

                writer = SrtContainerWriter() as Writer;
                list.Add(writer.Serialize());

                writer = TtmlContainerWriter() as Writer;
                list.Add(writer.Serialize());

                writer = VttContainerWriter() as Writer;
                list.Add(writer.Serialize());

                // The DVB subtitle writer is one of the two writers that include the Subtitle
                // Style selection. The MOV overlay writer is the other.
                writer = DvbSubContainerWriter() as Writer;
                list.Add(writer.Serialize());

                writer = EbuStlContainerWriter() as Writer;
                list.Add(writer.Serialize());

                // This is the only writer that passes vanc = true to the Teletext selection, so
                // only its Teletext options include the two VANC line parameters.
                writer = MxfOp47ContainerWriter() as Writer;
                list.Add(writer.Serialize());

                writer = TeletextVbiContainerWriter() as Writer;
                list.Add(writer.Serialize());

                writer = DvbTeletextContainerWriter() as Writer;
                list.Add(writer.Serialize());
            }
            // The configuration component has a name and a version but no container, streams or
            // identifier.
            if(kind == Component.GetKind(typeof(Configuration)))
            {
                var config = ConfigurationComponent() as Configuration;
                list.Add(config.Serialize());
            }
            // Kinds that fail all four tests skip every block and return the empty list created
            // above.
            return list;
        }

        /// <summary>
        /// Creates a stream with the given identifier, essence and enabled flag and appends it to
        /// container.Streams, so streams keep their call order. It then calls the language and
        /// bitrate helpers on it. The stream is returned, but no caller here uses the return value.
        /// AddContainerWriterStream omits the two helper calls. The Same as Source and OP47 writers
        /// use this method for their video and audio streams, so those streams get the extra
        /// parameters while their subtitle streams do not.
        /// </summary>
        private Stream AddContainerReaderStream(Container container, Guid identifier,
            EssenceType essence, bool enabled)
        {
            var stream = new Stream()
            {
                Identifier = identifier,
                Essence = essence,
                Enabled = enabled
            };

            // Stream order follows call order. For the media reader that means the video stream,
            // then audio 1 to 16, then subtitle 1.
            container.Streams.Add(stream);

            // Media-specific parameters:
            AddLanguageParameter(stream);
            // Both helpers run for every stream whatever its essence, so subtitle and video
            // streams receive the same calls as audio streams.
            AddBitrateParameter(stream);

            return stream;
        }

        /// <summary>
        /// Adds a repeatable Media to Keep list to the container. A template parameter set with
        /// start, end and source-timing parameters is wrapped in a collection that allows 0 to 20
        /// entries. The collection starts with Enabled false, so trimming is off by default. The
        /// TTML reader is the only caller.
        /// </summary>
        private void AddTrimCategory(Container container)
        {
            // The template set's identifier comes from the transcoder vocabulary. The three
            // parameters added to it describe one kept segment.
            var setTemplate = new ParameterSet()
            {
                Identifier = Transcoder.Vocabulary.TrimSetTemplate
            };

            Parameter p;
            // The start is inclusive and the end exclusive. For example, a segment from 10 s to 20
            // s keeps the frame at 10 s and drops the frame at 20 s, and everything outside the
            // listed segments is removed.
            p = new Parameter(Transcoder.Vocabulary.MediaStartTimeParam, typeof(Media.TimeCode), true)
            {
                Name = "Media start time (inclusive)",
                Description = "Offset to the start (inclusive) of the kept section of input media.  Media prior to this time will be trimmed.",
                Value = new Media.TimeCode(30.0, false),
                DefaultValue = new Media.TimeCode(30.0, false),
                Editor = EditorType.TimeCode
            };

            setTemplate.Parameters.Add(p);

            p = new Parameter(Transcoder.Vocabulary.MediaEndTimeParam, typeof(Media.TimeCode), true)
            {
                Name = "Media end time (exclusive)",
                Description = "Offset to the end (exclusive) of the kept section of input media.  This frame, and subsequent frames, will be trimmed.",
                Value = new Media.TimeCode(30.0, false),
                Editor = EditorType.TimeCode
            };

            setTemplate.Parameters.Add(p);

            // Defaults to false. When true, both times above are measured against the
            // container-level source timecode instead of the media's own start.
            p = new Parameter(Transcoder.Vocabulary.MediaSourceVideoTimingParam, typeof(Boolean), true)
            {
                Name = "Use source media video timing",
                Description = "If enabled, the media start time and media end time parameters are based on the " +
                    "container-level source timecode.",
                Value = false
            };

            setTemplate.Parameters.Add(p);

            // Min 0 allows an empty list and Max 20 caps its length. Enabled false leaves the
            // whole list inactive until it is switched on.
            var setCollection = new ParameterSetCollection(setTemplate)
            {
                Identifier = LocalGuids.SubtitleTrimSetCollection,
                Name = "Media to Keep",
                Description = "The list of segments to keep during the transcode process.  Everything else will be removed.",
                Enabled = false,
                Min = 0,
                Max = 20
            };

            // The list goes into ParameterSetCollections rather than Parameters, so it is kept
            // apart from the container's plain parameters.
            container.ParameterSetCollections.Add(setCollection);
        }

        /// <summary>
        /// Builds the auto-detecting media reader. Its container holds a skip-video-samples flag,
        /// one enabled video stream, sixteen audio streams of which only the first is enabled, and
        /// one enabled subtitle stream. It is the only reader with video or audio streams.
        /// </summary>
        private Component VideoContainerReader()
        {
            // Each component gets its own ComponentVersion object, which wraps the version string
            // shared by the whole instance.
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "Media",
                Description = "Attempts to automatically determine the file format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.VideoContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_Media)
            };

            // The container name matches the reader name. The identifier comes from the
            // SubtitleFactory vocabulary, like the reader identifier.
            var container = new Container()
            {
                Name = "Media",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.VideoContainerIdentifier
            };

            reader.Container = container;

            // Value and DefaultValue are both false, so a new reader reads video samples and can
            // find caption data carried inside the video essence. Turning it on restricts reading
            // to metadata.
            Parameter p = new Parameter(LocalGuids.CaptionSkipVideoData, typeof(Boolean), true)
            {
                Name = "Skip reading video samples",
                Description = "When enabled, captions will be read from metadata only. " +
                    "Enable this option to speed up reading the source file, as long as the captions are available " +
                    "in metadata. Disable this option when reading source files containing caption data that is part of the " +
                    "video essence, such as VBI, MPEG-2 user data, H.264/HEVC SEI data, etc.",
                Value = false,
                DefaultValue = false
            };

            container.Parameters.Add(p);

            // VideoStream1 is used directly as the identifier. Unlike the audio and subtitle
            // streams, it is not derived from a template.
            AddContainerReaderStream(container,
                SubtitleFactory.Vocabulary.SubtitleFactory.VideoStream1,
                EssenceType.Video, true);

            // The byte counter b runs from 1 to 16 and becomes the stream number written into each
            // identifier. A byte can never exceed 255, so a bound of 255 or higher would never end
            // the loop.
            for (byte b = 1; b <= 16; b++)
            {
                // ToByteArray returns a new array on every call, so overwriting byte 4 never
                // changes the AudioStreamX template itself.
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.AudioStreamX.ToByteArray();
                // In the Guid.ToByteArray layout, bytes 0 to 3 hold the first group little-endian
                // and bytes 4 and 5 hold the second group little-endian. Byte 4 is therefore the
                // low byte of the second group. For example, with b = 3 the second group of the
                // new identifier ends in 03, and every other digit matches the template.
                bytes[4] = b;
                // The same template and number always give the same Guid. Audio stream 3 here
                // therefore has the same identifier as audio stream 3 in the Same as Source and
                // OP47 writers.
                var audioIdentifier = new Guid(bytes);

                // Only stream 1 is enabled; streams 2 to 16 are declared but start disabled.
                AddContainerReaderStream(container, audioIdentifier,
                    EssenceType.Audio, b == 1);
            }

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                // Subtitle stream 1 is built from SubtitleStreamX with byte 4 set to 1. The
                // transcoder's decode and encode streams and every writer's first subtitle stream
                // use the same recipe, so they all carry this identifier.
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                // Enabled is passed as true, while the audio loop passes b == 1. With b fixed at 1
                // the two are the same.
                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            // Returned as Component; Enumerate casts it back to Reader before serializing.
            return reader;
        }
        /// <summary>
        /// Builds the 890 reader: a container with no format parameters and one enabled subtitle
        /// stream. The Cheetah, SRT, WebVTT, Lambda CAP, DCP and Spruce readers follow the same
        /// minimal pattern and differ only in names, identifiers and manual entry.
        /// </summary>
        private Component C890ContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            // The reader's Manual is built from its own member of Subtitle; each reader and writer
            // passes a different member.
            var reader = new Reader()
            {
                Name = "890",
                Description = "890 Subtitle Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.C890ContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_890)
            };

            var container = new Container()
            {
                Name = "890",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.C890ContainerIdentifier,
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the PAC reader: one enabled subtitle stream plus two container parameters, a
        /// character-set choice and an optional frame-rate override.
        /// </summary>
        private Component PacContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "PAC",
                Description = "PAC Subtitle Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.PacContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_PAC)
            };

            var container = new Container()
            {
                Name = "PAC",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.PacContainerIdentifier,
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            // Latin is both value and default, and it is also one of the thirteen options added
            // below.
            var working = new Parameter(Transcoder.Vocabulary.SubtitleSourceCharacterSetParam, typeof(string), true)
            {
                Name = "Character Set",
                Description = "Sets the character set (encoding) used to parse the subtitle text.",
                Value = "Latin",
                DefaultValue = "Latin",
                IsExclusive = true
            };

            // The options are added in this array's order, so Arabic comes first and Thai last.
            foreach (var character in new string[] { "Arabic", "Chinese Simplified", "Chinese Traditional",
                  "Cyrillic", "Greek", "Hebrew", "Japanese", "Korean", "Latin", "Latin Czech",
                  "Portuguese", "Serbian Cyrillic", "Thai"})
            {
                working.AddOptionalValue(character);
            }

            container.Parameters.Add(working);

            // Reassigning working does not affect the character-set parameter already added to the
            // container. IsDisableable with Enabled false makes the override optional and leaves
            // it off, so the file's default reading rate applies until it is enabled.
            working = new Parameter(LocalGuids.SubtitleFrameRateParam, typeof(string), true)
            {
                Name = "Frame Rate Override",
                Value = "30.0",
                DefaultValue = "30.0",
                Description = "PAC files are read by default at 30.0 fps. Enable this option to read the file at a different frame rate.",
                IsDisableable = true,
                Enabled = false,
                IsExclusive = true
            };

            // Six rates, starting with the 30.0 default. 29.97 appears twice, once with drop-frame
            // (DF) and once with non-drop-frame (NDF) timecode.
            working.AddOptionalValue("30.0");
            working.AddOptionalValue("29.97 DF");
            working.AddOptionalValue("29.97 NDF");
            working.AddOptionalValue("23.976");
            working.AddOptionalValue("24.0");
            working.AddOptionalValue("25.0");

            container.Parameters.Add(working);

            return reader;
        }

        /// <summary>
        /// Builds the SCC reader with a frame-rate override and one subtitle stream. Its override
        /// list has five rates and, unlike the PAC list, no 30.0 entry; the default is 29.97 DF.
        /// </summary>
        private Component SccContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "SCC",
                Description = "Scenarist Closed Caption Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SccContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_SCC)
            };

            var container = new Container()
            {
                Name = "SCC",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SccContainerIdentifier,
            };

            reader.Container = container;

            // Like the PAC override, this parameter is disableable and off by default. Its default
            // matches the first of the five options.
            var working = new Parameter(LocalGuids.SubtitleFrameRateParam, typeof(string), true)
            {
                Name = "Frame Rate Override",
                Value = "29.97 DF",
                DefaultValue = "29.97 DF",
                Description = "SCC files are read by default at 29.97 DF (if using semicolons in the timecodes) or 29.97 NDF (if using colons). Enable this option and select a frame rate to override the SCC frame rate.",
                IsDisableable = true,
                Enabled = false,
                IsExclusive = true
            };

            working.AddOptionalValue("29.97 DF");
            working.AddOptionalValue("29.97 NDF");
            working.AddOptionalValue("23.976");
            working.AddOptionalValue("24.0");
            working.AddOptionalValue("25.0");

            // The parameter is added with container.AddParameter, while most containers here use
            // Parameters.Add. The EBU-STL reader also uses AddParameter.
            container.AddParameter(working);

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the Cheetah CAP reader. Its reader and container identifiers come from LocalGuids
        /// rather than the SubtitleFactory vocabulary, as do those of the DCP, Spruce, DVB and IMF
        /// readers.
        /// </summary>
        private Component CheetahContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "Cheetah CAP",
                Description = "Cheetah CAP Closed Caption Format",
                Identifier = LocalGuids.CheetahContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_CheetahCAP)
            };

            var container = new Container()
            {
                Name = "Cheetah CAP",
                Identifier = LocalGuids.CheetahContainerIdentifier,
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the SRT reader: a container with no parameters and one enabled subtitle stream
        /// numbered 1.
        /// </summary>
        private Component SrtContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "SRT",
                Description = "SubRip Text Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SrtContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_SRT)
            };

            var container = new Container()
            {
                Name = "SRT",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SrtContainerIdentifier,
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the EBU-STL reader: a single option to ignore the header start timecodes, and one
        /// subtitle stream.
        /// </summary>
        private Component StlContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "EBU-STL",
                Description = "EBU Subtitling Data Exchange Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.StlContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_EBUSTL)
            };

            var container = new Container()
            {
                Name = "EBU-STL",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.StlContainerIdentifier,
            };

            reader.Container = container;

            // Defaults to false, so the header's start-of-program (TCP) and first-cue (TCF)
            // timecodes are honoured unless the option is turned on.
            var working = new Parameter(LocalGuids.SubtitleIgnoreHeaderTimecodeParam, typeof(bool), true)
            {
                Name = "Ignore Header Start Timecode",
                Value = false,
                Description = "When enabled, the Start of Program (TCP) and First Cue Timecode (TCF) values in the EBU-STL header will be ignored.",
                DefaultValue = false
            };

            container.AddParameter(working);

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the TTML reader. It is the only reader that gets the Media to Keep trim list.
        /// </summary>
        private Component TtmlContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "TTML",
                Description = "Timed Text Markup Language",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.TtmlContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_TTML)
            };

            var container = new Container()
            {
                Name = "TTML",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.TtmlContainerIdentifier,
            };

            reader.Container = container;

            // Adds the trim list described at AddTrimCategory: 0 to 20 entries, disabled by
            // default.
            AddTrimCategory(container);

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the WebVTT reader: one subtitle stream and no parameters.
        /// </summary>
        private Component WebVttContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "WebVTT",
                Description = "Web Video Text Tracks Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.WebVttContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_WebVTT)
            };

            var container = new Container()
            {
                Name = "WebVTT",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.WebVttContainerIdentifier,
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the Lambda CAP reader in the same minimal form as the SRT and WebVTT readers.
        /// </summary>
        private Component LambdaCapContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "Lambda CAP",
                Description = "Lambda CAP Japanese Subtitle Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.LambdaCapContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_LambdaCAP)
            };

            var container = new Container()
            {
                Name = "Lambda CAP",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.LambdaCapContainerIdentifier,
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the MCC reader. It sets byte 4 to 1 directly instead of running a one-pass loop,
        /// which gives the same subtitle identifier as the other readers.
        /// </summary>
        private Component MCCContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "MCC",
                Description = "MacCaption VANC Data File Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.MCCContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_MCC)
            };

            var container = new Container()
            {
                Name = "MCC",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.MCCContainerIdentifier
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            // The literal 1 is a constant int that fits in a byte, so C# converts it implicitly
            // without a cast.
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);

            AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);

            return reader;
        }

        /// <summary>
        /// Builds the DCP reader. The description names both SMPTE and Interop packages, but the
        /// container is the same single-stream layout.
        /// </summary>
        private Component DcpContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "DCP",
                Description = "DCP Subtitles (SMPTE/Interop)",
                Identifier = LocalGuids.DcpContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_DCP)
            };

            var container = new Container()
            {
                Name = "DCP",
                Identifier = LocalGuids.DcpContainerIdentifier
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the Spruce STL reader with identifiers from LocalGuids and one subtitle stream.
        /// </summary>
        private Component SpruceContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "Spruce STL",
                Description = "Spruce STL",
                Identifier = LocalGuids.SpruceContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_Spruce_STL)
            };

            var container = new Container()
            {
                Name = "Spruce STL",
                Identifier = LocalGuids.SpruceContainerIdentifier
            };

            reader.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, true);
            }

            return reader;
        }

        /// <summary>
        /// Builds the DVB Subtitles transport-stream reader: sixteen subtitle streams, only the
        /// first enabled, and no container parameters.
        /// </summary>
        private Component DvbBitmapContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "DVB Subtitles (TS)",
                Description = "DVB Subtitles in a Transport Stream",
                Identifier = LocalGuids.DvbContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_DVBTS)
            };

            var container = new Container()
            {
                Name = "DVB Subtitles (TS)",
                Identifier = LocalGuids.DvbContainerIdentifier
            };

            reader.Container = container;

            // Subtitle streams 1 to 16 are numbered through byte 4. For example, stream 16 gets
            // byte 4 = 0x10.
            for (byte b = 1; b <= 16; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                // (b == 1) enables stream 1 only; streams 2 to 16 start disabled.
                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, (b == 1));
            }

            return reader;
        }

        /// <summary>
        /// Builds the DVB Teletext reader with the same sixteen-stream layout. Its container
        /// identifier, DvbTeletextReaderContainerIdentifier, is separate from the one the DVB
        /// Teletext writer uses.
        /// </summary>
        private Component DvbTeletextContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "DVB Teletext (TS)",
                Description = "DVB Teletext in a Transport Stream",
                Identifier = LocalGuids.DvbTeletextContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_DVBTeletext)
            };

            var container = new Container()
            {
                Name = "DVB Teletext (TS)",
                Identifier = LocalGuids.DvbTeletextReaderContainerIdentifier
            };

            reader.Container = container;

            for (byte b = 1; b <= 16; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, (b == 1));
            }

            return reader;
        }

        /// <summary>
        /// Builds the IMF subtitle reader. With 32 subtitle streams it has the most of any reader,
        /// and only the first is enabled.
        /// </summary>
        private Component ImfSubtitleContainerReader()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var reader = new Reader()
            {
                Name = "IMF Subtitles",
                Description = "IMF Package with Subtitles",
                Identifier = LocalGuids.ImfContainerReaderIdentifier,
                Version = version,
                Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Input_IMF_Subtitles)
            };

            var container = new Container()
            {
                Name = "IMF Subtitles",
                Identifier = LocalGuids.ImfContainerIdentifier,
            };

            reader.Container = container;

            // b runs from 1 to 32, so byte 4 takes the values 0x01 to 0x20.
            for (byte b = 1; b <= 32; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, (b == 1));
            }

            return reader;
        }

        /// <summary>
        /// Appends a subtitle-essence stream with the given identifier to the decode's stream list
        /// and returns it. Essence is always Subtitle, and no language or bitrate parameters are
        /// added.
        /// </summary>
        private Stream AddDataDecodeStream(SubtitleFactory.Vocabulary.Decode decode,
            Guid identifier,
            bool enabled)
        {
            var stream = new Stream()
            {
                Identifier = identifier,
                Essence = EssenceType.Subtitle,
                Enabled = enabled
            };

            decode.Streams.Add(stream);
            return stream;
        }

        /// <summary>
        /// Same as AddDataDecodeStream, except that the stream goes to the encode's list.
        /// </summary>
        private Stream AddDataEncodeStream(SubtitleFactory.Vocabulary.Encode encode,
            Guid identifier,
            bool enabled)
        {
            var stream = new Stream()
            {
                Identifier = identifier,
                Essence = EssenceType.Subtitle,
                Enabled = enabled
            };

            encode.Streams.Add(stream);
            return stream;
        }

        /// <summary>
        /// The single subtitle transcoder. Its decode and encode streams are numbered as the
        /// readers' subtitle streams are, and both are enabled.
        /// </summary>
        private Component SubtitleTranscoder()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };

            // Essence is Subtitle, matching the essence of every decode and encode stream added
            // below.
            var transcoder = new SubtitleFactory.Vocabulary.Transcoder(false)
            {
                Name = "Subtitle",
                Description = "Subtitle",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleTranscoderIdentifier,
                Version = version,
                Essence = EssenceType.Subtitle
            };

            var decode = new SubtitleFactory.Vocabulary.Decode();
            transcoder.Decode = decode;

            // A single pass with b = 1 gives the decode stream the same identifier as each
            // reader's subtitle stream 1.
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                AddDataDecodeStream(decode, new Guid(bytes), true);
            }

            // Encode is filled first and assigned to the transcoder afterwards, while Decode was
            // assigned before its stream was added.
            var encode = new SubtitleFactory.Vocabulary.Encode();

            // Encode stream 1 gets the identifier again, so it matches subtitle stream 1 in every
            // writer.
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                AddDataEncodeStream(encode, new Guid(bytes), true);
            }

            transcoder.Encode = encode;
            return transcoder;
        }

        /// <summary>
        /// The writer-side version of AddContainerReaderStream. It creates and appends the stream
        /// but adds no language or bitrate parameters. No caller uses the returned stream.
        /// </summary>
        private Stream AddContainerWriterStream(Container container, Guid guid,
            EssenceType essence, bool enabled)
        {
            var stream = new Stream()
            {
                Identifier = guid,
                Essence = essence,
                Enabled = enabled
            };

            container.Streams.Add(stream);

            return stream;
        }

        /// <summary>
        /// Builds the SCC writer: an unrestricted licensing feature, a manual, a hidden scc
        /// extension, a field choice, three selections (retiming, frame-rate conversion, XDS) in
        /// that order, and one subtitle stream.
        /// </summary>
        private Component SccContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "SCC",
                Description = "Scenarist Closed Captions",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SccContainerWriterIdentifier,
                Version = version
            };
            // The feature reuses the writer's own identifier and name and is marked
            // LicenseRestriction.Unrestricted.
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.SccContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            // SCC is the only writer whose alternate comes from Constants.Features. The other
            // writers that set an alternate use another writer's identifier: MOV, Same as Source
            // or TTML.
            writer.Feature.Alternates.Add(Constants.Features.MSCFlipBaseLicenseFeatureIdentifier);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_SCC);

            var container = new Container()
            {
                Name = "SCC",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SccContainerIdentifier,
            };

            // Every file-extension parameter here except TTML's is exclusive and hidden
            // (IsBrowsable false), with a single option equal to its value and default.
            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "scc",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "scc"
            };

            working.AddOptionalValue("scc");

            container.Parameters.Add(working);

            // Field 1 is both value and default; Field 2 is the only other option.
            working = new Parameter(Transcoder.Vocabulary.SccFieldParam, typeof(String),
                true)
            {
                Name = "Field",
                Description = "Sets the SCC field to use for output.",
                Value = "Field 1",
                IsExclusive = true,
                DefaultValue = "Field 1"
            };

            working.AddOptionalValue("Field 1");
            working.AddOptionalValue("Field 2");

            container.Parameters.Add(working);

            // order starts at 0. Each Create...Selection call stores the current value and
            // increments it through ref, so retiming gets 0, frame-rate conversion 1 and XDS 2,
            // and order ends at 3. Changing the call order changes the Order values.
            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));
            container.Selections.Add(CreateXdsOptionsSelection(ref order));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded ot 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                // Inside this one-pass loop b == 1 is always true, so the stream is enabled.
                AddContainerWriterStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, b == 1);
            }

            return writer;
        }

        /// <summary>
        /// Builds the MCC writer. It matches the SCC writer except for an mcc extension, a 708
        /// wide-mode flag in place of the field choice, and no alternate on its feature.
        /// </summary>
        private Component MccContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "MCC",
                Description = "MacCaption Closed Captions",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.MccContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.MccContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_MCC);

            var container = new Container()
            {
                Name = "MCC",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.MccContainerWriterIdentifier,
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "mcc",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "mcc"
            };

            working.AddOptionalValue("mcc");

            container.Parameters.Add(working);

            // Wide mode is off by default. The Same as Source writer has the same parameter, with
            // the same identifier and text.
            working = new Parameter(LocalGuids.CaptionWideModeParam, typeof(Boolean),
                true)
            {
                Name = "Encode 708 in 16x9 wide mode",
                Description = "When enabled, 708 data will be encoded in 16x9 wide mode, also known as 42 column mode. " +
                    "In this mode, captions will still occupy a 4x3 region of the screen, but the region will be padded to be " +
                    "centered within a 16x9 video.",
                DefaultValue = false,
                Value = false
            };

            container.Parameters.Add(working);

            // The same three selections as SCC, so their Order values are again 0, 1 and 2.
            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));
            container.Selections.Add(CreateXdsOptionsSelection(ref order));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            for (byte b = 1; b <= 1; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
                bytes[4] = b;
                var subtitleIdentifier = new Guid(bytes);

                AddContainerWriterStream(container, subtitleIdentifier,
                    EssenceType.Subtitle, b == 1);
            }

            return writer;
        }

        /// <summary>
        /// Builds the Subtitle Overlay writer, which writes a mov file. It has extension, caption
        /// channel source, compressor and start timecode parameters, then retiming, frame-rate and
        /// style selections, and one subtitle stream. Its style selection includes the Size
        /// category with a 720 by 480 default stage.
        /// </summary>
        private Component MovContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "Subtitle Overlay",
                Description = "QuickTime File Format (MOV)",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.MovContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.MovContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_SubtitleOverlay);

            var container = new Container()
            {
                Name = "Subtitle Overlay",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.MovContainerIdentifier,
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "mov",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "mov"
            };

            working.AddOptionalValue("mov");

            container.Parameters.Add(working);

            // The initialiser sets no Value or DefaultValue. AddEnumParameterValues below sets
            // both to the XmlEnum name of CC1.
            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            // Services 3 to 6 are removed from the choices. The rest, in enum order, are CC1 to
            // CC4, Service 1, Service 2 and the four Teletext pages, ten options in all.
            var exceptions = new object[]
                {
                    SubtitleCaptionChannel.Service3,
                    SubtitleCaptionChannel.Service4,
                    SubtitleCaptionChannel.Service5,
                    SubtitleCaptionChannel.Service6
                };

            // Passes CC1 as the default, no sorting and the exclusions above. The call also makes
            // the parameter exclusive and not bindable.
            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel), SubtitleCaptionChannel.CC1, false, exceptions);

            container.Parameters.Add(working);

            // ProRes 4444 is the default; QuickTime Animation is the only alternative.
            working = new Parameter(Transcoder.Vocabulary.SubtitleCompressorParam, typeof(String), true)
            {
                Name = "Compressor",
                Description = "The video codec used to compress the subtitle overlay movie.",
                Value = "ProRes 4444",
                DefaultValue = "ProRes 4444",
            };

            working.AddOptionalValue("ProRes 4444");
            working.AddOptionalValue("QuickTime Animation");

            container.Parameters.Add(working);

            // Built as Media.TimeCode(29.97, true). Every start timecode and retiming timecode in
            // this class uses the same construction; only the reader trim parameters differ.
            working = new Parameter(Transcoder.Vocabulary.TimeCodeParam, typeof(Media.TimeCode), true)
            {
                Name = "Start Timecode",
                Description = "Sets the starting timecode of the output movie. This does not affect the relative timing of the captions/subtitles.",
                Value = new Media.TimeCode(29.97, true),
            };

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));
            // true adds the Size category, and 720 and 480 become the default stage width and
            // height. This selection gets Order 2.
            container.Selections.Add(CreateSubtitleStyleSelection(ref order, true, 720, 480));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            // The single subtitle stream is built without a loop. Byte 4 = 1 gives the same
            // identifier as the readers' subtitle stream 1.
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);
            AddContainerWriterStream(container, subtitleIdentifier,
        EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the Teletext OP42 VBI overlay writer, which writes a mov file. It has hidden
        /// width and height parameters directly on the container, a compressor choice, a start
        /// timecode and a caption channel list with every option. Its selections are retiming,
        /// frame-rate and Teletext, the last without the VANC line parameters.
        /// </summary>
        private Component TeletextVbiContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "Teletext OP42 VBI Overlay",
                Description = "Teletext OP42 VBI Overlay",
                Identifier = LocalGuids.TeletextVbiContainerWriterIdentifier,
                Version = version
            };
            // Like the DVB writers, its feature names the MOV overlay writer as an alternate.
            writer.Feature = new Feature(LocalGuids.TeletextVbiContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Feature.Alternates.Add(SubtitleFactory.Vocabulary.SubtitleFactory.MovContainerWriterIdentifier);

            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_OP42);

            var container = new Container()
            {
                Name = "Teletext OP42 VBI Overlay",
                Identifier = LocalGuids.TeletextVbiContainerIdentifier,
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "mov",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "mov"
            };

            working.AddOptionalValue("mov");

            container.Parameters.Add(working);

            // Width and height sit directly on the container rather than in a style selection.
            // They are hidden, have no minimum or maximum, and default to 720 by 608.
            working = new Parameter(Transcoder.Vocabulary.SubtitleWidthParam, typeof(Int32), true)
            {
                Name = "Width",
                Description = "The width of the subtitle stage. This is only used in the case when there is no input movie to determine the size.",
                Unit = "pixels",
                Value = 720,
                DefaultValue = 720,
                IsBrowsable = false
            };

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleHeightParam, typeof(Int32), true)
            {
                Name = "Height",
                Description = "The height of the subtitle stage. This is only used in the case when there is no input movie to determine the size.",
                Unit = "pixels",
                Value = 608,
                DefaultValue = 608,
                IsBrowsable = false
            };

            container.Parameters.Add(working);

            // The same two compressor choices as the MOV writer, with ProRes 4444 again the
            // default.
            working = new Parameter(Transcoder.Vocabulary.SubtitleCompressorParam, typeof(String), true)
            {
                Name = "Compressor",
                Description = "The video codec used to compress the Teletext VBI Overlay movie.",
                Value = "ProRes 4444",
                DefaultValue = "ProRes 4444"
            };

            working.AddOptionalValue("ProRes 4444");
            working.AddOptionalValue("QuickTime Animation");

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.TimeCodeParam, typeof(Media.TimeCode), true)
            {
                Name = "Start Timecode",
                Description = "Sets the starting timecode of the output movie. This does not affect the relative timing of the captions/subtitles.",
                Value = new Media.TimeCode(29.97, true),
            };

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            // With null exceptions all fourteen enum members become options, with CC1 as the
            // default.
            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel), SubtitleCaptionChannel.CC1, false, null);

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));
            // false leaves out the two VANC line parameters. This selection gets Order 2.
            container.Selections.Add(CreateTeletextOptionsSelection(ref order, false));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);

            AddContainerWriterStream(container, subtitleIdentifier,
        EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the DVB Subtitles transport-stream writer. Its parameters are ts extension, PID,
        /// language, descriptor type, colour depth, page and ancillary page numbers and caption
        /// channel. It has retiming, frame-rate and style selections with a 720 by 576 default
        /// stage, and one subtitle stream.
        /// </summary>
        private Component DvbSubContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "DVB Subtitles",
                Description = "DVB Subtitle Transport Stream",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.DvbSubContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.DvbSubContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Feature.Alternates.Add(SubtitleFactory.Vocabulary.SubtitleFactory.MovContainerWriterIdentifier);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_DVBSubtitles);

            var container = new Container()
            {
                Name = "DVB Subtitles",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.DvbSubContainerIdentifier,
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "ts",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "ts"
            };

            working.AddOptionalValue("ts");

            container.Parameters.Add(working);

            // The default PID is 0x1f0 (496). The allowed range is 0x10 to 0x1FFE, that is 16 to
            // 8190, in steps of 1.
            working = new Parameter(Transcoder.Vocabulary.PidParam, typeof(Int32), true)
            {
                Name = "Stream PID",
                Description = "The PID used for this subtitle stream. When adding multiple subtitle streams, each stream requires a unique PID.",
                Value = 0x1f0,
                DefaultValue = 0x1f0,
                MinimumValue = 0x10,
                MaximumValue = 0x1FFE,
                IncrementValue = 1
            };

            container.Parameters.Add(working);

            // The language options are built in steps: Default is added and set as default and
            // value, then every culture's English name is appended.
            working = new Parameter(Transcoder.Vocabulary.Language, typeof(String), true)
            {
                Name = "Language",
                Description = "Overrides the language associated with this subtitle stream.  " +
                    "NOTE:  If variable binding is utilized, the value in the Text variable must exactly match one of " +
                    "the original language selections in the encoder.",
                IsExclusive = true
            };

            working.AddOptionalValue("Default");
            working.DefaultValue = "Default";
            // SetValue is called after DefaultValue is assigned, rather than setting Value in the
            // initialiser.
            working.SetValue("Default");

            // CultureTypes.AllCultures returns the neutral and specific cultures the runtime
            // knows, so the number and content of options depend on the host's culture data. Names
            // are appended in the order returned, with no sorting or de-duplication here.
            foreach (var culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures))
            {
                working.AddOptionalValue(culture.EnglishName);
            }

            container.Parameters.Add(working);

            // Ten type strings: Normal and SDH, each with no aspect ratio, 4:3, 16:9, 2.21:1 and
            // HD. The default is the first.
            working = new Parameter(LocalGuids.SubtitleDvbTypeParam, typeof(String), true)
            {
                Name = "Type",
                Description = "Sets the type byte of the DVB Subtitle descriptor per Table 26 of ETSI EN 300 468. " +
                "Subtitles are either \"normal\" or \"hard of hearing\" (SDH), and can have a specified aspect ratio.",
                Value = "Normal, No aspect ratio",
                DefaultValue = "Normal, No aspect ratio",
                IsExclusive = true
            };

            working.AddOptionalValue("Normal, No aspect ratio");
            working.AddOptionalValue("Normal, 4:3");
            working.AddOptionalValue("Normal, 16:9");
            working.AddOptionalValue("Normal, 2.21:1");
            working.AddOptionalValue("Normal, HD");
            working.AddOptionalValue("SDH, No aspect ratio");
            working.AddOptionalValue("SDH, 4:3");
            working.AddOptionalValue("SDH, 16:9");
            working.AddOptionalValue("SDH, 2.21:1");
            working.AddOptionalValue("SDH, HD");

            container.Parameters.Add(working);

            // Three depths, 4, 16 and 256, with 16 as the default. The literals are already Int32,
            // so the casts change nothing but make the type explicit.
            working = new Parameter(Transcoder.Vocabulary.SubtitleDvbColorDepthParam,
                typeof(Int32), true)
            {
                Name = "Color Depth",
                Description = "Sets the color depth of the DVB subtitles.",
                Value = (Int32)16,
                DefaultValue = (Int32)16,
                IsExclusive = true
            };

            working.AddOptionalValue((Int32)4);
            working.AddOptionalValue((Int32)16);
            working.AddOptionalValue((Int32)256);

            container.Parameters.Add(working);

            // The page number ranges from 0 to 0xFFFF (65535) and defaults to 0. Unlike the PID,
            // no IncrementValue is set.
            working = new Parameter(Transcoder.Vocabulary.SubtitleDvbPageNumberParam,
                typeof(Int32), true)
            {
                Name = "DVB Page Number",
                Description = "Sets the page number of the DVB subtitles.",
                Value = 0x0,
                DefaultValue = 0x0,
                MinimumValue = 0x0,
                MaximumValue = 0xFFFF,
            };

            container.Parameters.Add(working);

            // Same range and default as the page number, but under its own LocalGuids identifier.
            working = new Parameter(LocalGuids.SubtitleDvbAncillaryPageNumberParam,
                typeof(Int32), true)
            {
                Name = "DVB Ancillary Page Number",
                Description = "Sets the page number of the DVB subtitle ancillary data.",
                Value = 0x0,
                DefaultValue = 0x0,
                MinimumValue = 0x0,
                MaximumValue = 0xFFFF,
            };

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            // Services 3 to 6 are excluded, as in the MOV writer, which leaves ten options.
            var exceptions = new object[]
                {
                    SubtitleCaptionChannel.Service3,
                    SubtitleCaptionChannel.Service4,
                    SubtitleCaptionChannel.Service5,
                    SubtitleCaptionChannel.Service6
                };

            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel), SubtitleCaptionChannel.CC1, false, exceptions);

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));
            // The Size category is included, with a default stage of 720 by 576.
            container.Selections.Add(CreateSubtitleStyleSelection(ref order, true, 720, 576));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);

            AddContainerWriterStream(container, subtitleIdentifier,
        EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the DVB Teletext transport-stream writer: ts extension, PID, language list,
        /// Teletext descriptor type, caption channel, and retiming, frame-rate and Teletext
        /// selections, without the VANC lines.
        /// </summary>
        private Component DvbTeletextContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "DVB Teletext",
                Description = "DVB Teletext Transport Stream",
                Identifier = LocalGuids.DvbTeletextContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(LocalGuids.DvbTeletextContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Feature.Alternates.Add(SubtitleFactory.Vocabulary.SubtitleFactory.MovContainerWriterIdentifier);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_DVBTeletext);

            var container = new Container()
            {
                Name = "DVB Teletext",
                Identifier = LocalGuids.DvbTeletextContainerIdentifier,
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "ts",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "ts"
            };

            working.AddOptionalValue("ts");

            container.Parameters.Add(working);

            // Same PID default and range as the DVB subtitle writer.
            working = new Parameter(Transcoder.Vocabulary.PidParam, typeof(Int32), true)
            {
                Name = "Stream PID",
                Description = "The PID used for this subtitle stream. When adding multiple subtitle streams, each stream requires a unique PID.",
                Value = 0x1f0,
                DefaultValue = 0x1f0,
                MinimumValue = 0x10,
                MaximumValue = 0x1FFE,
                IncrementValue = 1
            };

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.Language, typeof(String), true)
            {
                Name = "Language",
                Description = "Overrides the language associated with this subtitle stream.  " +
                    "NOTE:  If variable binding is utilized, the value in the Text variable must exactly match one of " +
                    "the original language selections in the encoder.",
                IsExclusive = true
            };

            working.AddOptionalValue("Default");
            working.DefaultValue = "Default";
            working.SetValue("Default");

            // The same culture-based language list as the DVB subtitle writer, rebuilt from
            // CultureInfo on every call.
            foreach (var culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures))
            {
                working.AddOptionalValue(culture.EnglishName);
            }

            container.Parameters.Add(working);

            // Shares the SubtitleDvbTypeParam identifier with the DVB subtitle writer's Type
            // parameter, but has two Teletext-specific options.
            working = new Parameter(LocalGuids.SubtitleDvbTypeParam, typeof(String), true)
            {
                Name = "Teletext Type",
                Description = "Sets the type byte of the DVB Teletext descriptor per Table 70 of ETSI EN 300 468.",
                Value = "Teletext subtitle page",
                DefaultValue = "Teletext subtitle page",
                IsExclusive = true
            };

            working.AddOptionalValue("Teletext subtitle page");
            working.AddOptionalValue("Teletext subtitle page for hearing impaired people");

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            var exceptions = new object[]
                {
                    SubtitleCaptionChannel.Service3,
                    SubtitleCaptionChannel.Service4,
                    SubtitleCaptionChannel.Service5,
                    SubtitleCaptionChannel.Service6
                };

            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel), SubtitleCaptionChannel.CC1, false, exceptions);

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));
            // false leaves out the VANC line parameters, as for the OP42 VBI writer.
            container.Selections.Add(CreateTeletextOptionsSelection(ref order, false));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);

            AddContainerWriterStream(container, subtitleIdentifier,
        EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the Same as Source writer. Its parameters are a caption track choice, a start
        /// timecode and 708 wide mode. It has retiming, frame-rate and XDS selections, a video
        /// stream, sixteen audio streams and one subtitle stream, and no file-extension parameter.
        /// </summary>
        private Component SameAsSourceContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "Same as Source",
                Description = "Same Format as the Source",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SameAsSourceContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.SameAsSourceContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_SameAsSource);

            var container = new Container()
            {
                Name = "Same as Source",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SameAsSourceContainerIdentifier
            };

            // 708 is the default track; 608 is the only alternative.
            var working = new Parameter(Transcoder.Vocabulary.SameAsSourceCaptionTrack, typeof(String), true)
            {
                Name = "Caption Track",
                Description = "Sets the caption track.",
                Value = "708",
                IsExclusive = true,
                DefaultValue = "708"
            };

            working.AddOptionalValue("708");
            working.AddOptionalValue("608");

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.TimeCodeParam, typeof(Media.TimeCode), true)
            {
                Name = "Start Timecode",
                Description = "Sets the starting timecode of the output movie. This does not affect the relative timing of the captions/subtitles.",
                Value = new Media.TimeCode(29.97, true)
            };

            container.Parameters.Add(working);

            working = new Parameter(LocalGuids.CaptionWideModeParam, typeof(Boolean),
                true)
            {
                Name = "Encode 708 in 16x9 wide mode",
                Description = "When enabled, 708 data will be encoded in 16x9 wide mode, also known as 42 column mode. " +
                    "In this mode, captions will still occupy a 4x3 region of the screen, but the region will be padded to be " +
                    "centered within a 16x9 video.",
                DefaultValue = false,
                Value = false
            };

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));
            container.Selections.Add(CreateXdsOptionsSelection(ref order));

            writer.Container = container;

            // The video and audio streams are added through AddContainerReaderStream, so they get
            // the language and bitrate helper calls. The subtitle stream below uses
            // AddContainerWriterStream and does not.
            AddContainerReaderStream(container,
                SubtitleFactory.Vocabulary.SubtitleFactory.VideoStream1,
                EssenceType.Video, true);

            // Audio numbering is the same as in the media reader: streams 1 to 16, with only
            // stream 1 enabled.
            for (byte b = 1; b <= 16; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.AudioStreamX.ToByteArray();
                bytes[4] = b;
                var audioIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, audioIdentifier,
                    EssenceType.Audio, b == 1);
            }

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes2 = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            // Named bytes2 because C# does not allow a local named bytes in the method body while
            // the loop above declares its own bytes.
            bytes2[4] = 1;
            var subtitleIdentifier2 = new Guid(bytes2);

            AddContainerWriterStream(container, subtitleIdentifier2,
        EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the Teletext OP47 MXF writer. It has a start timecode, a caption channel list
        /// with every option, and retiming, frame-rate and Teletext selections including the VANC
        /// lines. Its streams follow the same video, audio and subtitle layout as Same as Source,
        /// and it has no file-extension parameter.
        /// </summary>
        private Component MxfOp47ContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "Teletext OP47 MXF",
                Description = "MXF with OP47 Teletext",
                Identifier = LocalGuids.MxfOp47ContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(LocalGuids.MxfOp47ContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            // The feature's alternate is the Same as Source writer identifier.
            writer.Feature.Alternates.Add(SubtitleFactory.Vocabulary.SubtitleFactory.SameAsSourceContainerWriterIdentifier);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_OP47);

            var container = new Container()
            {
                Name = "Teletext OP47 MXF",
                Identifier = LocalGuids.MxfOp47ContainerIdentifier
            };

            var working = new Parameter(Transcoder.Vocabulary.TimeCodeParam, typeof(Media.TimeCode), true)
            {
                Name = "Start Timecode",
                Description = "Sets the starting timecode of the output movie. This does not affect the relative timing of the captions/subtitles.",
                Value = new Media.TimeCode(29.97, true)
            };

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel), SubtitleCaptionChannel.CC1, false, null);

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));
            // true includes VANC Line Field 1 and VANC Line Field 2. This selection gets Order 2.
            container.Selections.Add(CreateTeletextOptionsSelection(ref order, true));

            writer.Container = container;

            AddContainerReaderStream(container,
                SubtitleFactory.Vocabulary.SubtitleFactory.VideoStream1,
                EssenceType.Video, true);

            // The same 16-stream audio block as Same as Source, going through the reader stream
            // helper.
            for (byte b = 1; b <= 16; b++)
            {
                var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.AudioStreamX.ToByteArray();
                bytes[4] = b;
                var audioIdentifier = new Guid(bytes);

                AddContainerReaderStream(container, audioIdentifier,
                    EssenceType.Audio, b == 1);
            }

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes2 = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes2[4] = 1;
            var subtitleIdentifier2 = new Guid(bytes2);

            AddContainerWriterStream(container, subtitleIdentifier2,
        EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the SRT writer: a fixed srt extension, a caption channel limited to CC1 to CC4
        /// and the Teletext pages, retiming and frame-rate selections, and one subtitle stream.
        /// </summary>
        private Component SrtContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "SRT",
                Description = "SubRip SRT Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SrtContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.SrtContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_SRT);

            var container = new Container()
            {
                Name = "SRT",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SrtContainerIdentifier,
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "srt",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "srt"
            };

            working.AddOptionalValue("srt");

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            // All six services are removed, leaving eight options: CC1 to CC4 and Teletext 801,
            // 802, 888 and 889.
            var exceptions = new object[]
                {
                    SubtitleCaptionChannel.Service1,
                    SubtitleCaptionChannel.Service2,
                    SubtitleCaptionChannel.Service3,
                    SubtitleCaptionChannel.Service4,
                    SubtitleCaptionChannel.Service5,
                    SubtitleCaptionChannel.Service6
                };

            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel),
                SubtitleCaptionChannel.CC1, false, exceptions);

            container.Parameters.Add(working);

            // Only two selections, so order ends at 2.
            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);

            AddContainerWriterStream(container, subtitleIdentifier,
                EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the TTML writer. Its parameters are extension, profile, IMSC time format and
        /// frame-rate flag, language tag, caption channel and colour normalisation, followed by
        /// retiming and frame-rate selections and one subtitle stream.
        /// </summary>
        private Component TtmlContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "TTML",
                Description = "Timed Text TTML Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.TtmlContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.TtmlContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_TTML);

            var container = new Container()
            {
                Name = "TTML",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.TtmlContainerIdentifier,
            };

            // The only extension parameter that is non-exclusive and browsable. It offers four
            // extensions, with xml as the default.
            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "xml",
                IsExclusive = false,
                IsBrowsable = true,
                DefaultValue = "xml"
            };

            working.AddOptionalValue("xml");
            working.AddOptionalValue("dfxp");
            working.AddOptionalValue("ttml");
            working.AddOptionalValue("itt");

            container.Parameters.Add(working);

            // Six profiles, with Default as both first option and default.
            working = new Parameter(LocalGuids.SubtitleProfileParam, typeof(String), true)
            {
                Name = "TTML Profile",
                Description = "Sets the profile of TTML file to generate.",
                Value = "Default",
                DefaultValue = "Default",
                IsExclusive = true,
                IsBrowsable = true
            };

            working.AddOptionalValue("Default");
            working.AddOptionalValue("Basic Subtitles");
            working.AddOptionalValue("IMSC 1.0 Text Subtitles");
            working.AddOptionalValue("IMSC 1.1 Text Subtitles");
            working.AddOptionalValue("SMPTE 2052 Captions");
            working.AddOptionalValue("iTT");

            container.Parameters.Add(working);

            // Five time formats. Its description says they apply only to IMSC profiles.
            working = new Parameter(LocalGuids.SubtitleTtmlTimeModeParam, typeof(String), true)
            {
                Name = "IMSC Time Format",
                Description = "Sets the time format to use when generating IMSC files. This parameter " +
                    "has no effect when using profiles other than IMSC.",
                Value = "Default",
                DefaultValue = "Default",
                IsExclusive = true,
                IsBrowsable = true
            };

            working.AddOptionalValue("Default");
            working.AddOptionalValue("HH:MM:SS:FF");
            working.AddOptionalValue("HH:MM:SS.sss");
            working.AddOptionalValue("Frames");
            working.AddOptionalValue("Ticks");

            container.Parameters.Add(working);

            // Off by default. Its description limits it to IMSC output with HH:MM:SS.sss or Ticks.
            working = new Parameter(LocalGuids.SubtitleTtmlIncludeFrameRateParam, typeof(Boolean), true)
            {
                Name = "IMSC Include Frame Rate",
                Description = "When enabled, frame rate information will always be added to the TTML header, " +
                "even for time formats that do not require a frame rate (HH:MM:SS.sss and Ticks). This parameter has no " +
                "effect when using HH:MM:SS:FF or Frames, which always require frame rate information in the header. This " +
                "parameter has no effect when using profiles other than IMSC.",
                Value = false,
                DefaultValue = false
            };

            container.Parameters.Add(working);

            // No options are added and IsExclusive is false; the default is en.
            working = new Parameter(LocalGuids.SubtitleLanguageTagParam, typeof(String), true)
            {
                Name = "Language Tag",
                Description = "Sets the language tag.",
                Value = "en",
                DefaultValue = "en",
                IsExclusive = false,
                IsBrowsable = true,
            };

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            // The same eight-option caption channel list as the SRT and WebVTT writers.
            var exceptions = new object[]
                {
                    SubtitleCaptionChannel.Service1,
                    SubtitleCaptionChannel.Service2,
                    SubtitleCaptionChannel.Service3,
                    SubtitleCaptionChannel.Service4,
                    SubtitleCaptionChannel.Service5,
                    SubtitleCaptionChannel.Service6
                };

            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel), SubtitleCaptionChannel.CC1, false, exceptions);

            container.Parameters.Add(working);

            // Off by default, so source colours are written unchanged unless it is enabled.
            working = new Parameter(LocalGuids.SubtitleNormalizeColorsParam, typeof(Boolean), true)
            {
                Name = "Normalize Colors",
                Description = "When enabled, colors specified by the source file will be normalized to named TTML colors.",
                Value = false,
                DefaultValue = false,
            };

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);

            AddContainerWriterStream(container, subtitleIdentifier,
                EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the EBU-STL writer: stl extension, character set, language code, display
        /// standard, double-height flag and caption channel, then retiming and frame-rate
        /// selections and one subtitle stream. Its feature names the TTML writer as an alternate.
        /// </summary>
        private Component EbuStlContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "EBU-STL",
                Description = "EBU Subtitling Data Exchange Format",
                Identifier = LocalGuids.EbuStlContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(LocalGuids.EbuStlContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Feature.Alternates.Add(SubtitleFactory.Vocabulary.SubtitleFactory.TtmlContainerWriterIdentifier);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_EBU_STL);

            var container = new Container()
            {
                Name = "EBU-STL",
                Identifier = LocalGuids.EbuStlContainerIdentifier
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "stl",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "stl"
            };

            working.AddOptionalValue("stl");

            container.Parameters.Add(working);

            // Five character sets, with Latin as the default.
            working = new Parameter(LocalGuids.SubtitleLanguageTagParam, typeof(String), true)
            {
                Name = "Character Set",
                Description = "Sets the EBU-STL character set.",
                Value = "Latin",
                DefaultValue = "Latin",
                IsExclusive = true,
                IsBrowsable = true,
            };

            working.AddOptionalValue("Latin");
            working.AddOptionalValue("Latin/Cyrillic");
            working.AddOptionalValue("Latin/Arabic");
            working.AddOptionalValue("Latin/Greek");
            working.AddOptionalValue("Latin/Hebrew");

            container.Parameters.Add(working);

            // 128 options, each a name followed by a hex suffix running in order from 0 to 7f. The
            // default, English - 9, is one of them.
            working = new Parameter(LocalGuids.SubtitleLanguageCodeParam, typeof(String), true)
            {
                Name = "Language Code",
                Description = "Sets the EBU-STL language code.",
                Value = "English - 9",
                DefaultValue = "English - 9",
                IsExclusive = true,
                IsBrowsable = true
            };

            working.AddOptionalValue("Unknown/Not applicable - 0");
            working.AddOptionalValue("Albanian - 1");
            working.AddOptionalValue("Breton - 2");
            working.AddOptionalValue("Catalan - 3");
            working.AddOptionalValue("Croatian - 4");
            working.AddOptionalValue("Welsh - 5");
            working.AddOptionalValue("Czech - 6");
            working.AddOptionalValue("Danish - 7");
            working.AddOptionalValue("German - 8");
            working.AddOptionalValue("English - 9");
            working.AddOptionalValue("Spanish - 0a");
            working.AddOptionalValue("Esperanto - 0b");
            working.AddOptionalValue("Estonian - 0c");
            working.AddOptionalValue("Basque - 0d");
            working.AddOptionalValue("Faroese - 0e");
            working.AddOptionalValue("French - 0f");
            working.AddOptionalValue("Frisian - 10");
            working.AddOptionalValue("Irish - 11");
            working.AddOptionalValue("Gaelic - 12");
            working.AddOptionalValue("Galician - 13");
            working.AddOptionalValue("Icelandic - 14");
            working.AddOptionalValue("Italian - 15");
            working.AddOptionalValue("Lappish - 16");
            working.AddOptionalValue("Latin - 17");
            working.AddOptionalValue("Latvian - 18");
            working.AddOptionalValue("Luxembourgian - 19");
            working.AddOptionalValue("Lithuanian - 1a");
            working.AddOptionalValue("Hungarian - 1b");
            working.AddOptionalValue("Maltese - 1c");
            working.AddOptionalValue("Dutch - 1d");
            working.AddOptionalValue("Norwegian - 1e");
            working.AddOptionalValue("Occitan - 1f");
            working.AddOptionalValue("Polish - 20");
            working.AddOptionalValue("Portuguese - 21");
            working.AddOptionalValue("Romanian - 22");
            working.AddOptionalValue("Romansh - 23");
            working.AddOptionalValue("Serbian - 24");
            working.AddOptionalValue("Slovak - 25");
            working.AddOptionalValue("Slovenian - 26");
            working.AddOptionalValue("Finnish - 27");
            working.AddOptionalValue("Swedish - 28");
            working.AddOptionalValue("Turkish - 29");
            working.AddOptionalValue("Flemish - 2a");
            working.AddOptionalValue("Wallon - 2b");
            // Entries 2c to 44 are all labelled Reserved but are still offered as options.
            working.AddOptionalValue("Reserved - 2c");
            working.AddOptionalValue("Reserved - 2d");
            working.AddOptionalValue("Reserved - 2e");
            working.AddOptionalValue("Reserved - 2f");
            working.AddOptionalValue("Reserved - 30");
            working.AddOptionalValue("Reserved - 31");
            working.AddOptionalValue("Reserved - 32");
            working.AddOptionalValue("Reserved - 33");
            working.AddOptionalValue("Reserved - 34");
            working.AddOptionalValue("Reserved - 35");
            working.AddOptionalValue("Reserved - 36");
            working.AddOptionalValue("Reserved - 37");
            working.AddOptionalValue("Reserved - 38");
            working.AddOptionalValue("Reserved - 39");
            working.AddOptionalValue("Reserved - 3a");
            working.AddOptionalValue("Reserved - 3b");
            working.AddOptionalValue("Reserved - 3c");
            working.AddOptionalValue("Reserved - 3d");
            working.AddOptionalValue("Reserved - 3e");
            working.AddOptionalValue("Reserved - 3f");
            working.AddOptionalValue("Reserved - 40");
            working.AddOptionalValue("Reserved - 41");
            working.AddOptionalValue("Reserved - 42");
            working.AddOptionalValue("Reserved - 43");
            working.AddOptionalValue("Reserved - 44");
            working.AddOptionalValue("Zulu - 45");
            working.AddOptionalValue("Vietnamese - 46");
            working.AddOptionalValue("Uzbek - 47");
            working.AddOptionalValue("Urdu - 48");
            working.AddOptionalValue("Ukranian - 49");
            working.AddOptionalValue("Thai - 4a");
            working.AddOptionalValue("Telugu - 4b");
            working.AddOptionalValue("Tatar - 4c");
            working.AddOptionalValue("Tamil - 4d");
            working.AddOptionalValue("Tadzhik - 4e");
            working.AddOptionalValue("Swahili - 4f");
            working.AddOptionalValue("Sranan Tongo - 50");
            working.AddOptionalValue("Somali - 51");
            working.AddOptionalValue("Sinhalese - 52");
            working.AddOptionalValue("Shona - 53");
            working.AddOptionalValue("Serbo-croat - 54");
            working.AddOptionalValue("Ruthenian - 55");
            working.AddOptionalValue("Russian - 56");
            working.AddOptionalValue("Quechua - 57");
            working.AddOptionalValue("Pushtu - 58");
            working.AddOptionalValue("Punjabi - 59");
            working.AddOptionalValue("Persian - 5a");
            working.AddOptionalValue("Papamiento - 5b");
            working.AddOptionalValue("Oriya - 5c");
            working.AddOptionalValue("Nepali - 5d");
            working.AddOptionalValue("Ndebele - 5e");
            working.AddOptionalValue("Marathi - 5f");
            working.AddOptionalValue("Moldavian - 60");
            working.AddOptionalValue("Malaysian - 61");
            working.AddOptionalValue("Malagasay - 62");
            working.AddOptionalValue("Macedonian - 63");
            working.AddOptionalValue("Laotian - 64");
            working.AddOptionalValue("Korean - 65");
            working.AddOptionalValue("Khmer - 66");
            working.AddOptionalValue("Kazakh - 67");
            working.AddOptionalValue("Kannada - 68");
            working.AddOptionalValue("Japanese - 69");
            working.AddOptionalValue("Indonesian - 6a");
            working.AddOptionalValue("Hindi - 6b");
            working.AddOptionalValue("Hebrew - 6c");
            working.AddOptionalValue("Hausa - 6d");
            working.AddOptionalValue("Gurani - 6e");
            working.AddOptionalValue("Gujurati - 6f");
            working.AddOptionalValue("Greek - 70");
            working.AddOptionalValue("Georgian - 71");
            working.AddOptionalValue("Fulani - 72");
            working.AddOptionalValue("Dari - 73");
            working.AddOptionalValue("Churash - 74");
            working.AddOptionalValue("Chinese - 75");
            working.AddOptionalValue("Burmese - 76");
            working.AddOptionalValue("Bulgarian - 77");
            working.AddOptionalValue("Bengali - 78");
            working.AddOptionalValue("Bielorussian - 79");
            working.AddOptionalValue("Bambora - 7a");
            working.AddOptionalValue("Azerbaijani - 7b");
            working.AddOptionalValue("Assamese - 7c");
            working.AddOptionalValue("Armenian - 7d");
            working.AddOptionalValue("Arabic - 7e");
            working.AddOptionalValue("Amharic - 7f");

            container.Parameters.Add(working);

            // Teletext Level 1 is the default; Open Subtitling is the only alternative.
            working = new Parameter(LocalGuids.SubtitleDisplayStandardParam, typeof(String), true)
            {
                Name = "Display Standard",
                Description = "Sets the EBU-STL display standard.",
                Value = "Teletext Level 1",
                DefaultValue = "Teletext Level 1",
                IsExclusive = true,
                IsBrowsable = true
            };

            working.AddOptionalValue("Teletext Level 1");
            working.AddOptionalValue("Open Subtitling");

            container.Parameters.Add(working);

            // Defaults to true. Its description limits it to the Teletext display standard.
            working = new Parameter(LocalGuids.SubtitleDoubleHeightModeParam, typeof(Boolean), true)
            {
                Name = "Double Height Mode",
                Description = "Generate control codes to output text in double height mode. " +
                    "This option only applies when using the Teletext display standard.",
                Value = true,
                DefaultValue = true,
                IsBrowsable = true
            };

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            // Only services 5 and 6 are removed, which leaves twelve options, including Service 1
            // to Service 4.
            var exceptions = new object[]
                {
                    SubtitleCaptionChannel.Service5,
                    SubtitleCaptionChannel.Service6
                };

            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel), SubtitleCaptionChannel.CC1, false, exceptions);

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes2 = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes2[4] = 1;
            var subtitleIdentifier2 = new Guid(bytes2);
            AddContainerWriterStream(container, subtitleIdentifier2,
        EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds the WebVTT writer: a fixed vtt extension, the eight-option caption channel list,
        /// an optional timestamp map header, retiming and frame-rate selections, and one subtitle
        /// stream.
        /// </summary>
        private Component VttContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "WebVTT",
                Description = "WebVTT Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.VttContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.VttContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_WebVTT);

            var container = new Container()
            {
                Name = "WebVTT",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.WebVttContainerIdentifier,
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "vtt",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "vtt"
            };

            working.AddOptionalValue("vtt");

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            var exceptions = new object[]
                {
                    SubtitleCaptionChannel.Service1,
                    SubtitleCaptionChannel.Service2,
                    SubtitleCaptionChannel.Service3,
                    SubtitleCaptionChannel.Service4,
                    SubtitleCaptionChannel.Service5,
                    SubtitleCaptionChannel.Service6
                };

            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel),
                SubtitleCaptionChannel.CC1, false, exceptions);

            container.Parameters.Add(working);

            // A string parameter with no value set. It is disableable and off by default; once
            // enabled it holds the presentation timestamp the user enters.
            working = new Parameter(LocalGuids.SubtitleVttTimestampMapParam, typeof(String), true)
            {
                Name = "Add X-TIMESTAMP-MAP Header",
                Description = "If required to set an X-TIMESTAMP-MAP header for HLS compatibility, enable this option " +
                    "and enter the presentation timestamp (PTS) value of the first frame of the video.",
                IsDisableable = true,
                Enabled = false
            };

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);

            AddContainerWriterStream(container, subtitleIdentifier,
                EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Builds a DVB Subtitle Document writer: a fixed stl extension, a caption channel list
        /// without services 3 to 6, retiming and frame-rate selections, and one subtitle stream.
        /// Its feature names the TTML writer as an alternate.
        /// </summary>
        private Component SpruceContainerWriter()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            var writer = new Writer()
            {
                Name = "DVB Subtitle Document",
                Description = "DVB Subtitle Document Format",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SpruceContainerWriterIdentifier,
                Version = version
            };
            writer.Feature = new Feature(SubtitleFactory.Vocabulary.SubtitleFactory.SpruceContainerWriterIdentifier,
                writer.Name, LicenseRestriction.Unrestricted);
            writer.Feature.Alternates.Add(SubtitleFactory.Vocabulary.SubtitleFactory.TtmlContainerWriterIdentifier);
            writer.Manual = new Manual(Subtitle.Obratia_Soa_Facility_TimedText_Vocabulary_Output_WebVTT);

            var container = new Container()
            {
                Name = "DVB Subtitle Document",
                Identifier = SubtitleFactory.Vocabulary.SubtitleFactory.SpruceContainerIdentifier,
            };

            var working = new Parameter(Transcoder.Vocabulary.FileExtension, typeof(String), true)
            {
                Name = "File Extension",
                Description = "Sets the file extension.",
                Value = "stl",
                IsExclusive = true,
                IsBrowsable = false,
                DefaultValue = "stl"
            };

            working.AddOptionalValue("stl");

            container.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleCaptionChannelParam, typeof(String), true)
            {
                Name = "Caption Channel Source",
                Description = "Sets the caption channel of the source."
            };

            var exceptions = new object[]
                {
                    SubtitleCaptionChannel.Service3,
                    SubtitleCaptionChannel.Service4,
                    SubtitleCaptionChannel.Service5,
                    SubtitleCaptionChannel.Service6
                };

            AddEnumParameterValues(working, typeof(SubtitleCaptionChannel), SubtitleCaptionChannel.CC1, false, exceptions);

            container.Parameters.Add(working);

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));
            container.Selections.Add(CreateClosedCaptionFrameRateSelection(ref order));

            writer.Container = container;

            // NOTE: Subtitle Streams are hard coded to 1 currently...
            var bytes = SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes[4] = 1;
            var subtitleIdentifier = new Guid(bytes);

            AddContainerWriterStream(container, subtitleIdentifier,
                EssenceType.Subtitle, true);

            return writer;
        }

        /// <summary>
        /// Returns a two-choice selection for caption retiming. A Disabled collection is
        /// preselected. The Enabled collection holds rate, rate origin, offset, negative offset,
        /// ripple, negative ripple, starting-timecode mode and specified timecode. order supplies
        /// this selection's Order and is then incremented for the caller's next selection. Every
        /// call builds new objects.
        /// </summary>
        protected static Selection CreateClosedCaptionRetimingSelection(ref int order)
        {
            Selection selection;
            Collection collection;
            Parameter parameter;

            selection = new Selection()
            {
                Name = "Closed Caption/Subtitle Retiming",
                Description = "Modify the timing of the closed captions/subtitles.",
            };

            // Post-increment: Order takes the current value and the caller's counter moves on by
            // one. Example: order comes in as 0, Order is set to 0, and order goes back out as 1.
            selection.Order = order++;

            collection = new Collection()
            {
                Identifier = Transcoder.Vocabulary.SubtitlesDisabledCollection,
                Name = "Disabled"
            };

            // Disabled is added first and selected, so retiming stays off until Enabled is chosen.
            selection.Collections.Add(collection);
            selection.SelectedCollection = collection;

            // collection now points to the Enabled set; the selection already holds the Disabled
            // one.
            collection = new Collection()
            {
                Identifier = Transcoder.Vocabulary.ClosedCaptionRetimingCollection,
                Name = "Enabled"
            };

            // 100 means unchanged. Reading the two descriptions together, a 110% rate moves an
            // event that starts 60 s after the Rate Applies From time to 66 s after it.
            parameter = new Parameter(Transcoder.Vocabulary.ClosedCaptionRetimeRateParam, typeof(Double),
                true)
            {
                Name = "Retime Rate",
                Description = "Rate factor to apply to caption/subtitle event times. 100% = original speed. Use > 100% to make captions slower (appear later), or < 100% to make captions faster (appear sooner).",
                Value = 100.0,
                Unit = "%"
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Transcoder.Vocabulary.ClosedCaptionRetimeStartTimeParam, typeof(Media.TimeCode),
                true)
            {
                Name = "Rate Applies From",
                Description = "The retime rate will apply to each caption/subtitle's offset from this time. If the program starts at a non-zero time (e.g. 1 hour) and you want to preserve this start time even after caption retiming, set this field to the program start time.",
                Value = new Media.TimeCode(29.97, true),
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Transcoder.Vocabulary.ClosedCaptionRetimeOffsetParam, typeof(Media.TimeCode),
                true)
            {
                Name = "Time Offset",
                Description = "Time code to add or subtract from all caption/subtitle time codes. To subtract, enable the Negative Offset option.",
                Value = new Media.TimeCode(29.97, true)
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Transcoder.Vocabulary.ClosedCaptionNegativeOffsetParam, typeof(Boolean),
                true)
            {
                Name = "Negative Offset",
                Description = "When enabled, the specified time offset will be subtracted from all caption/subtitle time codes, instead of added.",
                Value = false
            };

            collection.Parameters.Add(parameter);

            // According to its description, ripple shifts times like the offset but leaves the
            // media start and stop times alone. It has its own negative flag, just below.
            parameter = new Parameter(LocalGuids.CaptionRippleTimecodeParam, typeof(Media.TimeCode), true)
            {
                Name = "Ripple time code",
                Description = "Time code to add or subtract from all caption/subtitle time codes, without " +
                    "affecting the media start/stop time. To subtract, enable the Negative Offset option.",
                Value = new Media.TimeCode(29.97, true)
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(LocalGuids.CaptionNegativeRippleParam, typeof(Boolean), true)
            {
                Name = "Negative Ripple",
                Description = "When enabled, the specified ripple time code will be subtracted from all caption/subtitle " +
                    "time codes, instead of added.",
                Value = false
            };

            collection.Parameters.Add(parameter);

            // Three modes, with Nearest Hour to Zero as the default. The next parameter's
            // description ties it to the Specified Timecode mode.
            parameter = new Parameter(Transcoder.Vocabulary.ClosedCaptionStartingTimecode, typeof(String),
                true)
            {
                Name = "Starting Timecode",
                Description = "Modifies the starting timecode of the output. Use when the starting timecode of the input timed text does not begin at 0.",
                Value = "Nearest Hour to Zero",
                DefaultValue = "Nearest Hour to Zero",
            };

            parameter.AddOptionalValue("First Frame of Input");
            parameter.AddOptionalValue("Nearest Hour to Zero");
            parameter.AddOptionalValue("Specified Timecode");

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Transcoder.Vocabulary.ClosedCaptionSpecifiedStartingTimecode,
                typeof(Media.TimeCode), true)
            {
                Name = "Specified Starting Timecode",
                Description = "When the Starting Timecode option is set to \"Start from Specified Timecode\", the output media will begin with this timecode.",
                Value = new Media.TimeCode(29.97, true)
            };

            collection.Parameters.Add(parameter);

            // Enabled is added last, after all eight of its parameters.
            selection.Collections.Add(collection);

            return selection;
        }

        /// <summary>
        /// Returns a two-choice selection for converting the caption frame rate. Disabled is
        /// preselected; Enabled holds an output rate with eight choices and a drop-frame flag.
        /// Order is set from order++ in the initialiser, which has the same effect as the separate
        /// assignment in the retiming helper.
        /// </summary>
        protected static Selection CreateClosedCaptionFrameRateSelection(ref int order)
        {
            var selection = new Selection()
            {
                Name = "Closed Caption/Subtitle Frame Rate Conversion",
                Description = "Modifies the frame rate of the caption/subtitles without changing the relative timing.",
                Order = order++
            };

            var collection = new Collection()
            {
                Identifier = Transcoder.Vocabulary.SubtitlesDisabledCollection,
                Name = "Disabled"
            };

            selection.Collections.Add(collection);
            selection.SelectedCollection = collection;

            var enabledCollection = new Collection()
            {

                Identifier = Transcoder.Vocabulary.ClosedCaptionFrameRateOutputCollection,
                Name = "Enabled"
            };

            // Defaults to 29.97. The parameter cannot be disabled and is always enabled inside its
            // collection.
            var parameter = new Parameter(Transcoder.Vocabulary.ClosedCaptionFrameRateOutputParam, typeof(Double),
                true)
            {
                Name = "Output Frame Rate",
                Description = "The number of frames displayed per second.",
                Unit = "fps",
                Value = 29.97,
                IsExclusive = true,
                IsDisableable = false,
                Enabled = true,
            };

            // Eight rates, added as doubles to match the parameter's Double type.
            foreach (var rate in new double[] { 23.976, 24.0, 25.0, 29.97, 30.0, 50.0, 59.94, 60.0 })
            {
                parameter.AddOptionalValue(rate);
            }

            enabledCollection.Parameters.Add(parameter);

            // True by default. Its description says it only takes effect at 29.97 and 59.94 fps.
            parameter = new Parameter(Transcoder.Vocabulary.ClosedCaptionDropFrameOutputParam, typeof(Boolean),
                true)
            {
                Name = "Drop Frame",
                Description = "Enables drop frame time code when the output is 29.97 or 59.94 fps. Ignored for any other frame rate.",
                Value = true
            };

            enabledCollection.Parameters.Add(parameter);

            selection.Collections.Add(enabledCollection);

            return selection;
        }
        /// <summary>
        /// Builds the Subtitle Style selection. Disabled is preselected; Enabled holds categorised
        /// parameters for an optional stage size, primary font, secondary font, background boxes
        /// and safe-area margins. Each category takes the next categoryOrder value: with
        /// includeOverlaySize, Size is 0 and Margins 4; without it, Font is 0 and Margins 3.
        /// defaultWidth and defaultHeight are used only when Size is included.
        /// </summary>
        protected static Selection CreateSubtitleStyleSelection(ref int order, bool includeOverlaySize,
            Int32 defaultWidth, Int32 defaultHeight)
        {
            Selection selection;

            selection = new Selection()
            {
                Name = "Subtitle Style",
                Description = "Modifies the font and style of subtitles",
                Order = order++
            };

            Collection collection;
            // The assignment inside the Add call stores the Disabled collection and also keeps it
            // in collection for SelectedCollection.
            selection.Collections.Add(collection = new Collection()
            {
                Identifier = Transcoder.Vocabulary.SubtitlesDisabledCollection,
                Name = "Disabled"
            });
            selection.SelectedCollection = collection;

            collection = new Collection()
            {
                Identifier = Transcoder.Vocabulary.SubtitleStyleCollection,
                Name = "Enabled"
            };

            Category category;
            Int32 categoryOrder = 0;

            if (includeOverlaySize)
            {
                // Each category uses a fixed Guid literal, so it has the same identifier on every
                // call.
                collection.Categories.Add(category = new Category(new Guid("{DD256987-F2DA-4CA5-A79E-1AC2D7BAE977}"))
                {
                    Name = "Size",
                    Order = categoryOrder++
                });

                Parameter parameter;
                // Width ranges from 60 to 4096 in steps of 2. The default comes from the caller,
                // and both callers in this class pass 720.
                parameter = new Parameter(Transcoder.Vocabulary.SubtitleWidthParam, typeof(Int32), true)
                {
                    Name = "Width",
                    Description = "The width of the subtitle stage. This is only used in the case when there is no input movie to determine the size.",
                    Unit = "pixels",
                    Value = defaultWidth,
                    DefaultValue = defaultWidth,
                    MinimumValue = 60,
                    MaximumValue = 4096,
                    IncrementValue = 2,
                    Category = category.Identifier
                };

                collection.Parameters.Add(parameter);

                // Height ranges from 40 to 2160 in steps of 2. The callers pass 480 (MOV overlay)
                // and 576 (DVB subtitles).
                parameter = new Parameter(Transcoder.Vocabulary.SubtitleHeightParam, typeof(Int32), true)
                {
                    Name = "Height",
                    Description = "The height of the subtitle stage. This is only used in the case when there is no input movie to determine the size.",
                    Unit = "pixels",
                    Value = defaultHeight,
                    DefaultValue = defaultHeight,
                    MinimumValue = 40,
                    MaximumValue = 2160,
                    IncrementValue = 2,
                    Category = category.Identifier
                };

                collection.Parameters.Add(parameter);
            }

            // Font
            collection.Categories.Add(category = new Category(new Guid("{60CD16DA-5093-4698-8EC0-9D1527897AC7}"))
            {
                Name = "Font",
                Order = categoryOrder++
            });

            Parameter working;
            // (default), meaning the source file's font, is the first option; the installed font
            // families follow.
            working = new Parameter(Transcoder.Vocabulary.SubtitleFontParam, typeof(String), true)
            {
                Name = "Font Name",
                Description = "The name of the font to use when rendering subtitles. Select (default) to use the default font specified by the source file.",
                Value = "(default)",
                IsExclusive = true,
                Category = category.Identifier
            };

            working.AddOptionalValue("(default)");

            // InstalledFontCollection reports the font families installed on the host running this
            // code, so the font options differ between machines. The same collection is enumerated
            // again for the secondary font.
            System.Drawing.Text.InstalledFontCollection ifc = new System.Drawing.Text.InstalledFontCollection();

            foreach (System.Drawing.FontFamily ff in ifc.Families)
            {
                working.AddOptionalValue(ff.Name);
            }

            collection.Parameters.Add(working);

            // Sets how Font Scale/Size is read: % of the source's natural size, or px.
            working = new Parameter(LocalGuids.SubtitleFontUnitParam, typeof(String), true)
            {
                Name = "Font Unit",
                Description = "When set to %, the font size is set as a percentage of the natural font size of the source file. When set to px, font size is set directly in px.",
                Value = "%",
                DefaultValue = "%",
                Category = category.Identifier,
                IsExclusive = true
            };

            working.AddOptionalValue("%");
            working.AddOptionalValue("px");

            collection.Parameters.Add(working);

            // Ranges from 4 to 300 for either unit. With the unit in %, the default of 100 keeps
            // the natural size.
            working = new Parameter(Transcoder.Vocabulary.SubtitleFontScaleParam, typeof(Double), true)
            {
                Name = "Font Scale/Size",
                Description = "When the unit is specified in %, the font scale is a percentage relative to the natural font size specified by the source file. When the unit is in px, the specified size sets the font size directly in px.",
                Value = 100.0,
                DefaultValue = 100.0,
                MinimumValue = 4.0,
                MaximumValue = 300.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleForceBoldParam, typeof(Boolean), true)
            {
                Name = "Force Bold",
                Description = "Force all text to bold, which helps improve legibility with some fonts.",
                Value = false,
                DefaultValue = false,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleDropShadowEnableParam, typeof(Boolean), true)
            {
                Name = "Drop Shadow",
                Description = "Enables a drop shadow effect on the text.",
                Value = false,
                DefaultValue = false,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // FromArgb with alpha 0xFF and zero red, green and blue gives opaque black.
            working = new Parameter(LocalGuids.SubtitleStringDropShadowColor, typeof(System.Windows.Media.Color), true)
            {
                Name = "Drop Shadow Color",
                Description = "The color to use for the drop shadow. Drop Shadow must be enabled for this setting to take effect.",
                Value = System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00),
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(LocalGuids.SubtitleStringDropShadowOpacity, typeof(Double), true)
            {
                Name = "Drop Shadow Opacity",
                Description = "The drop shadow opacity. 0% is transparent; 100% is opaque. Drop Shadow must be enabled for this setting to take effect.",
                Value = 100.0,
                Unit = "%",
                DefaultValue = 100.0,
                MinimumValue = 0.0,
                MaximumValue = 100.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // The angle ranges from 0 to 360 degrees, with 315 as the default.
            working = new Parameter(LocalGuids.SubtitleStringDropShadowAngle, typeof(Double), true)
            {
                Name = "Drop Shadow Angle",
                Description = "The angle in degrees at which the drop shadow is offset. 315 represents down and to the right. Drop Shadow must be enabled for this setting to take effect.",
                Value = 315.0,
                Unit = "ø",
                DefaultValue = 315.0,
                MinimumValue = 0.0,
                MaximumValue = 360.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // 5% of the font size by default, within 0 to 100.
            working = new Parameter(LocalGuids.SubtitleStringDropShadowDistance, typeof(Double), true)
            {
                Name = "Drop Shadow Distance",
                Description = "The drop shadow distance, relative to the font size. Drop Shadow must be enabled for this setting to take effect.",
                Value = 5.0,
                Unit = "%",
                DefaultValue = 5.0,
                MinimumValue = 0.0,
                MaximumValue = 100.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // Ranges from 0 to 32 px, with 0 as the default.
            working = new Parameter(LocalGuids.SubtitleStringDropShadowBlurRadius, typeof(Double), true)
            {
                Name = "Drop Shadow Blur Radius",
                Description = "The drop shadow blur radius in pixels. Drop Shadow must be enabled for this setting to take effect.",
                Value = 0.0,
                Unit = "px",
                DefaultValue = 0.0,
                MinimumValue = 0.0,
                MaximumValue = 32.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // Off by default. The text colour below, opaque white (all four channels 0xFF),
            // applies only when this is on.
            working = new Parameter(Transcoder.Vocabulary.SubtitleForegroundColorEnabledParam, typeof(Boolean), true)
            {
                Name = "Text Color Override",
                Description = "Enables the text color specified below to override the color specified by the source file.",
                Value = false,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleForegroundColorParam, typeof(System.Windows.Media.Color), true)
            {
                Name = "Text Color",
                Description = "The text (foreground) color to use when rendering subtitles. Text Color Override must be enabled for this setting to take effect.",
                Value = System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF),
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // This override gates the outline colour and thickness that follow.
            working = new Parameter(Transcoder.Vocabulary.SubtitleOutlineEnabledParam, typeof(Boolean), true)
            {
                Name = "Text Outline Override",
                Description = "Enables the outline color and thickness specified below to override the settings specified by the source file.",
                Value = false,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleOutlineColorParam, typeof(System.Windows.Media.Color), true)
            {
                Name = "Text Outline Color",
                Description = "The text outline color to use when rendering subtitles. Text Outline Override must be enabled for this setting to take effect.",
                Value = System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00),
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // Thickness ranges from 0 to 25% of the font size, with a default of 0.
            working = new Parameter(Transcoder.Vocabulary.SubtitleOutlineSizeParam, typeof(Double), true)
            {
                Name = "Text Outline Thickness",
                Description = "The text outline thickness as a percent of font size. Text Outline Override must be enabled for this setting to take effect.",
                Unit = "%",
                DefaultValue = 0.0,
                MinimumValue = 0.0,
                MaximumValue = 25.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // Secondary Font
            collection.Categories.Add(category = new Category(new Guid("{19398BF0-E9D2-4D98-9656-0CDA573A3F18}"))
            {
                Name = "Secondary Font",
                Order = categoryOrder++
            });

            // The secondary font repeats the primary font's name, unit and scale parameters under
            // separate LocalGuids identifiers. It has no bold, shadow, colour or outline options.
            working = new Parameter(LocalGuids.SubtitleStringSecondaryFontParam, typeof(String), true)
            {
                Name = "Font Name",
                Description = "The name of the font to use when rendering subtitles. Select (default) to use the default font specified by the source file.",
                Value = "(default)",
                IsExclusive = true,
                Category = category.Identifier
            };

            working.AddOptionalValue("(default)");

            // ifc is reused and its families are enumerated a second time.
            foreach (System.Drawing.FontFamily ff in ifc.Families)
            {
                working.AddOptionalValue(ff.Name);
            }

            collection.Parameters.Add(working);

            working = new Parameter(LocalGuids.SubtitleStringSecondaryFontUnitParam, typeof(String), true)
            {
                Name = "Font Unit",
                Description = "When set to %, the font size is set as a percentage of the natural font size of the source file. When set to px, font size is set directly in px.",
                Value = "%",
                DefaultValue = "%",
                Category = category.Identifier,
                IsExclusive = true
            };

            working.AddOptionalValue("%");
            working.AddOptionalValue("px");

            collection.Parameters.Add(working);

            working = new Parameter(LocalGuids.SubtitleStringSecondaryFontScaleParam, typeof(Double), true)
            {
                Name = "Font Scale/Size",
                Description = "When the unit is specified in %, the font scale is a percentage relative to the natural font size specified by the source file. When the unit is in px, the specified size sets the font size directly in px.",
                Value = 100.0,
                DefaultValue = 100.0,
                MinimumValue = 4.0,
                MaximumValue = 300.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // Background Box
            collection.Categories.Add(category = new Category(new Guid("{D387A12F-3F33-4313-8E65-0ED1B697F93C}"))
            {
                Name = "Background Boxes",
                Order = categoryOrder++
            });

            // Off by default. It gates the background colour, opacity and padding below.
            working = new Parameter(Transcoder.Vocabulary.SubtitleBackgroundColorEnabledParam, typeof(Boolean), true)
            {
                Name = "Background Color Override",
                Description = "Enables the background box color and opacity values specified below to override the settings specified by the source file.",
                Value = false,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleBackgroundColorParam, typeof(System.Windows.Media.Color), true)
            {
                Name = "Background Color",
                Description = "The background box color to use when rendering subtitles. Background Color Override must be enabled for this setting to take effect.",
                Value = System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x00, 0x00),
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // DefaultValue is 0 and the range is 0 to 100%.
            working = new Parameter(Transcoder.Vocabulary.SubtitleBackgroundOpacityParam, typeof(Double), true)
            {
                Name = "Background Opacity",
                Description = "The background box opacity. 0% is transparent; 100% is opaque. Background Color Override must be enabled for this setting to take effect.",
                Unit = "%",
                DefaultValue = 0.0,
                MinimumValue = 0.0,
                MaximumValue = 100.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // Three modes, with All subtitles as the default.
            working = new Parameter(LocalGuids.SubtitleBackgroundOverrideModeParam, typeof(String), true)
            {
                Name = "Background Applies To",
                Description = "Selects which subtitles the background color will apply to: All subtitles, only those with an existing background specified by the source file, or only those without an existing background specified by the source file.",
                Value = "All subtitles",
                DefaultValue = "All subtitles",
                IsExclusive = true,
                Category = category.Identifier
            };

            working.AddOptionalValue("All subtitles");
            working.AddOptionalValue("Subtitles with backgrounds");
            working.AddOptionalValue("Subtitles without backgrounds");

            collection.Parameters.Add(working);

            working = new Parameter(LocalGuids.SubtitleBackgroundPaddingTypeParam, typeof(String), true)
            {
                Name = "Background Padding",
                Description = "Specify the type of padding to apply to subtitle backgrounds. Background Color Override must be enabled for this setting to take effect.",
                Value = "Default",
                DefaultValue = "Default",
                IsExclusive = true,
                Category = category.Identifier
            };

            working.AddOptionalValue("Default");
            working.AddOptionalValue("Full Stripe");
            working.AddOptionalValue("No Padding");

            collection.Parameters.Add(working);

            // Margins
            collection.Categories.Add(category = new Category(new Guid("{872D4F38-5D67-46C1-AE8B-43159D7527B1}"))
            {
                Name = "Safe Area Margins",
                Order = categoryOrder++
            });

            // All four margins share a range of 0 to 25% and a default of 10%.
            working = new Parameter(Transcoder.Vocabulary.SubtitleMarginTopParam, typeof(Double), true)
            {
                Name = "Top Margin",
                Description = "The subtitle margin (safe area) from the top edge of the screen.",
                Unit = "%",
                Value = 10.0,
                DefaultValue = 10.0,
                MinimumValue = 0.0,
                MaximumValue = 25.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleMarginBottomParam, typeof(Double), true)
            {
                Name = "Bottom Margin",
                Description = "The subtitle margin (safe area) from the bottom edge of the screen.",
                Unit = "%",
                Value = 10.0,
                DefaultValue = 10.0,
                MinimumValue = 0.0,
                MaximumValue = 25.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleMarginLeftParam, typeof(Double), true)
            {
                Name = "Left Margin",
                Description = "The subtitle margin (safe area) from the left edge of the screen.",
                Unit = "%",
                Value = 10.0,
                DefaultValue = 10.0,
                MinimumValue = 0.0,
                MaximumValue = 25.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(Transcoder.Vocabulary.SubtitleMarginRightParam, typeof(Double), true)
            {
                Name = "Right Margin",
                Description = "The subtitle margin (safe area) from the right edge of the screen.",
                Unit = "%",
                Value = 10.0,
                DefaultValue = 10.0,
                MinimumValue = 0.0,
                MaximumValue = 25.0,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // According to the two descriptions, when both snap options are on the screen is split
            // in half: subtitles in the upper half snap to the top and those in the lower half
            // snap to the bottom.
            working = new Parameter(LocalGuids.SubtitleSnapToTopParam, typeof(Boolean), true)
            {
                Name = "Snap to Top Margin",
                Description = 
                    "Reposition all subtitles to align with the top margin. If Snap to Bottom is also enabled, only " +
                    "subtitles on the upper half of the screen will snap to the top.",
                Value = false,
                DefaultValue = false,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            working = new Parameter(LocalGuids.SubtitleSnapToBottomParam, typeof(Boolean), true)
            {
                Name = "Snap to Bottom Margin",
                Description =
                    "Reposition all subtitles to align with the bottom margin. If Snap to Top is also enabled, only " +
                    "subtitles on the lower half of the screen will snap to the bottom.",
                Value = false,
                DefaultValue = false,
                Category = category.Identifier
            };

            collection.Parameters.Add(working);

            // Enabled is added last, after every category and parameter.
            selection.Collections.Add(collection);
            return selection;
        }

        /// <summary>
        /// Returns a two-choice Teletext selection. The Enabled collection holds page, optional
        /// VANC lines, VBI lines, filler type, character set, national option subset and double
        /// height. vanc only decides whether the two VANC line parameters are added; both are built
        /// either way.
        /// </summary>
        protected static Selection CreateTeletextOptionsSelection(ref int order, bool vanc)
        {
            Selection selection;
            Collection collection;
            Parameter parameter;

            selection = new Selection()
            {
                Name = "Teletext Encoding Options",
                Description = "Sets options for encoding of Teletext (OP47/OP42) data."
            };

            selection.Order = order++;

            collection = new Collection()
            {
                Identifier = Transcoder.Vocabulary.SubtitlesDisabledCollection,
                Name = "Disabled"
            };

            selection.Collections.Add(collection);
            selection.SelectedCollection = collection;

            collection = new Collection()
            {
                Identifier = LocalGuids.TeletextOptionsCollection,
                Name = "Enabled"
            };

            // Unlike in the retiming helper, Enabled is added to the selection before its
            // parameters.
            selection.Collections.Add(collection);

            // The page ranges from 100 to 899, with 888 as the default.
            parameter = new Parameter(LocalGuids.SubtitleOutputChannelParam, typeof(Int32), true)
            {
                Name = "Teletext Page",
                Description = "Sets the Teletext magazine and page number.",
                Value = 888,
                DefaultValue = 888,
                MinimumValue = 100,
                MaximumValue = 899
            };

            collection.Parameters.Add(parameter);

            // Lines range from 0 to 41, with 12 as the default; according to the description, 0
            // disables it.
            parameter = new Parameter(LocalGuids.SubtitleVancLineF1Param, typeof(Int32), true)
            {
                Name = "VANC Line Field 1",
                Description = "Sets the VANC line number for field 1 OP47 VANC packets. (0 = disabled)",
                Value = 12,
                DefaultValue = 12,
                MinimumValue = 0,
                MaximumValue = 41
            };

            // When vanc is false this parameter object is dropped.
            if (vanc)
                collection.Parameters.Add(parameter);

            parameter = new Parameter(LocalGuids.SubtitleVancLineF2Param, typeof(Int32), true)
            {
                Name = "VANC Line Field 2",
                Description = "Sets the VANC line number for field 2 OP47 VANC packets. (0 = disabled)",
                Value = 12,
                DefaultValue = 12,
                MinimumValue = 0,
                MaximumValue = 41
            };

            if (vanc)
                collection.Parameters.Add(parameter);

            // Field 1 VBI line ranges from 0 to 22, with 21 as the default.
            parameter = new Parameter(LocalGuids.SubtitleVbiLineF1Param, typeof(Int32), true)
            {
                Name = "VBI Line Field 1",
                Description = "Sets the VBI line number for field 1 VBI Teletext data. (0 = disabled)",
                Value = 21,
                DefaultValue = 21,
                MinimumValue = 0,
                MaximumValue = 22
            };

            collection.Parameters.Add(parameter);

            // Field 2 VBI line ranges from 0 to 335, with 334 as the default.
            parameter = new Parameter(LocalGuids.SubtitleVbiLineF2Param, typeof(Int32), true)
            {
                Name = "VBI Line Field 2",
                Description = "Sets the VBI line number for field 2 VBI Teletext data. (0 = disabled)",
                Value = 334,
                DefaultValue = 334,
                MinimumValue = 0,
                MaximumValue = 335
            };

            collection.Parameters.Add(parameter);

            // Three filler types, with Packet 31 as the default.
            parameter = new Parameter(LocalGuids.SubtitleTeletextFillerTypeParam, typeof(String), true)
            {
                Name = "Filler Type",
                Description = "Sets the type of filler data to encode in empty Teletext packets.",
                Value = "Packet 31",
                DefaultValue = "Packet 31",
                IsExclusive = true
            };

            parameter.AddOptionalValue("Packet 31");
            parameter.AddOptionalValue("Null Page Headers");
            parameter.AddOptionalValue("None (no filler)");

            collection.Parameters.Add(parameter);

            // Seven character sets, with Latin as the default. According to the next parameter's
            // description, it applies only to Latin.
            parameter = new Parameter(LocalGuids.SubtitleLanguageTagParam, typeof(String), true)
            {
                Name = "Character Set",
                Description = "Sets the character set to encode Teletext subtitles.",
                Value = "Latin",
                DefaultValue = "Latin",
                IsExclusive = true
            };

            parameter.AddOptionalValue("Latin");
            parameter.AddOptionalValue("Cyrillic-1");
            parameter.AddOptionalValue("Cyrillic-2");
            parameter.AddOptionalValue("Cyrillic-3");
            parameter.AddOptionalValue("Greek");
            parameter.AddOptionalValue("Hebrew");
            parameter.AddOptionalValue("Arabic");

            collection.Parameters.Add(parameter);

            // Five national subsets, with English as the default.
            parameter = new Parameter(LocalGuids.SubtitleTeletextNationalOptionParam, typeof(String), true)
            {
                Name = "National Option Character Subset",
                Description = "Sets the National Option character subset when encoding Latin character Teletext subtitles.",
                Value = "English",
                DefaultValue = "English",
                IsExclusive = true
            };

            parameter.AddOptionalValue("English");
            parameter.AddOptionalValue("Portuguese/Spanish");
            parameter.AddOptionalValue("French");
            parameter.AddOptionalValue("German");
            parameter.AddOptionalValue("Italian");

            collection.Parameters.Add(parameter);

            // True by default. It uses the same identifier as the EBU-STL writer's Double Height
            // Mode.
            parameter = new Parameter(LocalGuids.SubtitleDoubleHeightModeParam, typeof(Boolean), true)
            {
                Name = "Double Height Mode",
                Description = "Generate control codes to output text in double height mode.",
                Value = true,
                DefaultValue = true
            };

            collection.Parameters.Add(parameter);

            return selection;
        }

        /// <summary>
        /// Returns a two-choice XDS/V-chip selection whose Enabled collection holds a rating, four
        /// content flags, a program name, CGMS, APS and ASB.
        /// </summary>
        protected static Selection CreateXdsOptionsSelection(ref int order)
        {
            Selection selection;
            Collection collection;
            Parameter parameter;

            selection = new Selection()
            {
                Name = "XDS/V-chip Encoding Options",
                Description = "Sets options for encoding of XDS/V-chip data."
            };

            selection.Order = order++;

            collection = new Collection()
            {
                Identifier = Transcoder.Vocabulary.SubtitlesDisabledCollection,
                Name = "Disabled"
            };

            selection.Collections.Add(collection);
            selection.SelectedCollection = collection;

            collection = new Collection()
            {
                Identifier = LocalGuids.XdsOptionsCollection,
                Name = "Enabled"
            };

            selection.Collections.Add(collection);

            // Pass Through is the default, which keeps the source rating; seven explicit choices
            // follow.
            parameter = new Parameter(LocalGuids.SubtitleXdsRatingParam, typeof(String), true)
            {
                Name = "V-chip",
                Description = "Select the V-chip rating and optional V-chip content flags to encode, " +
                    "or select \"Pass Through\" to preserve the V-chip rating from the caption source (if any).",
                Value = "Pass Through",
                DefaultValue = "Pass Through",
                IsExclusive = true
            };

            parameter.AddOptionalValue("Pass Through");
            parameter.AddOptionalValue("None");
            parameter.AddOptionalValue("TV-Y");
            parameter.AddOptionalValue("TV-Y7");
            parameter.AddOptionalValue("TV-G");
            parameter.AddOptionalValue("TV-PG");
            parameter.AddOptionalValue("TV-14");
            parameter.AddOptionalValue("TV-MA");

            collection.Parameters.Add(parameter);

            // The four flags set only DefaultValue false. Each description names the ratings it
            // applies to.
            parameter = new Parameter(LocalGuids.SubtitleVchipVParam, typeof(Boolean), true)
            {
                Name = "V/FV",
                Description = "Violence (TV-PG, TV-14, TV-MA) / Fantasy Violence (TV-Y7)",
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(LocalGuids.SubtitleVchipSParam, typeof(Boolean), true)
            {
                Name = "S",
                Description = "Sexual Situations (TV-PG, TV-14, TV-MA)",
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(LocalGuids.SubtitleVchipLParam, typeof(Boolean), true)
            {
                Name = "L",
                Description = "Adult Language (TV-PG, TV-14, TV-MA)",
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(LocalGuids.SubtitleVchipDParam, typeof(Boolean), true)
            {
                Name = "D",
                Description = "Sexually Suggestive Dialog (TV-PG, TV-14)",
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);

            // No value is set. It is disableable and off by default, so the source program name
            // passes through unchanged.
            parameter = new Parameter(LocalGuids.SubtitleXdsProgramNameParam, typeof(String), true)
            {
                Name = "XDS Program Name",
                Description = "Set the XDS program name to encode, or leave blank to encode no XDS program name. A valid XDS Program Name consists " +
                    "of 2-32 ASCII printable characters. If disabled, the XDS Program Name will pass through unchanged from the caption source (if present) to the output.",
                IsDisableable = true,
                Enabled = false
            };

            collection.Parameters.Add(parameter);

            // Disabled by default. Copying without restriction is the first option and the
            // default.
            parameter = new Parameter(LocalGuids.SubtitleXdsCgmsParam, typeof(String), true)
            {
                Name = "CGMS",
                Description = "Select the Copy Generation Management System (CGMS) settings to encode. If disabled, the CGMS settings will pass through unchanged from the caption source (if present) to the output.",
                Value = "Copying is permitted without restriction",
                DefaultValue = "Copying is permitted without restriction",
                IsDisableable = true,
                Enabled = false,
                IsExclusive = true
            };

            parameter.AddOptionalValue("Copying is permitted without restriction");
            parameter.AddOptionalValue("One generation of copies may be made");
            parameter.AddOptionalValue("No copying is permitted");

            collection.Parameters.Add(parameter);

            // APS and ASB cannot be disabled. According to their descriptions, they only take
            // effect under particular CGMS settings.
            parameter = new Parameter(LocalGuids.SubtitleXdsCgmsApsParam, typeof(String), true)
            {
                Name = "APS",
                Description = "Select the CGMS Analog Protection System (APS) setting to encode. This setting is ignored unless CGMS is enabled and set to \"No copying is permitted.\"",
                Value = "No APS",
                DefaultValue = "No APS",
                IsExclusive = true
            };

            parameter.AddOptionalValue("No APS");
            parameter.AddOptionalValue("PSP On; Split Burst Off");
            parameter.AddOptionalValue("PSP On; 2 line Split Burst On");
            parameter.AddOptionalValue("PSP On; 4 line Split Burst On");

            collection.Parameters.Add(parameter);

            parameter = new Parameter(LocalGuids.SubtitleXdsCgmsAsbParam, typeof(Boolean), true)
            {
                Name = "Analog Source Bit (ASB)",
                Description = "Enables or disables the CGMS Analog Source Bit (ASB). This setting is ignored unless CGMS is enabled.",
                Value = false,
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);
            return selection;
        }

        /// <summary>
        /// Builds the configuration component with only a name and version. No identifier or
        /// container is set.
        /// </summary>
        Component ConfigurationComponent()
        {
            var version = new ComponentVersion() { Version = SubtitleComponentVersion };
            return new Configuration()
            {
                Name = "Configuration",
                Version = version,
            };
        }

        /// <summary>
        /// Caption channel choices read by AddEnumParameterValues. Each member's XmlEnum name
        /// becomes the option string. Values fall into three bands: 0 to 3 for CC1 to CC4, 10 to 15
        /// for the services, and 801, 802, 888 and 889 for the Teletext pages, matching the page
        /// numbers in their names.
        /// </summary>
        public enum SubtitleCaptionChannel
        {
            /// <summary>
            /// Enum.GetNames returns members ordered by value, so CC1 is the first option in every
            /// list built from this enum.
            /// </summary>
            [System.Xml.Serialization.XmlEnum("CC1")]
            CC1 = 0,

            [System.Xml.Serialization.XmlEnum("CC2")]
            CC2 = 1,

            [System.Xml.Serialization.XmlEnum("CC3")]
            CC3 = 2,

            [System.Xml.Serialization.XmlEnum("CC4")]
            CC4 = 3,

            /// <summary>
            /// The service names contain a space, so the option string (Service 1) differs from the
            /// member name (Service1).
            /// </summary>
            [System.Xml.Serialization.XmlEnum("Service 1")]
            Service1 = 10,

            [System.Xml.Serialization.XmlEnum("Service 2")]
            Service2 = 11,

            [System.Xml.Serialization.XmlEnum("Service 3")]
            Service3 = 12,

            [System.Xml.Serialization.XmlEnum("Service 4")]
            Service4 = 13,

            [System.Xml.Serialization.XmlEnum("Service 5")]
            Service5 = 14,

            [System.Xml.Serialization.XmlEnum("Service 6")]
            Service6 = 15,

            [System.Xml.Serialization.XmlEnum("Teletext 801")]
            Teletext801 = 801,

            [System.Xml.Serialization.XmlEnum("Teletext 802")]
            Teletext802 = 802,

            [System.Xml.Serialization.XmlEnum("Teletext 888")]
            Teletext888 = 888,

            [System.Xml.Serialization.XmlEnum("Teletext 889")]
            Teletext889 = 889
        }

        /// <summary>
        /// Fills a parameter's option list from an enum. It takes the member names, drops the
        /// exceptions and maps each remaining member to its XmlEnum name. The member matching value
        /// is set as current and default, and the names are then added as options, sorted if asked.
        /// Members without an XmlEnum attribute are skipped. If value is excluded or has no
        /// attribute, no value or default is set. Example: SRT passes CC1 and excludes services 1
        /// to 6, giving eight options with CC1 as the value.
        /// </summary>
        public static void AddEnumParameterValues(Parameter parameter, Type type, object value,
            bool sort = false, object[] exceptions = null)
        {
            // Set unconditionally, so any earlier IsExclusive or Bindable setting from the caller
            // is overwritten.
            parameter.IsExclusive = true;
            parameter.Bindable = false;

            // GetNames orders members by value, so the options follow the enum's numeric order
            // unless sort is true.
            var names = new List<String>(System.Enum.GetNames(type));

            // Enum.GetName turns each exception into its member name, and List.Remove deletes the
            // first match, ignoring names that are absent. An exception of a different enum type
            // makes GetName throw ArgumentException.
            if (exceptions != null)
                new List<object>(exceptions).ForEach(exception => { names.Remove(System.Enum.GetName(type, exception)); });

            var values = new List<String>();

            for (int i = 0; i < names.Count; i++)
            {
                // XmlEnumAttribute does not allow multiple use, so attributes has zero or one
                // entry. The field always exists because its name came from GetNames.
                object[] attributes = type.GetField(names[i]).GetCustomAttributes(typeof(System.Xml.Serialization.XmlEnumAttribute), false) as object[];

                if (attributes.Length > 0)
                {
                    var attribute = attributes[0] as System.Xml.Serialization.XmlEnumAttribute;

                    // The default is found by comparing names, not values. Example: value CC1
                    // gives GetName result CC1, which matches the first name, so SetValue and
                    // DefaultValue both receive the string CC1.
                    if (names[i].Equals(System.Enum.GetName(type, value)))
                    {
                        parameter.SetValue(attribute.Name);
                        parameter.DefaultValue = attribute.Name;
                    }

                    // The option added is the XmlEnum name, not the member name.
                    values.Add(attribute.Name);
                }
            }

            // List.Sort uses the default culture-sensitive string comparer. Every caller in this
            // class passes false.
            if (sort == true)
                values.Sort();

            // Options are added only after the loop, so the value is set before its string appears
            // in the option list.
            values.ForEach(n => { parameter.AddOptionalValue(n); });
        }
    }
}
