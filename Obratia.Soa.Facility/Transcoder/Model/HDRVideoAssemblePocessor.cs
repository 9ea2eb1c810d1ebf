/*
 * Converts the color space of assembled video. The constructor builds a color converter chain from
 * input to output properties. When that chain holds at least one filter, it is started and a named
 * background thread pumps samples from the range model's queue into it. GetInput then reads
 * converted samples from the chain's output. With an empty chain no thread starts and IsRequired
 * reports false.
 */
using System;
using Obratia.Dib;
using System.Threading;

namespace Obratia.Soa.Facility.Transcoder.Model
{   
    /// <summary>
    /// HDRVideoAssemblePocessor
    /// </summary>
    public class HDRVideoAssemblePocessor : AssembleProcessor
    {
        private AssembleRangeModel asssembleRangeModel;
        private FilterChainRunner filterChain = new FilterChainRunner("HDR overlay");
        
        public HDRVideoAssemblePocessor(CVideoProperties inProperties, CVideoProperties outProperties, AssembleRangeModel inAsssembleRangeModel)
        { 
            asssembleRangeModel = inAsssembleRangeModel;
          
            // Input color properties left unspecified are filled in first, with studio range given
            // as the range default, before the chain is built toward outProperties.
            CDibUtils.CreateColorConverterChain(CDibUtils.GuessUnspecifiedColorProps(inProperties, CVideoProperties.VideoRange_Studio), outProperties, ref this.filterChain);

            if (this.filterChain.Count() > 0)
            {
                this.filterChain.Run();

                new Thread(new ThreadStart(InputThread))
                {
                    Name = "HDROverlayInput"
                }.Start();
            }
        }

        private void InputThread()
        {   
            CMediaSample sample = null;             
            do
            {
                sample = asssembleRangeModel.GetSampleFromQueue();
   
                // The final null from the queue is written too, so the chain receives the end of
                // input before the loop exits.
                filterChain.WriteSample(sample);
            }
            while (sample != null);
        }

        /// <summary>
        /// IsRequired
        /// Returns true if this processor is required
        /// </summary>
        public bool IsRequired()
        {
            // Used to indicate if this class does anything.  Don't need it for appending video.
            return (filterChain.Count() > 0);
        }

        public override void GetInput(ref CMediaSample sample, AssembleRangeModel assembleRangeModel)
        {            
            filterChain.ReadSample(out sample, true);
        }
    }
}
