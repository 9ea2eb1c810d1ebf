/*
 * Runs the subtitle Render end to end on the example assemble, copied into a fresh temporary
 * folder per test instance; xUnit creates one instance per fact and disposes it afterwards, which
 * deletes the folder with its outputs. ExampleAssemble climbs from the test's base directory to
 * the folder holding the solution file, copies the example captions and points the example's file
 * URIs at the temporary folder. Samples keeps only lines containing a tab, so outputs are compared
 * with the input by their caption rows alone.
 */
using System;
using System.IO;
using System.Linq;
using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Vocabulary;
using Xunit;

namespace Obratia.Soa.Tests.Render
{
    public class RenderTests : IDisposable
    {
        /// <summary>
        /// Ends with a separator so file names can be appended by plain concatenation.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "f2-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public RenderTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        // The example's Assemble and caption file, with their folder moved to this test's folder.
        Assemble ExampleAssemble()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // TrimEnd drops the trailing separator BaseDirectory carries, so GetDirectoryName
            // returns the parent folder rather than the same one.
            while (!System.IO.File.Exists(Path.Combine(root, "Obratia.Soa.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string example = Path.Combine(root, "examples", "Render");
            System.IO.File.Copy(Path.Combine(example, "captions.txt"), dir + "captions.txt");
            // new Uri(dir).AbsoluteUri is a file URI ending in a slash, the same form as the
            // prefix it replaces.
            string xml = System.IO.File.ReadAllText(Path.Combine(example, "assemble.xml"))
                .Replace("file:///tmp/obratia-render/", new Uri(dir).AbsoluteUri);
            return (Assemble)Document.Deserialize(typeof(Assemble), xml);
        }

        static string[] Samples(string path)
        {
            return System.IO.File.ReadAllLines(path).Where(l => l.Contains("\t")).ToArray();
        }

        [Fact]
        public void F2_RenderWritesTheInputCaptionsToEachOutput()
        {
            SubtitleStatus status = new Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Render(ExampleAssemble()).Run();

            Assert.Equal(SubtitleRenderState.Success, status.State);
            Assert.Equal(100, status.PercentComplete);
            // The three caption rows must appear in the same order in both out.scc and out.srt.
            string[] input = Samples(dir + "captions.txt");
            Assert.Equal(3, input.Length);
            Assert.Equal(input, Samples(dir + "out.scc"));
            Assert.Equal(input, Samples(dir + "out.srt"));
        }

        [Fact]
        public void F2_UnknownWriterEndsTheRenderWithAnError()
        {
            Assemble assemble = ExampleAssemble();
            // The second output gets a writer Guid that no capability lists, which should end the
            // render with Error and this message.
            assemble.Outputs[1].Writer.Identifier = Guid.NewGuid();

            SubtitleStatus status = new Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Render(assemble).Run();

            Assert.Equal(SubtitleRenderState.Error, status.State);
            Assert.Contains(status.Messages, m => m.MessageValue == "Output has unknown container");
        }

        [Fact]
        public void F2_VideoInputWithoutFilesEndsTheRenderWithAnError()
        {
            Assemble assemble = ExampleAssemble();
            // Switching the first input to the video reader and clearing its files should end the
            // render with Error and this message.
            assemble.Inputs[0].Reader.Identifier = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.VideoContainerReaderIdentifier;
            assemble.Inputs[0].Media.Files.Clear();

            SubtitleStatus status = new Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Render(assemble).Run();

            Assert.Equal(SubtitleRenderState.Error, status.State);
            Assert.Contains(status.Messages, m => m.MessageValue == "Input media has no file location");
        }
    }
}
