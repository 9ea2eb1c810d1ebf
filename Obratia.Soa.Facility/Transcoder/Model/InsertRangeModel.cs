/*
 * Range model for an inserted clip, with its duration, insert time, metadata flag and assemble
 * format. Its property names come from the insert set and its instance ids are offset by 1000.
 * Alongside the media queue it keeps a second queue of metadata-only video samples, filled by
 * AddMetadata and drained by GetMetadata.
 */
using Obratia.Dib;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class InsertRangeModel : AssembleRangeModel
    {
        protected TimeCode duration;
        protected TimeCode insertTime;
        protected bool generateMetadata;
        protected int assembleFormat = 2;
        protected ThreadSafeQueue<CVideoSample> metadataQueue = new ThreadSafeQueue<CVideoSample>(5);

        public InsertRangeModel(string name, int userId, TimeCode duration)
            : base(name, userId)
        {
            this.duration = duration;
        }

        public int AssembleFormat
        {
            get => assembleFormat;
            set => assembleFormat = value;
        }
        public TimeCode InsertTime
        {
            get => insertTime;
            set => insertTime = value;
        }
        public bool GenerateMetadata
        {
            get => generateMetadata;
            set => generateMetadata = value;
        }

        public Soa.Media.TimeCode Duration => duration;

        /// <summary>
        /// With userId 5 this gives 1005, while an overlay range with the same userId gives 2005.
        /// </summary>
        public override int InstanceId => userId + 1000;

        /// <summary>
        /// Maps a generic property key to the insert property for this userId; unknown keys return
        /// null, so callers must check the result.
        /// </summary>
        public override PropertyName GetPropertyName(string name)
        {
            switch (name)
            {
                case "Height":
                    return CodeBookProperty.VplConverter.Insert.GetHeight(userId);
                case "Width":
                    return CodeBookProperty.VplConverter.Insert.GetWidth(userId);
                case "Format":
                    return CodeBookProperty.VplConverter.Insert.GetFormat(userId);
                case "AssembleFormat":
                    return CodeBookProperty.VplConverter.Insert.GetAssembledFormat(userId);
                case "Id":
                    return CodeBookProperty.VplConverter.Insert.GetId(userId);
                case "EndTime":
                    return CodeBookProperty.VplConverter.Insert.GetEndTime(userId);
                case "StartTime":
                    return CodeBookProperty.VplConverter.Insert.GetStartTime(userId);
                case "FadeInTime":
                    return CodeBookProperty.VplConverter.Insert.GetFadeInTime(userId);
                case "Top":
                    return CodeBookProperty.VplConverter.Insert.GetTop(userId);
                case "Left":
                    return CodeBookProperty.VplConverter.Insert.GetLeft(userId);
                default:
                    return null;
            }
        }
        public CVideoSample GetMetadata()
        {
            return metadataQueue.Dequeue();
        }

        public void AddMetadata(CVideoSample sample)
        {
            CVideoSample metadataSample = null;
            if (sample != null)
            {
                // Builds a fresh I-frame sample that carries only the source's metadata, with the
                // main stream's frame duration cast to int. MainStreamProperties must already hold
                // video properties, and the source sample is not disposed here.
                metadataSample = new CVideoSample(CVideoSample.I, (int)(mainStreamProperties as CVideoProperties).GetFrameDuration(), 0);
                metadataSample.SetMetadata(sample.GetMetadata());
            }
            // A null source is passed on as a null entry.
            metadataQueue.Enqueue(metadataSample);
        }
    }
}
