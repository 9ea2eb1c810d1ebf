/*
 * Burns closed captions into video by sending caption metadata through a two-filter chain: a
 * converter to C708 subtitles, then a bitmap converter sized to the video frame. Begin builds and
 * starts the chain and a background reading thread. AddMetadata writes input samples into the
 * chain. The reading thread turns each chain output into a video sample, or a cached all-zero
 * frame when the output carries no data, and queues it. GetNextOverlayImage hands these out one at
 * a time, and a null queue entry marks end of stream.
 */
using Obratia.Dib;
using Obratia.Soa.Media;
using System.Threading;

#pragma warning disable 3021, 1591

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class CaptionBurnInOverlay : OverlayRangeModel
    {
        /// <summary>
        /// Carries samples from AddMetadata through both filters to ReadingThread.
        /// </summary>
        private FilterChainRunner filterChainRunner = new FilterChainRunner("CaptionBurnInOverlay");

        private CMediaFilter captionSubtitleConverter;
        private CSubtitleConverter captionBitmapConverter;
        public int ccChannel = 1;
        //Generate the output dimensions before drawing the captions
        private int width;
        private int height;
        private bool eos = false;
        private CVideoSample trasparentSample;
        private CVideoSample sendSample;                // Don't read this unless you're using it
        private CVideoSample disposeObject;

        /// <summary>
        /// Hand-off between the reading thread and GetNextOverlayImage, created with 16 as its size
        /// argument.
        /// </summary>
        private ThreadSafeQueue<CVideoSample> outputQueue = new ThreadSafeQueue<CVideoSample>(16);

        //Performance debug counters

        private int readCnt = 0;
        private int addMetaCnt = 0;
        private int overlayCallbackCnt = 0;

        //--------------------------------------------------------------------------------------------
        //# constructor

        public CaptionBurnInOverlay(string name, int userId)
            : base(name, userId)
        {
        }

        /// <summary>
        /// The converter takes the video properties as input media and emits C708, and the result
        /// of its Begin is returned.
        /// </summary>
        private Result InitCaptionSubtitleConverter(CVideoProperties videoProperties)
        {
            captionSubtitleConverter = CMediaFilterInventory.CreateInstance(FilterType.CaptionSubtitleConverter);

            captionSubtitleConverter.AddInputMedia(videoProperties);
            captionSubtitleConverter.SetProperty(CodeBookProperty.MediaFilter.OutputFormat, SubtitleFormat.C708);

            return captionSubtitleConverter.Begin();
        }


        //Generates the  captionSubtitleConverter and captionBitmapConverter. 
        //The captionBitmapConverter will generate the output needed for an overlay
        public Result Begin(CVideoProperties videoProperties)
        {
            Result res = new ResultOK();

            res = InitCaptionSubtitleConverter(videoProperties);
            // A failed init is passed on with its details, or an empty string when there are none.
            ErrorUtils.ThrowDibError(res, "Failed to initialize CaptionSubtitleConverter: " + (res.GetDetails() != null ? res.GetDetails() : ""));

            captionBitmapConverter = CSubtitleConverterInventory.CreateInstance(FilterType.CaptionBitmapConverter);
            // The bitmap converter reads output media 0 of the subtitle converter, so that
            // converter must already be begun.
            CMediaProperties captionSubtitleOutput = captionSubtitleConverter.GetOutputMedia(0);

            captionBitmapConverter.SetProperty(CodeBookProperty.CaptionBitmapConverter.CaptionChannel, ccChannel);
            captionBitmapConverter.SetProperty(CodeBookProperty.SubtitleBitmapConverter.BitmapWidth, videoProperties.GetWidth());
            captionBitmapConverter.SetProperty(CodeBookProperty.SubtitleBitmapConverter.BitmapHeight, videoProperties.GetHeight());
            captionBitmapConverter.SetProperty(CodeBookProperty.SubtitleBitmapConverter.Immediate, true);
            captionBitmapConverter.AddInputMedia(captionSubtitleOutput);

            // This result is what Begin returns, and the chain still runs even if it is not OK.
            res = captionBitmapConverter.Begin();

            height = videoProperties.GetHeight();
            width = videoProperties.GetWidth();


            // The order of AddFilter calls sets the chain order, subtitle converter first.
            filterChainRunner.AddFilter(captionSubtitleConverter);
            filterChainRunner.AddFilter(captionBitmapConverter);

            filterChainRunner.Run();

            // Started after Run, so ReadSample works on a running chain.
            Thread readingThread = new Thread(ReadingThread) { Name = "CpationOverlayReadingThread" };
            readingThread.Start();
            return res;
        }


        //------------------------------------------------------------
        //____________________________________________________________

        private CVideoSample TranspartentSample()
        {
            // Built once, from the width and height set in Begin, so Begin must come first. For
            // 1920x1080, the buffer is 1920*1080*4 = 8,294,400 zero bytes.
            if (trasparentSample == null)
            {
                trasparentSample = new CVideoSample(CVideoSample.I, 1001, 0);
                byte[] data = new byte[width * height * 4];
                for (int ii = 0; ii < width * height * 4; ++ii)
                    data[ii] = 0;

                CDibUtils.SetPixelBufferDataReference(trasparentSample, data, width, height, width * 4);
            }

            return trasparentSample;
        }

        private void ReadingThread()
        {
            CMediaSample outSample = null;

            while (true)
            {
                // The true argument is passed to ReadSample, and a null sample ends the loop.
                filterChainRunner.ReadSample(out outSample, true);
                readCnt++;
                if (outSample == null) break;

                if (sendSample != null)
                {
                    sendSample.Dispose();
                }

                if (outSample.HasDataReference())
                {

                    // The new sample takes the output's duration and data reference, and the local
                    // reference is then disposed.
                    sendSample = new CVideoSample(CVideoSample.I, outSample.GetDuration(), 0);
                    CDataReference dr = outSample.GetDataReference();
                    sendSample.SetDataReference(dr);
                    dr.Dispose();
                }
                else
                {
                    sendSample = CVideoSample.Upcast(TranspartentSample());
                }

                outSample.Dispose();
                outputQueue.Enqueue(CVideoSample.Upcast(sendSample));
            }
            // A null entry makes GetNextOverlayImage set eos.
            outputQueue.Enqueue(null); //Ask the processing thread to end
        }

        public void AddMetadata(CMediaSample inSample)
        {
            addMetaCnt++;
            filterChainRunner.WriteSample(inSample);
        }

        public CVideoSample GetNextOverlayImage()
        {
            if (disposeObject != null)
            {
                disposeObject.Dispose();
                disposeObject = null;
            }

            // After end of stream, the method returns null without dequeuing again.
            if (eos) return null;

            CVideoSample rtn = outputQueue.Dequeue();
            overlayCallbackCnt++;
            if (rtn == null)
            {
                eos = true;
                return null;
            }

            // The caller must be done with a sample before asking for the next one, because the
            // next call disposes it.
            disposeObject = rtn;    //dispose it next time
            return rtn;
        }


        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }
    }
}
#pragma warning restore 3021, 1591
