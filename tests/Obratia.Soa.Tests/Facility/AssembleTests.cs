/*
 * Drives the transcoder's assembly pieces directly: a metadata inserter merging a matte range onto
 * a main video queue, the channel map of an audio assemble processor, and a keyframe encoder
 * writing the frame found at a timecode. Video and Frames build the shared fixtures: 64x36 video
 * with a 30000/1001 frame rate, and 29.97 drop-frame timecodes counted in frames. The inserter
 * test reads on a worker task with a timeout, so a merge that never ends fails the test instead of
 * hanging it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Obratia.Dib;
using Obratia.Soa.Facility.Transcoder;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Media;
using Xunit;

namespace Obratia.Soa.Tests.Facility
{
    // F8: insert metadata for matte ranges, map audio channels; F9: keyframe thumbnails.
    public class AssembleTests
    {
        static CVideoProperties Video(uint format)
        {
            var video = new CVideoProperties();
            video.SetFormat(format);
            video.SetWidth(64);
            video.SetHeight(36);
            video.SetTimeScale(30000);
            video.SetFrameDuration(1001);
            return video;
        }

        static TimeCode Frames(int frames)
        {
            return new TimeCode(29.97, true) { TotalFrames = frames };
        }

        [Fact]
        public void F8_MatteRangeAfterTheEndStillGetsItsGeneratedFrames()
        {
            var main = new ThreadSafeQueue<CMediaSample>(10);
            main.Enqueue(new CVideoSample(CVideoSample.I, 1001));
            main.Enqueue(new CVideoSample(CVideoSample.I, 1001));
            main.Enqueue(null);
            var matte = new InsertRangeModel("matte", 0, Frames(3))
            {
                AssembleFormat = (int)Capability.AssembleFormat.ASSEMBLE_MATTE,
                InsertTime = Frames(10),
                GenerateMetadata = true,
                MainStreamProperties = Video(VideoFormat.Planar420YUV)
            };

            // The inserter gets an MplConverter for merging the generated metadata; after Start,
            // ReadSample hands out the merged samples.
            var inserter = CMetadataInserter.Create(ref main, new AssembleRangeModel[] { matte });
            var merge = CMetadataConverterInventory.CreateInstance(FilterType.MplConverter);
            inserter.SetMergeMpl(ref merge);
            inserter.Start();

            var read = Task.Run(() =>
            {
                int count = 0;
                while (inserter.ReadSample() != null)
                {
                    count++;
                }
                return count;
            });
            // The wait is bounded at ten seconds, and Result is read only after Wait has returned
            // true.
            Assert.True(read.Wait(10000), "the inserter never ended the merge");
            Assert.Equal(2 + 3, read.Result);
        }

        [Fact]
        public void F8_AudioChannelsWrapAtTheSourceChannelCount()
        {
            var source = new CAudioProperties();
            source.SetChannels(2);
            var target = new CAudioProperties();
            target.SetChannels(6);
            // mixConverter is private, so reflection reads it from a processor mapping 2 source
            // channels onto 6; the expected 1,2,1,2,1,2 means target i takes source i % 2 + 1, for
            // example target 4 takes 1.
            var mix = (CAudioConverter)typeof(AudioAssembleProcessor).GetField("mixConverter", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(new AudioAssembleProcessor(source, target));
            Assert.Equal(new[] { 1, 2, 1, 2, 1, 2 },
                Enumerable.Range(0, 6).Select(i => mix.GetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(i)).ToInt32()));
        }

        [Fact]
        public void F9_KeyframeAtTheTimeCodeIsEncodedToTheFile()
        {
            // With TimeCode at frame 2, only the third of the four samples matches; each payload
            // is its frame number followed by 1, 2, 3, so the file holding exactly 2, 1, 2, 3
            // shows the bytes are written unchanged for this input.
            var encoder = new KeyframeEncoder
            {
                FileExtension = "jpg",
                FrameWidth = 64,
                FrameHeight = 36,
                ImageQuality = 80,
                CaptureMode = 0,
                TimeCode = Frames(2)
            };
            Assert.True(encoder.Configure(Video(VideoFormat.Planar420YUV)).Succeeded());
            Assert.True(encoder.IsKeyframeEncoder());
            string path = Path.Combine(Path.GetTempPath(), "f9-" + Guid.NewGuid().ToString("N") + ".jpg");

            try
            {
                for (int frame = 0; frame < 4; frame++)
                {
                    var sample = new CVideoSample(CVideoSample.I, 1001);
                    CByteArray bytes;
                    var data = new byte[] { (byte)frame, 1, 2, 3 };
                    CByteArray.FromByteArray(data, data.Length, out bytes);
                    sample.SetDataReference(new CBufferDataReference(bytes));
                    if (encoder.IsMatchingTimecode(ref sample))
                    {
                        CVideoSample uncompressed;
                        encoder.Prepare(ref sample, out uncompressed);
                        encoder.Write(ref uncompressed, ref path);
                    }
                }

                Assert.Equal(new byte[] { 2, 1, 2, 3 }, File.ReadAllBytes(path));
            }
            finally
            {
                // File.Delete does not throw for a path that was never written, so cleanup also
                // works when no frame matched.
                File.Delete(path);
                encoder.End();
            }
        }
    }
}
