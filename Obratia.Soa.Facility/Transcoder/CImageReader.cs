/*
 * Loads one still image as a single video sample, along with video properties stamped with the
 * caller's time scale and frame duration. ReadStillImage goes through the container-based path,
 * which opens the file, takes track 0 and decompresses it only when its format is compressed.
 * WinReadStillImage decodes through WPF imaging and repacks the pixels as packed RGB.
 * ReadUncompressedRaw hands raw bitmap files to CDumpUtils.CRawFile. The entry points are static
 * and share no state.
 */
using System.IO;

namespace Obratia.Soa.Facility.Transcoder
{
    public class CImageReader
    {
        public static Obratia.Dib.CVideoSample ReadStillImage(string path, long timeScale, long frameDuration, out Obratia.Dib.CVideoProperties videoProperties)
        {
            videoProperties = null;
            return DibReadStillImage(path, timeScale, frameDuration, out videoProperties);
        }

        // Read raw uncompressed video bitmap files
        public static Obratia.Dib.CVideoSample ReadUncompressedRaw(string path, long timeScale, long frameDuration, out Obratia.Dib.CVideoProperties videoProperties)
        {
            CDumpUtils.CRawFile rawFile = new CDumpUtils.CRawFile();
            // The file must be read before either Create call, because both build their results
            // from the loaded contents.
            rawFile.ReadFile(path);
            videoProperties = rawFile.CreateVideoProperties(timeScale, frameDuration);
            return rawFile.CreateVideoSample();
        }

        public static Obratia.Dib.CVideoSample WinReadStillImage(string path, long timeScale, long frameDuration, out Obratia.Dib.CVideoProperties videoProperties)
        {
            System.Windows.Media.Imaging.BitmapImage bmp = new System.Windows.Media.Imaging.BitmapImage();
            bmp.BeginInit();
            bmp.UriSource = new System.Uri(path);
            bmp.EndInit();

            Obratia.Dib.CVideoSample stillSample = new Obratia.Dib.CVideoSample(Obratia.Dib.CVideoSample.I, (int)frameDuration);

            // convert to BGRA32
            System.Windows.Media.Imaging.FormatConvertedBitmap newBitmap = new System.Windows.Media.Imaging.FormatConvertedBitmap(bmp, System.Windows.Media.PixelFormats.Bgra32, null,
                0d);
            // Bgra32 uses four bytes per pixel, and the stride passed to CopyPixels is also width
            // times four, so rows are copied with no padding.
            byte[] storage = new byte[bmp.PixelWidth * bmp.PixelHeight * 4];
            newBitmap.CopyPixels(storage, newBitmap.PixelWidth * 4, 0);

            // The output drops alpha, so it holds three bytes per pixel.
            byte[] buffer = new byte[newBitmap.PixelWidth * newBitmap.PixelHeight * 3];
            // Windows bitmap stored: BGRA, BGRA, .....

            int dstIndex = 0;
            // Each pass swaps blue and red, so the source bytes B,G,R,A at dstIndex become R,G,B
            // at srcIndex. For the second pixel, storage[4..7] fills buffer[3..5] and dstIndex
            // then moves to 8.
            for (int srcIndex = 0; srcIndex < newBitmap.PixelWidth * newBitmap.PixelHeight * 3; srcIndex += 3)
            {
                buffer[srcIndex] = storage[dstIndex + 2];
                buffer[srcIndex + 1] = storage[dstIndex + 1];
                buffer[srcIndex + 2] = storage[dstIndex];
                dstIndex += 4;   // ignore alpha channel     
            }

            // Now Defined: RGB RGB RGB 
            CDibUtils.SetPixelBufferDataReference(stillSample, buffer, newBitmap.PixelWidth, newBitmap.PixelHeight, newBitmap.PixelWidth * 3);


            // Properties are built by hand as PackedRGB with the converted bitmap's size, because
            // no container supplies them on this path.
            videoProperties = new Obratia.Dib.CVideoProperties();
            videoProperties.SetTimeScale(timeScale);
            videoProperties.SetFrameDuration(frameDuration);
            videoProperties.SetFormat(Obratia.Dib.VideoFormat.PackedRGB);
            videoProperties.SetWidth(newBitmap.PixelWidth);
            videoProperties.SetHeight(newBitmap.PixelHeight);
            return stillSample;
        }

        /// <summary>
        /// Opens the file through CContainerReader and works only on track 0, reading its
        /// properties and its first sample.
        /// </summary>
        public static Obratia.Dib.CVideoSample DibReadStillImage(string filePath, long timeScale, long frameDuration, out Obratia.Dib.CVideoProperties videoProperties)
        {
            // base structures
            Obratia.Dib.CDibError err = new Obratia.Dib.ResultOK();
            Obratia.Dib.CVideoSample stillSample = null;
            Obratia.Dib.CVideoSample origStillSample = null;

            // analyze the input file
            Obratia.Dib.CContainerReader contReader = Obratia.Dib.CContainerReader.Create(filePath);
            // The result of BeginIndex goes to ErrorUtils.ThrowDibError, with the file path in the
            // message, before any track is read.
            ErrorUtils.ThrowDibError(contReader.BeginIndex(), "Still Image: Failed to read file" + filePath);

            // read CVideoProperties
            Obratia.Dib.CVideoProperties srcVideoProperties = contReader.GetVideoProperties(0);

            // read sample
            contReader.ReadVideoSample(0, out origStillSample);
            // Sample data is read into the sample object only when ReadVideoSample produced one.
            if (origStillSample != null)
                contReader.ReadVideoData(0, origStillSample);

            // check is decompression is needed
            if (CDibUtils.IsVideoUncompressed(srcVideoProperties.GetFormat()))
            {
                stillSample = origStillSample;
                // Uncompressed input is passed through unchanged, with fresh properties
                // constructed from the source ones.
                videoProperties = new Obratia.Dib.CVideoProperties(srcVideoProperties);
            }
            else
            {
                // create decompressor
                Obratia.Dib.CVideoDecompressor decomp = CDibUtils.CreateVideoDecompressor(srcVideoProperties);
                decomp.SetInputProperties(srcVideoProperties);
                // is the decompressor able to deliver wanted format?
                using (Obratia.Dib.CFourList fourList = decomp.GetOutputFormats())
                {
                    uint fourCC;
                    // The first output format the decompressor offers is taken, with no check
                    // against a wanted format.
                    fourList.GetValue(0, out fourCC);
                    decomp.SetOutputFormat(fourCC);
                }

                // begin decompressor
                decomp.Begin();
                using (Obratia.Dib.CVideoProperties destVideoProperties = decomp.GetOutputProperties())
                {
                    // The output properties are copied into a new object because the one returned
                    // by GetOutputProperties is disposed when the using block ends.
                    videoProperties = new Obratia.Dib.CVideoProperties(destVideoProperties);
                }

                // push sample
                decomp.WriteSample(origStillSample);
                // After the one sample, a null write comes before the single ReadSample that pulls
                // the converted frame.
                decomp.WriteSample(null);
                // and pull the converted sample
                decomp.ReadSample(out stillSample);
            }
            // Set sample duration
            stillSample.SetDuration(frameDuration);
            // set the video properties of the source file
            videoProperties.SetTimeScale(timeScale);
            // Duration and time scale are applied in both branches and replace whatever the source
            // file carried.
            videoProperties.SetFrameDuration(frameDuration);
            return stillSample;
        }
    }
}
