/*
 * Holds one process-wide transcoder type in a static field that reads Undefined until
 * SetTranscoderType is called, and every caller shares it.
 */
using Obratia.Soa.Facility.Transcoder.Model;

namespace Obratia.Soa.Facility.Transcoder
{
    public class CTranscoderType
    {
        static TranscoderType transcoderType = TranscoderType.Undefined;

        public static void SetTranscoderType(TranscoderType inTranscoderType)
        {
            transcoderType = inTranscoderType;
        }

        public static TranscoderType GetTranscoderType()
        {
            return transcoderType;
        }
    }
}
