/*
 * Checks the subtitle render capability's listing of components by kind and the protected builders
 * of the transcoder Capability base. Enumerate takes a kind Guid from Component.GetKind and
 * returns one XML string per component. The tests deserialize these with Document.DeserializeAs to
 * inspect identifiers, containers and parameters. Builders derives from Capability only to reach
 * its protected factory methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Transcoder;
using Obratia.Soa.Vocabulary;
using Xunit;
using SubtitleTranscoder = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Transcoder;
using Ids = Obratia.Soa.Facility.Transcoder.Vocabulary;

namespace Obratia.Soa.Tests.Facility
{
    // F1: the subtitle facility's components of a kind as XML; F11: the capability builders.
    // The Writer kind is not listed here: its style selection (RenderCapability.CreateSubtitleStyleSelection)
    // names WPF's System.Windows.Media.Color and fails to JIT under Mono (PresentationCore missing).
    public class CapabilityTests
    {
        [Fact]
        public void F1_EnumerateListsTheComponentsOfAKindAsXml()
        {
            var capability = new RenderCapability();

            // Sixteen reader XML strings deserialize to sixteen distinct identifiers, so no reader
            // is listed twice, and each one must carry a Container.
            List<string> readers = capability.Enumerate(Component.GetKind(typeof(Reader)));
            Assert.Equal(16, readers.Count);
            var back = readers.Select(xml => Document.DeserializeAs<Reader>(xml)).ToList();
            Assert.Equal(16, back.Select(r => r.Identifier).Distinct().Count());
            Assert.Contains(back, r => r.Identifier == Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.SccContainerReaderIdentifier);
            Assert.All(back, r => Assert.NotNull(r.Container));

            // Single demands exactly one transcoder of that kind.
            var transcoder = Document.DeserializeAs<SubtitleTranscoder>(
                capability.Enumerate(Component.GetKind(typeof(SubtitleTranscoder))).Single());
            Assert.Equal(Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.SubtitleTranscoderIdentifier, transcoder.Identifier);

            Assert.Single(capability.Enumerate(Component.GetKind(typeof(Configuration))));
            // A random kind Guid matches nothing and gives an empty list rather than an error.
            Assert.Empty(capability.Enumerate(Guid.NewGuid()));
        }

        [Fact]
        public void F1_ReaderStreamBitRateDefaultsToItsOwnStartingValue()
        {
            // A subtitle stream's bit rate starts at 64 kbps; resetting it must not give the video 9000.
            var xml = new RenderCapability().Enumerate(Component.GetKind(typeof(Reader)))[1];
            var reader = Document.DeserializeAs<Reader>(xml);
            // Searches every stream of the second listed reader and takes the first parameter with
            // the Bitrate identifier.
            var bitrate = reader.Container.Streams.SelectMany(s => s.Parameters).First(p => p.Identifier == Ids.Bitrate);
            Assert.Equal(64, bitrate.Value);
            Assert.Equal(64, bitrate.DefaultValue);
        }

        [Fact]
        public void F11_EnumChoicesAreOfferedByTheirTextAndParseBack()
        {
            var parameter = new Parameter(Ids.LanczosSensitivityParam, typeof(string), true);
            // Choices are stored as enum text: Balanced becomes the default string and the
            // parameter becomes exclusive, and a display text such as "Avoid Visual Artifacts
            // (smooth)" parses back to Smooth.
            Capability.AddEnumParameterValues(parameter, typeof(Capability.LanczosSensitivity), Capability.LanczosSensitivity.Balanced, true);

            Assert.True(parameter.IsExclusive);
            Assert.Equal("Balanced", parameter.DefaultValue);
            parameter.SetValue("Avoid Visual Artifacts (smooth)");
            Assert.Equal(Capability.LanczosSensitivity.Smooth, parameter.Parse<Capability.LanczosSensitivity>());
        }

        /// <summary>
        /// Exposes Capability's protected builders; Offset is called on an instance, the others
        /// statically.
        /// </summary>
        class Builders : Capability
        {
            public static Collection Hdr() { var c = new Collection(); AddStaticHdrMetadata(c, 0); return c; }

            /// <summary>
            /// The AFD builder takes its order counter by ref, so a local starting at 0 is passed.
            /// </summary>
            public static Filter Afd() { int order = 0; return CreateAfdProcessingFilter(ref order); }

            public static Filter Image() { return CreateImageProcessingFilter(0); }

            public Filter Offset() { return CreateAudioOffsetFilter(0); }
        }

        [Fact]
        public void F11_HdrLimitsKeepTheirDefaultsAndTheAfdFilterIsMetadata()
        {
            var hdr = Builders.Hdr();
            // The expected 0 and 0.0 also pin the stored types as int and double, since boxed
            // values of different types are not equal.
            Assert.Equal(0, hdr.Parameters.First(p => p.Identifier == Ids.HdrMetadataMaxCLL).DefaultValue);
            Assert.Equal(0.0, hdr.Parameters.First(p => p.Identifier == Ids.HdrMetadataMaxMasterLuminance).DefaultValue);
            Assert.Equal(EssenceType.Metadata, Builders.Afd().Essence);
        }

        [Fact]
        public void F11_AudioOffsetStartsAtZeroAndImageProcessingOffersDynamicRange()
        {
            Assert.Equal(0, new Builders().Offset().Parameters.Single(p => p.Identifier == Ids.AudioOffsetParam).Value);
            // The image-processing filter must list a selection with this name among its
            // Selections.
            Assert.Contains(Builders.Image().Selections, s => s.Name == "Dynamic Range Correction");
        }
    }
}
