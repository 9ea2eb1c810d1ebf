/*
 * Decodes overlay images into raw pixel buffers, records overlay settings as named converter
 * properties, loads a custom telecine cadence list, and turns content-advisory and copy-generation
 * filters into metadata-inserter properties. There are two image paths. DibReadImageFile goes
 * through a container reader, an optional decompressor, and then either a conversion chain or a
 * resizing converter. WinReadImageFile uses WPF decoding to Bgr32. ProcessContentAdvisoryFilter
 * picks an embedded rating PNG and passes its stream to ProcessOverlaySetCollection, which calls
 * DibReadImageFile and stores the results under the shared compositeInstance counter.
 * ParseCustomCadenceXml must run before GetCustomCadenceChange, which walks the parsed list with a
 * one-way cursor.
 */
using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Obratia.Soa.Media;
using static Obratia.Soa.Facility.Transcoder.Capability;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using Obratia.Soa.Facility.Transcoder.Model;
using System.IO;
using Stream = System.IO.Stream;
using Obratia.Soa.Xml.Serialization;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    using Vocabulary = Obratia.Soa.Facility.Transcoder;

    public abstract partial class TranscoderConfiguration
    {
        /// <summary>
        /// .Decode and corrert the image by using VPL
        /// As vpl instanse would gone after generate the image
        /// It would be better foruse to config specific vpl and get the specific formated image/use directly in the composite
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="vplInputProps"></param>
        /// <param name="bUseHDRFilters"></param>
        /// <param name="pixelFormat"></param>
        /// <param name="forceVPL"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        protected CByteArray DibReadImageFile(String filePath,
                                            ref int width,
                                            ref int height,
                                            CVideoProperties vplInputProps,
                                            Boolean bUseHDRFilters,
                                            ref uint pixelFormat,
                                            Boolean forceVPL,
                                            byte[] data=null)
        {
            ResultOK  resultOK = new ResultOK();
            CByteArray  byteArray = null;

            /* read, decompress, and convert overlay*/
            CVideoSample  decompressedSample = null;
            CVideoSample  convertedSample = null;
            CVideoProperties srcProps = null;
            /* Open Source */
            CContainerReader reader;
            // A non-empty filePath opens the reader from disk; otherwise the image must come from
            // the data bytes, so data is required when no path is given.
            if (!String.IsNullOrEmpty(filePath))
            {
                CString  strFileName = new CString(filePath);
                 // The CString is only needed for the Create call and is disposed straight after
                 // it.
                 reader = CContainerReader.Create(strFileName);

                strFileName.Dispose();
            }
            /*From resource folder*/
            else
            {
               
                // The bytes are placed in unmanaged memory so a CByteArray can wrap them, then
                // exposed as a CMemoryStream from which the inventory picks a matching container
                // reader.
                IntPtr stream= System.Runtime.InteropServices.Marshal.AllocHGlobal(data.Length);
                System.Runtime.InteropServices.Marshal.Copy(data, 0, stream, data.Length);
                using (CByteArray file = new CByteArray(stream,data.Length))
                {
                    using (CMemoryStream memoryStream = new CMemoryStream(file))
                    {
                        reader = CContainerReaderInventory.Create(memoryStream);
                        // A stream context is attached only when a reader was found, and the
                        // memory stream is rewound to offset 0 before SetContext so the reader
                        // starts at the first byte.
                        if (reader != null)
                        {
                            using (CContainerStreamContext context = new CContainerStreamContext(memoryStream))
                            {
                                memoryStream.Seek(0, 0, out long position);
                                reader.SetContext(context);
                            }
                        }
                    }
                }
            }

            // Only stream index 0 is used for both the properties and the sample, so a single
            // sample from the first video stream becomes the image.
            reader.BeginIndex();
            srcProps = reader.GetVideoProperties(0);
            /*
             * Read and decompress as needed.
             */
            reader.ReadVideoSample(0, out decompressedSample);
            // ReadVideoSample supplies the sample object and ReadVideoData fills its payload,
            // which is done only when a sample came back.
            if (decompressedSample!=null)
            {
                reader.ReadVideoData(0, decompressedSample);
            }
            // Uncompressed sources pass straight through and report their own format, while
            // compressed ones are decoded first.
            if (CDibUtils.IsVideoUncompressed(srcProps.GetFormat()))
            {
                convertedSample = decompressedSample;
                pixelFormat = srcProps.GetFormat();
            }
            else
            {
                // The decompressor uses the first output format it offers (index 0), and that
                // format is what the caller gets back in pixelFormat.
                CVideoDecompressor decompressor = CDibUtils.CreateVideoDecompressor(srcProps);
                decompressor.SetInputProperties(srcProps);
                using (var foutList = decompressor.GetOutputFormats())
                {
                    foutList.GetValue(0, out uint oformat);
                    decompressor.SetOutputFormat(oformat);
                    pixelFormat = oformat;
                }
                decompressor.Begin();
                // srcProps is replaced with the decoder's output properties so the size checks and
                // conversions below describe the decoded picture, not the compressed input.
                srcProps = (CVideoProperties)decompressor.GetOutputProperties();
                // Writing the sample followed by a null end-of-source marker lets a single
                // ReadSample return the decoded frame; the decompressor is then ended and disposed
                // before continuing.
                decompressor.WriteSample(decompressedSample);
                decompressor.WriteSample(null); // end of source
                decompressor.ReadSample(out convertedSample); // get the composed sample
                decompressor.End();
                decompressor.Dispose();
            }
            // A zero width or height from the caller means "use the source size", and the ref
            // parameters report the chosen size back. For example, 0 x 0 on a 1920 x 1080 source
            // becomes 1920 x 1080, which then skips the resize branch unless forceVPL is set.
            if (width == 0)
            {
                width = (int)srcProps.GetWidth();
            }
            if (height == 0)
            {
                height = (int)srcProps.GetHeight();
            }

            // For HDR, the destination takes vplInputProps' format and color space with the
            // requested size, so vplInputProps must be non-null here. A source with alpha gets the
            // matching 4:4:4 alpha format instead.
            if (bUseHDRFilters)
            {

                // Unspecified color properties are filled in assuming full range, so the
                // conversion chain starts from a fully described source.
                srcProps = CDibUtils.GuessUnspecifiedColorProps(srcProps, CVideoProperties.VideoRange_Full);
                /* Configure a VPL on the fly to convert to srcInProps format
                 * or a tonemapping format if saving out to HDR
                 */
                CVideoProperties destProps = new CVideoProperties(srcProps);

               ((CMediaProperties)destProps).SetFormat(((CMediaProperties)vplInputProps).GetFormat());
                if (CDibUtils.IsAlphaFormat(((CMediaProperties)srcProps).GetFormat()))
                {
                    ((CMediaProperties)destProps).SetFormat(CDibUtils.GetMatching444FormatWithAlpha(vplInputProps));

                }
                // pixelFormat reports the destination format even when the chain turns out to be
                // empty and the sample is left unchanged.
                pixelFormat = ((CMediaProperties)destProps).GetFormat();


                destProps.SetColorSpace(vplInputProps.GetColorSpace());


                destProps.SetWidth(width);
                destProps.SetHeight(height);
                FilterChainRunner tonemapRunner = new FilterChainRunner("");
                CDibUtils.BuildConversionChain(srcProps, destProps, null, ref tonemapRunner, true);

                // An empty chain means source and destination already match, so convertedSample is
                // kept as it is.
                if (tonemapRunner.Count() > 0)
                {
                    tonemapRunner.Run();
                    tonemapRunner.WriteSample(convertedSample); // give it the input
                    tonemapRunner.WriteSample(null); // end of source
                    CMediaSample sample = null;
                    // The chain's output is a generic media sample; it is upcast to a video sample
                    // and the generic wrapper is disposed.
                    tonemapRunner.ReadSample(out sample, true); // get the composed sample
                    convertedSample = CVideoSample.Upcast(sample);
                    sample.Dispose();
                }
            }
            else if (forceVPL || srcProps.GetWidth() != width || srcProps.GetHeight() != height)
            {
                /* Configure a VPL on the fly to
                 * resize the overlay image to the video width and height
                 */
                CVideoConverter vplConv = InitVPL(srcProps, width, height, 2);

                // The converter runs only when forced or when the size differs. For example, a
                // 1920 x 1080 source with width 0 and height 200 becomes 1920 x 200 and is
                // resized. pixelFormat is read after Begin, once the converter's output format is
                // settled.
                vplConv.Begin();
                pixelFormat = vplConv.GetOutputFormat();

                // As with the decompressor, a null write ends the input so ReadSample returns the
                // single resized frame, and the converter is ended and disposed afterwards.
                vplConv.WriteSample(convertedSample);
                vplConv.WriteSample(null); // end of source
                vplConv.ReadSample(out convertedSample); // get the composed sample

                vplConv.End();
                vplConv.Dispose();
            }
            // The result stays null when no sample was produced or no locked data is available;
            // otherwise the buffer is built from the data pointer and length while the lock is
            // held.
            if (convertedSample != null)
            {
                /* convert to CByteArray for an IProperty */
                using (CLockedDataReference lockDataRef = convertedSample.GetLockedDataReference())
                {
                    if (lockDataRef != null)
                    {
                        byteArray = new CByteArray(lockDataRef.GetData(), lockDataRef.GetLength());
                    }

                }
            }
            return byteArray;
        }

        /// <summary>
        /// Decodes through WPF from the stream when one is given, else from the Uri. A positive
        /// width or height sets the decode size; when only one is set, WPF keeps the aspect ratio
        /// for the other. The output is always converted to Bgr32 at 4 bytes per pixel.
        /// </summary>
        protected CByteArray WinReadImageFile(Uri overlayFile, Stream stream, ref int width, ref int height)
        {
            byte[] basePixels = null;
            CByteArray imageBuffer = null;
            try
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                if (stream == null)
                {
                    bitmap.UriSource = overlayFile;
                }
                else
                {
                    bitmap.StreamSource = stream;
                }


                if (width > 0)
                {
                    bitmap.DecodePixelWidth = width;
                }
                if (height > 0)
                {
                    bitmap.DecodePixelHeight = height;
                }

                bitmap.EndInit();
                // Converting to Bgr32 gives a fixed 4-byte pixel layout regardless of the source
                // format, which the byte count and stride below depend on.
                FormatConvertedBitmap newFormatedBitmapSource = new FormatConvertedBitmap();
                newFormatedBitmapSource.BeginInit();
                // The image source that will be converted
                newFormatedBitmapSource.Source = bitmap;
                // The new pixel format
                newFormatedBitmapSource.DestinationFormat = PixelFormats.Bgr32;
                // To complete the Action
                newFormatedBitmapSource.EndInit();

                // Buffer size and stride both assume 4 bytes per pixel; a 200 x 100 image needs
                // 80000 bytes with an 800-byte stride.
                basePixels = new byte[newFormatedBitmapSource.PixelWidth * newFormatedBitmapSource.PixelHeight * 4];
                newFormatedBitmapSource.CopyPixels(basePixels, newFormatedBitmapSource.PixelWidth * 4, 0);

                // The caller's width and height are replaced with the decoded size, so a request
                // of 200 x 0 on a 400 x 300 image comes back as 200 x 150.
                width = newFormatedBitmapSource.PixelWidth;
                height = newFormatedBitmapSource.PixelHeight;
                // The pixels are staged in unmanaged memory only for the CByteArray constructor,
                // and the block is freed as soon as that call returns.
                IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(basePixels.Length);
                System.Runtime.InteropServices.Marshal.Copy(basePixels, 0, ptr, basePixels.Length);
                imageBuffer = new CByteArray(ptr, newFormatedBitmapSource.PixelWidth * newFormatedBitmapSource.PixelHeight * 4);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

            }
            catch (Exception)
            {
                // Any exception, such as a missing file or an undecodable image, is turned into a
                // null result instead of propagating.
                imageBuffer = null;
            }
            return imageBuffer;
        }

        /// <summary>
        /// Each parameter set describes one overlay. Its values start at defaults (position 0,0,
        /// opacity 100, size 0) and are overwritten by matching parameters. When a stream is given
        /// it is the image source for every set and any filename is ignored. Each set that has a
        /// source consumes one compositeInstance slot.
        /// </summary>
        public void ProcessOverlaySetCollection(ParameterSetCollection setCollection, Stream stream)
        {
            foreach(ParameterSet set in setCollection.ParameterSets)
            {
                Uri overlayFile = null;
                int left = 0;
                int top = 0;
                int opacity = 100;
                int width = 0;
                int height = 0;
                // These TimeCode defaults remain when a time parameter is absent or its value is
                // not a TimeCode, because of the ?? fallbacks below.
                TimeCode startTime = new Media.TimeCode(false);
                TimeCode endTime = new Media.TimeCode(false);
                TimeCode fadeInTime = new Media.TimeCode(false);
                TimeCode fadeOutTime = new Media.TimeCode(false);
                bool useSourceTimecode = false;
                bool useSourceDimension = false;
                // Parameters are matched by identifier, so a later duplicate overwrites an earlier
                // one and unknown identifiers are ignored; the int and bool casts throw if a value
                // has another type.
                foreach (Parameter parameter in set.Parameters)
                {
                    if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeFilenameParam)
                    {
                        overlayFile = parameter.Value as Uri;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeLeftParam)
                    {
                        left = (int)parameter.Value;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeTopParam)
                    {
                        top = (int)parameter.Value;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeOpacityParam)
                    {
                        opacity = (int)parameter.Value;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeWidthParam)
                    {
                        width = (int)parameter.Value;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeHeightParam)
                    {
                        height = (int)parameter.Value;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeUseSourceTimecode)
                    {
                        useSourceTimecode = (bool) parameter.Value;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeStartTimeParam)
                    {
                        startTime = (parameter.Value as TimeCode) ?? startTime;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeEndTimeParam)
                    {
                        endTime = (parameter.Value as TimeCode) ?? endTime;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeFadeInTimeParam)
                    {
                        fadeInTime = (parameter.Value as TimeCode) ?? fadeInTime;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeFadeOutTimeParam)
                    {
                        fadeOutTime = (parameter.Value as TimeCode) ?? fadeOutTime;
                    }
                    else if (parameter.Identifier == Vocabulary.Vocabulary.ImageCompositeUseSourceDimension)
                    {
                        useSourceDimension = (bool)parameter.Value;
                    }
                }

                // A set with neither a file nor a stream writes nothing and does not advance
                // compositeInstance.
                if (overlayFile != null || stream!=null)
                {
                    if (stream != null)
                    {
                        // The resource is decoded right away, without HDR or forced conversion.
                        // Zero sizes become the image size, and a nonzero size that differs
                        // triggers a resize inside DibReadImageFile.
                        MemoryStream memoryStream= ReadImageResource(stream);
                        uint pixelFormat = 0;
                        var image = DibReadImageFile(null, ref width, ref height, null, false, ref pixelFormat, false, memoryStream.ToArray());
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetBuffer(compositeInstance), image);
                        // The format property is written only when decoding reported one, leaving
                        // any existing value for this slot otherwise.
                        if (pixelFormat != 0)
                        {
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetFormat(compositeInstance), pixelFormat);
                        }
                    }
                    else if(overlayFile != null)
                    {
                        // For a file overlay, the image itself is not decoded here; its dimensions
                        // fill in a zero width or height, and its URI string is stored under a
                        // per-instance name. If no properties come back, the size stays as given,
                        // possibly 0.
                        var p1 = GetVideoProperties(overlayFile.LocalPath);
                        if (p1 != null)
                        {
                            width = width == 0 ? (int)p1.GetWidth() : width;
                            height = height == 0 ? (int)p1.GetHeight() : height;
                        }
                        namedProperties.SetProperty(PropertyName.Create("UserOverlayFile" + compositeInstance), overlayFile.ToString());

                    }

                            // The geometry, flags and timing below are written for both source
                            // kinds under the same compositeInstance index.
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetWidth(compositeInstance), width);
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetHeight(compositeInstance), height);
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetLeft(compositeInstance), left);
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetTop(compositeInstance), top);
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetOpacity(compositeInstance), opacity);

                            namedProperties.SetProperty(PropertyName.Create($"transcoders.useSourceTimecode{compositeInstance}"), useSourceTimecode);
                            namedProperties.SetProperty(PropertyName.Create($"transcoders.useSourceDimension{compositeInstance}"), useSourceDimension);

                            // Times are stored as float seconds, so a 1.5-second start is written
                            // as 1.5f.
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetStartTime(compositeInstance), (float)startTime.ToTimeSpan().TotalSeconds);
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetEndTime(compositeInstance), (float)endTime.ToTimeSpan().TotalSeconds);

                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetFadeInTime(compositeInstance), (float)fadeInTime.ToTimeSpan().TotalSeconds);
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetFadeOutTime(compositeInstance), (float)fadeOutTime.ToTimeSpan().TotalSeconds);

                            // The counter advances only after every property for this overlay is
                            // written, so the next overlay, from this call or a later one, gets a
                            // fresh index.
                            compositeInstance += 1;
                     
                }
            }           
            
        }

        /// <summary>
        /// Holds the last repetition rate read by ProcessContentAdvisoryFilter.
        /// </summary>
        public int XdsRepetitionRate { get { return xdsRepetitionRate; } }

        /// <summary>
        /// Expects a root Analyze element containing TelecineCadence, which holds Frame elements.
        /// Each Frame has a Num attribute and a TelecineCadenceChange child with StartPhase and
        /// CadenceType. Names are matched by LocalName, so any namespace is accepted. A missing
        /// root or TelecineCadence element throws with the file path in the message.
        /// </summary>
        private void ParseCustomCadenceXml(Uri filePath)
        {
            var analyze = XDocument.Load(filePath.ToString()).Elements().Where(e => e.Name.LocalName == "Analyze")
                .FirstOrDefault();
            if (analyze == null)
            {
                throw new Exception("Required root element 'Analyze' not found in " + filePath.ToString());
            }
            var telecineCadenceElement = analyze.Elements().Where(e => e.Name.LocalName == "TelecineCadence").FirstOrDefault();
            if (telecineCadenceElement == null)
            {
                throw new Exception("Required element 'TelecineCadence' not found in " + filePath.ToString());
            }
            var frameList = telecineCadenceElement.Elements().Where(e => e.Name.LocalName == "Frame").ToList();
            // Only these two cadence names are accepted, each mapped to a numeric code; for
            // example "Cadence3232" becomes 3232, and any other name throws.
            Dictionary<string, int> cadenceTypeMap = new Dictionary<string, int>
            {
                { "Cadence3322", 3322 },
                { "Cadence3232", 3232 }
            };
            foreach (XElement frameElelment in frameList)
            {
                // A non-numeric Num or StartPhase throws FormatException, and a missing attribute
                // or missing TelecineCadenceChange child throws NullReferenceException.
                int frameNum = Int32.Parse(frameElelment.Attribute("Num").Value);
                var telecineCadenceChangeElement = frameElelment.Elements().Where(f => f.Name.LocalName == "TelecineCadenceChange").FirstOrDefault();
                int startPhase = Int32.Parse(telecineCadenceChangeElement.Attribute("StartPhase").Value);
                string cadenceTypeString = telecineCadenceChangeElement.Attribute("CadenceType").Value;
                if (!cadenceTypeMap.ContainsKey(cadenceTypeString))
                {
                    throw new Exception("Custom cadence xml: " + filePath.ToString() + "has wrong cadence type: " + cadenceTypeString);
                }
                int cadenceType = cadenceTypeMap[cadenceTypeString];

                // The list is created on first use and entries are appended in document order,
                // which is the order GetCustomCadenceChange expects frames to be asked for.
                if (customCadenceList == null)
                {
                    customCadenceList = new List<CustomCadence>();
                }
                customCadenceList.Add(new CustomCadence()
                {
                    frameNum = frameNum,
                    startPhase = startPhase,
                    cadenceType = cadenceType
                }); ;
            }

            // The cursor is reset to the start of the list and placed on its first entry. When no
            // list exists, the cursor fields are left untouched.
            if (customCadenceList != null)
            {
                customeCadenceCurrentPosition = customCadenceList.GetEnumerator();
                if (customeCadenceCurrentPosition.MoveNext())
                {
                    customCadenceCurrentElement = customeCadenceCurrentPosition.Current;
                }

            }

        }
        /// <summary>
        /// Returns an entry only when inFrameNo equals the current entry's frame, then advances the
        /// cursor, so frames must be asked for in list order. With entries for frames 10 and 250,
        /// asking for 9 returns null and 10 returns the first entry. Frames 11 to 249 then return
        /// null, 250 returns the second, and every later call returns null.
        /// </summary>
        public CustomCadence GetCustomCadenceChange(int inFrameNo)
        {
            if (customCadenceCurrentElement == null)
            {
                return null;
            }
            if (customCadenceCurrentElement.frameNum == inFrameNo)
            {
                CustomCadence result = customCadenceCurrentElement;
                if (customeCadenceCurrentPosition.MoveNext())
                {
                    customCadenceCurrentElement = customeCadenceCurrentPosition.Current;
                    return result;
                }
                else
                {
                    customCadenceCurrentElement = null;
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// The enabled flag is set before parsing, so it stays true if the XML fails to load. A
        /// missing filter parameter throws when .Value is read, and after a successful parse
        /// inverse telecine is switched on with fixed cadence.
        /// </summary>
        public void ProcessCustomCadenceFilter(Obratia.Soa.Vocabulary.Filter filter)
        {
            bCustomCadenceEnabled = true;
            var xmlPath = filter.Parameters.Where(p => p.Identifier == Vocabulary.Vocabulary.CustomCadenceFilterIdentifier).FirstOrDefault().Value as Uri;
            ParseCustomCadenceXml(xmlPath);
            namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, true);
            namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, true);
        }

        /// <summary>
        /// The repetition rate is read first because every collection branch below writes metadata
        /// only when it is positive; with several rate parameters, the last one wins.
        /// </summary>
        public void ProcessContentAdvisoryFilter(Obratia.Soa.Vocabulary.Filter filter)
        {
            foreach (Parameter parameter in filter.Parameters)
            {
                if (parameter.Identifier == Vocabulary.Vocabulary.RepetitionRate)
                {
                    xdsRepetitionRate = (int)parameter.Value;
                }
            }
            var collections = filter.Selections.Select(s => s.SelectedCollection);
            foreach (Collection collection in collections)
            {
                if (collection.Identifier == Vocabulary.Vocabulary.UstvCollection)
                {
                    // When the collection omits these parameters, the rating stays None and no
                    // flag letters are produced.
                    USTVRatings rating = USTVRatings.None;
                    bool bViolence = false;
                    bool bSexuality = false;
                    bool bAdult = false;
                    bool bDialog = false;
                    foreach (Parameter parameter in collection.Parameters)
                    {
                        if (parameter.Identifier == Vocabulary.Vocabulary.ContentAdvisoryRating)
                        {
                            rating = EnumUtils.Parse<USTVRatings>(parameter);
                        }
                        else if (parameter.Identifier == Vocabulary.Vocabulary.Violence)
                        {
                            bViolence = (bool)parameter.Value;
                        }
                        else if (parameter.Identifier == Vocabulary.Vocabulary.SexualSituations)
                        {
                            bSexuality = (bool)parameter.Value;
                        }
                        else if (parameter.Identifier == Vocabulary.Vocabulary.AdultLanguage)
                        {
                            bAdult = (bool)parameter.Value;
                        }
                        else if (parameter.Identifier == Vocabulary.Vocabulary.SexualDialog)
                        {
                            bDialog = (bool)parameter.Value;
                        }
                    }
                    // Flag letters are appended in a fixed D, L, S, V order, and violence becomes
                    // "FV" only under TV_Y7. Dialog plus violence at TV_Y7 gives "DFV"; adult
                    // language plus sexuality at TV_14 gives "LS".
                    string flags = "";
                    if (bDialog)
                    {
                        flags += "D";
                    }
                    if (bAdult)
                    {
                        flags += "L";
                    }
                    if (bSexuality)
                    {
                        flags += "S";
                    }
                    if (bViolence)
                    {
                        if (rating == USTVRatings.TV_Y7)
                        {
                            flags += "FV";
                        }
                        else
                        {
                            flags += "V";
                        }
                    }
                    // The US TV metadata is written only with a positive rate, while the graphic
                    // overlay below is processed either way.
                    if (xdsRepetitionRate > 0)
                    {

                        insertMetadata = true;
                        mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipRate, xdsRepetitionRate);
                        mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipType, "USTVPG");
                        mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipFlags, flags);

                        mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipRating, XmlEnumConverter.ToString(typeof(USTVRatings), rating));
                        xds = true;
                    }
                    // Only enabled set collections are used; the advisory graphic ones pick an
                    // embedded PNG that matches the rating and flags.
                    foreach (ParameterSetCollection psc in collection.ParameterSetCollections.Where(p => p.Enabled == true))
                    {
                        if (psc.Identifier == Vocabulary.Vocabulary.AdvisoryGraphicCompositeSetCollection)
                        {

                            // The resource suffix is the qualifier plus flags plus "_SM.png";
                            // TV_PG with "LS" looks for a name ending in
                            // "Common.Images.TVPGLS_SM.png". A rating outside the switch, such as
                            // None, leaves just "Common.Images.TV".
                            string nameQualifier = "Common.Images.TV";
                            switch (rating)
                            {
                                case USTVRatings.TV_Y:
                                    nameQualifier += "Y";
                                    break;
                                case USTVRatings.TV_Y7:
                                    nameQualifier += "Y7";
                                    break;
                                case USTVRatings.TV_G:
                                    nameQualifier += "G";
                                    break;
                                case USTVRatings.TV_PG:
                                    nameQualifier += "PG";
                                    break;
                                case USTVRatings.TV_14:
                                    nameQualifier += "14";
                                    break;
                                case USTVRatings.TV_MA:
                                    nameQualifier += "MA";
                                    break;
                            }
                            // The search runs over the manifest resources of the assembly
                            // containing Capability, and the first name ending with the suffix is
                            // taken.
                            var resourceNames = Assembly.GetAssembly(typeof(Capability)).GetManifestResourceNames();
                            var resourceName = resourceNames.FirstOrDefault(rn =>
                                rn.EndsWith(nameQualifier + flags + "_SM.png"));
                            // Without a flags-specific image, the plain rating image is tried,
                            // such as "Common.Images.TVPG_SM.png". If neither exists, no overlay
                            // is added.
                            if (resourceName == null)
                            {
                                //didnt find one, default back to no flags image
                                resourceName = resourceNames.FirstOrDefault(rn =>
                                rn.EndsWith(nameQualifier + "_SM.png"));

                            }
                            if (resourceName != null)
                            {
                                // The stream is decoded by ProcessOverlaySetCollection for every
                                // set in this collection, and the chosen resource name is recorded
                                // in contentAdvisoryResourceOverlay.
                                Stream stream = Assembly.GetAssembly(typeof(Capability)).GetManifestResourceStream(resourceName);
                               
                                if (stream != null)
                                {
                                    ProcessOverlaySetCollection(psc, stream);
                                    contentAdvisoryResourceOverlay.Add(resourceName);
                                }

                            }
                        }

                    }

                }
                else if (collection.Identifier == Vocabulary.Vocabulary.MpaCollection)
                {
                    // For MPA, only a rating parameter with a positive rate writes metadata, under
                    // type "MPA" with the rating's XML enum text.
                    foreach (Parameter parameter in collection.Parameters)
                    {
                        if (parameter.Identifier == Vocabulary.Vocabulary.ContentAdvisoryRating && xdsRepetitionRate > 0)
                        {
                            insertMetadata = true;
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipRate, xdsRepetitionRate);
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipType, "MPA");
                            MPARatings rating = EnumUtils.Parse<MPARatings>(parameter);
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipRating, XmlEnumConverter.ToString(typeof(MPARatings), rating));
                            xds = true;

                        }
                    }
                }
                else if (collection.Identifier == Vocabulary.Vocabulary.CanadianEnglishCollection)
                {
                    // Canadian English follows the MPA pattern, writing type "CELR" with a
                    // CAENRatings value.
                    foreach (Parameter parameter in collection.Parameters)
                    {
                        if (parameter.Identifier == Vocabulary.Vocabulary.ContentAdvisoryRating && xdsRepetitionRate > 0)
                        {
                            insertMetadata = true;
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipRate, xdsRepetitionRate);
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipType, "CELR");
                            CAENRatings rating = EnumUtils.Parse<CAENRatings>(parameter);
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipRating, XmlEnumConverter.ToString(typeof(CAENRatings), rating));
                            xds = true;

                        }

                    }
                }
                else if (collection.Identifier == Vocabulary.Vocabulary.CanadianFrenchCollection)
                {
                    // Canadian French follows the same pattern, writing type "CFLR" with a
                    // CAFRRatings value.
                    foreach (Parameter parameter in collection.Parameters)
                    {
                        if (parameter.Identifier == Vocabulary.Vocabulary.ContentAdvisoryRating && xdsRepetitionRate > 0)
                        {
                            insertMetadata = true;
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipRate, xdsRepetitionRate);
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipType, "CFLR");
                            CAFRRatings rating = EnumUtils.Parse<CAFRRatings>(parameter);
                            mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsVchipRating, XmlEnumConverter.ToString(typeof(CAFRRatings), rating));
                            xds = true;
                        }
                    }
                }
                else if (collection.Identifier == Vocabulary.Vocabulary.AdvisoryElementsCollection)
                {
                    // This collection only switches metadata insertion on and writes no inserter
                    // properties of its own.
                    if (xdsRepetitionRate > 0)
                    {
                        insertMetadata = true;
                        xds = true;
                    }
                }                
            }
        }

        /// <summary>
        /// Only enabled parameters are read. The copy-control and option parameters both write the
        /// same data byte, so whichever comes later in the list wins. Properties are written only
        /// when both the rate and the data are positive.
        /// </summary>
        public void ProcessCopyGenerationManagementFilter(Obratia.Soa.Vocabulary.Filter filter)
        {
            var enabledParameters = filter.Parameters.Where(p => p.Enabled);
            int rate = 0;
            byte data = 0;
            foreach (Parameter parameter in enabledParameters)
            {
                if (parameter.Identifier == Vocabulary.Vocabulary.RepetitionRate)
                {
                    rate = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.Vocabulary.CopyControlParam)
                {
                    // Adding 1 lets an enum value of 0 stay distinct from the "not set" value 0.
                    // For example, a CopyControl value of 0 becomes 1, passes the check below, and
                    // is written back as 0.
                    data = (byte)(EnumUtils.Parse<CopyControl>(parameter) + 1);
                }
                else if (parameter.Identifier == Vocabulary.Vocabulary.CgmsAOptionsParam)
                {
                    // This option value is used without the +1 shift, so an option whose value is
                    // 0 leaves data at 0 and writes nothing.
                    data = (byte)EnumUtils.Parse<CGMS_A_Options>(parameter);
                }
            }
            // The decrement undoes the shift before writing, so the inserter receives a value in
            // the range 0 to 3.
            if (rate > 0 && data > 0)
            {
                // Xds takes data as integer - it will in turn convert the integer to 2 hex chars
                // its clunky but what it is - hard coded convert here - inserter takes 0-3
                //data is 1,2 or 3
                data--;
                insertMetadata = true;
                xds = true;
                mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsCgmsaRate, rate);
                mplProperties.SetProperty(MetadataProperty.XdsMetadataInserter.XdsCgmsaData, data);
            }
        }
    }
}
