/*
 * Plain holder of a file name, x/y offsets and fade-out time.
 */
namespace Obratia.Soa.Facility.Transcoder.Model
{
    internal class OpenSubtitleOverlayInstance
    {
        public string filename;
        public int xOffset;
        public int yOffset;
        public double fadeOutTime;
    }
}
