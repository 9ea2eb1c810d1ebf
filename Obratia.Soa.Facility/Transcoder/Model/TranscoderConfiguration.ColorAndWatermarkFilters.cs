/*
 * Turns user-facing filter descriptions (a Filter and its Parameters) into converter settings for
 * colour space, LUT, chroma siting, alpha mask, grayscale and two kinds of video watermark, and
 * also manages the configuration's assemble ranges. Static processors write only into a property
 * bag the caller passes in, while the instance processors keep their results in fields such as
 * inputCSConfig, the LUT configs and nexGuardG2Properties. The NexGuard getters read the instance
 * bag nexGuardWatermarkFilterProperties and report a missing key as -1 or an empty string.
 * AdjustDuration lengthens an output duration by the length of every insert range, converted into
 * the destination timescale.
 */
using System;
using System.Linq;
using static Obratia.Dib.CodeBookProperty;
using Obratia.Soa.Vocabulary;
using Capability = Obratia.Soa.Facility.Transcoder.Capability;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public abstract partial class TranscoderConfiguration
	{

        #region Public Methods

        /// <summary>
        /// Returns the first range whose Stream equals the given stream using ==, or null when no
        /// range matches or the list is empty.
        /// </summary>
        public AssembleRangeModel GetAssembleRange(StreamModel stream)
        {
            return assembleRanges.FirstOrDefault(i => i.Stream == stream);
        }

        /// <summary>
        /// Stops the ranges one by one in list order; an empty list does nothing.
        /// </summary>
        public void StopAssembleRanges()
        {
            foreach (var range in assembleRanges)
            {
                range.Stop();
            }
        }

		/// <summary>
		/// Adds to outputDuration, in destination timescale ticks, the length of each
		/// InsertRangeModel; other range types are skipped. An explicit Duration wins over the
		/// inserted stream's own length, and a range that has neither, or whose stream has no
		/// Properties, adds nothing.
		/// </summary>
		public void AdjustDuration(Dib.CMediaProperties converterDestProperties, ref long outputDuration)
		{
			foreach (var insertRange in assembleRanges.OfType<InsertRangeModel>())
			{
				var duration = insertRange.Duration;
				if (duration != null)
				{
					// The double is cast to long, so fractional ticks are dropped: 2.5 s at
					// timescale 90000 adds 225000, and 1.00001 s adds 90000 rather than 90000.9.
					outputDuration += ((long)(duration.ToTimeSpan().TotalSeconds * converterDestProperties.GetTimeScale()));
				}
				else if (insertRange.Stream != null)
				{
					var insertProps = insertRange.Stream.Properties;
					// Multiplying before dividing keeps integer precision: 1001 ticks at timescale
					// 30000 into 90000 gives 1001*90000/30000 = 3003, whereas dividing first would
					// give 0.
					if (insertProps != null)
						outputDuration += insertProps.GetDuration() * converterDestProperties.GetTimeScale() / insertProps.GetTimeScale();
				}
			}
		}

	    #endregion

	    #region Public Properties
        public bool InsertMetadata
        {
            get { return insertMetadata; }
            set { insertMetadata = value; }
        }

        public bool ForceStartcodes
		{
			get { return forceStartcodes; }
			set { forceStartcodes = value; }
		}

        public bool FinalPass
        {
            get { return finalPass; }
        }

        public Uri StatisticsFileIn
        {
            get { return statisticsFileIn; }
        }

        public Uri StatisticsFileOut
        {
            get { return statisticsFileOut; }
        }

        #endregion


        //There is a new Color Space filter, and...

        //also the older style colorspace filter is legacy, but still supported.
        //only the 'new' ColorSpace filter can be used on progressive media,
        //while interlace media will use the old legacy filter.
        
        
        public static void ProcessLegacyColorSpaceFilter(Filter filter, Dib.CProperties namedProperties)
        {
            // The chosen colour space is written twice per side, as a Dib code into the V1
            // property and as a Vpl code into the newer property, so both property sets stay
            // filled.
            Capability.ColorSpaceChoice inputColorSpace = EnumUtils.Parse<Capability.ColorSpaceChoice>(filter[Vocabulary.ColorSpaceInput]);
            namedProperties.SetProperty(VplConverter.UserInputColorSpaceV1, EnumUtils.UI2DibColorSpace((int)inputColorSpace));
            namedProperties.SetProperty(VplConverter.UserInputColorSpace, EnumUtils.UI2VplColorSpace((int)inputColorSpace));

            Capability.ColorSpaceChoice outputColorSpace = EnumUtils.Parse<Capability.ColorSpaceChoice>(filter[Vocabulary.ColorSpaceOutput]);
            namedProperties.SetProperty(VplConverter.UserOutputColorSpaceV1, EnumUtils.UI2DibColorSpace((int)outputColorSpace));
            namedProperties.SetProperty(VplConverter.UserOutputColorSpace, EnumUtils.UI2VplColorSpace((int)outputColorSpace));

            // Counts how many sides are BT.2020 and throws when exactly one is: bt2020 to rec709
            // counts 1 and throws, while bt2020 to bt2020 (2) and rec709 to rec709 (0) pass. The
            // four colour-space properties above are already written when this throws.
            if (((inputColorSpace == Capability.ColorSpaceChoice.bt2020) ? 1 : 0) + ((outputColorSpace == Capability.ColorSpaceChoice.bt2020) ? 1 : 0) == 1)
            {
                throw new Exception("Color Space Filter configuration error: BT.2020 is only supported for BT.2020 input to BT.2020 output configuration.");
            }

            // The change-time choice is stored as its plain enum integer.
            Capability.ColorSpaceChange colorSpaceChange = EnumUtils.Parse<Capability.ColorSpaceChange>(filter[Vocabulary.ColorChangeTime]);
            namedProperties.SetProperty(VplConverter.ChangeColorSpaceBeforeGamma, (int)colorSpaceChange);

            // Only enabled parameters are applied. A true broadcast flag overwrites the
            // newer-style UserInputColorSpace or UserOutputColorSpace value written above with a
            // fixed code; the V1 values are left as they were.
            foreach (var param in filter.Parameters.Where(p => p.Enabled))
            {
                // param.Value is unboxed as bool, so a value that is not a boxed bool throws
                // rather than being ignored.
                if (param.Identifier == Vocabulary.BroadcastColorInput && (bool)param.Value == true)
                {
                    switch (inputColorSpace)
                    {
                        // The rec601 variants all map to the same code, and AutoDetect and any
                        // unlisted choice share another code.
                        case Capability.ColorSpaceChoice.rec601:
                        case Capability.ColorSpaceChoice.rec601N:
                            namedProperties.SetProperty(VplConverter.UserInputColorSpace, 3);
                            break;
                        case Capability.ColorSpaceChoice.rec601P:
                            namedProperties.SetProperty(VplConverter.UserInputColorSpace, 3);
                            break;
                        case Capability.ColorSpaceChoice.rec709:
                            namedProperties.SetProperty(VplConverter.UserInputColorSpace, 4);
                            break;
                        case Capability.ColorSpaceChoice.bt2020:
                            namedProperties.SetProperty(VplConverter.UserInputColorSpace, 6);
                            break;
                        case Capability.ColorSpaceChoice.AutoDetect:
                            namedProperties.SetProperty(VplConverter.UserInputColorSpace, 7);
                            break;
                        default:
                            namedProperties.SetProperty(VplConverter.UserInputColorSpace, 7);
                            break;
                    }
                }
                else if (param.Identifier == Vocabulary.BroadcastColorOutput && (bool)param.Value == true)
                {
                    // Mirrors the input switch for the output side, using the same codes.
                    switch (outputColorSpace)
                    {
                        case Capability.ColorSpaceChoice.rec601:
                        case Capability.ColorSpaceChoice.rec601N:
                            namedProperties.SetProperty(VplConverter.UserOutputColorSpace, 3);
                            break;
                        case Capability.ColorSpaceChoice.rec601P:
                            namedProperties.SetProperty(VplConverter.UserOutputColorSpace, 3);
                            break;
                        case Capability.ColorSpaceChoice.rec709:
                            namedProperties.SetProperty(VplConverter.UserOutputColorSpace, 4);
                            break;
                        case Capability.ColorSpaceChoice.bt2020:
                            namedProperties.SetProperty(VplConverter.UserOutputColorSpace, 6);
                            break;
                        case Capability.ColorSpaceChoice.AutoDetect:
                            namedProperties.SetProperty(VplConverter.UserOutputColorSpace, 7);
                            break;
                        default:
                            namedProperties.SetProperty(VplConverter.UserOutputColorSpace, 7);
                            break;
                    }
                }
                else if (param.Identifier == Vocabulary.UseExplicitMatrix)
                {
                    // Written whenever the parameter is enabled, so an explicit false is stored as
                    // well as true.
                    namedProperties.SetProperty(VplConverter.UserUseExplicitMatrix, (bool)param.Value);
                }
            }
        }

        /// <summary>
        /// Parses primaries, transfer function, matrix and video range for both sides into
        /// inputCSConfig and outputCSConfig; nothing is written to a property bag here.
        /// </summary>
        protected void ProcessColorSpaceFilter(Filter filter, Dib.CProperties namedProperties)
        {
            inputCSConfig.primaries       = EnumUtils.Parse<ColorPrimariesEx>(filter[Vocabulary.InputColorPrimariesParam]);
            inputCSConfig.transferFunction= EnumUtils.Parse<ColorTransferFunctionEx>(filter[Vocabulary.InputColorTransferFuncParam]);
            inputCSConfig.matrix          = EnumUtils.Parse<ColorMatrixEx>(filter[Vocabulary.InputColorMatrixParam]);
            inputCSConfig.videoRange      = EnumUtils.Parse<VideoRangeEx>(filter[Vocabulary.InputColorRange]);

            outputCSConfig.primaries = EnumUtils.Parse<ColorPrimariesEx>(filter[Vocabulary.OutputColorPrimariesParam]);
            outputCSConfig.transferFunction = EnumUtils.Parse<ColorTransferFunctionEx>(filter[Vocabulary.OutputColorTransferFuncParam]);
            outputCSConfig.matrix = EnumUtils.Parse<ColorMatrixEx>(filter[Vocabulary.OutputColorMatrixParam]);
            outputCSConfig.videoRange = EnumUtils.Parse<VideoRangeEx>(filter[Vocabulary.OutputColorRange]);
        } 

        protected void ProcessLUTFilterEx(Filter filter, Dib.CProperties namedProperties)
        {
            // The LUT flag is set first, before the path and parameters are read.
            bLutEnabled = true;

            // Common Vars
            Uri  lutPath = filter[Vocabulary.ColorLookupTableCubeParam].Value as Uri;
            // The `as Uri` cast yields null for a value that is not a Uri, and reading LocalPath
            // then throws NullReferenceException.
            namedProperties.SetProperty(VplConverter.UserLutPath, lutPath.LocalPath);

            // Only primaries, transfer function and range are captured for the LUT sides; unlike
            // the colour-space processor, no matrix is read.
            LUTinputCSConfig.primaries			= EnumUtils.Parse<ColorPrimariesEx>(filter[Vocabulary.InputColorPrimariesParam]);
            LUTinputCSConfig.transferFunction	= EnumUtils.Parse<ColorTransferFunctionEx>(filter[Vocabulary.InputColorTransferFuncParam]);
            LUTinputCSConfig.videoRange			= EnumUtils.Parse<VideoRangeEx>     (filter[Vocabulary.InputColorRange]);

            LUToutputCSConfig.primaries           = EnumUtils.Parse<ColorPrimariesEx> (filter[Vocabulary.OutputColorPrimariesParam]);
            LUToutputCSConfig.transferFunction    = EnumUtils.Parse<ColorTransferFunctionEx>(filter[Vocabulary.OutputColorTransferFuncParam]);
            LUToutputCSConfig.videoRange          = EnumUtils.Parse<VideoRangeEx>     (filter[Vocabulary.OutputColorRange]);
        }

        /// <summary>
        /// Marks the newer watermark as enabled, keeps the Filter object itself, and copies its
        /// enabled payload, preset and strength into nexGuardG2Properties.
        /// </summary>
        public void ProcessNexGuardG2WatermarkFilter(Filter filter)
        {
            bNexGuardG2Enabled = true;
            nexGuardG2filterUI = filter;


            foreach (var param in filter.Parameters.Where(f => f.Enabled))
            {
                if (param.Identifier == Vocabulary.NexGuardWatermarkG2Payload)
                {
                    nexGuardG2Properties.SetProperty(NexGuardVideoWatermarkConverter.Payload, (int)param.Value);
                }
				else if(param.Identifier == Vocabulary.NexGuardWatermarkG2Presets)
				{
					this.nexGuardG2Properties.SetProperty(NexGuardVideoWatermarkConverter.Preset, (string)param.Value);
				}
                else if (param.Identifier == Vocabulary.NexGuardWatermarkStengthParam)
                {
                    // Strength is parsed into its enum and stored as the enum's integer value.
                    ENexGuardG2Sterngth nexGuardStrength = EnumUtils.Parse<ENexGuardG2Sterngth>(param);
                    nexGuardG2Properties.SetProperty(NexGuardVideoWatermarkConverter.Strength, (int)nexGuardStrength);
                }
            }
        }


        /// <summary>
        /// Copies enabled legacy watermark parameters into the given bag, then reads the HDR
        /// selection if there is one.
        /// </summary>
        public static void ProcessNexGuardWatermarkFilter(Filter filter, Dib.CProperties nexGuardWatermarkFilterProperties)
        {
			foreach (var param in filter.Parameters.Where(p => p.Enabled))
			{
				if (param.Identifier == Vocabulary.NexGuardWatermarkIDParam)
				{
					nexGuardWatermarkFilterProperties.SetProperty(LegacyNexGuardVideoWatermarkConverter.Payload, (int)param.Value);
				}
				else if (param.Identifier == Vocabulary.NexGuardWatermarkStengthParam)
				{
                    Capability.NexGuardWatermarkStength nexGuardStrength = EnumUtils.Parse<Capability.NexGuardWatermarkStength>(param);
					nexGuardWatermarkFilterProperties.SetProperty(LegacyNexGuardVideoWatermarkConverter.Strength, (int)nexGuardStrength);
				}
				else if (param.Identifier == Vocabulary.NexGuardLicensePathParam)
				{
					Uri nexGuardLicensePath = param.Value as Uri;
					if (nexGuardLicensePath == null)
					{
						throw new SystemException("A license path needs to be defined.");
					}

					nexGuardWatermarkFilterProperties.SetProperty(LegacyNexGuardVideoWatermarkConverter.LicensePath, nexGuardLicensePath.LocalPath);
				}
				else if (param.Identifier == Vocabulary.NexGuardKeyIndexParam)
				{
					// Both key parameters write the same Key property, an int here and a string
					// below, so whichever comes later in Parameters wins.
					nexGuardWatermarkFilterProperties.SetProperty(LegacyNexGuardVideoWatermarkConverter.Key, (int)param.Value);
				}
                else if (param.Identifier == Vocabulary.NexGuardKey)
                {
                    nexGuardWatermarkFilterProperties.SetProperty(LegacyNexGuardVideoWatermarkConverter.Key, (string)param.Value);
                }
            }
            
            // The HDR selection is matched by its exact name, and its parameters are read without
            // checking Enabled.
            if (filter.Selections != null)
            {
                foreach (var selection in filter.Selections)
                {
                    if (selection.Name == "NexGuard HDR Support")
                    {
                        foreach (var param in selection.SelectedCollection.Parameters)
                        {
                            if (param.Identifier == Vocabulary.TransferCharacteristics)
                            {
                                Capability.NexGuardTransferCharacteristics nexGuardTransferCharacteristics = EnumUtils.Parse<Capability.NexGuardTransferCharacteristics>(param);
                                // Stored under a property created from the name
                                // "TransferCharacteristics", which
                                // GetNexGuardTransferCharacteristics must look up with the same
                                // name.
                                nexGuardWatermarkFilterProperties.SetProperty(Dib.PropertyName.Create("TransferCharacteristics"), EnumUtils.UI2DibNexGuardTransferCharacteristics ((int) nexGuardTransferCharacteristics));
                            }
                        }
                    }
                }
            }                  
        }

        /// <summary>
        /// The watermark counts as configured exactly when a Payload property exists; the fetched
        /// property is disposed by the using block.
        /// </summary>
        public bool IsNexGuardConfigured()
        {
            using (var p = nexGuardWatermarkFilterProperties.GetProperty(LegacyNexGuardVideoWatermarkConverter.Payload))
            {
                return p != null;
            }
        }

        /// <summary>
        /// Returns -1 when no payload has been stored.
        /// </summary>
        public int GetNexGuardIdParam()
        {
            using (var p = nexGuardWatermarkFilterProperties.GetProperty(LegacyNexGuardVideoWatermarkConverter.Payload))
            {
                return (p != null) ? p.ToInt32() : -1;
             }
        }

        public int GetNexGuardStrength()
        {
            using (var p = nexGuardWatermarkFilterProperties.GetProperty(LegacyNexGuardVideoWatermarkConverter.Strength))
            {
                return (p != null) ? p.ToInt32() : -1;
            }
        }

        /// <summary>
        /// Copies the characters out of the CString before both objects are disposed, and returns
        /// an empty string when no path is stored.
        /// </summary>
        public string GetNexGuardLicensePath()
        {
            using (var p = nexGuardWatermarkFilterProperties.GetProperty(LegacyNexGuardVideoWatermarkConverter.LicensePath))
            {
                if (p != null)
                {
                    using (var str = p.ToString())
                    {
                        return str.GetChars();
                    }
                }
               
                return "";
            }
        }

        /// <summary>
        /// Reads Key as an integer and returns -1 when no key has been stored.
        /// </summary>
        public  int GetNexGuardKeyIndex()
        {
            using (var p = nexGuardWatermarkFilterProperties.GetProperty(LegacyNexGuardVideoWatermarkConverter.Key))
            {
                return (p != null) ? p.ToInt32() : -1;
            }
        }
        

        /// <summary>
        /// Returns the stored Dib transfer-characteristics code, or -1 when no HDR selection has
        /// set it.
        /// </summary>
        public int GetNexGuardTransferCharacteristics()
        {
            using (var p = nexGuardWatermarkFilterProperties.GetProperty(Dib.PropertyName.Create("TransferCharacteristics")))
            {
                return (p != null) ? p.ToInt32() : -1;
            }
        }

        /// <summary>
        /// Hands the whole legacy watermark bag to the given media filter through
        /// SetFilterProperties.
        /// </summary>
        public void SetNexGuardWatermarkFilterProperties(Dib.CMediaFilter filter)
        {
            SetFilterProperties(filter, nexGuardWatermarkFilterProperties);
        }

        /// <summary>
        /// The Teletrax watermark counts as configured exactly when its RootPath property exists.
        /// </summary>
        public bool IsTeletraxWatermarkConfigured()
		{
			using (var p = teletraxWatermarkFilterProperties.GetProperty(TeletraxWatermarkConverter.RootPath))
			{
				return p != null;
			}
		}

        /// <summary>
        /// Stored by name in the shared namedProperties bag, and read back by
        /// GetConverterTimecodeOverride under the same name.
        /// </summary>
        public void SetConverterTimecodeOverride(string timecodeStr)
        {
            namedProperties.SetProperty(Dib.PropertyName.Create("ConverterTimecodeOverride"), timecodeStr);
        }

        /// <summary>
        /// Returns null rather than an empty string when no override is set; the CString is
        /// disposed only after its characters are copied.
        /// </summary>
        public string GetConverterTimecodeOverride()
        {
            Dib.CString value;
            namedProperties.GetProperty(Dib.PropertyName.Create("ConverterTimecodeOverride"), out value);
            if (null != value)
            {
                var timecodeStr = value.GetChars();
                value.Dispose();
                return timecodeStr;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Enabled siting parameters are parsed into their enum and stored as its integer value,
        /// one property per side.
        /// </summary>
        public static void ProcessChromaSettingsFilter(Filter filter, Dib.CProperties namedProperties)
        {
            foreach (var param in filter.Parameters.Where(p => p.Enabled))
            {
                if (param.Identifier == Vocabulary.ChromaSitingInput)
                {
                    Capability.ChromaSitingChoice siting = EnumUtils.Parse<Capability.ChromaSitingChoice>(param);
                    namedProperties.SetProperty(VplConverter.UserInputChromaSiting, (int)siting);
                }
                else if (param.Identifier == Vocabulary.ChromaSitingOutput)
                {
                    Capability.ChromaSitingChoice siting = EnumUtils.Parse<Capability.ChromaSitingChoice>(param);
                    namedProperties.SetProperty(VplConverter.UserOutputChromaSiting, (int)siting);
                }
            }
        }

        /// <summary>
        /// The alpha-mask flag is always set to true, and InvertedMapping is applied from every
        /// parameter, since Enabled is not checked here.
        /// </summary>
        public static void ProcessAlphaMaskFilter(Filter filter, Dib.CProperties namedProperties)
        {
            namedProperties.SetProperty(VplConverter.UserAlphaMask, true);

            foreach (var param in filter.Parameters)
            {
                if (param.Identifier == Vocabulary.InvertedMapping)
                {
                    namedProperties.SetProperty(VplConverter.UserInvertedMapping, (bool)param.Value);
                }
            }
        }

        /// <summary>
        /// Only turns the grayscale flag on; no parameters are read.
        /// </summary>
        public static void ProcessGrayscaleImageFilter(Filter filter, Dib.CProperties namedProperties)
        {
            namedProperties.SetProperty(VplConverter.UserGrayscaleImage, true);
        }
    }
}
