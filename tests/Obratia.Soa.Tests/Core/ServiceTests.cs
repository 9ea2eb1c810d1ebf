/*
 * Covers four service-level behaviours: cost estimation from an Assemble, settings that go through
 * document serialization and the machine registry, round trips of supervisor contracts, exceptions
 * and type names, and cloud validation of subtitle output fonts. MovOutput builds the output that
 * both the cost test and the validation test use. RoundTrip writes a value with
 * DataContractSerializer into memory and reads it back, so a test sees only what survives
 * serialization. The registry test must run its steps in order: create the key, write, read,
 * delete the value, and delete the key only if this test created it.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Obratia.Soa.Contract;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Reflection;
using Obratia.Soa.Vocabulary;
using Xunit;
using Container = Obratia.Soa.Vocabulary.Container;
using Settings = Obratia.Soa.RegistryHelper.RegistryHelper;

namespace Obratia.Soa.Tests.Core
{
    // L17-L20: cloud cost, settings, supervisor contracts, cloud validation.
    public class ServiceTests
    {
        /// <summary>
        /// Fixed identifiers, so every output MovOutput builds carries the same style collection
        /// and parameter ids.
        /// </summary>
        static readonly Guid FontCollection = new Guid("{1A7B9DCA-EDC6-4576-A24F-F76D06BD3138}");
        static readonly Guid FontParameter = new Guid("{A1A3CD8B-1C8C-4BA1-8F4A-6209443E486C}");
        static readonly Guid WidthParameter = new Guid("{B770B737-EADD-4886-87BA-BED886307C74}");

        /// <summary>
        /// Builds an output whose writer is the MOV container writer. Its container has one
        /// "Subtitle Style" selection with a single collection holding a string font parameter and
        /// an int width parameter.
        /// </summary>
        static Output MovOutput(string font, int width)
        {
            var style = new Collection { Identifier = FontCollection };
            style.AddParameter(FontParameter, typeof(string)).Value = font;
            style.AddParameter(WidthParameter, typeof(int)).Value = width;
            var selection = new Selection { Name = "Subtitle Style" };
            selection.Collections.Add(style);
            // The selection names the style collection by identifier, which makes it the chosen
            // collection.
            selection.Collection = style.Identifier;
            var container = new Container { Name = "MOV", Feature = new Feature(Guid.NewGuid(), "mov") };
            container.Selections.Add(selection);
            var output = new Output();
            output.Writer = new Writer { Identifier = SubtitleFactory.MovContainerWriterIdentifier, Container = container };
            return output;
        }

        [Fact]
        public void L17_CloudCostOfAnAssemble()
        {
            // One SCC input and two outputs (MOV at width 1920, and SRT) are enough to split the
            // cost into packages and encodings.
            var assemble = new Assemble();
            var input = new Input();
            input.Reader = new Reader { Container = new Container { Name = "SCC", Feature = new Feature(Guid.NewGuid(), "scc") } };
            assemble.Inputs.Add(input);
            assemble.Outputs.Add(MovOutput("Arial", 1920));
            var srt = new Output();
            srt.Writer = new Writer { Identifier = Guid.NewGuid(), Container = new Container { Name = "SRT" } };
            assemble.Outputs.Add(srt);

            CloudCostAction cost = assemble.GenerateActionCloudCost();

            // The SCC input and the SRT output appear as packages, in that order. The MOV output
            // appears only as an encoding.
            Assert.Equal(new[] { "SCC", "SRT" }, cost.Packages.Select(p => p.Name));
            Assert.Equal("scc", cost.Packages[0].Features.Single().Name);
            var encoding = cost.Encodings.Single();
            Assert.Equal("MOV", encoding.Name);
            Assert.Equal(1920, encoding.Width);
            // No height parameter was set, so the encoding's height stays 0.
            Assert.Equal(0, encoding.Height);
            Assert.Equal("mov", encoding.Features.Single().Name);
            Assert.Equal(1, cost.NumberOfEncodingPasses);
        }

        [Fact]
        public void L18_SettingsCreateAndRead()
        {
            // The built setting holds a bool parameter (index 0) that reads true and an int
            // parameter (index 1) whose value is 4 and whose maximum is 10.
            var setting = Setting.CreatePauseSessionLimitSetting(1, 4, 10);
            var limitId = setting.Parameters[1].Identifier;
            Assert.Equal(4, setting.GetParameterValue<int>(limitId));
            Assert.True(setting.GetParameterValue<bool>(setting.Parameters[0].Identifier));
            Assert.Equal(10, setting.Parameters[1].MaximumValue);

            // Serialize followed by DeserializeAs must keep both the value and the name.
            var back = Document.DeserializeAs<Setting>(setting.Serialize());
            Assert.Equal(4, back.GetParameterValue<int>(limitId));
            Assert.Equal("Pause Limit", back.Name);

            // The strict read throws KeyNotFoundException for an unknown id, while the OrDefault
            // read returns the caller's default (-1).
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => back.GetParameterValue<int>(Guid.NewGuid(), "Nope"));
            Assert.Equal(-1, back.GetParameterValueOrDefault(Guid.NewGuid(), -1));
            Assert.Equal(7, Obratia.Soa.RegistryHelper.RegistryHelper.GetSetting("NoSuchObratiaSetting", 7));
        }

        // The write stored an int, which the reads cast to string. Mono keeps the machine
        // registry in files (/etc/mono/registry, or MONO_REGISTRY_PATH), which this needs to write.
        [Fact]
        public void L18_WrittenSettingReadsBack()
        {
            // A 64-bit process puts the key under Wow6432Node.
            var path = (IntPtr.Size == 8 ? @"SOFTWARE\Wow6432Node\" : @"SOFTWARE\") + @"Obratia\SOA";
            // Records whether the SOA key already existed, so that cleanup deletes only a key this
            // test made.
            bool created = Settings.GetSoaSubKey() == null;
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(path).Close();
            Settings.WriteSetting("ObratiaTestLimit", 8);
            // Both reads pass a default of 7, and the ranged read also passes bounds 1 to 10.
            // Getting 8 back proves the stored value was read rather than the default.
            int read = Settings.GetSetting("ObratiaTestLimit", 7), ranged = Settings.GetSetting("ObratiaTestLimit", 1, 10, 7);
            // Cleanup happens before the asserts, so a wrong read still leaves no test value
            // behind. Passing false means a missing value does not throw.
            using (var key = Settings.GetSoaSubKey(true))
                key.DeleteValue("ObratiaTestLimit", false);
            if (created)
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(path);
            Assert.Equal(8, read);
            Assert.Equal(8, ranged);
        }

        static T RoundTrip<T>(T value)
        {
            var dcs = new DataContractSerializer(typeof(T));
            var ms = new MemoryStream();
            dcs.WriteObject(ms, value);
            // Rewinds the stream so ReadObject starts at the first byte written.
            ms.Position = 0;
            return (T)dcs.ReadObject(ms);
        }

        [Fact]
        public void L19_SupervisorContractsRoundTrip()
        {
            var status = RoundTrip(new SupervisorStatus { Status = "Running", Target = "Primary", Detail = "topic" });
            Assert.Equal("Running", status.Status);
            Assert.Equal("Primary", status.Target);
            Assert.Equal("topic", status.Detail);

            // A SoaType must resolve back to the same System.Type after the round trip.
            Assert.Equal(typeof(Parameter), RoundTrip(new SoaType(typeof(Parameter))).SystemType);

            // The prefix added on read was stored back on arrival, so it doubled.
            Assert.Equal("Service Not Idle Message: busy with 2 jobs", RoundTrip(new ServiceNotIdleException("busy with 2 jobs")).Message);
            // Comparing against a freshly built exception shows that no prefix is added a second
            // time on arrival.
            Assert.Equal(new ExecutionNotHostedException("x").Message, RoundTrip(new ExecutionNotHostedException("x")).Message);
            Assert.Equal(new PauseResumeNotSupportedException("x").Message, RoundTrip(new PauseResumeNotSupportedException("x")).Message);
        }

        // SoaType sent FullName, so a type outside mscorlib and Obratia.Soa came back null;
        // TypeName split a generic name at its first comma.
        [Fact]
        public void L19_TypesOutsideTheLibraryCrossTheWire()
        {
            // Uri comes from a framework assembly outside mscorlib, and ServiceTests comes from
            // the test assembly; both must resolve.
            Assert.Equal(typeof(Uri), RoundTrip(new SoaType(typeof(Uri))).SystemType);
            Assert.Equal(typeof(ServiceTests), RoundTrip(new SoaType(typeof(ServiceTests))).SystemType);

            // The full name of List<int> contains commas inside its type argument, so the name
            // must be kept whole.
            var name = new TypeName(typeof(System.Collections.Generic.List<int>));
            Assert.Equal(typeof(System.Collections.Generic.List<int>).FullName, name.FullName);
            Assert.Equal("mscorlib", name.AssemblyName.Name);

            // A name without an assembly part has no version.
            Assert.Null(new TypeName("System.Uri").VersionString);
        }

        [Fact]
        public void L20_ValidateCloudChecksWriterFonts()
        {
            var rules = new SubtitleValidationRules();
            string message;

            var ok = new Assemble();
            ok.Outputs.Add(MovOutput("Arial", 720));
            // A listed font passes and leaves an empty message.
            Assert.True(rules.ValidateCloud(ok.Serialize(), out message));
            Assert.Equal(string.Empty, message);

            var bad = new Assemble();
            bad.Outputs.Add(MovOutput("Wingdings Extra", 720));
            // An unlisted font fails, and the message names that font.
            Assert.False(rules.ValidateCloud(bad.Serialize(), out message));
            Assert.Contains("Wingdings Extra", message);

            // A Composition with no outputs passes, whereas XML that is neither an assemble nor a
            // composition fails with a message.
            Assert.True(rules.ValidateCloud(new Composition().Serialize(), out message));
            Assert.False(rules.ValidateCloud("<nothing/>", out message));
            Assert.NotEmpty(message);

            // A substring of the font list passed.
            Assert.True(rules.CheckFont("noto sans arabic") && rules.CheckFont("Ubuntu Light"));
            // Single letters, bare separators, a word taken from a longer name, and two names
            // joined by a comma must all be rejected, while a full name in lower case is accepted.
            Assert.All(new[] { "a", "Noto", ",", "Sans, Noto" }, f => Assert.False(rules.CheckFont(f)));
        }
    }
}
