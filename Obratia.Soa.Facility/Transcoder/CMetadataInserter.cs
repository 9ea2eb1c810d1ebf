using System.Collections.Generic;
using System.Linq;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Dib;
using System.Threading;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder
{
    public class CMetadataInserter
    {
        private CMetadataConverter mergeMpl;
        private ThreadSafeQueue<CMediaSample> metadata;
        private List<InsertRangeModel> sortedRanges;
        private int metadataFrameCount = 0;

        public static CMetadataInserter Create(ref ThreadSafeQueue<CMediaSample> inMetadata, IEnumerable<AssembleRangeModel> assembleRanges)
        {
            CMetadataInserter metadataInserter = null;
            if (assembleRanges != null)
            {
                // Only InsertRangeModel entries with the matte assemble format are kept, ordered
                // by InsertTime so that the thread needs to check only the head of the list.
                var insertRanges = assembleRanges.Where(r => r is InsertRangeModel).Cast<InsertRangeModel>().Where(irm => irm.AssembleFormat == (int)Capability.AssembleFormat.ASSEMBLE_MATTE).OrderBy(ir => ir.InsertTime).ToList();
                if (insertRanges.Count() > 0)
                {
                    metadataInserter = new CMetadataInserter(ref inMetadata, ref insertRanges);
                }
            }
            // Returns null when assembleRanges is null or no matte insert range exists.
            return metadataInserter;
        }

        public CMetadataInserter(ref ThreadSafeQueue<CMediaSample> inMetadata, ref List<InsertRangeModel> inSortedRanges)
        {
            metadata = inMetadata;
            // Both references are stored as given, and the worker thread removes entries from this
            // list as ranges are inserted.
            sortedRanges = inSortedRanges;
        }

        public void SetMergeMpl(ref CMetadataConverter inMergeMpl)
        {
            mergeMpl = inMergeMpl;
        }

        public void Start()
        {
            Thread thread = new Thread(new ThreadStart(ProcessInputMetadtaThread));
            thread.Name = "MetadataInserterThread";
            thread.Start();
        }

        public CMediaSample ReadSample()
        {
            CMediaSample mediaSample = null;
            // Blocks until converter output 0 is ready, checking again after each wait.
            while (!mergeMpl.IsOutputMediaReady(0))
            {
                mergeMpl.WaitForOutputMedia();
            }
            mergeMpl.ReadSample(out mediaSample);
            return mediaSample;
        }

        private void ReadInsertRangeMetadata(InsertRangeModel insertRange)
        {
            CMediaSample mediaSample = null;
            // Writes every sample from the range until GetMetadata returns null.
            do
            {
                mediaSample = insertRange.GetMetadata();
                if (mediaSample != null)
                {
                    mergeMpl.WriteSample(mediaSample);
                }
            } while (mediaSample != null);
        }

        private void GenerateMetadata(InsertRangeModel insertRange)
        {
            if (insertRange.Duration == null)
            {
                return;
            }
            CMediaSample stillSample = null;
            // Generated samples take the main stream's frame duration; with TotalFrames of 3,
            // three empty I-frame samples are written.
            int frameDuration = (int)((CVideoProperties)insertRange.MainStreamProperties).GetFrameDuration();
            for (int i = 0; i < insertRange.Duration.TotalFrames; i++)
            {
                stillSample = new CVideoSample(CVideoSample.I, frameDuration);
                mergeMpl.WriteSample(stillSample);
            }
        }

        private void ProcessInputMetadtaThread()
        {
            CMediaSample metadataSample = null;
            do
            {
                while (sortedRanges.Count() > 0)
                {
                    var insertRange = sortedRanges.First();
                    // metadataFrameCount counts the main samples dequeued so far, so a range at
                    // frame 0 goes before the first main sample and a range at frame 2 goes after
                    // two main samples.
                    if (metadataFrameCount >= insertRange.InsertTime.TotalFrames)
                    {
                        if (insertRange.GenerateMetadata)
                        {
                            GenerateMetadata(insertRange);
                        }
                        else
                        {
                            ReadInsertRangeMetadata(insertRange);
                        }
                        sortedRanges.RemoveAt(0);
                    }
                    else
                    {
                        // Because the list is sorted, a range that is not yet due means no range
                        // after it is due either.
                        break;
                    }
                }
                // A null dequeued from the main queue marks its end. Any ranges not yet inserted
                // are flushed the same way, then the null itself is forwarded to end the merge.
                metadataSample = metadata.Dequeue();
                // The count also rises for the terminating null, though no range is checked
                // against it afterwards.
                metadataFrameCount++;
                if (metadataSample == null)
                {
                    foreach (var ir in sortedRanges)
                    {
                        if (ir.GenerateMetadata)
                        {
                            GenerateMetadata(ir);
                        }
                        else
                        {
                            ReadInsertRangeMetadata(ir);
                        }
                    }
                }
                mergeMpl.WriteSample(metadataSample);

            } while (metadataSample != null);
        }
    }
}
