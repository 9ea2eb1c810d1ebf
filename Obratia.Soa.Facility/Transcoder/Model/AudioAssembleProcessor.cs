/*
 * Converts audio samples from a range into the job's output channel layout and sample format. The
 * constructor builds a fan-in converter that passes channels through with identity labels in the
 * target format and, only when its channel count differs from the target, a mix converter that
 * maps channels by repeating labels. GetInput pulls one sample from the range's queue, runs it
 * through both stages, buffers every result and returns them one per call in arrival order.
 */
using System.Collections.Generic;
using Obratia.Dib;
using System.Linq;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class AudioAssembleProcessor : AssembleProcessor
    {
        CAudioFanInConverter aplConverter;
        CAudioConverter mixConverter;
        /// <summary>
        /// Buffer of converted samples not yet handed out, oldest first.
        /// </summary>
        List<CAudioSample> outputSamples = new List<CAudioSample>();

        public override void GetInput(ref CMediaSample sample, AssembleRangeModel assembleRangeModel)
        {
            var inputSampleList = new List<CAudioSample>();
            var inputSample = assembleRangeModel.GetSampleFromQueue();
            List<CAudioSample> aplConvertedAudio, mixConverterAudio;
            using (var audioSample = CAudioSample.Upcast(inputSample))
            {
                inputSampleList.Add(audioSample);
                aplConvertedAudio = CodeBookUtils.ConvertAudio(aplConverter, inputSampleList, false);
            }
            // The using block disposed the upcast sample; the original taken from the queue is
            // disposed separately.
            inputSample?.Dispose();
            
            // mixConverter is still null here when the fan-in output already had the target
            // channel count.
            mixConverterAudio = CodeBookUtils.ConvertAudio(mixConverter, aplConvertedAudio, true);
            outputSamples.AddRange(mixConverterAudio);
            // Returns null when nothing is buffered, for example when conversion produced no
            // output for this input.
            sample = outputSamples.FirstOrDefault();
            if (sample != null)
            {
                outputSamples.RemoveAt(0);
            }
        }

        public AudioAssembleProcessor(CAudioProperties inTrackProperties, CAudioProperties properties)
        {
            aplConverter = CAudioFanInConverterInventory.CreateInstance(FilterType.AplFanInConverter);

            // Labels the copied input channels 1..n; with 2 input channels they get labels 1 and
            // 2, and channels ends at 2.
            short channels = 0;
            CAudioProperties aplProps = new CAudioProperties(inTrackProperties);
            for (int i = 0; i < aplProps.GetChannels(); i++)
            {
                aplProps.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(i), ++channels);
            }

            aplConverter.AddInputMedia(aplProps);
            aplConverter.SetProperty(CodeBookProperty.AudioConverter.Channels, channels);
            // The fan-in output gets the same count and labels, so each channel maps straight
            // through.
            for (int i = 0; i < channels; i++)
            {
                aplConverter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(i), i + 1);
            }
            aplConverter.SetOutputFormat(properties.GetFormat());
            aplConverter.Begin();
            // Only channel counts decide whether a second stage is built; the format change is
            // already handled by the fan-in converter's SetOutputFormat.
            if (aplConverter.GetOutputProperties().GetChannels() != properties.GetChannels())
            {
                mixConverter = CAudioConverterInventory.CreateInstance(FilterType.MixConverter);
                mixConverter.AddInputMedia(aplConverter.GetOutputProperties());
                mixConverter.SetProperty(CodeBookProperty.AudioConverter.Channels, properties.GetChannels());
                channels = 0;
                for (int i = 0; i < properties.GetChannels(); i++)
                {
                    // Target labels repeat over the source channels. With 2 source and 6 target
                    // channels the labels are 1,2,1,2,1,2, because the counter resets to 0 once it
                    // reaches the source count.
                    mixConverter.SetProperty(CodeBookProperty.AudioConverter.GetChannelLabel(i), (int)(channels = (short)(channels + 1)));
                    if (channels >= aplConverter.GetOutputProperties().GetChannels())
                    {
                        channels = 0;
                    }
                }
                mixConverter.SetOutputFormat(properties.GetFormat());
                mixConverter.Begin();
            }
        }
    }
}
