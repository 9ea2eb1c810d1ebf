/*
 * Base type for strategies that produce a range's next input sample.
 */
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public abstract class AssembleProcessor
    {
        public abstract void GetInput(ref CMediaSample inputSample, AssembleRangeModel assembleRangeModel);
    }
}
