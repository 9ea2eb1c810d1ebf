/*
 * Unspecified takes the implicit value 0, making it the default.
 */
namespace Obratia.Soa.Facility.Transcoder.Model
{
    public enum XDCamProfileGroup
    {
        Unspecified,

        XDCamHD420Profiles,

        XDCamHD422Profiles,

        XDCamEXProfiles
    }
}
