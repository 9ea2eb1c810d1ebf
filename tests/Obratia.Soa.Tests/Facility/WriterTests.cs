/*
 * Tests ContainerWriterModel in three settings: writing a subtitle file from a reader's streams
 * with the container's parameters, two subtitle edge cases, and transport-stream PID and
 * descriptor properties. The working directory ends in a separator, so file names are joined by
 * plain concatenation. The end-to-end test runs its steps in this order: create reader and writer,
 * attach the reader, configure the reader, start the writer, join the reader threads, and end the
 * writer before the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Obratia.Dib;
using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Vocabulary;
using Xunit;
using Output = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Output;
using Stream = Obratia.Soa.Vocabulary.Stream;
using Writer = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Writer;
using Ids = Obratia.Soa.Facility.Transcoder.Vocabulary;

namespace Obratia.Soa.Tests.Facility
{
    // F4: write a container from stream models with the container's parameters.
    public class WriterTests : IDisposable
    {
        /// <summary>
        /// The trailing separator lets names be appended directly and marks the URI built from it
        /// as a directory.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "f4-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public WriterTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Returns a new container on each call, so no two callers share a stream list.
        /// </summary>
        static Container SubtitleContainer()
        {
            // The first subtitle stream, numbered as the readers number theirs.
            var bytes = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            bytes[4] = 1;
            var container = new Container();
            container.Streams.Add(new Stream { Identifier = new Guid(bytes), Name = "Subtitle 1", Essence = EssenceType.Subtitle, Enabled = true });
            return container;
        }

        [Fact]
        public void F4_ContainerWriterWritesItsStreamsWithTheContainersParameters()
        {
            // The caption times match the header time code. The output lines check that these
            // times are carried through.
            System.IO.File.WriteAllText(dir + "in.txt", "format=SCC\ntimecode=01:00:00;00\n01:00:00;00\tHELLO\n01:00:01;00\tWORLD\n");
            var input = new Obratia.Soa.Vocabulary.Media();
            var inputFile = new Obratia.Soa.Vocabulary.File();
            inputFile.SetLocation(new Uri(dir + "in.txt"));
            input.Files.Add(inputFile);
            MessageList messages;
            ReaderModel reader = ReaderModel.Create(ContainerFormat.SCC, input, SubtitleContainer(), TranscoderType.Subtitle, out messages);

            Container container = SubtitleContainer();
            // An advanced-settings collection holds transport id 7. The selection chooses it by
            // identifier.
            var advanced = new Collection { Identifier = LibraryVocabulary.GuiAdvancedSettingsCollection };
            advanced.Parameters.Add(new Parameter(LibraryVocabulary.TransportIDParam, typeof(int)) { Value = 7 });
            var selection = new Selection();
            selection.Collections.Add(advanced);
            selection.Collection = advanced.Identifier;
            container.Selections.Add(selection);
            var output = new Output
            {
                Writer = new Writer { Identifier = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.SrtContainerWriterIdentifier, Container = container },
                Media = new Obratia.Soa.Vocabulary.Media { Location = new UriField(new Uri(dir)) }
            };
            output.Media.Files.Add(new Obratia.Soa.Vocabulary.File { Location = new UriField(new Uri("out.srt", UriKind.Relative)) });

            // Creates the SRT writer from the output description and casts it to
            // ContainerWriterModel to reach its Writer and State.
            var writer = (ContainerWriterModel)SubtitleWriterModel.Create(output, uint.MaxValue, null, out messages);
            // The reader must be attached before it is configured.
            writer.Attach(new IStreamSource[] { reader });
            Assert.True(reader.Configure());
            writer.Start(out messages);
            Assert.Empty(messages);
            int transportId;
            // Transport id 7 from the container's selection must reach the writer's Id property
            // once Start has run.
            writer.Writer.GetProperty(ContainerProperty.ManzanitaContainerWriter.Id, out transportId);
            Assert.Equal(7, transportId);
            Assert.All(reader.Start(out messages), t => Assert.True(t.Join(10000)));
            writer.End(out messages);
            reader.End(out messages);

            Assert.Empty(messages);
            Assert.Equal(Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleRenderState.Success, writer.State);
            // Only lines containing a tab are compared, so the file's other lines are ignored.
            Assert.Equal(new[] { "01:00:00;00\tHELLO", "01:00:01;00\tWORLD" },
                System.IO.File.ReadAllLines(dir + "out.srt").Where(l => l.Contains("\t")));
        }

        // The end of an empty MCC stream came as its first sample and threw; a time code
        // parameter without a value threw in Configure.
        [Fact]
        public void F4_SubtitleTracksTakeAnEmptyMccStreamAndAnUnsetTimeCode()
        {
            var output = new Output { Media = new Obratia.Soa.Vocabulary.Media() };
            // Builds the MCC writer directly from a path, format and streams, without going
            // through Create.
            var mcc = new ContainerWriterModel(dir + "out.mcc", ContainerFormat.MCC, SubtitleContainer().Streams, new CProperties(), output);
            var properties = new CSubtitleProperties();
            properties.SetTimeScale(30000);
            mcc.WriterStreams.First().Begin(null, properties, null);
            MessageList messages;
            mcc.Start(out messages);
            // A null sample sent as the first write is the end of an empty stream and must
            // succeed.
            Assert.True(mcc.WriterStreams.First().Write(null, null, out messages).dibResult.Succeeded());

            Stream stream = SubtitleContainer().Streams[0];
            // A time code parameter is added without any value.
            stream.Parameters.Add(new Parameter(Ids.TimeCodeParam, typeof(Obratia.Soa.Media.TimeCode)));
            var mov = new ContainerWriterModel(dir + "out.mov", ContainerFormat.MOV, new[] { stream }, new CProperties(), output);
            var overlay = new CVideoProperties();
            overlay.SetWidth(1920);
            overlay.SetHeight(1080);
            mov.WriterStreams.First().Begin(null, overlay, null);
            // Starting with the unset time code must leave no messages.
            mov.Start(out messages);
            Assert.Empty(messages);
        }

        [Fact]
        public void F4_TransportStreamTracksTakeTheirIntPidAndDescriptorBytes()
        {
            var video = new Stream { Name = "Video 1", Essence = EssenceType.Video, Enabled = true };
            // The descriptor is given as space-separated hex text.
            video.Parameters.Add(new Parameter(Ids.VideoDescriptor5Param, typeof(string)) { Value = "0A 1B 2C" });
            var audio = new Stream { Name = "Audio 1", Essence = EssenceType.Audio, Enabled = true };
            audio.Parameters.Add(new Parameter(Ids.PidParam, typeof(int)) { Value = 257 });
            audio.Parameters.Add(new Parameter(Ids.AudioDescriptor1Param, typeof(string)) { Value = "0A 1B 2C" });
            var writer = new ContainerWriterModel(dir + "out.ts", ContainerFormat.MPEG2_TS, new[] { video, audio }, new CProperties(), null);
            writer.WriterStreams.First().Begin(null, new CVideoProperties(), null);
            // The video track begins with no stream model, and the audio track begins with one.
            writer.WriterStreams.Last().Begin(StreamModel.Create(audio, 1), new CAudioProperties(), null);
            MessageList messages;
            writer.Start(out messages);

            // The stand-in writer keeps each track's properties in its private media list.
            var media = (List<KeyValuePair<string, CMediaProperties>>)typeof(CContainerWriter)
                .GetField("media", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(writer.Writer);
            // Copies a byte-array property from native memory into a managed array.
            Func<int, string, byte[]> bytes = (m, name) =>
            {
                CByteArray array = media[m].Value.GetProperty(name).ToByteArray();
                var copy = new byte[array.GetLength()];
                Marshal.Copy(array.GetData(), copy, 0, copy.Length);
                return copy;
            };
            // The PID parameter (257) must arrive as an integer property.
            Assert.Equal(257, media[1].Value.GetProperty(MediaProperty.Mpeg2TransportStreamPid).ToInt32());
            // "0A 1B 2C" must become the three bytes 0x0A, 0x1B and 0x2C.
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0x2C }, bytes(0, ContainerProperty.ManzanitaContainerWriter.VideoDescriptor5));
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0x2C }, bytes(1, ContainerProperty.ManzanitaContainerWriter.AudioDescriptor1));
        }
    }
}
