/*
 * Holds a color description in four parts as public mutable fields: primaries, transfer function,
 * matrix and video range.
 */
namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class ColorSpaceConfig
    {
        public ColorSpaceConfig() { }

        public ColorSpaceConfig(
            ColorPrimariesEx inPrimaries, 
            ColorTransferFunctionEx inTransferFunction, 
            ColorMatrixEx inMatrix, 
            VideoRangeEx inVideoRange) 
        {
            this.primaries = inPrimaries;
            this.transferFunction = inTransferFunction;
            this.matrix = inMatrix;
            this.videoRange = inVideoRange;
        }

        /// <summary>
        /// Each field starts as Auto, so the parameterless constructor leaves all four at Auto,
        /// while the other constructor overwrites all four.
        /// </summary>
        public ColorPrimariesEx primaries = ColorPrimariesEx.Auto;
        public ColorTransferFunctionEx transferFunction = ColorTransferFunctionEx.Auto;
        public ColorMatrixEx matrix = ColorMatrixEx.Auto;
        public VideoRangeEx videoRange = VideoRangeEx.Auto;
    }
}
