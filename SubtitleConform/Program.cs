using System;
using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleConform
{
    static class Program
    {
        /// <summary>
        /// "render &lt;assemble.xml&gt;" runs one render to its end and prints its status; otherwise
        /// the conform service is hosted until it is shut down.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "render")
            {
                Assemble assemble = (Assemble)Document.Deserialize(typeof(Assemble), System.IO.File.ReadAllText(args[1]));
                Console.WriteLine(new Render(assemble).Run().Serialize());
                return;
            }

            var conform = new Conform();
            conform.Run();
        }
    }
}
