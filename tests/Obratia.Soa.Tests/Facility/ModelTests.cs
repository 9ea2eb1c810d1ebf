/*
 * Tests stream and reader models. Samples pass from a producer through a stream model's queue to
 * its targets, and a reader model parses a small caption text file into subtitle samples.
 * Collector records each payload as UTF-8 text and marks the end when a null sample arrives.
 * Answering returns a fixed result code and message for every write. xUnit makes one instance per
 * test, so each test gets its own temporary directory, created in the constructor and deleted
 * recursively in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Obratia.Dib;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Vocabulary;
using Xunit;
using Stream = Obratia.Soa.Vocabulary.Stream;

namespace Obratia.Soa.Tests.Facility
{
    // F3: read a media container into stream models.
    public class ModelTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance keeps tests that run in parallel from sharing files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "f3-" + Guid.NewGuid().ToString("N"));

        public ModelTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        // The downstream end of a stream model: keeps every payload and the end of stream.
        class Collector : IStreamTarget
        {
            public readonly List<string> Payloads = new List<string>();
            public bool Ended;
            /// <summary>
            /// Keeps the properties given in Begin so a test can inspect them.
            /// </summary>
            public CMediaProperties Properties;

            public void Initialize(StreamModel stream, MessageList messages) { }

            public void Begin(StreamModel stream, CMediaProperties property, MessageList messages) { Properties = property; }

            public TResult Write(StreamModel stream, CMediaSample sample, out MessageList messages)
            {
                messages = new MessageList();
                if (sample == null)
                {
                    Ended = true;
                }
                else
                {
                    // Copies the locked native buffer into managed bytes before the reference is
                    // released.
                    using (var data = sample.GetLockedDataReference())
                    {
                        var bytes = new byte[data.GetLength()];
                        Marshal.Copy(data.GetData(), bytes, 0, bytes.Length);
                        Payloads.Add(Encoding.UTF8.GetString(bytes));
                    }
                }
                return new TResult();
            }
        }

        // A target that answers every write with the given result and messages.
        class Answering : IStreamTarget
        {
            public TResult.EResultCodes Code;
            public string Message;

            public void Initialize(StreamModel stream, MessageList messages) { }

            public void Begin(StreamModel stream, CMediaProperties property, MessageList messages) { }

            public TResult Write(StreamModel stream, CMediaSample sample, out MessageList messages)
            {
                // A null Message produces a null list, not an empty one.
                messages = Message == null ? null : new MessageList { Message };
                return new TResult(Code);
            }
        }

        // A failure code reached no message, a later target's empty answer replaced an earlier
        // one's messages, and after a message the worker left a capped producer waiting.
        [Fact]
        public void F3_StreamModelKeepsTargetMessagesAndDrainsItsQueue()
        {
            var failing = StreamModel.Create(new Stream { Name = "Video 1" }, 1);
            // The first target fails and the second answers with no messages. The failure must
            // still produce exactly one "failed to write" message.
            failing.AddTarget(new Answering { Code = TResult.EResultCodes.RC_FAIL });
            failing.AddTarget(new Answering());
            var reporting = StreamModel.Create(new Stream { Name = "Video 2" }, 1);
            // The first target reports "late" and the next answers with nothing. "late" must
            // survive.
            reporting.AddTarget(new Answering { Message = "late" });
            reporting.AddTarget(new Answering());

            foreach (var stream in new[] { failing, reporting })
            {
                var worker = stream.Start();
                // Submits six samples and then null as the end of stream. The timed Wait and Join
                // fail the test if either the producer or the worker is left blocked.
                var producer = System.Threading.Tasks.Task.Run(() =>
                {
                    for (int i = 0; i < 6; ++i)
                    {
                        stream.Submit(new CVideoSample(CVideoSample.I, 1001));
                    }
                    stream.Submit(null);
                });
                Assert.True(producer.Wait(10000));
                Assert.True(worker.Join(10000));
            }

            Assert.Contains("failed to write", Assert.Single(failing.Messages).MessageValue);
            Assert.Equal("late", Assert.Single(reporting.Messages).MessageValue);
        }

        [Fact]
        public void F3_ReaderModelHandsItsSamplesOn()
        {
            string path = Path.Combine(dir, "captions.scc");
            System.IO.File.WriteAllText(path, "format=SCC\ntimecode=01:00:00;00\n00:00:00;00\tHELLO\n00:00:01;00\tWORLD\n");
            var bytes = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleStreamX.ToByteArray();
            // Sets one byte of the subtitle stream identifier, the same way WriterTests builds its
            // first subtitle stream.
            bytes[4] = 1;
            var container = new Container();
            container.Streams.Add(new Stream { Identifier = new Guid(bytes), Name = "Subtitle 1", Essence = EssenceType.Subtitle, Enabled = true });
            var media = new Obratia.Soa.Vocabulary.Media();
            var file = new Obratia.Soa.Vocabulary.File();
            file.SetLocation(new Uri(path));
            media.Files.Add(file);

            MessageList messages;
            var reader = ReaderModel.Create(ContainerFormat.SCC, media, container, TranscoderType.Undefined, out messages);
            Assert.Empty(messages);
            var target = new Collector();
            // Attaches the collector to every stream source found under "Subtitle 1".
            foreach (var stream in reader.GetStreamSources("Subtitle 1", true))
            {
                stream.AddTarget(target);
            }

            // Configure has to succeed before Start.
            Assert.True(reader.Configure());
            var threads = reader.Start(out messages);
            // Start can return null entries, so only real threads are joined.
            Assert.All(threads.Where(t => t != null), t => Assert.True(t.Join(10000)));
            reader.End(out messages);

            // Only the caption text reaches the target; the time code columns are dropped.
            Assert.Equal(new[] { "HELLO", "WORLD" }, target.Payloads);
            Assert.True(target.Ended);
            Assert.Empty(messages);
        }
    }
}
