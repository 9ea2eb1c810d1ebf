/*
 * Produces open-subtitle overlay images frame by frame from an XML timeline. Callers fill the
 * public fields, then call LoadXmlTimeline to create the underlying model, then call Init once
 * with the source's start timecode, and after that call GetNextOverlayImage per frame. Any load or
 * init error sets atEnd, after which GetNextOverlayImage returns null; AtEnd exposes that state.
 */
using System.Linq;
using Obratia.Soa.Facility.Transcoder.Model;

using Obratia.Dib;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class OpenSubtitleOverlayRangeModel : OverlayRangeModel
    {
        public bool initialized;
        public bool timelineStartTimeFromUserIntraface;
        public double FrameDurationSeconds;
        public Rational64 sourceFrameRate;            
        private OpenSubtitleOverlayModel openSubtitleOverlayModel;
        
        public bool atEnd;
        public string subtitleXmlFile;
        public Obratia.Soa.Media.TimeCode timelineStartTime;
        public Rational64 timeOffset;
        public int destHeight;
        public int destWidth;
        public bool userRgbInverted;
        
        public OpenSubtitleOverlayRangeModel(string name, int userId) : base(name, userId)
        {
            this.atEnd = false;
            this.userRgbInverted = true;
            this.destHeight = 0;
            this.destWidth = 0;
            this.openSubtitleOverlayModel = null;
            // These defaults are a zero offset in a 1000 timescale and a zero source frame rate;
            // Init passes them on as they stand unless the caller replaces them first.
            this.timeOffset = new Rational64(0, 1000);
            this.timelineStartTimeFromUserIntraface = false;
            this.timelineStartTime = null;
            this.sourceFrameRate = new Rational64(0, 1);
            this.initialized = false;
        }
        
        public bool AtEnd
        {
            get
            {
                return atEnd;
            }
        }

        public CVideoSample GetNextOverlayImage()
        {
            if (atEnd == true)
            {
                return null;
            }

            CVideoSample destination = openSubtitleOverlayModel.GetNextVideoSample(this.CurrentSample);

            // A null result means the timeline has no more images: the held sample is disposed and
            // cleared and atEnd latches, so later calls return null at once.
            if (destination == null)
            {
                atEnd = true;
                if (this.CurrentSample != null)
                {
                    this.CurrentSample.Dispose();
                }
                this.CurrentSample = null;
                return null;
            }

            this.CurrentSample = destination;

            return this.CurrentSample as CVideoSample;
        }
  
        public string LoadXmlTimeline()
        {
            // Each call replaces the model with a new one that reads subtitleXmlFile; a non-null
            // error string marks the range as finished.
            openSubtitleOverlayModel = new OpenSubtitleOverlayModel(this.subtitleXmlFile);
            string error = openSubtitleOverlayModel.LoadXmlTimeline();
            if (error != null)
            {
                // This shouldn't really be thrown at this point but we'll call it anyway.
                atEnd = true;
            }

            return error;
        }
             

        public string Init(string sourceStartTimeCode)
        {
            if (this.initialized == false)
            {
                // The flag is set before the null check, so only the first call does any work; a
                // call made before LoadXmlTimeline returns the error, and every later call returns
                // null.
                initialized = true;

                if (openSubtitleOverlayModel == null)
                {
                    return "Open Subtitle Overlay Filter: Unspecified open subtitle error.";
                }
                openSubtitleOverlayModel.SetFrameDurationInSeconds(this.FrameDurationSeconds);

                // Might be better to see if this even makes sense but at least we will get the error message...
                string error = null;

                // Not saving the new sizes because we can't report it back to Diablo.
                openSubtitleOverlayModel.SetOverlaySize(this.destHeight, this.destWidth);

                // If the user selected to use the timecode burn in in the UI we will use it otherwise we will go from the source.
                string startCode = (timelineStartTimeFromUserIntraface == true && timelineStartTime != null) ? timelineStartTime.ToString() : sourceStartTimeCode;
               
                // The user-entered timeline start is used only when the user option is on and a
                // value exists; otherwise the source timecode is passed, and the option flag
                // itself is forwarded to the model.
                Result result = openSubtitleOverlayModel.Init(out error, startCode, sourceFrameRate, timeOffset, timelineStartTimeFromUserIntraface);
                  
                // Either a failed Result or a non-null error string ends the range, and the
                // returned message carries the model's text when there is one.
                if (result.Failed() || error != null)
                {
                    this.atEnd = true;
                    if (error != null)
                    {
                        return "Open Subtitle Overlay Filter: " + error;
                    }
                    else
                    {
                        return "Open Subtitle Overlay Filter: Unspecified open subtitle error.";
                    }
                    
                }
            }
            // Null means success or an already initialized range.
            return null;
        }       
    }
}
