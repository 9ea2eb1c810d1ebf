using System;
using System.Collections.Concurrent;
using System.Windows;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class TimeCodeBurnInOverlayRangeModel : OverlayRangeModel
    {


        private bool atEnd = false;
  
        private int width = 0;
        private int height = 0;

        private CMediaFilter timeCodeConverter = null;

        /// <summary>
        /// Filled by AddMetadata and drained by GetNextOverlayImage, which may run on different
        /// threads.
        /// </summary>
        private ThreadSafeQueue<CMetadata> metadata = new ThreadSafeQueue<CMetadata>(60);

        private bool metadataEos = false;
        /// <summary>
        /// The default colors are # followed by eight hex digits. Begin keeps the first seven
        /// characters and replaces the last two with the opacity when one is set.
        /// </summary>
        private string foregroundColor = "#ffffffff";
        private string backgroundColor = "#000000ff";

        private double? foregroundOpacity = null;
        private double? backgroundOpacity = null;
        
        public TimeCodeBurnInOverlayRangeModel(string name, int userId, int fontSize) : base(name, userId)
        {
            this.timeCodeConverter = CMediaFilterInventory.CreateInstance(FilterType.TimeCodeBitmapConverter);
            this.timeCodeConverter.SetProperty(CodeBookProperty.TimeCodeBitmapConverter.FontSize, fontSize);
            // This estimate lasts only until Begin reads the real size: 11 characters at 0.55 of
            // the font size each, so font size 20 gives 20*0.55*11 = 121 wide by 20 high.
            width = Convert.ToInt32(fontSize * 0.55 * 11);
            height = fontSize;
        }
        
        public void Begin(CVideoProperties videoProperties)
        {
            this.timeCodeConverter.AddInputMedia(videoProperties);
            this.timeCodeConverter.SetProperty(CodeBookProperty.MetadataConverter.FrameDuration, videoProperties.GetFrameDuration());
            this.timeCodeConverter.SetProperty(CodeBookProperty.MetadataConverter.TimeScale, videoProperties.GetTimeScale());
            this.timeCodeConverter.SetProperty(CodeBookProperty.MediaFilter.OutputFormat, SubtitleFormat.BMAP);

            if (foregroundOpacity != null)
            {
                // Opacity is a percentage scaled to a byte and truncated: 50 gives 0.5*255 =
                // 127.5, cast to 127 and written as "7f", so "#ffffffff" becomes "#ffffff7f".
                byte opacity = (byte) (((double)foregroundOpacity / 100) * 255);
                foregroundColor = foregroundColor.Substring(0, 7) + string.Format("{0:x2}", opacity);
            }
            CString fcolor = new CString(foregroundColor);
            this.timeCodeConverter.SetProperty(CodeBookProperty.TimeCodeBitmapConverter.StringForegroundColor, fcolor);
            fcolor.Dispose();

            if (backgroundOpacity != null)
            {
                byte opacity = (byte)(((double)backgroundOpacity / 100) * 255);
                backgroundColor = backgroundColor.Substring(0, 7) + string.Format("{0:x2}", opacity);
            }
            CString bcolor = new CString(backgroundColor);
            this.timeCodeConverter.SetProperty(CodeBookProperty.TimeCodeBitmapConverter.RegionBackgroundColor, bcolor);
            bcolor.Dispose();


            this.timeCodeConverter.Begin();

            // After Begin, the converter's output media reports the bitmap's actual width and
            // height, which replace the constructor's estimates.
            CMediaProperties outputProperties = this.timeCodeConverter.GetOutputMedia(0);

            CVariant value;
            outputProperties.GetProperty(CodeBookProperty.TimeCodeBitmapConverter.BitmapWidth, out value);
            width = value.ToInt32();
            outputProperties.GetProperty(CodeBookProperty.TimeCodeBitmapConverter.BitmapHeight, out value);
            height = value.ToInt32();
            outputProperties.Dispose();
        }

        public int Width
        {
            get
            {
                return width;
            }
        }
        public int Height
        {
            get
            {
                return height;
            }
        }

        public string ForegroundColor
        {
            get
            {
                return foregroundColor;
            }
            set
            {
                foregroundColor = value;
            }
        }

        public string BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
            }
        }

        public double? ForegroundOpacity
        {
            get
            {
                return foregroundOpacity;
            }
            set
            {
                foregroundOpacity = value;
            }
        }

        public double? BackgroundOpacity
        {
            get
            {
                return backgroundOpacity;
            }
            set
            {
                backgroundOpacity = value;
            }
        }

        public void AddMetadata(CMetadata metadata)
        {
            lock (this.metadata)
            {
                this.metadata.Enqueue(metadata);
            }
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

            if (atEnd)
            {
                return null;
            }
            
            // A fresh subtitle sample on each call carries the next metadata item into the
            // converter.
            CSubtitleSample source = new CSubtitleSample(1001);
            CMetadata mdat = null;
            // Once Dequeue returns null, the end flag latches and no further dequeues happen, so
            // every later sample is written with null metadata.
            if (!metadataEos)
            {
                mdat = metadata.Dequeue();
                if (mdat == null)
                {
                    metadataEos = true;
                }
            }
            source.SetMetadata(mdat);
           
            // The input sample is disposed as soon as it is written, and the converter is read
            // only once per call, so each call yields at most one image.
            timeCodeConverter.WriteSample(0, source);
            source.Dispose();
            CMediaSample sampleOut; 
            timeCodeConverter.ReadSample(0, out sampleOut);
            CVideoSample destination = null;
            if (sampleOut != null)
            {
                CDataReference outputReference = sampleOut.GetDataReference();
                destination = new CVideoSample(CVideoSample.I, 1001, 0);
                destination.SetDataReference(outputReference);
                outputReference.Dispose();
                sampleOut.Dispose();
            }
            // No output from the converter ends the range: the held overlay is disposed and
            // cleared, and atEnd latches so later calls return null at once.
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

    }
}
