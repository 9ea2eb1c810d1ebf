using System;
using System.Collections.Generic;
using Obratia.Dib;
using System.Linq;
using Obratia.Soa.Media;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using Obratia.Soa.Facility.Transcoder.Model;

//***********************************************************************
// Open Subtitle XML overlay
//***********************************************************************
namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Schedules PNG overlays by fade-in time and hands out one video sample per output frame. Call
    /// LoadXmlTimeline before Init, because Init needs the frame rate that the XML sets. Call
    /// SetOverlaySize before the first image loads.
    /// </summary>
    public class OpenSubtitleOverlayModel
    {
        /// <summary>
        /// The key is the fade-in time in seconds. Keys are unique, so a second overlay with the
        /// same start time is dropped.
        /// </summary>
        private SortedDictionary<double, OpenSubtitleOverlayInstance> scheduledOverlays;     // start-time ==> overlay-instance object
        private double frameDurationSeconds;
        private Rational64 rationalTimelineStartTime;
        /// <summary>
        /// This grows by frameDurationSeconds on every GetNextVideoSample call. Adding it to the
        /// start time gives the time of the current frame.
        /// </summary>
        private double currentTimeOffset;
        private int overlayDestHeight;
        private int overlayDestWidth;
        /// <summary>
        /// This buffer holds the decoded image at its own size. It is regrown when the image is
        /// larger than the buffer.
        /// </summary>
        private byte[] overlayPixelData1;
        /// <summary>
        /// This buffer holds the composed frame at the destination size. Every overlay sample made
        /// here refers to it, so each new image overwrites the previous one.
        /// </summary>
        private byte[] overlayPixelData2;
        private string strSubtitleXmlFile;


        /// <summary>
        /// A null Value means no overlay is pending. The schedule is then empty or used up.
        /// </summary>
        private KeyValuePair<double, OpenSubtitleOverlayInstance> currentOverlay;
        private CVideoSample transparentVideoSample;
        private Rational64 timelineFrameRate;
        private bool timelineIsDropFrame;

        //
        // For CaptionBurnInOverlayModel 
        //
        public void SetFrameDurationInSeconds(double frameDurationValue)
        {
            frameDurationSeconds = frameDurationValue;
        }


        //
        // For CaptionBurnInOverlayModel 
        //
        public void SetOverlaySize(int destHeight, int destWidth)
        {
            overlayDestHeight = destHeight;
            overlayDestWidth = destWidth;
            // Four bytes per pixel, in BGRA. For example, 720x480 gives 1,382,400 bytes.
            overlayPixelData1 = new byte[overlayDestWidth * overlayDestHeight * 4];
            overlayPixelData2 = new byte[overlayDestWidth * overlayDestHeight * 4];

            Array.Clear(overlayPixelData1, 0, overlayPixelData1.Length);
            Array.Clear(overlayPixelData2, 0, overlayPixelData2.Length);
        }

        public OpenSubtitleOverlayModel(string subtitleXmlFile)
        {
            rationalTimelineStartTime = new Rational64(0, 1);
            currentTimeOffset = 0;
            transparentVideoSample = null;
            currentOverlay = new KeyValuePair<double, OpenSubtitleOverlayInstance>(0, null);

            frameDurationSeconds = 0;
            scheduledOverlays = new SortedDictionary<double, OpenSubtitleOverlayInstance>();
            overlayDestHeight = 0;
            overlayDestWidth = 0;
            overlayPixelData1 = null;
            overlayPixelData2 = null;

            strSubtitleXmlFile = subtitleXmlFile;
            timelineFrameRate = new Rational64(0, 1);
            timelineIsDropFrame = false;
        }

        //--------------------------------------------------------------------------------------
        // Open subtitle overlay options:
        //
        // This iterative approach of converting from a start time to a time-code, then to a
        // start-frame seems a bit overly complex, but basically its intended to resolve
        // problems with time-code frame rates like 29.97, and the distinction between drop
        // and non-drop-frame time-codes.  
        //--------------------------------------------------------------------------------------
        public Result Init(out string error_message, string timelineStartTime, Rational64 sourceMovieFrameRate, Rational64 timeOffset, bool timelineStartTimeFromUserIntraface)
        {
            // This message stays in place for every failing return. It is cleared only on success.
            error_message = "Unspecified open subtitle error.";

            // The frame rate comes from the first fade-in timecode in LoadXmlTimeline. It is still
            // zero if no overlay was parsed, so Init fails.
            if (timelineFrameRate.numerator == 0)
            {
                return new ResultError();
            }

            if (string.IsNullOrEmpty(timelineStartTime))
            {
                // Time is set to zero
                rationalTimelineStartTime.numerator = 0;
                // With a zero numerator, the denominator only has to be nonzero so that the later
                // division works.
                rationalTimelineStartTime.denominator = timelineFrameRate.numerator;
            }
            else
            {
                TimeCode timeCode;
                TimeCodeTime timeCodeTime;

                double timelineDoubleFrameRate = timelineFrameRate.numerator / (double)timelineFrameRate.denominator;
                double movieDoubleFrameRate = sourceMovieFrameRate.numerator / (double)sourceMovieFrameRate.denominator;

                if (timelineStartTimeFromUserIntraface)
                {
                    timeCodeTime = TimeCode.Parse(timelineStartTime).ToTimeCodeTime();
                    // A start time typed by the user is taken to the whole second, and its frames
                    // are dropped.
                    timeCodeTime.Frames = 0;
                }
                else if (Math.Abs(timelineDoubleFrameRate - movieDoubleFrameRate) < 0.01)
                {
                    // TImecode conversion from movie to timeline is not needed
                    timeCodeTime = TimeCode.Parse(timelineStartTime, movieDoubleFrameRate).ToTimeCodeTime();
                }
                else
                {
                    // The movie and timeline rates differ, so a frame count means different times
                    // at each rate. The time is rounded up to the next whole second, for example
                    // 01:00:10:15 becomes 01:00:11:00.
                    timeCodeTime = TimeCode.Parse(timelineStartTime, movieDoubleFrameRate).ToTimeCodeTime();
                    if (timeCodeTime.Frames != 0)
                    {
                        // Timecode frames are not zero. Convert system_time to next timecode (like for video_sample)
                        timeCodeTime.Frames = 0;
                        if (++timeCodeTime.Seconds >= 60)
                        {
                            timeCodeTime.Seconds = 0;
                            if (++timeCodeTime.Minutes >= 60)
                            {
                                timeCodeTime.Minutes = 0;
                                timeCodeTime.Hours++;
                                // A wrap past 23:59:59 cannot be shown as a timecode, so Init
                                // fails.
                                if (timeCodeTime.Hours >= 24)
                                {
                                    return new ResultError();
                                }
                            }
                        }
                    }
                }

                // Find the first timecode that is valid for the current frame-rate
                timeCode = null;
                // Some drop-frame labels do not exist. At the start of most minutes, frames 00 and
                // 01 are skipped. The loop steps the frame number up until a valid label is found,
                // for at most 8 tries, and never beyond the frames in one second.
                for (short i = 0; i < 8; i++)
                {
                    // A frame count of one second or more would not be a valid timecode.
                    if (timeCodeTime.Frames >= Math.Ceiling(timelineDoubleFrameRate)) break;
                    try
                    {
                        timeCode = TimeCode.FromTime(timeCodeTime, timelineDoubleFrameRate, timelineIsDropFrame);
                    }
                    catch (Exception)
                    {
                    }
                    // A non-drop failure is not retried, because a later frame would fail the same
                    // way.
                    if (timeCode == null && timelineIsDropFrame)
                    {
                        timeCodeTime.Frames++;
                        continue;
                    }
                    break;
                }
                if (timeCode == null)
                {
                    return new ResultError();
                }

                // Convert timecode to start-frame -- for 100% accurate, we need these
                // in rationals and using the timeline frame-rate which should be the
                // best approx by dividing the start-frame number by the timeline
                // frame-rate to get the start-time.
                rationalTimelineStartTime.numerator = timeCode.TotalFrames * timelineFrameRate.denominator;
                rationalTimelineStartTime.denominator = timelineFrameRate.numerator;
            }

            // A zero denominator is skipped here to avoid dividing by zero.
            if (timeOffset.numerator != 0 && timeOffset.denominator != 0)
            {
                currentTimeOffset = timeOffset.numerator / (double)timeOffset.denominator;
            }

            double currentTime = currentTimeOffset + ((double)rationalTimelineStartTime.numerator / rationalTimelineStartTime.denominator);

            if (currentTime < 0)
            {
                // The start is clamped to zero. The denominator is left as it is and stays
                // nonzero.
                rationalTimelineStartTime.numerator = 0;
                currentTimeOffset = 0;
            }
            // Overlays that end before the start time are dropped, so that currentOverlay points
            // at the first one still visible.
            while (scheduledOverlays.Count != 0 && currentTime >= scheduledOverlays.First().Value.fadeOutTime)
            {
                // Remove overlays from the start of the schedule if they are before the current time
                scheduledOverlays.Remove(scheduledOverlays.First().Key);
            }
            if (scheduledOverlays.Count != 0)
            {
                currentOverlay = scheduledOverlays.First();
            }

            error_message = null;
            return new ResultOK();
        }

        //
        // Takes a timecode object and converts it to a time unit value where one time unit is equal to one timecode frame.
        //
        private double TimecodeToTimeUnits(TimeCode timecode)
        {
            // The result is in seconds, from frames times duration over scale. For example, 1800 ×
            // 1001 / 30000 gives 60.06.
            return (double)timecode.TotalFrames * (double)timecode.FrameDuration / timecode.TimeScale;
        }

        //
        // Takes a filename, x and y offsets for where to place the image, and fade-in / fade-out timecode values for
        // the overlay image.  The overlay is not added if its fade-out time is not after its fade-in time, or if
        // another overlay already starts at the same time.
        //
        private string AddSubtitle(string filename, int xOffset, int yOffset, TimeCode fadeInTime, TimeCode fadeOutTime)
        {
            // A file name with no separator, or one that starts with ./ or ../, is resolved
            // against the XML file's folder. Other paths are used as given.
            if (strSubtitleXmlFile.Contains('\\'))
            {
                int index = strSubtitleXmlFile.LastIndexOf('\\');
                string strRootDir = strSubtitleXmlFile.Substring(0, index) + "\\";
                bool bRelative = !filename.Contains('\\');
                if (filename.StartsWith(".\\") || filename.StartsWith("./") || filename.StartsWith("..\\") || filename.StartsWith("../")) bRelative = true;
                if (bRelative) filename = strRootDir + filename;
            }
            else if (strSubtitleXmlFile.Contains('/'))
            {
                int index = strSubtitleXmlFile.LastIndexOf('/');
                string strRootDir = strSubtitleXmlFile.Substring(0, index) + "/";
                // When the XML path uses forward slashes, backslashes in the image name are
                // changed to match. The changed name is used only when it is resolved against the
                // folder.
                string filenameChanged = filename.Replace('\\', '/');
                bool bRelative = !filenameChanged.Contains('/');
                if (filenameChanged.StartsWith(".\\") || filenameChanged.StartsWith("./") || filenameChanged.StartsWith("..\\") || filenameChanged.StartsWith("../")) bRelative = true;
                if (bRelative) filename = strRootDir + filenameChanged;
            }

            OpenSubtitleOverlayInstance overlayInstance = new OpenSubtitleOverlayInstance();
            overlayInstance.filename = filename;
            overlayInstance.xOffset = xOffset;
            overlayInstance.yOffset = yOffset;
            overlayInstance.fadeOutTime = TimecodeToTimeUnits(fadeOutTime);
            double sampleTime = TimecodeToTimeUnits(fadeInTime);

            // Empty time spans and duplicate start times are not added
            if (overlayInstance.fadeOutTime > sampleTime && scheduledOverlays.ContainsKey(sampleTime) == false)
            {
                scheduledOverlays[sampleTime] = overlayInstance;
            }
            // This always returns null. A dropped overlay is not reported as an error.
            return null;
        }

        //
        // Takes fade-in and fade-out nodes from a title from an open subtitle XML file, do error
        // checking, then pars the XML data and sends it to AddSubtitle().  Returns non-null in
        // the event of an error to be reported back to the caller.
        //
        private string ParseXmlNodes(XElement nodeSubtitleOverlay, XElement nodeSubtitleFadeIn, XElement nodeSubtitleFadeOut)
        {
            string filename = "";
            string xoffset = "";
            string yoffset = "";
            string fadeInTime = "";
            string fadeOutTime = "";

            if (nodeSubtitleOverlay.Element("filename") != null) filename = nodeSubtitleOverlay.Element("filename").Value;
            if (nodeSubtitleOverlay.Element("xoffset") != null) xoffset = nodeSubtitleOverlay.Element("xoffset").Value;
            if (nodeSubtitleOverlay.Element("yoffset") != null) yoffset = nodeSubtitleOverlay.Element("yoffset").Value;
            if (nodeSubtitleFadeIn.Element("timestart") != null) fadeInTime = nodeSubtitleFadeIn.Element("timestart").Value;
            if (nodeSubtitleFadeOut.Element("timestart") != null) fadeOutTime = nodeSubtitleFadeOut.Element("timestart").Value;

            // Since xoffset and yoffset are not critical, default them to 0.
            if (xoffset == "") xoffset = "0";
            if (yoffset == "") yoffset = "0";

            if (filename == "")
            {
                return "Missing PNG filename.";
            }
            if (fadeInTime == "" || fadeOutTime == "")
            {
                return "Missing fade-in or fade-out time.";
            }

            int xOffset = 0;
            int yOffset = 0;
            try
            {
                // A value that cannot be parsed maps to -1, so it gets the same error as a
                // negative value.
                xOffset = Int32.Parse(xoffset);
            }
            catch (Exception)
            {
                xOffset = -1;
            }
            try
            {
                yOffset = Int32.Parse(yoffset);
            }
            catch (Exception)
            {
                yOffset = -1;
            }
            if (xOffset < 0 || yOffset < 0)
            {
                return "Negative x-offset or y-offset values are not allowed.";
            }

            // ParseTimeCode can throw when the text is not a timecode at all. That exception
            // passes up through LoadXmlTimeline to its caller.
            TimeCode fadeInTimecode = ParseTimeCode(fadeInTime);
            if (fadeInTimecode == null)
            {
                return "An invalid fade-in timecode of '" + fadeInTime + "' was detected in the open subtitle XML. Note: 29.97 is always assumed to be in drop-frame notation.";
            }

            TimeCode fadeOutTimecode = ParseTimeCode(fadeOutTime);
            if (fadeOutTimecode == null)
            {
                return "An invalid fade-out timecode of '" + fadeOutTime + "' was detected in the open subtitle XML. Note: 29.97 is always assumed to be in drop-frame notation.";
            }

            // These two checks compare only the two timecodes of this one overlay. The checks
            // below compare them with the first overlay parsed.
            if (Math.Abs(fadeInTimecode.FrameRate - fadeOutTimecode.FrameRate) > 0.01)
            {
                return "The frame-rate for all timecodes in the open subtitle XML must match.";
            }

            if (fadeInTimecode.DropFrame != fadeOutTimecode.DropFrame)
            {
                return "All timecodes in the open subtitle XML must use drop-frame notation, or all must be use non-drop notation. Note: 29.97 is always assumed to be in drop-frame notation.";
            }

            // Everything in the XML file must use the same frame-rate and drop-frame notation as the 
            // first fade-in node we parse.
            if (timelineFrameRate.numerator == 0)
            {
                // The time scale and frame duration become the timeline rate. For example,
                // 30000/1001 stands for 29.97.
                timelineFrameRate.numerator = fadeInTimecode.TimeScale;
                timelineFrameRate.denominator = fadeInTimecode.FrameDuration;
                timelineIsDropFrame = fadeInTimecode.DropFrame;
            }
            else
            {
                if (timelineFrameRate.numerator != fadeInTimecode.TimeScale || timelineFrameRate.denominator != fadeInTimecode.FrameDuration)
                {
                    return "The frame-rate for all timecodes in the open subtitle XML must match.";
                }
                if (timelineIsDropFrame != fadeInTimecode.DropFrame)
                {
                    return "All timecodes in the open subtitle XML must use drop-frame notation, or all must be use non-drop notation. Note: 29.97 is always assumed to be in drop-frame notation.";
                }
            }

            return AddSubtitle(filename, xOffset, yOffset, fadeInTimecode, fadeOutTimecode);
        }

        //
        // Takes a string containing a standard human readable timecode and 
        // converts it into a Obratia.Soa.Media.TimeCode object.  
        // If the timecode string cannot be parsed, an error is traced and an
        // exception is thrown; other invalid timecodes return null.
        //
        // 29.97 is always assumed to use drop-frame notation.
        //
        private TimeCode ParseTimeCode(string strTimeCode)
        {
            if (string.IsNullOrEmpty(strTimeCode))
            {
                return null;
            }

            TimeCodeTime timecodeTime = new TimeCodeTime();
            double frameRate = 0.0;
            bool bDropframe = false;
            try
            {
                TimeCode timecode = TimeCode.Parse(strTimeCode);
                timecodeTime = timecode.ToTimeCodeTime();
                bDropframe = timecode.DropFrame;
                frameRate = timecode.FrameRate;
            }
            catch (Exception exception)
            {
                string strError = string.Format("Open subtitle overlay filter failed to parse timecode: {0}", exception.Message);
                System.Diagnostics.Trace.WriteLine(strError, "Error");
                throw new Exception(strError, exception);
            }

            // The rate is compared with a tolerance, because the parsed rate may be 29.97002997. A
            // 29.97 timecode written in non-drop form is forced to drop-frame here.
            if (Math.Abs(frameRate - 29.97) < 0.01)
            {
                // Since 29.97 is always defacto assumed to use drop-frame notation, we
                // explicitly set it so.  
                bDropframe = true;
            }
            else if (frameRate == 0)
            {
                return null; // zero frame-rate
            }

            try
            {
                // FromTime throws for labels that do not exist at this rate, such as dropped
                // frames. Those cases give null here instead of an exception.
                return TimeCode.FromTime(timecodeTime, frameRate, bDropframe);
            }
            catch (Exception)
            {
            }
            return null;
        }

        //
        // Loads the XML timeline definition from the open subtitle XML file and schedules
        // its overlays.  Returns an error message, or null on success.
        //
        public string LoadXmlTimeline()
        {
            const string FILTERUUID_PNGOverlayFilter = "2129DD7F-B8E0-4543-A186-CEA7E1B8B27F";
            const string FILTERUUID_PNGOverlayXPosition = "C4A79C8A-8818-4512-9A42-208F9ABD0446";
            const string FILTERUUID_PNGOverlayYPosition = "D378EEDB-E3B2-4230-9F2C-EDB61681E225";

            if (string.IsNullOrEmpty(strSubtitleXmlFile))
            {
                return "No open subtitle XML file specified.";
            }

            // Load the XML file
            XDocument xmlDoc = null;
            try
            {
                xmlDoc = XDocument.Load(strSubtitleXmlFile);
            }
            catch (Exception)
            {
                xmlDoc = null;
            }
            if (xmlDoc == null)
            {
                return "Error parsing XML file: " + strSubtitleXmlFile;
            }

            // Look for the overlay information in the XML file. There are three types of filters, 
            // defined by the filter UUID in each filter node:
            // FILTERUUID_PNGOverlayFilter - The root node for defining a single overlay
            // FILTERUUID_PNGOverlayXPosition - The fade-in time node for the overlay
            // FILTERUUID_PNGOverlayYPosition - The fade-out time node for the overlay
            XElement subtitleOverlay = null;
            XElement subtitleFadeIn = null;
            XElement subtitleFadeOut = null;
            if (xmlDoc.Element("filters") == null)
            {
                return "Unsupported XML file (a root element named 'filters' is expected): " + strSubtitleXmlFile;
            }
            // An overlay is built from its "filter" nodes in document order. An overlay node
            // starts a group, and the fade-in and fade-out nodes after it fill the group. A group
            // missing either node is silently skipped. If a node repeats within a group, the last
            // one wins.
            foreach (XElement filterNode in xmlDoc.Element("filters").Elements("filter").ToList())
            {
                // Nodes without a name attribute are ignored, even when their uuid matches.
                if (filterNode.Attribute("name") != null)
                {
                    string filterUUID = "";
                    if (filterNode.Attribute("uuid") != null) filterUUID = filterNode.Attribute("uuid").Value;

                    if (filterUUID == FILTERUUID_PNGOverlayFilter)
                    {
                        // The previous group is parsed only now, because its fade nodes come after
                        // its overlay node.
                        if (subtitleOverlay != null && subtitleFadeIn != null && subtitleFadeOut != null)
                        {
                            // A new overlay node starts; parse the previous complete overlay first.
                            string errParseResult = ParseXmlNodes(subtitleOverlay, subtitleFadeIn, subtitleFadeOut);
                            if (errParseResult != null)
                            {
                                // Parsing stops at the first bad overlay. Overlays already
                                // scheduled stay in place.
                                return errParseResult;
                            }
                        }
                        subtitleOverlay = filterNode;
                        subtitleFadeIn = null;
                        subtitleFadeOut = null;
                    }
                    else if (filterUUID == FILTERUUID_PNGOverlayXPosition)
                    {
                        subtitleFadeIn = filterNode;
                    }
                    else if (filterUUID == FILTERUUID_PNGOverlayYPosition)
                    {
                        subtitleFadeOut = filterNode;
                    }
                }
            }
            if (subtitleOverlay != null && subtitleFadeIn != null && subtitleFadeOut != null)
            {
                // We found an overlay and its fade-in/fade-out nodes, send the overlay
                // off to be parsed in detail, and report back any error if there is one.
                string errParseResult = ParseXmlNodes(subtitleOverlay, subtitleFadeIn, subtitleFadeOut);
                if (errParseResult != null)
                {
                    return errParseResult;
                }
            }
            subtitleOverlay = null;
            subtitleFadeIn = null;
            subtitleFadeOut = null;

            return null;
        }


        //
        // For open subtitle XML file timeline:
        //
        // Creates a transparent placeholder video sample that can be cached and reused between
        // frames that don't have overlay images on them.
        //
        public CVideoSample CreateTransparentVideoSample(int destHeight, int destWidth)
        {
            CVideoSample ret = null;

            CVideoProperties videoProp = new CVideoProperties();

            // If no size was set, the sample falls back to 720x480.
            if (destWidth == 0 && destHeight == 0)
            {
                destWidth = 720;
                destHeight = 480;
            }
            videoProp.SetHeight (destHeight);
            videoProp.SetWidth (destWidth);
            videoProp.SetFormat (VideoFormat.PackedBGRA);

            // The result object is never updated, so the check below never fails.
            ResultOK result = new ResultOK();
            ret = new CVideoSample(CVideoSample.I, (int)videoProp.GetFrameDuration (), 0);

            if (result.GetResultCode() != ResultOK.Type)
            {
                return null;
            }

            // An all-zero BGRA buffer has alpha 0, so the frame is fully transparent.
            byte[] pixelBufferArray1 = new byte[destWidth * destHeight * 4];
            Array.Clear(pixelBufferArray1, 0, pixelBufferArray1.Length);

            CDibUtils.SetPixelBufferDataReference(ret, pixelBufferArray1, destWidth, destHeight, destWidth * 4);
            return ret;
        }

        //
        // For open subtitle XML file timeline:
        //
        // Takes the full path of an image file (e.g. "c:\temp\good-job.png"), 
        // and loads it into DIB objects that be used in video samples
        //
        public CVideoSample LoadOverlayImage(Uri imageFileUri, int destHeight, int destWidth, int xOffset = 0, int yOffset = 0)
        {
            CVideoSample ret = null;

            // Load the image from the file with WPF
            BitmapImage filledImage = null;
            try
            {
                filledImage = new BitmapImage(imageFileUri);
            }
            catch (Exception)
            {
                return null;
            }

            FormatConvertedBitmap myFormatConvertedBitmap = new FormatConvertedBitmap();
            myFormatConvertedBitmap.BeginInit();
            myFormatConvertedBitmap.Source = filledImage;
            myFormatConvertedBitmap.DestinationFormat = System.Windows.Media.PixelFormats.Bgra32;
            myFormatConvertedBitmap.EndInit();

            ResultOK result = new ResultOK();
            ret = new CVideoSample(CVideoSample.I, 0, 0);

            if (result.GetResultCode() != ResultOK.Type)
            {
                return null;
            }

            // The buffer is allocated at twice the needed size, so later images of a similar size
            // reuse it.
            if (myFormatConvertedBitmap.PixelWidth * myFormatConvertedBitmap.PixelHeight * 4 > overlayPixelData1.Length)
            {
                overlayPixelData1 = new byte[myFormatConvertedBitmap.PixelWidth * myFormatConvertedBitmap.PixelHeight * 4 * 2];
            }

            // Clear the buffer in case the overlay image is smaller than the previous one
            Array.Clear(overlayPixelData1, 0, overlayPixelData1.Length);
            // The stride is the image width times 4, with no row padding. This matches the row
            // offsets used in the copy below.
            myFormatConvertedBitmap.CopyPixels(overlayPixelData1, myFormatConvertedBitmap.PixelWidth * 4, 0);

            int areaHeight = myFormatConvertedBitmap.PixelHeight;
            int areaWidth = myFormatConvertedBitmap.PixelWidth;

            // Position the overlay image at the desired offsets to produce the final overlay image
            Array.Clear(overlayPixelData2, 0, overlayPixelData2.Length);
            // An offset outside the frame skips the copy. The sample then uses the image's own
            // size over the cleared overlayPixelData2.
            if (xOffset < destWidth && yOffset < destHeight)
            {
                // Rows and columns that would fall past the right or bottom edge are clipped. For
                // example, a 400-pixel-wide image at x 500 in a 720-pixel frame copies 220
                // columns.
                areaHeight = destHeight - yOffset;
                if (areaHeight > myFormatConvertedBitmap.PixelHeight)
                {
                    areaHeight = myFormatConvertedBitmap.PixelHeight;
                }
                areaWidth = destWidth - xOffset;
                if (areaWidth > myFormatConvertedBitmap.PixelWidth)
                {
                    areaWidth = myFormatConvertedBitmap.PixelWidth;
                }

                for (int y = 0; y < areaHeight; y++)
                {
                    Array.Copy(overlayPixelData1, myFormatConvertedBitmap.PixelWidth * 4 * y, overlayPixelData2, destWidth * 4 * (y + yOffset) + xOffset * 4, 4 * areaWidth);
                }
                // After placement, the sample covers the full destination frame.
                areaHeight = destHeight;
                areaWidth = destWidth;
            }
            CDibUtils.SetPixelBufferDataReference(ret, overlayPixelData2, areaWidth, areaHeight, areaWidth * 4);
            return ret;
        }


        /// <summary>
        /// Called once per output frame. It returns the sample to use, and null only when no
        /// overlays were ever scheduled. The incoming sample is disposed when it is not returned,
        /// except when it is the cached transparent one.
        /// </summary>
        public CVideoSample GetNextVideoSample(CMediaSample CurrentSample)
        {
            CVideoSample ret = null;
            bool bEraseNextFrame = false;
            if (transparentVideoSample == null)
            {
                // With nothing to show, input passes through and currentTimeOffset does not
                // advance.
                if (scheduledOverlays.Count == 0)
                {
                    // No metadata, pass it through!
                    return null;
                }

                // The first call after the cache is made forces a load, in case an overlay starts
                // on frame zero.
                bEraseNextFrame = true;
                transparentVideoSample = CreateTransparentVideoSample(overlayDestHeight, overlayDestWidth);
            }

            if (currentOverlay.Value != null)
            {
                // Start with the assumption that there is a transparent sample at 
                // the current offset since the overlay contained in the 
                // currentOverlay isn't due to be fading down (or frames were 
                // skipped, maybe due to timestamp issues with adapter sample(s)).
                ret = transparentVideoSample;

                bool bForceRefresh = bEraseNextFrame;

                double currentTime = currentTimeOffset + ((double)rationalTimelineStartTime.numerator / rationalTimelineStartTime.denominator);
                // The current time is within one frame after the fade-in (with a 0.1 ms margin for
                // rounding). This marks the overlay's first frame, so its image must be loaded.
                if (currentTime - frameDurationSeconds - 0.0001 < currentOverlay.Key)
                {
                    // This is the first frame of an overlay. Make sure to refresh the sample
                    bForceRefresh = true;
                }

                if (currentTime >= currentOverlay.Key)
                {
                    // The loop below keeps dropping the head overlay while the time is past its
                    // end. This catches up past several overlays when frames are skipped.
                    if (currentTime >= currentOverlay.Value.fadeOutTime && scheduledOverlays.Count != 0)
                    {
                        // Fade-out occurs if the current output frame time is past the fadeout time
                        // for the current overlay.  The first time this happens, it will force a 
                        // refresh of the output sample to a transparent sample for the next frame.
                        // If successive frames are past the fadeout time (due to skipped frames, maybe
                        // caused by timestamp issues with adapter sample(s)), the next new overlay 
                        // in the schedule will have to be activated.
                        //**WARNING: Make sure bForceRefresh gets set to true if any code here changes
                        //**the currentOverlay!
                        while (currentTime >= scheduledOverlays.First().Value.fadeOutTime)
                        {
                            // This is the first frame that's out of time for the currentOverlay,
                            // make sure to refresh the sample
                            bForceRefresh = true;

                            // Remove the current overlay, then select the first remaining overlay.
                            // If this code has gotten this far due to an error in fade-out time
                            // relative to the sound of the video, this loop will execute until
                            // a valid overlay is selected that applies to the current output 
                            // timestamp.  If scheduledOverlays.Count == 0, it will force exit the 
                            // loop because current time is always going to be past all overlay
                            // fade-out times.
                            scheduledOverlays.Remove(scheduledOverlays.First().Key);
                            if (scheduledOverlays.Count == 0)
                            {
                                currentOverlay = new KeyValuePair<double, OpenSubtitleOverlayInstance>(0, null);
                                break;
                            }
                        }
                        if (scheduledOverlays.Count != 0)
                        {
                            // A newly chosen overlay may not start yet. The check below then
                            // returns the transparent sample.
                            currentOverlay = scheduledOverlays.First();
                        }
                    }

                    if (currentOverlay.Value == null || currentTime < currentOverlay.Key)
                    {
                        // We can land here either because:
                        // 1) The current overlay was cleared due to running out of schedule in the loop above.
                        // 2) There is an overlay to render, but the frames have skipped to the point where we
                        //    passed its fade-in time but have not yet reached its fade-out time.
                        ret = transparentVideoSample;
                    }
                    else if (bForceRefresh)
                    {
                        // We only want to load a new image for the first overlay frame.  That's when 
                        // this flag was set to true.
                        var filename = currentOverlay.Value.filename;
                        // The stored name is a local path. It is turned into a file URI so that
                        // BitmapImage can load it.
                        if (!filename.StartsWith("file://"))
                        {
                            filename = new Uri(System.IO.Path.GetFullPath(filename)).AbsoluteUri;
                        }
                        // On a load failure this gives null, and the incoming sample is then
                        // disposed.
                        ret = LoadOverlayImage(new Uri(filename), overlayDestHeight, overlayDestWidth, currentOverlay.Value.xOffset, currentOverlay.Value.yOffset);
                    }
                    else
                    {
                        // This is a continuation of the last frame of the overlay (the image doesn't need to
                        // be refreshed)
                        ret = CurrentSample as CVideoSample;
                    }
                }
            }
            // The time advances after the decision, so the next call works on the next frame.
            currentTimeOffset += frameDurationSeconds;
            if (ret != CurrentSample)
            {
                // Delete any video sample that came in that we don't intend to use.  We're replacing it
                // with either a time-corresponding PNG render sample, or just the cached transparent
                // sample.
                if (CurrentSample != null && CurrentSample != transparentVideoSample)
                {
                    CurrentSample.Dispose();
                }
                CurrentSample = ret;
            }
            return CurrentSample as CVideoSample;
        }
    }
}
