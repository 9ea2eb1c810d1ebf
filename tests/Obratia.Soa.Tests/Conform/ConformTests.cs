/*
 * Drives the subtitle conform service end to end through its service contract, using a fresh
 * ConformService in each using block. Each test edits the sample inputs under service.Dir or the
 * Composition, then calls Run, which configures and then starts the job. It then reads Status, the
 * result document or the files under out/. Caption files are compared through Samples, which keeps
 * only timed lines. Later tests cover the lifecycle calls (Pause, Resume, Truncate, Shutdown,
 * Terminate) and component listing, and check that the process exits within five seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Vocabulary;
using Xunit;
using SF = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory;

namespace Obratia.Soa.Tests.Conform
{
    /// <summary>
    /// The conform service as a host drives it: a real SubtitleConform.exe process per test,
    /// called through ISubtitleConform over net.tcp.
    /// </summary>
    public class ConformTests
    {
        // What the sample's segments imply: A 01:00:04-01:00:14 then B 02:00:06-02:00:17, laid
        // end to end from 01:00:00;00 (A2 at +1 s, A3 at +8 s, B2 at 10+2 s, B3 at 10+9 s).
        static readonly string[] Expected =
        {
            "01:00:01;00\tA2 first kept caption",
            "01:00:08;00\tA3 second kept caption",
            "01:00:12;00\tB2 third kept caption",
            "01:00:19;00\tB3 fourth kept caption",
        };

        /// <summary>
        /// Keeps only the lines holding a tab, which are the timecode-and-text caption lines.
        /// Header lines such as stream=, framerate= and timecode= have no tab, so the comparison
        /// ignores them.
        /// </summary>
        static string[] Samples(string path)
        {
            return System.IO.File.ReadAllLines(path).Where(l => l.Contains("\t")).ToArray();
        }

        /// <summary>
        /// Sends the composition as its serialized string and then starts the job; every test that
        /// runs a job makes these two calls in this order. Status is read straight after this
        /// returns, with no wait, so the tests depend on Start having settled the job's state.
        /// </summary>
        static void Run(ConformService service, Composition composition)
        {
            service.Channel.ConfigureWithString(composition.Serialize());
            service.Channel.Start();
        }

        /// <summary>
        /// WaitForExit returns false once 5000 ms pass, so a process that lingers fails the
        /// assertion instead of hanging the test.
        /// </summary>
        static void ShutdownEndsTheProcess(ConformService service)
        {
            service.Channel.Shutdown();
            Assert.True(service.Process.WaitForExit(5000), "the service process did not exit after Shutdown");
        }

        [Fact]
        public void S1_TheProcessHostsTheContractAndGivesItsOwnId()
        {
            using (var service = new ConformService())
            {
                Assert.Equal(service.Process.Id, service.Channel.GetProcessId());
                // The answer is the process's, not the calling thread's: a second channel gets it too.
                Assert.Equal(service.Process.Id, service.Connect().GetProcessId());
            }
        }

        [Fact]
        public void S2_ConformWritesTheSegmentsCaptionsTrimmedAndRetimedInSequenceOrder()
        {
            using (var service = new ConformService())
            {
                Run(service, service.Composition());

                Assert.Equal(SubtitleConformState.Succeeded, service.Status().State);
                // The same Expected lines must appear in all three text dumps, so every writer
                // places the captions on the same timeline from the sequence start.
                foreach (string name in new[] { "conformed.scc.txt", "conformed.mcc.txt", "conformed.imsc.txt" })
                    Assert.Equal(Expected, Samples(service.Dir + "out/" + name));
            }
        }

        [Fact]
        public void S2_ASegmentOfMixedRatesIsTrimmedAlikeAtAnyMinuteOfTheHour()
        {
            using (var service = new ConformService())
            {
                // 30 fps video, 25 fps captions: a head at hh:mm:00:15 (x.5 s) falls in caption
                // frame hh:mm:00:12 (x.48-x.52 s) and a tail at hh:mm:05:15 in frame hh:mm:05:12,
                // past the hour by 20 minutes as by 40.
                System.IO.File.WriteAllText(service.Dir + "clipC.video.txt",
                    "stream=video\nframerate=30/1\ntimecode=01:00:00:00\n01:00:00:00\t\n01:59:59:29\t\n");
                System.IO.File.WriteAllText(service.Dir + "clipC.scc.txt",
                    "stream=subtitle\nformat=SCC\nframerate=25/1\ntimecode=01:00:00:00\n" +
                    "01:20:00:12\tX1\n01:20:01:00\tX2\n01:20:05:12\tX3\n01:40:00:12\tY1\n01:40:01:00\tY2\n01:40:05:12\tY3\n");
                // {0} takes the minute, so the two segments cut the same clip at 01:20 and 01:40.
                // Each runs from 30 fps frame 15 (0.5 s) to 05:15 (5.5 s).
                string segment = "<ts:Segment><ts:Video source=\"C\"><ts:Head><ts:Edit time=\"01:{0}:00:15\" /></ts:Head>" +
                    "<ts:Tail><ts:Edit time=\"01:{0}:05:15\" /></ts:Tail></ts:Video></ts:Segment>";
                System.IO.File.WriteAllText(service.Dir + "edit.cml",
                    "<ts:Playlist xmlns:ts=\"Obratia.Soa.Facility.Playlist\"><ts:Source identifier=\"C\"><ts:File location=\"clipC.video.txt\" />" +
                    "<ts:Subtitle><ts:File location=\"clipC.scc.txt\" /></ts:Subtitle></ts:Source><ts:Sequence>" +
                    String.Format(segment, "20") + String.Format(segment, "40") +
                    "</ts:Sequence><ts:Target><ts:Timecode time=\"01:00:00:00\" /></ts:Target></ts:Playlist>");

                Run(service, service.Composition());

                Assert.Equal(SubtitleConformState.Succeeded, service.Status().State);
                // X1 (0.48 s) sits in the head's caption frame and is kept, and X2 at 1.0 s lies
                // inside the cut. X3 (5.48 s) sits in the tail's caption frame and is dropped. Y1
                // to Y3 trace the same way, which gives X1, X2, Y1, Y2 at either minute.
                Assert.Equal(new[] { "X1", "X2", "Y1", "Y2" }, Samples(service.Dir + "out/conformed.mcc.txt").Select(l => l.Split('\t')[1]));
            }
        }

        [Fact]
        public void S2_AnSccConformOfA25FpsSourceStartsAtTheSequenceStart()
        {
            using (var service = new ConformService())
            {
                // Source A's captions at 25 fps, B's left at 29.97: the SCC leaves at 29.97 drop
                // frame from 01:00:00;00 like the other outputs.
                string clipA = service.Dir + "clipA.scc.txt";
                // Setting 25/1 and turning every ';' into ':' rewrites clip A's file as a non-drop
                // 25 fps source. The SCC output must still match Expected.
                System.IO.File.WriteAllText(clipA, System.IO.File.ReadAllText(clipA)
                    .Replace("framerate=30000/1001", "framerate=25/1").Replace(';', ':'));

                Run(service, service.Composition());

                Assert.Equal(SubtitleConformState.Succeeded, service.Status().State);
                Assert.Equal(Expected, Samples(service.Dir + "out/conformed.scc.txt"));
            }
        }

        [Fact]
        public void S2_AnUnknownWriterReachesTheHostAsAnErrorAndTheServiceStillShutsDown()
        {
            using (var service = new ConformService())
            {
                Composition composition = service.Composition();
                // A fresh Guid on the second output's writer matches no known writer, so Start
                // must fail.
                composition.Outputs[1].Writer.Identifier = Guid.NewGuid();

                service.Channel.ConfigureWithString(composition.Serialize());
                // ThrowsAny accepts FaultException or any subclass of it, such as a typed
                // FaultException<T>.
                var fault = Assert.ThrowsAny<FaultException>(() => service.Channel.Start());
                Assert.Contains("Unknown output container", fault.Message);

                // A fault may end the session; the host then talks over a new channel.
                service.Channel = service.Connect();
                SubtitleConformStatus status = service.Status();
                Assert.Equal(SubtitleConformState.Failed, status.State);
                Assert.Contains(status.Messages, m => m.MessageValue.Contains("Unknown output container"));
                ShutdownEndsTheProcess(service);
            }
        }

        [Fact]
        public void S2_AnUnsupportedEditModeFailsTheJobAndWritesNothing()
        {
            using (var service = new ConformService())
            {
                string cml = service.Dir + "edit.cml";
                // Only the mode attribute changes, with the same time, so the failure comes from
                // the ripple mode itself.
                System.IO.File.WriteAllText(cml, System.IO.File.ReadAllText(cml).Replace("mode=\"relative\" time=\"00:00:06;00\"", "mode=\"ripple\" time=\"00:00:06;00\""));

                Run(service, service.Composition());

                Assert.Equal(SubtitleConformState.Failed, service.Status().State);
                // The out directory does not exist at all, which shows the job failed before any
                // output folder or file was made.
                Assert.False(Directory.Exists(service.Dir + "out"));
                ShutdownEndsTheProcess(service);
            }
        }

        [Fact]
        public void S2_ACompositionOnItsLastPassSucceedsWithoutWriting()
        {
            using (var service = new ConformService())
            {
                Composition composition = service.Composition();
                // CurrentPass equal to TotalPasses marks this as the last pass. The job must still
                // succeed, yet it creates no out directory.
                composition.Configuration.CurrentPass = composition.Configuration.TotalPasses;

                Run(service, composition);

                Assert.Equal(SubtitleConformState.Succeeded, service.Status().State);
                Assert.False(Directory.Exists(service.Dir + "out"));
                ShutdownEndsTheProcess(service);
            }
        }

        [Fact]
        public void S3_StatusResultAndOutputMediaNameTheWrittenFiles()
        {
            using (var service = new ConformService())
            {
                Composition composition = service.Composition();
                Run(service, composition);

                SubtitleConformStatus status = service.Status();
                Assert.Equal(SubtitleConformState.Succeeded, status.State);
                Assert.Equal(100, status.PercentComplete);
                Assert.Empty(status.Messages);

                // The result document must list the same output media identifiers, in the same
                // order, as the composition that was sent.
                var result = (Composition)Document.Deserialize(typeof(Composition), service.Channel.GetResultString());
                Assert.Equal(composition.Outputs.Select(o => o.Media.Identifier), result.Outputs.Select(o => o.Media.Identifier));

                foreach (Output output in composition.Outputs)
                {
                    // Assert.Single requires exactly one chunk: a serialized File whose location
                    // is resolved against the output media's location URI. LocalPath then turns
                    // the combined file URI back into a disk path.
                    List<string> chunk = service.Channel.GetOutputMediaString(output.Media.Identifier);
                    var file = (Obratia.Soa.Vocabulary.File)Document.Deserialize(typeof(Obratia.Soa.Vocabulary.File), Assert.Single(chunk));
                    string written = new Uri(output.Media.Location.Value, file.Location.Value).LocalPath;
                    Assert.Equal(Expected, Samples(written));
                    // Handed out once: the next chunk is empty.
                    Assert.Empty(service.Channel.GetOutputMediaString(output.Media.Identifier));
                }
            }
        }

        [Fact]
        public void S4_PauseResumeTruncateAnswerAndShutdownEndsTheProcess()
        {
            using (var service = new ConformService())
            {
                Run(service, service.Composition());

                // Pause answers true even though the job has already finished, and Resume and
                // Truncate must leave the state at Succeeded.
                Assert.True(service.Channel.Pause());
                service.Channel.Resume();
                service.Channel.Truncate();
                Assert.Equal(SubtitleConformState.Succeeded, service.Status().State);
                ShutdownEndsTheProcess(service);
            }
        }

        [Fact]
        public void S4_ShutdownBeforeAnyJobAndTerminateEndTheProcess()
        {
            // Shutdown with no job ever configured must still end the process.
            using (var service = new ConformService())
                ShutdownEndsTheProcess(service);

            using (var service = new ConformService())
            {
                try
                {
                    // Only communication and timeout errors are tolerated here; any other
                    // exception from Terminate still fails the test.
                    service.Channel.Terminate();
                }
                catch (Exception e) when (e is CommunicationException || e is TimeoutException)
                {
                    // The process may go before its reply does.
                }
                Assert.True(service.Process.WaitForExit(5000), "the service process did not exit after Terminate");
            }
        }

        [Fact]
        public void S5_CreateComponentListsTheConformComponentsOfAKind()
        {
            using (var service = new ConformService())
            {
                // CreateComponent takes a kind Guid and returns each matching component as a
                // serialized string. For writers, the three conform writers must come back in SCC,
                // MCC, IMSC order.
                List<string> writers = service.Channel.CreateComponent(Component.GetKind(typeof(Writer)));
                Assert.Equal(
                    new[] { SF.ConformSccContainerWriterIdentifier, SF.ConformMccContainerWriterIdentifier, SF.ConformImscContainerWriterIdentifier },
                    writers.Select(x => ((Writer)Document.Deserialize(typeof(Writer), x)).Identifier));

                // Exactly one configuration component exists, and it deserializes as
                // Configuration.
                string configuration = Assert.Single(service.Channel.CreateComponent(Component.GetKind(typeof(Configuration))));
                Assert.IsType<Configuration>(Document.Deserialize(typeof(Configuration), configuration));

                // An unknown kind yields an empty list rather than an exception.
                Assert.Empty(service.Channel.CreateComponent(Guid.NewGuid()));
            }
        }
    }
}
