/*
 * No member has value 0, so default(TranscoderType) is unnamed.
 */
namespace Obratia.Soa.Facility.Transcoder.Model
{
	public enum TranscoderType
	{
        Undefined = -1,
        Cable = 1,
        HE = 2,
        Pro = 3,
        Subtitle = 4,
        Playlist = 5,
        PlaylistTempo = 6
	}
}
