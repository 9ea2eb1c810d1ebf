/*
 * Plain data holder of three public integer fields with no behavior.
 */
namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class CustomCadence
    {
        public int frameNum;
        public int startPhase;
        public int cadenceType;
    }
}
