/*
 * Decodes the video track of a media file on background threads and hands out decoded frames
 * through ReadVideoSample. ReadCycle demuxes the container and writes compressed video into a
 * filter chain made of a decompressor and, when input properties were set, a color converter
 * chain. ReadFromFilterChainCycle reads the chain's output into a queue. A null sample marks end
 * of stream at each stage. In looping mode the chain reader is joined, then the container and
 * chain are torn down and rebuilt after each pass, and Stop sets a flag that both loops check.
 */
using System;
using System.Threading;
using Obratia.Dib;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class FileVideoReader
    {
        /// <summary>
        /// Decoded frames waiting for ReadVideoSample; a null entry follows the last frame of a
        /// non-looping file.
        /// </summary>
        ThreadSafeQueue<CVideoSample> outputQueue = new ThreadSafeQueue<CVideoSample>(10);
        string fileName;
        bool bLoop;
        CVideoProperties vplInputProperties;
        FilterChainRunner filterChain;
        bool bStop;

        CContainerReader containerReader;
        CVideoDecompressor decompr;
        Thread thread;
        Thread fcReadingThread;

        public FileVideoReader(string fileName, bool bLooping, bool bHdr = false)
        {
            this.fileName = fileName;
            bLoop = bLooping;
        }

        public void SetVplInputProperties(CVideoProperties inVplInputPropresties)
        {
            vplInputProperties = inVplInputPropresties;
        }

        public void Run()
        {
            // Init runs on the calling thread, so its exceptions for an unreadable file or codec
            // reach the caller of Run; only the demux loop runs on the new thread.
            Init();
            thread = new Thread(ReadCycle);
            thread.Name = "ImageOverlayThread";
            thread.Start();
        }

        public void Stop()
        {
            bStop = true;
            // After this, EnqueueOutputSample drops any further frames.
            outputQueue.Clear();
        }

        void Init()
        {
            Result result = new ResultOK();
            filterChain = new FilterChainRunner("FileVideoReader overlay");
            containerReader = CContainerReader.Create(fileName);

            if (containerReader == null)
            {
                throw new Exception("Can't read file:" + fileName);
            }

            result = containerReader.BeginIndex();
            if (result.Failed())
            {
                throw new Exception("File: " + fileName + " reading error " + result.GetDetails());
            }

            if (containerReader.GetVideoMediaCount() == 0)
            {
                throw new Exception("Can't read video track from the file: " + fileName);
            }

            {
                // Only track 0 is decoded, and its output uses the first format the decompressor
                // offers, with the alpha channel kept.
                decompr = CDibUtils.CreateVideoDecompressor(containerReader.GetVideoProperties(0));

                if (decompr == null)
                {
                    throw new Exception("Can't decompress video track from the file: " + fileName);
                }

                decompr.AddInputMedia(containerReader.GetVideoProperties(0));
                decompr.SetOutputFormat(decompr.GetOutputFormat(0));
                decompr.SetProperty(VideoProperty.AlphaChannel, true);
                result = decompr.Begin();

                if (result.Failed())
                {
                    throw new Exception("Can't decompress video track from the file: " + fileName + " Details: " + result.GetDetails());
                }

                filterChain.AddFilter(decompr);
            }

            if (vplInputProperties != null)
            {
                // Color properties the decoder leaves unspecified are filled in, assuming studio
                // range, before converting to vplInputProperties.
                var guessedColorSpace = CDibUtils.GuessUnspecifiedColorProps(filterChain.GetOutputMediaProperty(), CVideoProperties.VideoRange_Studio);
                CDibUtils.CreateColorConverterChain(guessedColorSpace, vplInputProperties, ref filterChain);
            }

            // The chain must run before its reader thread starts pulling from it.
            filterChain.Run();

            fcReadingThread = new Thread(ReadFromFilterChainCycle);
            fcReadingThread.Name = "ImageOverlayFCReadThread";
            fcReadingThread.Start();
        }

        public CVideoProperties GetVideoProperties()
        {
            // Valid only after Init has built the chain and before End clears it.
            return filterChain.GetOutputMediaProperty() as CVideoProperties;
        }


        void EnqueueOutputSample(CVideoSample sample)
        {
            if (!bStop)
            {
                outputQueue.Enqueue(sample);
            }
        }

        void ReadFromFilterChainCycle()
        {
            CMediaSample sample = null;
            do
            {
                filterChain.ReadSample(out sample, true);
                CVideoSample video = null;
                if (sample != null)
                {
                    // The upcast frame is queued and the original reference disposed; the queued
                    // frame then belongs to whoever dequeues it.
                    video = CVideoSample.Upcast(sample);
                    sample.Dispose();
                    EnqueueOutputSample(video);
                }
            } while (sample != null);

            // In looping mode no null is queued, so readers keep receiving frames from the next
            // pass.
            if (!bLoop)
            {
                EnqueueOutputSample(null);
            }
        }

        void ReadCycle()
        {
            for (; ; )
            {
                CVideoSample video = null;
                CAudioSample audio = null;
                CSubtitleSample subtitle = null;
                bool endOfStream = false;
                if (containerReader.IsVideoReady(0))
                {
                    containerReader.ReadVideoSample(0, out video);
                    if (video != null)
                    {
                        containerReader.ReadVideoData(0, video);
                    }
                    // A null video sample is written too, which passes end of stream into the
                    // chain.
                    filterChain.WriteSample(video);
                    if (video == null)
                    {
                        endOfStream = true;
                    }
                    else
                    {
                        video.Dispose();
                    }
                }
                else
                {
                    // When no video sample is ready, pending audio and subtitle samples on every
                    // track are read and disposed without use.
                    for (int j = 0; j < containerReader.GetAudioMediaCount(); j++)
                    {
                        if (containerReader.IsAudioReady(j))
                        {
                            containerReader.ReadAudioSample(j, out audio);
                            audio?.Dispose();
                        }
                    }
                    for (int k = 0; k < containerReader.GetSubtitleMediaCount(); k++)
                    {
                        if (containerReader.IsSubtitleReady(k))
                        {
                            containerReader.ReadSubtitleSample(k, out subtitle);
                            subtitle?.Dispose();
                        }
                    }
                }

                // Keeps demuxing until end of stream or Stop.
                if (!endOfStream && !bStop)
                {
                    continue;
                }

                if ((bLoop || !endOfStream) && bStop)
                {
                    // A stopped reader still sends end of stream so the chain's reader
                    // thread can finish.
                    filterChain.WriteSample(null);
                }
                else if (bLoop)  // read the next iteration
                {
                    // The chain reader must finish before End closes the chain it reads from and
                    // Init replaces it.
                    fcReadingThread.Join();

                    End();
                    Init();
                }
                // Non-looping end of stream breaks after the chain already got null; Stop breaks
                // after writing null, unless a non-looping end already did; a looping end without
                // Stop continues with the rebuilt reader.
                if (!bLoop || bStop) break;
            }
        }

        public CVideoSample ReadVideoSample()
        {
            return outputQueue.Dequeue();
        }

        public void End()
        {
            if (containerReader != null)
            {
                containerReader.EndIndex();
                containerReader.Dispose();
                containerReader = null;
            }

            if (filterChain != null)
            {
                filterChain.End();
                filterChain = null;
            }
        }
    }
}
