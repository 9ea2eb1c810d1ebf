/*
 * Checks how transcoder configuration classes turn vocabulary parameters, filters and selections
 * into engine property sets and compressors, and how the summary and error helpers report results.
 * Param, Choose, H264 and Video build minimal inputs: a parameter with its value set, a selection
 * with its collection chosen, an H.264 configuration that holds only codec parameters, and video
 * properties with format, size, time base and square pixels. Each test runs one conversion and
 * then reads back a property by its CodeBookProperty name, either from the compressor or from the
 * named CProperties the conversion filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obratia.Dib;
using Obratia.Soa.Facility.Transcoder;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Vocabulary;
using Xunit;
using Ids = Obratia.Soa.Facility.Transcoder.Vocabulary;
using Stream = Obratia.Soa.Vocabulary.Stream;

namespace Obratia.Soa.Tests.Facility
{
    // F5: parameters and filters become engine property sets; F6: the compressor and converter
    // chain; F7: caption conversion settings; F10: summaries and messages.
    public class ConfigurationTests
    {
        /// <summary>
        /// Builds a parameter of the given type with its Value already set.
        /// </summary>
        static Parameter Param(Guid id, Type type, object value)
        {
            return new Parameter(id, type, true) { Value = value };
        }

        static Selection Choose(string name, Collection collection)
        {
            var selection = new Selection { Name = name };
            selection.Collections.Add(collection);
            // Marks the collection as chosen through SelectedCollection, rather than by
            // identifier.
            selection.SelectedCollection = collection;
            return selection;
        }

        static H264Configuration H264(params Parameter[] codecParameters)
        {
            var codec = new Codec();
            foreach (var p in codecParameters)
            {
                codec.Parameters.Add(p);
            }
            // Every part except the codec is empty or null, so only codec parameters can reach the
            // compressor.
            return new H264Configuration(new Parameter[0], new Filter[0], null, new ParameterSetCollection[0], new Selection[0], codec);
        }

        /// <summary>
        /// Frame rate is timeScale divided by frameDuration; for example, 30000 and 1001 give about
        /// 29.97 fps. The format defaults to planar 4:2:0 YUV, and pixels are square (1:1).
        /// </summary>
        static CVideoProperties Video(int width, int height, long timeScale, long frameDuration, uint format = VideoFormat.Planar420YUV)
        {
            var properties = new CVideoProperties();
            properties.SetFormat(format);
            properties.SetWidth(width);
            properties.SetHeight(height);
            properties.SetTimeScale(timeScale);
            properties.SetFrameDuration(frameDuration);
            properties.SetPixelAspectRatio(new Rational32 { numerator = 1, denominator = 1 });
            return properties;
        }

        [Fact]
        public void F5_H264ParametersBecomeEngineProperties()
        {
            var configuration = H264(Param(Ids.Bitrate, typeof(int), 8000), Param(Ids.KeyFrameInterval, typeof(int), 30));

            var compressor = configuration.CreateCompressor(Video(1920, 1080, 30000, 1001), new Dictionary<Stream, StreamModel>(), null);

            // The engine bit rate is 1000 times the parameter value, so 8000 becomes 8000000.
            Assert.Equal(8000000L, compressor.GetProperty(CodeBookProperty.VideoCompressor.BitRate).ToInt64());
            // The key frame interval passes through unchanged (30 stays 30).
            Assert.Equal(30, compressor.GetProperty(CodeBookProperty.MainConceptH264Compressor.KeyFrameInterval).ToInt32());
        }

        [Fact]
        public void F5_MotionCompensatedRateChangeIsAnInterpolationCode()
        {
            var filter = new Filter { Identifier = Ids.FrameRateChangesFilterIdentifier };
            filter.Selections.Add(Choose("Conversion Method", new Collection { Identifier = Ids.MotionCompensatedCollection }));
            var named = new CProperties();

            // Choosing the motion-compensated collection must write the interpolation mode into
            // the first property set passed in.
            TranscoderConfiguration.ProcessFrameRateChangesFilter(filter, named, new CProperties());

            var mode = named.GetProperty(CodeBookProperty.VplConverter.UserInterpolationModeChoice);
            // The mode must be an integer variant, not text, and its value must be 5.
            Assert.Equal(CVariant.VariantType.integer, mode.GetVariantType());
            Assert.Equal(5, mode.ToInt32());
        }

        [Fact]
        public void F5_ManualMaskColourIsStudioRangeYCbCr()
        {
            // Builds a resize filter whose manual crop-and-mask collection sets every edge to 0
            // and varies only the mask colour. It runs the filter and returns the mask colour's
            // sub-properties.
            CProperties Mask(string colour)
            {
                var manual = new Collection { Identifier = Ids.CropMaskManualCollection };
                foreach (var id in new[] { Ids.CropTopParam, Ids.CropBottomParam, Ids.CropLeftParam, Ids.CropRightParam,
                    Ids.MaskTopParam, Ids.MaskBottomParam, Ids.MaskLeftParam, Ids.MaskRightParam })
                {
                    manual.Parameters.Add(Param(id, typeof(int), 0));
                }
                manual.Parameters.Add(Param(Ids.MaskColorParam, typeof(string), colour));
                var filter = new Filter { Identifier = Ids.VideoResizeFilterIdentifier };
                filter.Selections.Add(Choose("Cropping and Padding", manual));
                var named = new CProperties();
                TranscoderConfiguration.ProcessResizeFilter(filter, named);
                return named.GetProperty(CodeBookProperty.VplConverter.UserMaskColor).ToProperties();
            }

            // 8-bit studio levels on the engine's 15-bit scale (x128): black is Y 16, white Y 235.
            var black = Mask("Black");
            // Black gives Y = 16 << 7 = 2048. Cb is signed around zero, so black has Cb 0.
            Assert.Equal(16 << 7, black.GetProperty(CodeBookProperty.VplConverter.Y).ToInt32());
            Assert.Equal(0, black.GetProperty(CodeBookProperty.VplConverter.Cb).ToInt32());
            // White must give Y between 235 << 7 = 30080 and 30207, which leaves room for
            // rounding.
            Assert.InRange(Mask("White").GetProperty(CodeBookProperty.VplConverter.Y).ToInt32(), 235 << 7, (236 << 7) - 1);
            // Pure blue must give Cb between 112 << 7 = 14336 and 14463.
            Assert.InRange(Mask("#0000FF").GetProperty(CodeBookProperty.VplConverter.Cb).ToInt32(), 112 << 7, (113 << 7) - 1);
        }

        [Fact]
        public void F5_DvcProHdWidthAndHeightFollowTheProfile()
        {
            var codec = new Codec();
            // The frame size is read from the profile text, so "1440 x 1080" yields width 1440 and
            // height 1080.
            codec.Parameters.Add(Param(Ids.DvcProHDVideoProfile, typeof(string), "1080i 25 (1440 x 1080)"));
            var configuration = new DvcProHDConfiguration(new Parameter[0], new Filter[0], null, new ParameterSetCollection[0], codec);

            Assert.Equal(1440, configuration.GetWidthPixels());
            Assert.Equal(1080, configuration.GetHeightPixels());
        }

        // The lossless compressor was never created; a JPEG 2000 device index went to the
        // platform index; a Compression choice without a profile left the compressor unstarted.
        [Fact]
        public void F6_LosslessAndJpeg2000CompressorsAreCreatedAndStarted()
        {
            var lossless = new ObratiaLosslessConfiguration(new Filter[0], null, new ParameterSetCollection[0], new Parameter[0]);
            // A 4:2:2 source must yield a created compressor whose output format is the 4:2:2 HQ
            // format named in the assert.
            var compressor = (CVideoCompressor)lossless.CreateCompressor(Video(1920, 1080, 25, 1, VideoFormat.Planar422YUV), new Dictionary<Stream, StreamModel>(), null);
            Assert.Equal(VideoFormat.ProRes422_HQ, compressor.GetOutputProperties().GetFormat());

            // The compute-mode collection carries the device index as text ("Device 1").
            var computeMode = new Collection { Identifier = Ids.ComprimatoJpeg2000ComputeModeOpenCL };
            computeMode.Parameters.Add(Param(Ids.ComprimatoJpeg2000DeviceIndex, typeof(string), "Device 1"));
            var codec = new Codec { Identifier = Guid.NewGuid() };
            codec.Selections.Add(Choose("Compute Mode", computeMode));
            codec.Selections.Add(Choose("Compression", new Collection { Identifier = Ids.ComprimatoSubcodecLossless }));
            var stream = new Stream { Name = "Video 1" };
            stream.Codecs.Add(codec);
            stream.SelectedCodec = codec;
            var output = StreamModel.Create(stream, 1);
            // The configuration gets an empty Codec. The compute-mode and compression choices sit
            // on the stream that is passed in through the dictionary.
            var jpeg2000 = new ComprimatoJpeg2000Configuration(new Parameter[0], new Filter[0], null, new ParameterSetCollection[0], new Codec());

            compressor = (CVideoCompressor)jpeg2000.CreateCompressor(Video(1920, 1080, 25, 1), new Dictionary<Stream, StreamModel> { { stream, output } }, null);

            // "Device 1" must become device index 1 on the compressor.
            Assert.Equal(1, compressor.GetProperty(CodeBookProperty.ComprimatoJpeg2000Compressor.DeviceIndex).ToInt32());
            // Creating the compressor also sets the output stream model's properties to the JPEG
            // 2000 format.
            Assert.Equal(VideoFormat.MJPEG2000, ((CVideoProperties)output.Properties).GetFormat());
        }

        [Fact]
        public void F6_AutoColourSpaceFollowsTheSdFrameRate()
        {
            var configuration = H264();
            // Runs colour configuration for a 720x576 input whose colour space is (2, 2, 2). It
            // passes the same input as both source arguments and returns the colour space chosen
            // for the output.
            ColorSpace Auto(long timeScale, long frameDuration)
            {
                var input = Video(720, 576, timeScale, frameDuration);
                input.SetColorSpace(new ColorSpace(2, 2, 2));
                var output = Video(720, 576, timeScale, frameDuration);
                var config = new ColorSpaceConfig();
                configuration.ConfigureColorSettings(input, input, ref config, output);
                return output.GetColorSpace();
            }

            // H.273: 625-line (25 fps) is BT.470BG = 5 for primaries and matrix; 525-line is SMPTE 170M = 6.
            var pal = Auto(25, 1);
            Assert.Equal(5, pal.color_primaries);
            Assert.Equal(5, pal.matrix_coefficients);
            // A 24000/1001 rate (about 23.976 fps) counts as 525-line, and 25/1 counts as
            // 625-line.
            var ntsc = Auto(24000, 1001);
            Assert.Equal(6, ntsc.color_primaries);
            Assert.Equal(6, ntsc.matrix_coefficients);
        }

        [Fact]
        public void F6_AlphaSourceKeepsItsAlphaIn444Rgb()
        {
            // A packed RGBA source keeps its alpha in 64-bit RGBA, while a 4:2:0 YUV source maps
            // to 48-bit RGB.
            Assert.Equal(VideoFormat.PackedRGBA_64, CDibUtils.Get444RGBFormat(Video(1920, 1080, 25, 1, VideoFormat.PackedRGBA)));
            Assert.Equal(VideoFormat.PackedRGB_48, CDibUtils.Get444RGBFormat(Video(1920, 1080, 25, 1, VideoFormat.Planar420YUV)));
        }

        [Fact]
        public void F6_NvidiaFieldOrderAndX265ColourReachTheCompressor()
        {
            var nvidia = new NvidiaConfiguration(new[] { Param(Ids.InterlaceMode, typeof(string), "Progressive") },
                new Filter[0], null, new ParameterSetCollection[0], new Codec());
            var compressor = nvidia.CreateCompressor(Video(1920, 1080, 30000, 1001), new Dictionary<Stream, StreamModel>(), null);
            // The "Progressive" interlace mode must give field order 1.
            Assert.Equal(1, compressor.GetProperty(CodeBookProperty.VideoConverter.FieldOrder).ToInt32());

            var x265 = new X265Configuration(new Filter[0], null, new ParameterSetCollection[0],
                new[] { Param(Ids.X265ColorPrimaries, typeof(string), "BT.709") }, new Selection[0], new Codec());
            compressor = x265.CreateCompressor(Video(1920, 1080, 30000, 1001), new Dictionary<Stream, StreamModel>(), null);
            // The "BT.709" primaries text must become the integer code 1.
            Assert.Equal(1, compressor.GetProperty(CodeBookProperty.H265Compressor.ColorPrimaries).ToInt32());
        }

        [Fact]
        public void F7_CaptionSettingsBecomeNamedProperties()
        {
            var parameters = new[]
            {
                Param(Ids.SubtitleCaptionChannelParam, typeof(string), "Service 2"),
                Param(Ids.TimeCodeParam, typeof(string), "01:00:00;00"),
            };

            // Only parameters are given; the other two arguments are null.
            var configuration = new CiemConfiguration(parameters, null, null);

            // The caption channel label is mapped to the integer 11, not kept as text.
            Assert.Equal(11, configuration.NamedProperties.GetProperty(CodeBookProperty.CiemAnalyzer.SubtitleCaptionChannel).ToInt32());
            // The time code is stored as text under a property name created on the spot.
            Assert.Equal("01:00:00;00", configuration.NamedProperties.GetProperty(PropertyName.Create("Container.TimeCode")).ToString().GetChars());
        }

        [Fact]
        public void F10_SummaryReportsWidthByHeightAspect()
        {
            var video = Video(1920, 1080, 30000, 1001);
            // 1001 × 60 = 60060 ticks at a time scale of 30000, which is 60 frames.
            video.SetDuration(1001 * 60);
            var audio = new CAudioProperties();
            audio.SetChannels(2);

            var summary = CodeBookUtils.CreateSummary(video, new[] { audio });

            // 1920:1080 reduces by 120 to 16:9.
            Assert.Equal(16, summary.Video.AspectWidth.Value);
            Assert.Equal(9, summary.Video.AspectHeight.Value);
            // The rate is compared exactly, so the summary must hold 30000/1001 rounded to 29.97.
            Assert.Equal(29.97, summary.Video.Framerate.Value);
            Assert.Equal(2, summary.Audio.Single().Channels.Value);
        }

        [Fact]
        public void F10_FailedResultBecomesAStreamMessage()
        {
            MessageList messages = null;

            // A successful result returns false and leaves the list null, without allocating it.
            Assert.False(ErrorUtils.CheckMessage("Video 1", "Video compressor", "start", new ResultOK(), ref messages));
            Assert.Null(messages);
            // A failed result returns true and creates the list that holds the message.
            Assert.True(ErrorUtils.CheckMessage("Video 1", "Video compressor", "start", new ResultError("no licence"), ref messages));

            var text = messages.Single().MessageValue;
            Assert.StartsWith("Video compressor associated with stream Video 1 failed to start: ", text);
            Assert.Contains("no licence", text);
        }
    }
}
