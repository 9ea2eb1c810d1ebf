/*
 * Range model for a movie overlay. Its instance ids are offset by 2000, and its property names
 * come from the movie overlay set, which adds opacity and X/Y scaling to the keys an insert range
 * maps.
 */
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class OverlayRangeModel : AssembleRangeModel
    {
        public OverlayRangeModel(string name, int userId)
            : base(name, userId)
        {
        }

        /// <summary>
        /// With userId 5 this is 2005, kept apart from insert ranges, which use 1005 for the same
        /// userId.
        /// </summary>
        public override int InstanceId => userId + 2000;

        /// <summary>
        /// Maps a generic property key to the movie overlay property for this userId; unknown keys
        /// return null, so callers must check the result.
        /// </summary>
        public override PropertyName GetPropertyName(string name)
        {
            switch (name)
            {
                case "Height":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetHeight(userId);
                case "Width":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetWidth(userId);
                case "Format":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetFormat(userId);
                case "AssembleFormat":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetAssembledFormat(userId);
                case "Id":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetId(userId);
                case "EndTime":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetEndTime(userId);
                case "StartTime":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetStartTime(userId);
                case "FadeInTime":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetFadeInTime(userId);
                case "Top":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetTop(userId);
                case "Left":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetLeft(userId);
                case "Opacity":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetOpacity(userId);
                case "ScalingFactorX":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetScalingFactorX(userId);
                case "ScalingFactorY":
                    return CodeBookProperty.VplConverter.MovieOverlay.GetScalingFactorY(userId);

                default:
                    return null;
            }
        }
    }
}
