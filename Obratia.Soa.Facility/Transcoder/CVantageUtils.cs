/*
 * Static helpers for reading and writing file locations on vocabulary Media objects and for
 * printing message lists to the console.
 */
using System;
using System.Linq;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder
{
    public class CVantageUtils
    {
        public static string GetInputPath(Soa.Vocabulary.Media media)
        {
            string inputPath = null;
            // A file with an empty Aspect is preferred as the main one; otherwise the first file's
            // path is used.
            File mainFile = media.Files.Where(f => f.Aspect == Guid.Empty).FirstOrDefault();
            if (mainFile != null)
            {
                inputPath = mainFile.Location.Value.LocalPath;
            }
            else
            {
                inputPath = media.Files.FirstOrDefault().Location.Value.LocalPath;
            }
            return inputPath;
        }

        public static void ShowResultErrors(MessageList messageList)
        {
            // Nothing is printed for an empty list.
            if (messageList.Count() > 0)
            {
                Console.WriteLine("Errors: ");
                messageList.ForEach(m => Console.WriteLine("   " +  m.MessageValue));
            }
        }

        public static void UpdateInputMedia(Soa.Vocabulary.Media media, string inputPath)
        {
            if (media.Files.Count == 0)
            {
                File file = new Soa.Vocabulary.File();
                // The path must be absolute, because System.Uri(string) rejects relative strings.
                file.Location = new UriField(new System.Uri(inputPath));
                media.Files.Add(file);
            }
            else
            {
                // Only the first file is updated, and any others keep their locations.
                media.Files[0].Location = new UriField(new System.Uri(inputPath));
            }
        }

        public static void UpdateOutputMedia(Soa.Vocabulary.Media media, string outputPath, string fileName)
        {
            media.Location = new UriField(new System.Uri(outputPath));
            if (media.Files.Count == 0)
            {
                // create new file
                File file = new Soa.Vocabulary.File();
                // The file name is stored as a relative URI, while the media's own location holds
                // the absolute output path.
                file.Location = new UriField(new System.Uri(fileName,UriKind.Relative));
                media.Files.Add(file);
            }
            else
            {
                media.Files[0].Location = new UriField(new System.Uri(fileName, UriKind.Relative));
            }
        }
    }
}
