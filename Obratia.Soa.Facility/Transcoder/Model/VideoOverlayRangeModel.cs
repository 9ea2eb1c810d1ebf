/*
 * Chooses the pixel format for overlay video and creates a VideoAssembleProcessor for it. The
 * stream's own format is kept, with no format converter, when it is one of eight listed formats.
 * Otherwise a converter is requested and the output's format is used if it is listed, else
 * Planar422YUV. The chosen format is set on a copy of outProperties, passed to the processor and
 * returned.
 */
using System;
using System.Collections.Concurrent;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class VideoOverlayRangeModel : OverlayRangeModel
    {
        public VideoOverlayRangeModel(string name, int userId) : base(name, userId)
        {
        }


      
        public UInt32 CreateAssembleProcessor(CVideoProperties outProperties)
        {
            UInt32 toFormat = 0;
            // The stream's properties, read as video properties, become the processor's input
            // properties.
            CVideoProperties streamProperties = Stream.Properties as CVideoProperties;
            UInt32 streamFormat = streamProperties.GetFormat();                             
            bool isCreateFormatConverter = false;

            if (Array.Exists(
                            new UInt32[]{VideoFormat.Planar420YUV, VideoFormat.Planar420YVU,
                                VideoFormat.Planar422YUV, VideoFormat.Planar422YVU,
                                VideoFormat.Packed422UYVY_10, VideoFormat.Planar420YUV_10L,
                                VideoFormat.PackedARGB_64, VideoFormat.Planar444YUV_12L
                            },                        
                        p => p ==  streamFormat))
            {
                toFormat = streamFormat;
            }
            else
            {               
                isCreateFormatConverter = true;                
                UInt32 destFormat = outProperties.GetFormat();

                // For example, a stream format outside the list with an output of Planar420YUV
                // gives Planar420YUV plus a converter; if the output format is also outside the
                // list, the result is Planar422YUV.
                if (Array.Exists(
                            new UInt32[]{VideoFormat.Planar420YUV, VideoFormat.Planar420YVU,
                                VideoFormat.Planar422YUV, VideoFormat.Planar422YVU,
                                VideoFormat.Packed422UYVY_10, VideoFormat.Planar420YUV_10L,
                                VideoFormat.PackedARGB_64, VideoFormat.Planar444YUV_12L
                            },
                        p => p == destFormat))
                {
                    toFormat = destFormat;
                }
                else
                {
                    toFormat = VideoFormat.Planar422YUV;
                }
            }

            CVideoProperties props = new CVideoProperties(outProperties);
            props.SetFormat(toFormat);

            this.AssembleProcessor = new VideoAssembleProcessor(streamProperties, props, isCreateFormatConverter);

            return toFormat;
        }
    }
}
