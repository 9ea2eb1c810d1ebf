/*
 * A base for transcoder models with overridable hooks; by default the converter output properties
 * are null and the timecode and initialization hooks do nothing.
 */
using Obratia.Soa.Vocabulary;
using Obratia.Dib;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public abstract class TranscoderModel
    {
        public virtual CVideoProperties CreateConverterOutputProperties(CVideoProperties inputProperties)
        {
            return null;
        }

        public virtual void SetConverterTimecode(Obratia.Soa.Media.TimeCode tc)
        {
        }

        public virtual void Initialize(StreamModel stream, Obratia.Soa.Vocabulary.MessageList messages)
        {
        }
    }
}
