using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using Obratia.Soa.Interop;
using Obratia.Soa.Facility.Common.VantageInterfaces;

namespace Obratia.Soa.IO
{
    /// <summary>
    /// Provides path manipulation facilities based on the semantics of windows (back-slash separator, etc...) paths.
    /// </summary>
    public class Path
    {

        /// <summary>
        /// The name of the media share on Vantage
        /// </summary>
        public static string VantageMedia = "/VantageMedia/";

        /// <summary>
        /// The path output is placed on when uploaded to SoaCloud
        /// </summary>
        public static string VantageCloudOutputLocation = "/VantageMedia/Output/";

        /// <summary>
        /// Directory separator: the default forward slash
        /// </summary>
        public static string Separator = "/";

        /// <summary>
        /// Directory separator: the backslash
        /// </summary>
        public static string AltSeparator = "\\";

        /// <summary>
        /// Volume character
        /// </summary>
        public static char VolumeChar = ':';

        /// <summary>
        /// Directory separator: the default forward slash
        /// </summary>
        public static char SeparatorChar = '/';

        /// <summary>
        /// Directory separator: the backslash
        /// </summary>
        public static char AltSeparatorChar = '\\';

        /// <summary>
        /// List separator: the semi-colon
        /// </summary>
        public static char ListChar = ';';

        /// <summary>
        /// File extension separator: the period
        /// </summary>
        public static char ExtensionChar = '.';


        /// <summary>
        /// The characters that are not valid in path strings
        /// </summary>
        public static char[] InvalidPathChars = System.IO.Path.GetInvalidPathChars();

        /// <summary>
        /// Characters rejected in cloud paths: every invalid path character plus '?', '#' and '%'.
        /// These are filled in by the static constructor.
        /// </summary>
        public static char[] InvalidCloudPathChars = null;

        /// <summary>
        /// The characters that are not valid in path strings
        /// </summary>
        public static char[] InvalidNameChars = null;

        /// <summary>
        /// The characters that are not valid in filenames
        /// </summary>
        public static char[] InvalidFilenameChars = System.IO.Path.GetInvalidFileNameChars();

        /// <summary>
        /// Builds the combined character sets once. InvalidPathChars is assigned before this
        /// constructor body runs, because static field initializers run first, so it can be read
        /// here.
        /// </summary>
        static Path()
        {
            // combine our sets
            ArrayList baseList = new ArrayList();
            // A name may not contain wildcards, backquotes, quotes, the volume colon, either
            // separator, the list semicolon or any invalid path character. The array can therefore
            // hold duplicates.
            baseList.AddRange(new char[] { '?', '*', '`', '\'' });
            baseList.Add(VolumeChar);
            baseList.Add(SeparatorChar);
            baseList.Add(AltSeparatorChar);
            baseList.Add(ListChar);
            baseList.AddRange(InvalidPathChars);
            InvalidNameChars = (char[])baseList.ToArray(typeof(char));


            // '?', '#' and '%' are added because each would change a path's meaning once it is
            // placed in a URI.
            InvalidCloudPathChars = InvalidPathChars.Concat(new char[] { '?', '#', '%' }).ToArray();
        }

        /// <summary>
        /// Compares two paths to see if they're equal
        /// </summary>
        /// <param name="pathA">first path</param>
        /// <param name="pathB">second path</param>
        /// <returns>T/F whether they are equal</returns>
        public static bool Equals(string pathA, string pathB)
        {
            // Normalize our paths
            pathA = pathA.Replace(AltSeparatorChar, SeparatorChar);
            // Only one trailing separator is dropped, so "a//" and "a" still compare unequal. Both
            // arguments must be non-null.
            if (pathA.EndsWith(Separator))
            {
                pathA = pathA.Substring(0, pathA.Length - 1);
            }

            pathB = pathB.Replace(AltSeparatorChar, SeparatorChar);
            if (pathB.EndsWith(Separator))
            {
                pathB = pathB.Substring(0, pathB.Length - 1);
            }

            // The comparison ignores case. For example, "C:\Media\" and "c:/media" are equal.
            return String.Compare(pathA, pathB, true) == 0;
        }

        /// <summary>
        /// Compares two absolute paths to see if they're equal
        /// </summary>
        /// <param name="pathA">first path</param>
        /// <param name="pathB">second path</param>
        /// <returns>T/F whether they are equal</returns>
        public static bool AbsoluteEquals(string pathA, string pathB)
        {
            // Normalize our paths
            pathA = pathA.Replace(AltSeparatorChar, SeparatorChar);
            if (pathA.EndsWith(Separator))
            {
                pathA = pathA.Substring(0, pathA.Length - 1);

            }

            // Collapses repeated separators as well. For example, "//srv///a/" becomes "/srv/a",
            // so a UNC-style "//host" prefix matches "/host".
            while (pathA.Contains("//"))
            {
                pathA = pathA.Replace("//", Separator);
            }

            pathB = pathB.Replace(AltSeparatorChar, SeparatorChar);
            if (pathB.EndsWith(Separator))
            {
                pathB = pathB.Substring(0, pathB.Length - 1);
            }

            while (pathB.Contains("//"))
            {
                pathB = pathB.Replace("//", Separator);
            }

            return String.Compare(pathA, pathB, true) == 0;
        }

        /// <summary>
        /// Absolute here only means the path starts with either separator. Drive-letter paths such
        /// as "C:\x" count as relative.
        /// </summary>
        public static bool IsAbsolute(string path)
        {
            if (path == null)
            {
                return false;
            }

            return path.StartsWith(Separator) || path.StartsWith(AltSeparator);
        }

        /// <summary>
        /// Removes every leading separator of either style. For example, "\\/a/b" becomes "a/b".
        /// Null input returns null.
        /// </summary>
        public static string StripLeadingPathCharacters(string input)
        {
            if (input == null)
            {
                return null;
            }
            
            string output = input;
            while (output.Length > 0 && (output[0] == AltSeparatorChar || output[0] == SeparatorChar))
            {
                output = output.Remove(0, 1);
            }
            return output;
        }

        public static string StripTrailingPathCharacters(string input)
        {
            if (input == null)
            {
                return null;
            }

            return input.TrimEnd(AltSeparatorChar, SeparatorChar);
        }

        /// <summary>
        /// Ensures the path has one separator at each end, adding the platform's primary separator
        /// only where neither style is already present. For example, "a/b" becomes "\a/b\".
        /// </summary>
        public static string GenerateBoundedPath(string inputPath)
        {   if (inputPath == null)
            {
                return null;
            }

            string returnValue = inputPath;
            if (!returnValue.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.InvariantCultureIgnoreCase) &&
                !returnValue.StartsWith(System.IO.Path.AltDirectorySeparatorChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                returnValue = System.IO.Path.DirectorySeparatorChar + returnValue;
            }

            if (!returnValue.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.InvariantCultureIgnoreCase) &&
                !returnValue.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                returnValue = returnValue + System.IO.Path.DirectorySeparatorChar.ToString();
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the top-level folder name, skipping any leading separators
        /// </summary>
        /// <param name="path">path to interpret</param>
        /// <returns>the first folder, excluding any leading separators</returns>
        public static string GetTopLevelFolderName(string path)
        {
            string result = null;
            string trimmedPath = StripLeadingPathCharacters(path);

            if (trimmedPath != null)
            {
                trimmedPath = trimmedPath.Replace(AltSeparatorChar, SeparatorChar);

                int i = trimmedPath.IndexOf(SeparatorChar);
                // The index is always above zero after stripping leading separators. A path with
                // no separator (a lone name) returns null rather than that name.
                if (i > 0)
                {
                    result = trimmedPath.Substring(0, i);
                }
            }
            return result;
        }

        /// <summary>
        /// Generate a unique file name in the target path
        /// </summary>
        /// <param name="targetPath">the path to make a unique file name for</param>
        /// <returns>unique file name with the extra elements appended</returns>
        public static string GenerateUniqueFileName(string targetPath)
        {
            return GenerateUniqueFileName(targetPath, null);
        }

        /// <summary>
        /// Generate a unique file name in the target path
        /// </summary>
        /// <param name="targetPath">the path to make a unique file name for</param>
        /// <param name="reservedLocations">a list of reserved locations to treat as if they already exist (in addition to the file system)</param>
        /// <returns>unique file name with the extra elements appended</returns>
        public static string GenerateUniqueFileName(string targetPath, IEnumerable<string> reservedLocations)
        {   string basePath = targetPath;
            // Tries the target itself first, then suffixes .1, .2 and so on until a name is free
            // on disk and in the reserved set. The check only reflects the moment it runs, so
            // another writer can still take the name.
            int i = 1;

            while (File.Exists(basePath) ||
                   ((reservedLocations != null) && (reservedLocations.Contains(basePath))))
            {
                // Each attempt is built from the original target, not the previous attempt, so
                // suffixes never stack.
                basePath = Path.MakeUnique(targetPath, i);
                ++i;
            }
            return basePath;
        }

        /// <summary>
        /// Generate a unique folder name in the target path
        /// </summary>
        /// <param name="targetPath">the path to insert a uniquely named directory in</param>
        /// <returns>unique folder name with the extra elements appended</returns>
        public static string GenerateUniqueFolderName(string targetPath)
        {
            string basePath = targetPath;
            int i = 1;
            while (Directory.Exists(basePath))
            {
                basePath = Path.MakeUnique(targetPath, i);
                ++i;
            }
            return basePath;
        }

        /// <summary>
        /// Make a duplicate path unique
        /// </summary>
        /// <param name="targetPath">path to be unique'ized</param>
        /// <param name="token">token number for this unique specifier</param>
        /// <returns>unique path</returns>
        /// <remarks>
        /// Will append a dot and token to the last portion of the path, or before the extension if there is one
        /// </remarks>
        public static string MakeUnique(string targetPath, int token)
        {
            // Empty entries are removed, so repeated separators disappear from the rebuilt middle
            // of the path.
            string[] components = targetPath.Split(new string[] { Path.Separator, Path.AltSeparator },
                                                   StringSplitOptions.RemoveEmptyEntries);
            // The root is the run of leading separators, rewritten as backslashes. For example,
            // "//srv/x" keeps "\\" as its root. A semicolon after this line is left without
            // effect.
            string root = targetPath.Substring(0, targetPath.Length - Path.StripLeadingPathCharacters(targetPath).Length).Replace(Path.Separator, Path.AltSeparator); ;
            // Throws if the path holds no name at all, such as "/" or "".
            string leaf = components.Where(s => s != "").Last();
            int dotPosition = leaf.LastIndexOf('.');
            if (dotPosition == -1)
            {
                leaf = leaf + "." + token;
            }
            else
            {
                // The token goes before the last dot. For example, "clip.tar.gz" with token 2
                // becomes "clip.tar.2.gz".
                leaf = leaf.Substring(0, dotPosition) + "." + token + leaf.Substring(dotPosition);
            }

            // A trailing separator on the input is kept, always as a backslash.
            if (targetPath.EndsWith(Path.Separator) || targetPath.EndsWith(Path.AltSeparator))
            {
                leaf += Path.AltSeparator;
            }

            // The result always uses backslashes between components, whatever style the input had.
            // For example, "a/b/c.mp4" with token 1 becomes "a\b\c.1.mp4".
            string pathRemainder = components.Length > 1 ? String.Join(Path.AltSeparator, components.Take(components.Length - 1).ToArray()) + Path.AltSeparator : "";
            return root + pathRemainder + leaf;
        }

        /// <summary>
        /// Returns the printable invalid name characters separated by spaces, for display in
        /// messages. Control characters are skipped.
        /// </summary>
        public static string GetInvalidNameChars()
        {
            string output = string.Empty;
            foreach (char character in InvalidNameChars)
            {
                if (!Char.IsControl(character))
                {
                    if (output.Length != 0)
                        output += " ";

                    output += character.ToString();
                }
            }

            return output;
        }

        /// <summary>
        /// Get the file name without any directory
        /// </summary>
        /// <param name="path"></param>
        /// <returns>
        /// If there is a trailing separator character return null
        /// Otherwise return the filename without the path
        /// </returns>
        public static string GetName(string path)
        {
            if (path == null)
            {
                return null;
            }

            path = path.Replace(AltSeparatorChar, SeparatorChar);
            int separator = path.LastIndexOf(SeparatorChar);
            if (separator == -1)
            {
                return path;
            }
            else if (separator == path.Length - 1)
            {
                // A trailing separator means the path names a folder, so the result is null rather
                // than an empty string.
                return null;
            }

            return path.Substring(separator + 1);
        }

        /// <summary>
        /// Get the file name without directory or extension
        /// </summary>
        /// <param name="path"></param>
        /// <returns>
        /// If the string ends with a directory separator return an empty string
        /// Otherwise return the filename without the path or extension
        /// </returns>
        public static string GetBase(string path)
        {
            if (path == null)
            {
                return null;
            }

            path = path.Replace(AltSeparatorChar, SeparatorChar);

            int separator = path.LastIndexOf(SeparatorChar);
            if (separator >= 0)
            {
                path = path.Substring(separator + 1);
            }

            // Uses the last dot. For example, "a.b.mp4" gives "a.b". A path ending in a separator
            // returns an empty string.
            int extension = path.LastIndexOf(ExtensionChar);
            if (extension < 0)
            {
                return path;
            }

            return path.Substring(0, extension);
        }

        /// <summary>
        /// Find the directory name
        /// </summary>
        public static string GetPath(string path)
        {
            if (path == null)
            {
                return null;
            }

            path = path.Replace(AltSeparatorChar, SeparatorChar);

            int separator = path.LastIndexOf(SeparatorChar);
            if (separator >= 0)
            {
                // The result keeps its trailing separator. For example, "a\b\c.mp4" gives "a/b/".
                // A path with no separator returns null.
                return path.Substring(0, separator + 1);
            }

            return null;
        }

        /// <summary>
        /// Gets the root of the path, with no extension or directory info
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetRoot(string path)
        {
            if (path == null)
            {
                return null;
            }

            path = path.Replace(AltSeparatorChar, SeparatorChar);

            int separator = path.LastIndexOf(SeparatorChar);
            if (separator >= 0)
            {
                path = path.Substring(separator + 1);
            }

            // Unlike GetBase, this cuts at the first dot. For example, "a.b.mp4" gives "a".
            int extension = path.IndexOf(ExtensionChar);
            if (extension < 0)
            {
                return path;
            }

            return path.Substring(0, extension);
        }

        /// <summary>
        /// Find the perceived extension.  This is based on the last dot, which
        /// isn't necessarily going to be the file's actual extension, but is the
        /// closest thing I can see to a reasonable result.
        /// </summary>
        public static string GetExtension(string path)
        {
            if (path == null)
            {
                return null;
            }

            path = path.Replace(AltSeparatorChar, SeparatorChar);

            int separator = path.LastIndexOf(SeparatorChar);
            if (separator >= 0)
            {
                path = path.Substring(separator + 1);
            }

            // The returned extension includes the dot. For example, "x.mp4" gives ".mp4". No dot
            // gives an empty string, never null.
            int extension = path.LastIndexOf(ExtensionChar);
            if (extension < 0)
            {
                return string.Empty;
            }

            return path.Substring(extension);
        }

        /// <summary>
        /// Returns the parent without a trailing separator. For example, "/a/b" gives "/a", "/a"
        /// gives "/", and "/" or a name with no separator gives null. A trailing separator counts
        /// as the last one, so "/a/b/" gives "/a/b".
        /// </summary>
        public static string GetParent(string path)
        {
            if (path == null)
            {
                return null;
            }

            path = path.Replace(AltSeparatorChar, SeparatorChar);

            if (path.Equals(Separator))
            {
                return null;
            }

            int separator = path.LastIndexOf(Separator);
            if (separator == -1)
            {
                return null;
            }
            else if (separator == 0)
            {
                return Separator;
            }

            return path.Substring(0, separator);
        }

        public static string GetParentFolderName(string path)
        {
            if (path == null)
            {
                return null;
            }

            // File URIs are reduced to their local path. Any string that does not parse as an
            // absolute URI is used as written.
            try
            {
                Uri uri = new Uri(path);
                path = uri.LocalPath;
            }
            catch(Exception)
            {
                //Ignore, Assume already an OS path
            }

            path = path.Replace(AltSeparatorChar, SeparatorChar);

            // Trailing separators are removed first so GetParent goes up a level rather than only
            // dropping the final separator.
            while (path.EndsWith(Separator))
            {
                path = path.Substring(0, path.Length - 1);
            }

            path = GetParent(path);

            if (path == null)
            {
                return null;
            }

            int separator = path.LastIndexOf(Separator);

            if (separator == -1)
            {
                return null;
            }
            else if (separator == 0 && path.Length == 1)
            {
                return Separator;
            }
            else if (separator == path.Length)
            {
                return null;
            }
            else if (separator < path.Length)
            {
                // Returns the last name of the parent. For example, "/media/in/clip.mp4" gives
                // "in". A parent with no separator gives null.
                return path.Substring(separator + 1, path.Length - (separator + 1));
            }

            return null;
        }

        /// <summary>
        /// Given a path that is a part of an absolute path, return it truncated
        /// relative to the absolute path.  For example, given an input parameter
        /// of "hello/world" and an absolute path of /foo/hello/world/bleedy, this
        /// method will return "bleedy"    
        /// </summary>
        /// <param name="path">the path to remove from the parent</param>
        /// <param name="parent">the absolute path of the parent</param>
        /// <returns>the relative path</returns>
        public static string RelativeTo(string path, string parent)
        {
            if (path == null)
            {
                return null;
            }

            if (parent == null)
            {
                return path;
            }

            if (string.IsNullOrWhiteSpace(parent))
            {
                return path;
            }

            // The prefix match ignores case and must end at a segment boundary, so parent
            // "/foo/he" does not trim "/foo/hello".
            if (!path.ToLower().StartsWith(parent.ToLower()))
            {
                return path;
            }
            if (path.Length > parent.Length && "/\\".IndexOf(parent[parent.Length - 1]) < 0 && "/\\".IndexOf(path[parent.Length]) < 0)
            {
                return path;
            }

            // Only one following forward slash is removed. At this point a backslash after the
            // prefix is still part of the result.
            path = path.Substring(parent.Length);

            if (!path.StartsWith(Separator))
            {
                return path;
            }

            return path.Substring(Separator.Length);
        }

        /// <summary>
        /// Creates the folder if needed, then reserves the first free name by creating an empty
        /// file. For example, name "out", extension "mp4" gives out.mp4, then out.1.mp4, and so on.
        /// </summary>
        public static FileInfo UniqueFile(string path, string name, string extension)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            path = path.Replace(AltSeparatorChar, SeparatorChar);

            DirectoryInfo directory = new DirectoryInfo(path);
            directory.Create();

            string fileName = path;
            if (!fileName.EndsWith(Separator))
            {
                fileName += Separator;
            }
            fileName += name;

            string extensionName = "";
            if (extension != null && (extension.Length > 0))
            {
                extensionName = "." + extension;
            }

            FileInfo result = new FileInfo(fileName + extensionName);

            int n = 1;
            // Existence is checked before creating the file, so two callers racing on the same
            // name can both pick it.
            while (result.Exists)
            {
                result = new FileInfo(fileName + "." + n + extensionName);
                ++n;
            }
            result.Create().Close();

            return result;
        }

        public static void DeleteFolderIfEmpty(string folderName)
        {
            if (Directory.Exists(folderName))
            {
                // Only files are counted, so a tree that contains nothing but empty subfolders is
                // deleted in full.
                string[] files = Directory.GetFiles(folderName, "*", SearchOption.AllDirectories);
                if (files.Length == 0)
                {
                    Directory.Delete(folderName, true);
                }
            }
        }

        /// <summary>
        /// Deletes a file and if it's outer-most folder is empty, it deletes the folder
        /// </summary>
        /// <param name="fileAndPathName">Full path and filename of the file to delete</param>
        public static bool DeleteFileAndFolderIfEmpty(string fileAndPathName)
        {
            bool folderDeleted = false;
            if (File.Exists(fileAndPathName))
            {
                FileInfo fileInfo = new FileInfo(fileAndPathName);
                string folderName = fileInfo.DirectoryName;
                // Only the file's own folder is checked, not any higher ancestors.
                File.Delete(fileAndPathName);
                if (Directory.Exists(folderName)
                    && (!Directory.EnumerateFiles(folderName, "*", SearchOption.AllDirectories).Any()))
                {
                    Directory.Delete(folderName, true);
                    folderDeleted = true;
                }
            }
            else
            {
                Trace.WriteLineIf(Namespace.TraceWarning, String.Format("The file '{0}' does not exist.", fileAndPathName));
            }

            return folderDeleted;

        }

        /// <summary>
        /// Returns true if the path was removed or did not exist. If deleting fails, it falls back
        /// to scheduling a delete at the next reboot and returns whether that scheduling worked.
        /// </summary>
        public static bool DeleteNowOrOnReboot(string path)
        {
            
            try
            {
                // Folders are easy
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                    return true;
                }
                // Files are a little easier than folders
                else if (File.Exists(path))
                {
                    File.Delete(path);
                    return true;
                }
                else
                {
                    // nothing to do
                    return true;
                }
            }
            catch (Exception e)
            {
                // Not so easy
                Trace.WriteLineIf(Namespace.TraceWarning, String.Format("Unable to delete '{0}' ({1}). Scheduling this for deletion on the next reboot.", path, e.Message), "Warning");
                return DeleteOnReboot(path);
            }
        }

        /// <summary>
        /// Children are scheduled before their folder, because reboot deletes run in order and a
        /// folder can only be removed once it is empty. Scheduling stops at the first failure.
        /// </summary>
        private static bool DeleteOnReboot(string path)
        {
            // Delete folder contents first
            if (Directory.Exists(path))
            {
                foreach (string fsEntry in Directory.GetFileSystemEntries(path))
                {
                    if (!DeleteOnReboot(fsEntry))
                    {
                        return false;
                    }
                }
            }

            // A null destination together with DelayUntilReboot asks Windows to delete the path at
            // the next restart.
            if (!Kernel32.MoveFileEx(path, null, MoveFileFlags.DelayUntilReboot))
            {
                // Read right after the failing call so that no other API call overwrites the error
                // code.
                int errorCode = Marshal.GetLastWin32Error();
                Trace.WriteLineIf(Namespace.TraceError, "Failed to schedule '" + path + "' for deletion on reboot. Error: " + errorCode, "Error");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks to see if the filename contains illegal characters and strips them out
        /// </summary>
        /// <param name="filename"></param>
        public static string StripInvalidFilenameChars(string filename)
        {
            if (filename == null)
                throw new ArgumentException("filename cannot be null");

            // Strips name characters, which include both separators and ':', so a full path
            // collapses into a single name.
            foreach (char c in InvalidNameChars)
            {
                string value = c.ToString() ?? "";
                filename = filename.Replace(value, "");
            }

            return filename;
        }

        /// <summary>
        /// Checks to see if the path contains illegal characters and strips them out
        /// </summary>
        /// <param name="path"></param>
        public static string StripInvalidPathChars(string path)
        {
            if (path == null)
                throw new ArgumentException("path cannot be null");

            foreach (char c in InvalidPathChars)
            {
                string value = c.ToString() ?? "";
                path = path.Replace(value, "");
            }

            return path;
        }

        /// <summary>
        /// Checks to see if the filename contains illegal characters
        /// </summary>
        /// <param name="filename"></param>
        public static bool IsValidFilename(string filename)
        {
            if (filename == null)
                return false;

            foreach (char c in InvalidFilenameChars)
            {
                string value = c.ToString() ?? "";
                if (filename.Contains(value))
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Takes a URL and decodes the percent-encoded characters in it.
        /// </summary>
        /// <param name="encodedPath">the path that may contain percent-encoded characters</param>
        /// <returns>A decoded path</returns>
        public static string Decode(string encodedPath)
        {
            // UrlDecode would turn '+' into a space. Encoding it first keeps a literal plus in
            // file names.
            encodedPath = encodedPath.Replace("+", "%2b");
            return HttpUtility.UrlDecode(encodedPath);
        }

        public static string ExtractVolume(Uri input)
        {
            if (input == null)
            {
                return null;
            }

            if (!input.IsSoaFileScheme())
            {
                return null;
            }

            if (input.IsUnc)
            {
                return null;
            }

            // Requires a root segment "/" followed by at least one more segment. The second
            // segment, upper-cased and without its trailing slash, is the volume. For example,
            // "/media/x" gives "MEDIA".
            if (input.Segments.Length <= 1)
            {
                return null;
            }

            if (input.Segments[0] != Path.Separator && input.Segments[0] != Path.AltSeparator)
            {
                return null;
            }

            return Path.StripTrailingPathCharacters(input.Segments[1].ToUpper());
        }

        public static Uri ReplacePath(Uri original, string replaceString, Uri replacement)
        {
            // Only handle valid content
            if (original == null)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(original.LocalPath))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(replaceString))
            {
                return null;
            }

            if (replacement == null)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(replacement.LocalPath))
            {
                return null;
            }

            Uri result = null;

            // Both paths are decoded before the plain text replacement, so replaceString must be
            // in decoded form too.
            string localPath = Decode(original.LocalPath);
            string replacementLocalPath = Decode(replacement.LocalPath);

            // There are 3 potential replacement contents:
            // 1) Targeting one specific file location
            // 2) Targeting one specific file location on a specific task definition
            // 3) Targeting the UI
            // These three should be degenerative, IE, the same comparison will work for all three cases,
            // and there's no chance of a match on case #3 for cases #1 and #2.  As such, don't worry
            // about the differences in syntax between #1 and #2.  The comparison syntax will be the same

            //Task definition streams should not end with a trailing / so strip the LocalPath of the replacement just in case to avoid any issues
            replacementLocalPath = Path.StripTrailingPathCharacters(replacementLocalPath);

            // We can do a simple string comparison here since we know that
            // the input URIs have been normalized.
            string replacedPath = localPath.Replace(replaceString, replacementLocalPath);

            try
            {
                // A result that is not an absolute URI gives null rather than an exception.
                result = new Uri(replacedPath);
            }
            catch (Exception)
            {
                return null;
            }

            return result;
        }

        public static Uri GetCommonBase(IEnumerable<Uri> locations)
        {
            if (locations == null)
            {
                throw new ArgumentNullException("locations");
            }

            // Null entries are dropped, and the list is materialised once so it is not enumerated
            // again for each step below.
            locations = locations.Where(location => location != null).ToList();

            if (!locations.Any())
            {
                throw new ArgumentException("locations must contain at least one item");
            }

            string[][] splitLocations = locations.Select(p => p.Segments).ToArray();
            int matchingSegments = 0;

            // Segment comparison is ordinal and case-sensitive. Since Uri segments keep their
            // trailing "/", "a/" and "a" do not match.
            var smallestSegments = splitLocations.Min(s => s.Length);
            while(matchingSegments < smallestSegments)
            {
                string[] parts = splitLocations.Select(g => g[matchingSegments]).ToArray();
                string firstSegment = parts.First();
                bool identicalSegments = parts.All(segment => segment.Equals(firstSegment));

                if (identicalSegments == false)
                {
                    break;
                }

                ++matchingSegments;
            }

            string path = String.Concat(splitLocations.First().Take(matchingSegments));
            // Scheme, host and port come from the first location only. For example, ".../in/a.mp4"
            // and ".../in/b.mp4" share ".../in/".
            return new UriBuilder(locations.First()) { Path = path }.Uri;
        }

        /// <summary>
        /// Splits on both separators and drops empty parts. Null input returns null.
        /// </summary>
        public static List<string> FragmentPath(string path)
        {
            return path?.Split(new string[] { Path.Separator, Path.AltSeparator }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }



    }
}
