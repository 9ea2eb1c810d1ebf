/*
 * Prepares overlay video for assembly. It passes the video through an optional pixel format
 * converter and then a frame rate converter set to the output's timescale and frame duration. The
 * first GetInput call starts a reader thread that pulls samples from the range model's queue,
 * converts them and adds the results to a queue guarded by Monitor, on which GetInput then blocks.
 * A null entry marks the end of output and stays queued. An exception on the reader thread is
 * stored and rethrown to the caller of GetInput.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class VideoAssembleProcessor : AssembleProcessor
    { 
        public VideoAssembleProcessor(CVideoProperties inProperties, CVideoProperties outProperties, bool isCreateFormatConverter)
        { 
            Result result = new ResultOK();

            // We need to do this first because we are just tapping off the input.
            // It's also not very useful because the input(inProperties) will contain strange metadata due
            // its lack of scanmetadatareader.
            if (isCreateFormatConverter)
            {
                // Built only when the caller asks for it; its Begin result is checked at once, so
                // a setup failure throws from the constructor.
                this.formatConverter = CVideoConverterInventory.CreateInstance(FilterType.VideoFormatConverter);
                this.formatConverter.SetInputProperties(inProperties);
                this.formatConverter.SetOutputFormat(outProperties.GetFormat());
                result = this.formatConverter.Begin();

                ErrorUtils.ThrowDibError(result, result.GetDetails());
            }

            // Framerate convert.  
            this.frameRateConverter = CVideoConverterInventory.CreateInstance(FilterType.FrameRateConverter);

            // We need to set the input properties using the post format converted properties which could be the same if there is no format converter.
            if (isCreateFormatConverter)
            {
                // With a format converter, input arrives already converted, so the frame rate
                // converter is given the format converter's output properties.
                this.frameRateConverter.SetInputProperties(
                                            this.formatConverter.GetOutputProperties());
            }
            else
            {
                this.frameRateConverter.SetInputProperties(inProperties);
            }

            this.frameRateConverter.SetProperty(CodeBookProperty.FrameRateConverter.TimeScale, outProperties.GetTimeScale());
            this.frameRateConverter.SetProperty(CodeBookProperty.FrameRateConverter.FrameDuration, outProperties.GetFrameDuration());
       
            result = this.frameRateConverter.Begin();
            ErrorUtils.ThrowDibError(result, result.GetDetails());
   
            this.videpProperties = outProperties;

            // The number only sets an initial capacity; the queue itself has no bound.
            outputSamples = new Queue<CMediaSample>(10);
        }
        /// <summary>
        /// Stays true until the reader thread has handled its first sample, reached the end or
        /// failed.
        /// </summary>
        bool first = true;
        public override void GetInput(ref CMediaSample sample, AssembleRangeModel assembleRangeModel)
        {
            if (first)
            {
                this.assembleRangeModel = assembleRangeModel;
         
                thread = new Thread(ReadCycle);
                thread.Name = "VideoOverlayReadCycleThread";
                thread.Start();
          
                // The first call polls once a second until the reader thread clears the flag.
                while (first)
                {
                    Thread.Sleep(1000);
                }              
            }
                              
           lock (outputSamples)
           {
               // Waits until the reader pulses after adding a converted sample or the end marker.
               while (outputSamples.Count == 0)
               {
                   Monitor.Wait(outputSamples);
               }
               sample = outputSamples.Dequeue();
               // The end marker stays queued, so later calls also get null.
               if (sample == null)
               {
                   outputSamples.Enqueue(null);
               }
           }
           // A null caused by a reader failure rethrows the stored exception with its original
           // stack trace, while a normal end just returns null; since the marker stays queued,
           // every later call after a failure rethrows too.
           if (sample == null && readError != null)
           {
               ExceptionDispatchInfo.Capture(readError).Throw();
           }
   
            // Counts every call that returns, end markers included.
            totalSamples++;
        }


        private CVideoConverter frameRateConverter;
        private CVideoConverter formatConverter;

        private Queue<CMediaSample> outputSamples;
        private Exception readError;

        Thread thread = null;
        AssembleRangeModel assembleRangeModel = null;

        int totalSamples = 0;
        CVideoProperties videpProperties;


        private void ReadCycle()
        {
            Result result = new ResultOK();
            CMediaSample sampleIn=null;
            CMediaSample sourceSample=null;
            try
            {
            do
            {
                // A null from the range model's queue is the end of input.
                sampleIn = assembleRangeModel.GetSampleFromQueue();
               
                if (sampleIn != null)
                {
                    // Blocks until the frame rate converter can accept input, before anything is
                    // written.
                    while (!this.frameRateConverter.IsInputMediaReady(0))
                    {
                        this.frameRateConverter.WaitForInputMedia();
                    }
       
                    CVideoSample destination;
                    if  (this.formatConverter == null)
                    {
                        result = this.frameRateConverter.WriteSample(0, sampleIn);
                        ErrorUtils.ThrowDibError(result, result.GetDetails());
                        result = this.frameRateConverter.ReadSample(0, out destination);
                    }
                    else
                    {
                        result = this.formatConverter.WriteSample(0, sampleIn);
                        this.formatConverter.ReadSample(0, out sourceSample);
                        result = this.frameRateConverter.WriteSample(0, sourceSample);
                        ErrorUtils.ThrowDibError(result, result.GetDetails());
                        result = this.frameRateConverter.ReadSample(0, out destination);
                    }
                    ErrorUtils.ThrowDibError(result, result.GetDetails());

                    // A write may produce no output sample, in which case nothing is queued for
                    // that input.
                    if (destination != null)
                    {
                        lock (outputSamples)
                        {
                            outputSamples.Enqueue(destination);
                            Monitor.PulseAll(outputSamples);
                        }
                    }

                    sampleIn.Dispose();
                }
                else
                {
                    // Passing null is the only way to end output enqueuement
                    lock (outputSamples)
                    {
                        // The end marker is queued and all waiters woken, and first is cleared so
                        // a first GetInput call stops polling.
                        outputSamples.Enqueue(null);
                        Monitor.PulseAll(outputSamples);
                    }
                    first = false;
                    return;
                }

                if (first)
                {
                    first = false;
                }
            }
            while (sampleIn != null);
            }
            catch (Exception ex)
            {
                // Stored before the end marker is queued, so GetInput sees readError when it
                // dequeues the null.
                readError = ex;
                lock (outputSamples)
                {
                    outputSamples.Enqueue(null);
                    Monitor.PulseAll(outputSamples);
                }
                first = false;
            }
        }
    }
}
