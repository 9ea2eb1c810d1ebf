/*
 * Exercises the vocabulary document model: XML serialization and cloning, and Upgrade carrying
 * saved values into a newer template. It also covers PruneForExtract and Extract trimming for
 * export, Validate reporting missing required parameters, and typed Property and Parameter values.
 * NewCodec, NewStream and NewEncoder build small fixtures keyed by the fixed Guids. Identifiers
 * therefore compare equal across serialization and between saved documents and templates. The
 * upgrade tests pair a saved object with a template holding defaults and check which values
 * survive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Obratia.Soa.ComponentModel;
using Obratia.Soa.Reflection;
using Obratia.Soa.Vocabulary;
using Xunit;
using TypeCode = Obratia.Soa.Vocabulary.TypeCode;

namespace Obratia.Soa.Tests.Core
{
    // L1-L5: documents, upgrade, export trim, validation, typed values.
    public class VocabularyTests
    {
        /// <summary>
        /// Fixed identifiers let a saved document and a template share the same ids. TitleId and
        /// MovId also serve as the codec and container ids in the stream fixtures.
        /// </summary>
        static readonly Guid BitrateId = new Guid("6f0b6a43-1d3c-4a47-9d0e-1c2a3b4c5d01");
        static readonly Guid TitleId = new Guid("6f0b6a43-1d3c-4a47-9d0e-1c2a3b4c5d02");
        static readonly Guid MovId = new Guid("6f0b6a43-1d3c-4a47-9d0e-1c2a3b4c5d03");

        static Codec NewCodec()
        {
            var codec = new Codec { Name = "H264", Description = "video" };
            // AddParameter returns the new parameter, so its value is set in the same expression.
            codec.AddParameter(BitrateId, typeof(int)).Value = 8000;
            var title = codec.AddParameter(TitleId, typeof(string));
            title.Name = "Title";
            title.Value = "News at Ten";
            return codec;
        }

        [Fact]
        public void L1_SerializeDeserializeAndClone()
        {
            var codec = NewCodec();
            string xml = codec.Serialize();

            var back = Document.DeserializeAs<Codec>(xml);
            Assert.Equal(codec.Identifier, back.Identifier);
            Assert.Equal("H264", back.Name);
            Assert.Equal(8000, back[BitrateId].Value);
            Assert.Equal("News at Ten", back[TitleId].ValueString);
            // Serializing the deserialized copy must give the same text, so no field is lost. The
            // clone is a separate instance with identical XML.
            Assert.Equal(xml, back.Serialize());

            var clone = (Codec)codec.Clone();
            Assert.NotSame(codec, clone);
            Assert.Equal(xml, clone.Serialize());

            // A collection without an XmlRoot of its own clones too.
            var plain = new Collection { Name = "Preset" };
            Assert.Equal("Preset", ((Collection)plain.Clone()).Name);
        }

        [Fact]
        public void L1_DeserializeAsRejectsForeignXml()
        {
            // Deserialize returns null for a root element it does not own. DeserializeAs turns the
            // same case into a SerializationException.
            Assert.Null(Document.Deserialize(typeof(Codec), "<Other xmlns='urn:x'/>"));
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Document.DeserializeAs<Codec>("<Other xmlns='urn:x'/>"));
        }

        [Fact]
        public void L2_UpgradeCarriesValuesByIdAndName()
        {
            var saved = NewCodec();
            saved[BitrateId].Value = 12000;

            var template = new Codec { Name = "H264" };
            template.AddParameter(BitrateId, typeof(int)).Value = 8000;
            var renamed = template.AddParameter(Guid.NewGuid(), typeof(string));
            renamed.Name = "Title";          // matched by name: its id changed in the new version
            template.AddParameter(Guid.NewGuid(), typeof(bool)).Value = true;   // new in this version

            // Upgrade fills the template and returns that same instance. The bitrate matches by id
            // and keeps 12000, Title matches by name, and the new bool keeps its template default.
            var upgraded = saved.Upgrade(template);
            Assert.Same(template, upgraded);
            Assert.Equal(12000, upgraded[BitrateId].Value);
            Assert.Equal("News at Ten", renamed.Value);
        }

        [Fact]
        public void L2_UpgradeConvertsChangedTypeOrAborts()
        {
            var saved = new Codec();
            saved.AddParameter(BitrateId, typeof(string)).Value = "42";
            var template = new Codec();
            template.AddParameter(BitrateId, typeof(int));
            // A saved string "42" converts to the template's int type. "fast" cannot convert, and
            // the whole upgrade throws ApplicationException.
            saved.Upgrade(template);
            Assert.Equal(42, template[BitrateId].Value);

            saved[BitrateId].Value = "fast";
            var template2 = new Codec();
            template2.AddParameter(BitrateId, typeof(int));
            Assert.Throws<ApplicationException>(() => saved.Upgrade(template2));
        }

        // Selection.Upgrade used to return a clone that every caller dropped.
        [Fact]
        public void L2_UpgradeKeepsChosenCollectionMissingFromTemplate()
        {
            var chosen = new Collection { Name = "Custom" };
            chosen.AddParameter(BitrateId, typeof(int)).Value = 5;
            var saved = new Codec();
            var mode = new Selection { Name = "Mode" };
            mode.Collections.Add(chosen);
            mode.Collection = chosen.Identifier;
            saved.ParameterSelections.Add(mode);

            var template = new Codec();
            var newMode = new Selection { Name = "Mode" };
            newMode.Collections.Add(new Collection { Name = "Preset" });
            template.ParameterSelections.Add(newMode);
            template.ParameterSelections.Add(new Selection { Name = "Other" });

            // Selections pair by Name. The saved Mode's chosen Custom collection is absent from
            // the template's list, yet it ends up selected in the template with its own value of
            // 5.
            saved.Upgrade(template);
            var selected = template.ParameterSelections.First(s => s.Name == "Mode").SelectedCollection;
            Assert.NotNull(selected);
            Assert.Equal(chosen.Identifier, selected.Identifier);
            Assert.Equal(5, selected[BitrateId].Value);
        }

        /// <summary>
        /// Each stream holds one codec whose id is TitleId, and selects it.
        /// </summary>
        static Stream NewStream(Guid id, EssenceType essence, int value)
        {
            var stream = new Stream { Identifier = id, Essence = essence };
            stream.AddParameter(BitrateId, typeof(int)).Value = value;
            stream.Codecs.Add(new Codec { Identifier = TitleId });
            stream.Codec = TitleId;
            return stream;
        }

        /// <summary>
        /// The encoder selects the single container, MovId, which holds the given streams in order.
        /// </summary>
        static Encoder NewEncoder(params Stream[] streams)
        {
            var container = new Obratia.Soa.Vocabulary.Container { Identifier = MovId };
            foreach (var stream in streams)
                container.Streams.Add(stream);
            var encoder = new Encoder { Container = MovId };
            encoder.Containers.Add(container);
            return encoder;
        }

        // The writer was upgraded against itself; the encoder paired streams by the old container's positions.
        [Fact]
        public void L2_WriterAndEncoderUpgradesCarryValues()
        {
            var saved = new Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Writer();
            saved.AddParameter(BitrateId, typeof(int)).Value = 5;
            var template = new Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Writer();
            template.AddParameter(BitrateId, typeof(int)).Value = 1;
            // A writer upgrade keeps the saved 5 over the template's 1.
            Assert.Equal(5, saved.Upgrade(template)[BitrateId].Value);

            Guid video = Guid.NewGuid(), audio = Guid.NewGuid();
            var encoder = NewEncoder(NewStream(video, EssenceType.Video, 5), NewStream(audio, EssenceType.Audio, 6));
            // The template adds a Data stream between video and audio. Pairing by id gives 5 and 6
            // to the matching streams and leaves the new stream at 1.
            var upgraded = encoder.Upgrade(NewEncoder(NewStream(video, EssenceType.Video, 1), NewStream(Guid.NewGuid(), EssenceType.Data, 1),
                NewStream(audio, EssenceType.Audio, 1)), new List<Filter>(), null);
            Assert.Equal(new object[] { 5, 1, 6 }, upgraded.SelectedContainer.Streams.Select(s => s[BitrateId].Value));

            encoder.SelectedContainer.Streams[0].Enabled = false;
            // The template holds audio only, and its stream at index 0 gets the audio's 6, not the
            // video's 5.
            upgraded = encoder.Upgrade(NewEncoder(NewStream(audio, EssenceType.Audio, 1)), new List<Filter>(), null);
            Assert.Equal(6, upgraded.SelectedContainer.Streams[0][BitrateId].Value);
        }

        [Fact]
        public void L2_MediaStaleSelectionAndBindableEncoderUpgrade()
        {
            var saved = new Obratia.Soa.Vocabulary.Media();
            saved.AddParameter(BitrateId, typeof(int)).Value = 5;
            var template = new Obratia.Soa.Vocabulary.Media();
            template.AddParameter(BitrateId, typeof(int)).Value = 1;
            // A Media upgrade keeps the saved 5 over the template's 1.
            Assert.Equal(5, saved.Upgrade(template)[BitrateId].Value);

            // The saved choice is gone from its own list but is still in the template.
            var chosen = Guid.NewGuid();
            var stale = new Selection { Name = "Mode", Collection = chosen };
            var modes = new Selection { Name = "Mode" };
            modes.Collections.Add(new Collection { Identifier = chosen });
            // The upgraded selection resolves its id to the template's collection.
            Assert.Equal(chosen, stale.Upgrade(modes).SelectedCollection.Identifier);

            var bindable = new Encoder { Identifier = Obratia.Soa.Constants.Transcoder.BindableEncoderIdentifier };
            // Given the bindable encoder identifier, Upgrade returns the template instance itself.
            Assert.Same(bindable, NewEncoder(NewStream(MovId, EssenceType.Video, 5)).Upgrade(bindable, new List<Filter>(), null));
        }

        [Fact]
        public void L3_PruneForExtractDropsDescriptionsOptionsAndUnchosen()
        {
            var codec = NewCodec();
            var p = codec[TitleId];
            p.Description = "shown in the UI";
            p.AddOptionalValue("a");
            var keep = new Collection();
            var drop = new Collection();
            var sel = new Selection { Name = "Mode" };
            sel.Collections.Add(keep);
            sel.Collections.Add(drop);
            sel.Collection = keep.Identifier;
            codec.ParameterSelections.Add(sel);
            codec.Manual = new Manual();

            // PruneForExtract sets descriptions to string.Empty, sets Options and Manual to null,
            // and keeps only the chosen collection as the same instance.
            codec.PruneForExtract();

            Assert.Equal(string.Empty, p.Description);
            Assert.Null(p.Options);
            Assert.Null(codec.Manual);
            Assert.Single(sel.Collections);
            Assert.Same(keep, sel.SelectedCollection);
        }

        [Fact]
        public void L3_AssembleExtractLeavesTheLiveActionAlone()
        {
            var assemble = new Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Assemble();
            var transcoder = new Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Transcoder { Manual = new Manual() };
            assemble.Transcoders.Add(transcoder);

            // Extract works on a copy. The returned action is a different object, its transcoder
            // loses Manual, and the live transcoder keeps its own.
            var extracted = (Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Assemble)assemble.Extract();

            Assert.NotSame(assemble, extracted);
            Assert.Null(extracted.Transcoders[0].Manual);
            Assert.NotNull(transcoder.Manual);
        }

        // The export read the version attributes unqualified, but ComponentVersion writes them qualified.
        [Fact]
        public void L3_ExportedActionNamesItsTechnologyVersion()
        {
            var assemble = new Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Assemble();
            assemble.TechnologyVersion = new ComponentVersion("pac", "1.2.3.4");
            var export = new ExportableAction { Action = assemble.Serialize() };
            // The label joins the component name and the version with a space. Action XML that
            // cannot be parsed gives null rather than an exception.
            Assert.Equal("pac 1.2.3.4", export.ExportableActionTechnologyVersion);
            Assert.Null(new ExportableAction { Action = "<broken" }.ExportableActionTechnologyVersion);
        }

        [Fact]
        public void L4_ValidateNamesMissingRequiredParameters()
        {
            var codec = NewCodec();
            var cat = new Category { Name = "Video" };
            codec.Categories.Add(cat);
            var required = codec.AddParameter(Guid.NewGuid(), typeof(string));
            required.Name = "Output\nName";
            required.IsRequired = true;
            required.Category = cat.Identifier;

            string[] missing;
            Assert.False(codec.Validate(out missing));
            // Each missing name is prefixed with its category in parentheses, and the newline in
            // the name becomes a space.
            Assert.Equal(new[] { "(Video) Output Name" }, missing);
            Assert.True(codec.HasUnsatisfiedRequiredParameters);

            required.Value = "out.mp4";
            Assert.True(codec.Validate(out missing));
            // Once every requirement is met, Validate returns true and sets missing to null, not
            // to an empty array.
            Assert.Null(missing);
        }

        // The read-only filter was inverted (ignoreReadOnly=false checked only read-only ones).
        [Fact]
        public void L4_ValidateIgnoresReadOnlyOnlyWhenAsked()
        {
            var codec = new Codec();
            var locked = codec.AddParameter(Guid.NewGuid(), typeof(string));
            locked.IsRequired = true;
            locked.IsReadOnly = true;
            // The parameterless Validate skips read-only parameters, so the locked one passes;
            // Validate(false) counts it.
            Assert.True(codec.Validate());
            Assert.False(codec.Validate(false));

            var open = codec.AddParameter(Guid.NewGuid(), typeof(string));
            open.IsRequired = true;
            open.Name = "Open";
            string[] missing;
            Assert.False(codec.Validate(out missing));
            // The out overload reports only the open parameter, so it also skips the read-only
            // one.
            Assert.Equal(new[] { "Open" }, missing);
        }

        [Fact]
        public void L4_ValidateWalksEnabledParameterSetsOnly()
        {
            var codec = new Codec();
            var psc = new ParameterSetCollection { Name = "Tracks", Enabled = true };
            var set = new ParameterSet();
            var p = new Parameter(Guid.NewGuid(), typeof(string)) { Name = "Language", IsRequired = true };
            set.Parameters.Add(p);
            psc.ParameterSets.Add(set);
            codec.ParameterSetCollections.Add(psc);

            string[] missing;
            Assert.False(codec.Validate(out missing));
            // A parameter-set entry is named as collection: parameter. Disabling the collection
            // removes the requirement.
            Assert.Equal(new[] { "Tracks: Language" }, missing);

            psc.Enabled = false;
            Assert.True(codec.Validate());
        }

        [Fact]
        public void L5_TypedValuesAndEnumLabels()
        {
            var p = new Parameter(Guid.NewGuid(), typeof(Obratia.Soa.Media.TimeCode));
            // The TypeCode is inferred from the CLR type, and ValueString keeps the time code's
            // @rate suffix.
            Assert.Equal(TypeCode.TimeCode, p.TypeCode);
            p.Value = Obratia.Soa.Media.TimeCode.Parse("01:00:00:00@25");
            Assert.Equal("01:00:00:00@25", p.ValueString);

            var dates = new Property(Guid.NewGuid(), typeof(DateTime));
            var when = new DateTime(2024, 2, 29, 13, 5, 0, DateTimeKind.Utc);
            dates.Value = when;
            Assert.Equal(when, dates.GetValueAs<DateTime>());

            var spaces = new Property(Guid.NewGuid(), typeof(string)) { Value = "   " };
            // Rebuilding a property from Text keeps a whitespace-only string intact.
            var copy = new Property { TypeCode = TypeCode.String, Text = spaces.Text };
            Assert.Equal("   ", copy.Value);

            var conv = TypeDescriptor.GetConverter(typeof(TypeCode));
            // The converter shows the label True/False and parses either the label or the enum
            // name in any case. Empty is left out of the standard values.
            Assert.Equal("True/False", conv.ConvertToString(TypeCode.Boolean));
            Assert.Equal(TypeCode.Boolean, conv.ConvertFromString("true/false"));
            Assert.Equal(TypeCode.Boolean, conv.ConvertFromString("boolean"));
            Assert.Equal(TypeCode.Int32, conv.ConvertFromString("INT32"));
            Assert.DoesNotContain(TypeCode.Empty, new SoaEnumConverter<TypeCode>().GetStandardValues().Cast<TypeCode>());

            // NewValueOfTypeCode parses text into a value of that type. GetValueAs on a
            // non-numeric string throws the library's conversion exception.
            Assert.Equal(5, TypeCode.Int32.NewValueOfTypeCode("5"));
            Assert.Throws<UnsupportedValueConversionException>(() => new Property(Guid.NewGuid(), typeof(string)) { Value = "x" }.GetValueAs<int>());
        }

        [Fact]
        public void L5_SetValueRejectsWrongType()
        {
            var p = new Property(Guid.NewGuid(), typeof(int));
            // SetValue refuses a string for an int property but converts a string to a Uri for a
            // Uri property.
            Assert.Throws<ArgumentException>(() => p.SetValue("five"));
            var uri = new Property(Guid.NewGuid(), typeof(Uri));
            uri.SetValue("http://host/a");
            Assert.Equal(new Uri("http://host/a"), uri.Value);
        }

        // SetValue left the cached value in place, so the value read back was stale.
        [Fact]
        public void L5_SetValueReplacesTheCachedValue()
        {
            var p = new Parameter(Guid.NewGuid(), typeof(string)) { Value = "old" };
            p.SetValue("new");
            // After SetValue, both Value and ValueString give the new text.
            Assert.Equal("new", p.Value);
            Assert.Equal("new", p.ValueString);

            var complex = new Complex { Name = "opt" };
            var c = new Property(Guid.NewGuid(), typeof(Complex));
            c.SetValue(complex);
            // A Complex value stays the same instance through both Value and ComplexValue.
            Assert.Same(complex, c.Value);
            Assert.Same(complex, c.ComplexValue);
        }

        // A constraint's ValueTypeString gave its parent's value instead of its type.
        [Fact]
        public void L5_ConstraintTypeStringIsTheParentType()
        {
            var p = new Parameter(Guid.NewGuid(), typeof(int)) { Value = 5 };
            p.DefaultValue = 3;
            // The default constraint's ValueTypeString matches its parent's type. DefaultValue
            // reads 3 while Value stays 5.
            Assert.Equal(p.ValueTypeString, p.Default.ValueTypeString);
            Assert.Equal(3, p.DefaultValue);
        }
    }
}
