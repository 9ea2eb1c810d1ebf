/*
 * Turns filter descriptions into named transcoder properties and prepares the image and video
 * objects that go with them. The saturation, watermark, dithering and image-processing methods
 * read a filter's parameters or selections and write keys into the CProperties they are given.
 * ProcessTextOverlayFilter draws its text into a PNG with System.Drawing and reads it back through
 * DibReadImageFile. It stores the buffer, placement and timing under keys numbered by
 * compositeInstance, then increments that counter, so each overlay gets its own index. InitVPL
 * builds a VPL converter from input video properties, GetVideoProperties reads a media file's
 * first video track, and ReadImageResource copies a stream into memory.
 */
using System;
using System.Linq;
using Obratia.Soa.Vocabulary;
using Obratia.Dib;
using Obratia.Soa.Media;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Stream = System.IO.Stream;

namespace Obratia.Soa.Facility.Transcoder.Model
{
  public abstract partial class TranscoderConfiguration
  {
    /// <summary>
    /// Constructs the Saturation filter.
    /// </summary>
    /// <param name="filter">The Sauration filter to process.</param>
    /// <param name="namedProperties">The configuration for the Saturation VPL filter.</param>
    public static void ProcessSaturationFilter(Filter filter, CProperties namedProperties)
    {
      // Each parameter that matches SaturationParam and has a value calls SetProperty again. The
      // (int) cast unboxes, so the value must be a boxed int or an InvalidCastException is thrown.
      foreach (var dibParameter in filter.Parameters)
        if (dibParameter.Identifier == Vocabulary.SaturationParam && dibParameter.Value != null)
          namedProperties.SetProperty(CodeBookProperty.VplConverter.UserSaturationAmount, (int)dibParameter.Value);
    }

    public static void ProcessTeletraxWatermarkFilter(Filter filter, CProperties namedProperties)
    {
      // The three checks are separate ifs, not else-if, so every parameter is tested against all
      // three identifiers.
      foreach (var dibParameter in filter.Parameters)
      {
        if (dibParameter.Identifier == Vocabulary.TeletraxWatermarkDuration && dibParameter.Value != null)
        {
          TimeCode timeCode = dibParameter.Value as TimeCode;
          // The duration is converted to seconds and cast to long before it is stored.
          namedProperties.SetProperty(CodeBookProperty.TeletraxWatermarkConverter.Duration, (long)timeCode.FromTimeToSeconds());
        }
        if (dibParameter.Identifier == Vocabulary.TeletraxWatermarkCustomerId && dibParameter.Value != null)
          namedProperties.SetProperty(CodeBookProperty.TeletraxWatermarkConverter.CustomerId, dibParameter.Value.ToString());
        if (dibParameter.Identifier == Vocabulary.TeletraxWatermarkEncodationLogFileName && dibParameter.Value != null)
          namedProperties.SetProperty(CodeBookProperty.TeletraxWatermarkConverter.EncodationLogFilename, dibParameter.Value.ToString());
      }

      // FirstOrDefault returns null when there are no selections, and then no program is
      // selected.
      var firstSelection = filter.Selections.FirstOrDefault();
      // Only the first selection counts; its SelectedCollection is the chosen program.
      Collection programSelect = firstSelection != null ? firstSelection.SelectedCollection : null;

      if (programSelect != null)
      {
        // This reads the same first selection again, so programName is programSelect.Name.
        string programName = filter.Selections.FirstOrDefault().SelectedCollection.Name;
        if (programName != null)
          namedProperties.SetProperty(CodeBookProperty.TeletraxWatermarkConverter.ActiveProgram, programName);

        // A nested property set holds the program's metadata, keyed by each parameter's Tag.
        // Values must be exactly Int64, string or int, because GetType is compared for equality;
        // other types such as bool or double are skipped.
        CProperties metadataFields = new CProperties();
        foreach (var param in programSelect.Parameters)
        {
          if (param.Value != null)
          {
            if (param.Value.GetType() == typeof(Int64))
              metadataFields.SetProperty(PropertyName.Create(param.Tag), (Int64)param.Value);
            else if (param.Value.GetType() == typeof(string))
              metadataFields.SetProperty(PropertyName.Create(param.Tag), param.Value.ToString());
            else if (param.Value.GetType() == typeof(int))
              metadataFields.SetProperty(PropertyName.Create(param.Tag), (int)param.Value);
          }
        }
        // The whole nested set is stored as a single property value.
        namedProperties.SetProperty(CodeBookProperty.TeletraxWatermarkConverter.MetadataFields, metadataFields);
      }

      // RootPath is set on every call, with or without a selection, from the process's current
      // directory when the call runs. For example, C:\svc gives C:\svc\Teletrax.
      string rootPath = Directory.GetCurrentDirectory();
      rootPath += @"\Teletrax";
      namedProperties.SetProperty(CodeBookProperty.TeletraxWatermarkConverter.RootPath, rootPath);
    }

    /// <summary>
    /// Constructs the Precision Dithering filter.
    /// </summary>
    /// <param name="filter">The Precision Dithering filter to process.</param>
    /// <param name="namedProperties">The configuration for the Precision Dithering filter.</param>
    public static void ProcessPrecisionDitheringFilter(Filter filter, CProperties namedProperties)
    {
      foreach (var dibParameter in filter.Parameters)
      {
        if (dibParameter.Identifier == Vocabulary.RoundingModeParam && dibParameter.Value != null)
        {
          // The dithering flag is turned on whenever the rounding parameter is present, whatever
          // mode it holds.
          namedProperties.SetProperty(CodeBookProperty.VplConverter.UserPrecisionDithering, true);
          Capability.RoundingModeOptions roundingMode = dibParameter.GetValueAsEnum<Capability.RoundingModeOptions>();
          // These defaults remain when the mode matches no case, which gives VPL code 2 with Dib
          // Down. No listed case produces that pair, since Normal gives 2 with Normal.
          int vplRounding = 2;
          int dibRounding = (int)Obratia.Dib.Rounding.Down;
          switch (roundingMode)
          {
            case Capability.RoundingModeOptions.Cumulative:
              vplRounding = 0;
              dibRounding = (int)Obratia.Dib.Rounding.Cumulative;
              break;
            case Capability.RoundingModeOptions.Dynamic:
              // Dynamic has its own VPL code, 1, but shares Dib Cumulative with the Cumulative
              // case.
              vplRounding = 1;
              dibRounding = (int)Obratia.Dib.Rounding.Cumulative;
              break;
            case Capability.RoundingModeOptions.Normal:
              vplRounding = 2;
              dibRounding = (int)Obratia.Dib.Rounding.Normal;
              break;
            case Capability.RoundingModeOptions.RoundDown:
              vplRounding = 3;
              dibRounding = (int)Obratia.Dib.Rounding.Down;
              break;
            default:
              break;
          }
          // One mode is written under two keys: the VPL converter's numeric code and the video
          // format converter's Dib rounding value.
          namedProperties.SetProperty(CodeBookProperty.VplConverter.UserRoundingMode, vplRounding);
          namedProperties.SetProperty(CodeBookProperty.VideoFormatConverter.RoundingMode, dibRounding);
        }
      }
    }

    /// <summary>
    /// Constructs the Image Processing filters: Blur, Sharpen, Contrast, Noise Reduction,
    ///                                          Gamma Correction, and Dynamic Range Correction.
    /// </summary>
    /// <param name="filter">The Image Processing filter to process.</param>
    /// <param name="namedProperties">The configuration for the Image Processing VPL filter.</param>
    public static void ProcessImageProcessingFilter(Filter filter, CProperties namedProperties)
    {
      // This loop goes over selections, not parameters. Each selection's Name picks the setting,
      // and names not listed are ignored. A setting is written only when the selected collection
      // is the matching "apply" collection; any other choice leaves its properties unset.
      foreach (var dibParameter in filter.Selections)
      {
        if (dibParameter.Name == "Blur")
        {
          if (dibParameter.SelectedCollection.Identifier == Vocabulary.ApplyBlurCollection)
          {
            var selectedBlurCollection = dibParameter.SelectedCollection;
            // The indexer can return null, so the amount is written only when the parameter
            // exists. The kernel width below is parsed without that check.
            var blurMix = selectedBlurCollection[Vocabulary.BlurMixParam];
            if (blurMix != null)
              namedProperties.SetProperty(CodeBookProperty.VplConverter.UserBlurAmount, (int)blurMix.Value);
            // The parsed enum's numeric value is stored directly as the kernel width.
            Capability.FilterKernelSizes windowSize = EnumUtils.Parse<Capability.FilterKernelSizes>(selectedBlurCollection[Vocabulary.BlurWindowSizeParam]);
            namedProperties.SetProperty(CodeBookProperty.VplConverter.UserBlurKernelWidth, (int)windowSize);
          }
        }
        else if (dibParameter.Name == "Sharpen")
        {
          if (dibParameter.SelectedCollection.Identifier == Vocabulary.ApplySharpenCollection)
          {
            var selectedSharpenCollection = dibParameter.SelectedCollection;
            var sharpenMix = selectedSharpenCollection[Vocabulary.SharpenMixParam];
            if (sharpenMix != null)
              namedProperties.SetProperty(CodeBookProperty.VplConverter.UserSharpenAmount, (int)sharpenMix.Value);
            Capability.FilterKernelSizes windowSize = EnumUtils.Parse<Capability.FilterKernelSizes>(selectedSharpenCollection[Vocabulary.SharpenWindowSizeParam]);
            namedProperties.SetProperty(CodeBookProperty.VplConverter.UserSharpenKernelWidth, (int)windowSize);
          }
        }
        else if (dibParameter.Name == "Contrast")
        {
          if (dibParameter.SelectedCollection.Identifier == Vocabulary.ApplyContrastCollection)
          {
            var selectedContrastCollection = dibParameter.SelectedCollection;
            var contrastAmount = selectedContrastCollection[Vocabulary.ContrastAmountParam];
            if (contrastAmount != null)
              namedProperties.SetProperty(CodeBookProperty.VplConverter.UserContrastAmount, (int)contrastAmount.Value);
          }
        }
        else if (dibParameter.Name == "Noise Reduction")
        {
          if (dibParameter.SelectedCollection.Identifier == Vocabulary.ApplyNoiseReductionCollection)
          {
            var selectedNoiseReductionCollection = dibParameter.SelectedCollection;
            // Noise reduction uses the smaller kernel-size enum and has no amount.
            Capability.SmallFilterKernelSizes windowSize = EnumUtils.Parse<Capability.SmallFilterKernelSizes>(selectedNoiseReductionCollection[Vocabulary.NoiseReductionWindowSizeParam]);
            namedProperties.SetProperty(CodeBookProperty.VplConverter.UserNoiseReductionKernelWidth, (int)windowSize);
          }
        }
        else if (dibParameter.Name == "Gamma Correction")
        {
          if (dibParameter.SelectedCollection.Identifier == Vocabulary.ApplyGammaCorrectionCollection)
          {
            var selectedGammaCorrectionCollection = dibParameter.SelectedCollection;
            var gammaAmount = selectedGammaCorrectionCollection[Vocabulary.GammaAmountParam];
            if (gammaAmount != null)
              namedProperties.SetProperty(CodeBookProperty.VplConverter.UserGammaCorrectionAmount, (int)gammaAmount.Value);
          }
        }
        else if (dibParameter.Name == "Dynamic Range Correction")
        {
          if (dibParameter.SelectedCollection.Identifier == Vocabulary.ApplyDynamicRangeCorrectionCollection)
          {
            var selectedDynamicRangeCorrectionCollection = dibParameter.SelectedCollection;
            var dynamicRangeAmount = selectedDynamicRangeCorrectionCollection[Vocabulary.DynamicRangeAmountParam];
            if (dynamicRangeAmount != null)
              namedProperties.SetProperty(CodeBookProperty.VplConverter.UserDynamicRangeAmount, (int)dynamicRangeAmount.Value);
          }
        }
        else if (dibParameter.Name == "Precision Dithering")
        {
          // This is the same mode mapping as ProcessPrecisionDitheringFilter, but the mode is read
          // from the selected collection with EnumUtils.Parse. A change to the mapping has to be
          // made in both places.
          if (dibParameter.SelectedCollection.Identifier == Vocabulary.ApplyPrecisionDitheringCollection)
          {
            var selectedPrecisionDitheringCollection = dibParameter.SelectedCollection;
            namedProperties.SetProperty(CodeBookProperty.VplConverter.UserPrecisionDithering, true);
            Capability.RoundingModeOptions roundingMode = EnumUtils.Parse<Capability.RoundingModeOptions>(selectedPrecisionDitheringCollection[Vocabulary.RoundingModeParam]);
            int vplRounding = 2;
            int dibRounding = (int)Obratia.Dib.Rounding.Down;
            switch (roundingMode)
            {
              case Capability.RoundingModeOptions.Cumulative:
                vplRounding = 0;
                dibRounding = (int)Obratia.Dib.Rounding.Cumulative;
                break;
              case Capability.RoundingModeOptions.Dynamic:
                vplRounding = 1;
                dibRounding = (int)Obratia.Dib.Rounding.Cumulative;
                break;
              case Capability.RoundingModeOptions.Normal:
                vplRounding = 2;
                dibRounding = (int)Obratia.Dib.Rounding.Normal;
                break;
              case Capability.RoundingModeOptions.RoundDown:
                vplRounding = 3;
                dibRounding = (int)Obratia.Dib.Rounding.Down;
                break;
              default:
                break;
            }
            namedProperties.SetProperty(CodeBookProperty.VplConverter.UserRoundingMode, vplRounding);
            namedProperties.SetProperty(CodeBookProperty.VideoFormatConverter.RoundingMode, dibRounding);
          }
        }
      }
    }

    /// <summary>
    /// Build the text string overlay image and sets it as a VPL overlay.
    /// </summary>
    /// <param name="filter">The Text Overlay filter to process.</param>
    public void ProcessTextOverlayFilter(Filter filter)
    {
      // Without matching parameters the overlay is a 320 by 200 canvas at 0,0 with 36-point white
      // regular text on a transparent background. It is centred both ways, wraps, and has 100
      // percent opacity.
      string fontFamilyStr = "";
      String text = String.Empty;
      Color textColor = Color.White;
      bool isBgColorTransparenct = false;
      Color bgColor = Color.Transparent;
      int fontSize = 36;
      FontStyle fontStyle = FontStyle.Regular;
      int opacity = 100;
      int x = 0;
      int y = 0;
      int w = 320;
      int h = 200;
      bool wrap = true;
      Vocabulary.TextOverlayHorizontalAlign horizontalAlign = Vocabulary.TextOverlayHorizontalAlign.Center;
      Vocabulary.TextOverlayVerticalAlign verticalAlign = Vocabulary.TextOverlayVerticalAlign.Middle;
      // A TimeCode parameter whose value is not a TimeCode keeps the default set below.
      TimeCode startTime = new TimeCode(false);
      TimeCode endTime = new TimeCode(false);
      TimeCode fadeInTime = new TimeCode(false);
      TimeCode fadeOutTime = new TimeCode(false);
      // This fallback is used when the font string is null or shorter than two characters.
      string defaultFontFamilyStr = "Helvetica";

      // Parameters are applied in list order, so a repeated identifier keeps its last value.
      foreach (var param in filter.Parameters)
      {
        if (param.Identifier == Vocabulary.ImageCompositeStartTimeParam)
          startTime = (param.Value as TimeCode) ?? startTime;
        else if (param.Identifier == Vocabulary.ImageCompositeEndTimeParam)
          endTime = (param.Value as TimeCode) ?? endTime;
        else if (param.Identifier == Vocabulary.ImageCompositeFadeInTimeParam)
          fadeInTime = (param.Value as TimeCode) ?? fadeInTime;
        else if (param.Identifier == Vocabulary.ImageCompositeFadeOutTimeParam)
          fadeOutTime = (param.Value as TimeCode) ?? fadeOutTime;
        else if (param.Identifier == Vocabulary.TextOvarlayFont)
          fontFamilyStr = (string)param.Value;
        else if (param.Identifier == Vocabulary.TextOvarlayTextString)
          text = (string)param.Value;
        else if (param.Identifier == Vocabulary.TextOvarlayTextColor)
        {
          try
          {
            // The string is first parsed as a bare hex ARGB integer; for example, "80FF0000" gives
            // alpha 0x80 and red. A leading "#" makes this parse throw, so the catch parses the
            // digits after it. Anything else that fails is treated as a color name.
            textColor = Color.FromArgb(int.Parse(param.ValueString, System.Globalization.NumberStyles.HexNumber));
          }
          catch (Exception)
          {
            // This is likely an ARGB hex color, try this
            if (param.ValueString.StartsWith("#"))
              textColor = Color.FromArgb(int.Parse(param.ValueString.Substring(1), System.Globalization.NumberStyles.HexNumber));
            else // Likely an HTML color name
              textColor = Color.FromName(param.ValueString);
          }
          // Six hex digits carry no alpha, so the color is opaque.
          if (param.ValueString.TrimStart('#').Length == 6)
            textColor = Color.FromArgb(255, textColor);
        }
        else if (param.Identifier == Vocabulary.TextOvarlayTransparentBackGroundColor)
        {
          // When the flag is true the background ends up transparent in either order. A later
          // color is skipped by the check below, and an earlier color is replaced here.
          isBgColorTransparenct = (bool)param.Value;
          if (isBgColorTransparenct)
            bgColor = Color.Transparent;
        }
        else if (param.Identifier == Vocabulary.TextOvarlayBackGroundColor)
        {
          if (!isBgColorTransparenct)
          {
            try
            {
              bgColor = Color.FromArgb(int.Parse(param.ValueString, System.Globalization.NumberStyles.HexNumber));
            }
            catch (Exception) // This is likely an ARGB hex color, try this
            {
              if (param.ValueString.StartsWith("#"))
                bgColor = Color.FromArgb(int.Parse(param.ValueString.Substring(1), System.Globalization.NumberStyles.HexNumber));
              else// Likely an HTML color name
                bgColor = Color.FromName(param.ValueString);
            }
            if (param.ValueString.TrimStart('#').Length == 6)
              bgColor = Color.FromArgb(255, bgColor);
          }
        }
        else if (param.Identifier == Vocabulary.TextOvarlayFontSize)
          fontSize = (int)param.Value; // in Points
        else if (param.Identifier == Vocabulary.TextOvarlayTextFontBold)
        {
          // Style flags are only OR-ed in, so a false value never clears a flag that is already
          // set.
          if ((bool)param.Value)
            fontStyle |= FontStyle.Bold;
        }
        else if (param.Identifier == Vocabulary.TextOvarlayTextFontItalic)
        {
          if ((bool)param.Value)
            fontStyle |= FontStyle.Italic;
        }
        else if (param.Identifier == Vocabulary.TextOvarlayTextFontUnderline)
        {
          if ((bool)param.Value)
            fontStyle |= FontStyle.Underline;
        }
        else if (param.Identifier == Vocabulary.TextOvarlayTextFontStrikeout)
        {
          if ((bool)param.Value)
            fontStyle |= FontStyle.Strikeout;
        }
        else if (param.Identifier == Vocabulary.TextOvarlayOpacity)
          opacity = (int)param.Value;       // Percent
        else if (param.Identifier == Vocabulary.TextOvarlayX)
          x = (int)param.Value;
        else if (param.Identifier == Vocabulary.TextOvarlayY)
          y = (int)param.Value;
        else if (param.Identifier == Vocabulary.TextOvarlayW)
          w = (int)param.Value;
        else if (param.Identifier == Vocabulary.TextOvarlayH)
          h = (int)param.Value;
        else if (param.Identifier == Vocabulary.TextOvarlayWrap)
          wrap = (bool)param.Value;
        else if (param.Identifier == Vocabulary.TextOvarlayHorizontalAlign)
        {
          // Matching is exact and lowercase, so "Center", null or any other value gives Left.
          string s = (string)param.Value;
          if (s == "center")
            horizontalAlign = Vocabulary.TextOverlayHorizontalAlign.Center;
          else if (s == "right")
            horizontalAlign = Vocabulary.TextOverlayHorizontalAlign.Right;
          else
            horizontalAlign = Vocabulary.TextOverlayHorizontalAlign.Left;
        }
        else if (param.Identifier == Vocabulary.TextOvarlayVerticalAlign)
        {
          // Likewise, anything other than exact "middle" or "bottom" gives Top.
          string s = (string)param.Value;
          if (s == "middle")
            verticalAlign = Vocabulary.TextOverlayVerticalAlign.Middle;
          else if (s == "bottom")
            verticalAlign = Vocabulary.TextOverlayVerticalAlign.Bottom;
          else
            verticalAlign = Vocabulary.TextOverlayVerticalAlign.Top;
        }
      }
      // These are offsets of the text inside the bitmap. The x and y values are used only as the
      // overlay's left and top on the video.
      int ofx = 0;
      int ofy = 0;

      // The canvas is w by h, and those same dimensions are later reported as the overlay size.
      Image img = new Bitmap(w, h);

      Graphics g = Graphics.FromImage(img);
      // Clearing to transparent leaves zero alpha wherever neither background nor text is drawn.
      g.Clear(Color.Transparent);

      FontFamily fontFamily;
      if ((fontFamilyStr == null) || (fontFamilyStr.Length < 2))
      {
        fontFamily = new FontFamily(defaultFontFamilyStr);  // this is the default
      }
      else
      {
        fontFamily = new FontFamily(fontFamilyStr);
      }

      // The size, already in whole points, is scaled by 72/96 and truncated before it becomes
      // the Font size in points. Example: 36 gives 36 * 72 / 96 = 27.
      float em = fontSize;   // this value in the framework is points, which is in an inch
      em = (int)(em * 72 / 96);  // adjust to be 96 dpi like Windows.

      // Color.Transparent has alpha 0, so only a fully transparent background selects ClearType;
      // any background with alpha above 0 uses anti-aliasing.
      if (bgColor.A == Color.Transparent.A)
      {
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
      }
      else
      {
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
      }

      g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      g.PixelOffsetMode = PixelOffsetMode.HighQuality;

      // Both alignments are Near because alignment is applied by hand through ofx and ofy. NoClip
      // lets glyphs extend past the layout rectangle, and NoWrap is added only when wrapping is
      // off.
      StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
      sf.LineAlignment = StringAlignment.Near;
      sf.Alignment = StringAlignment.Near;
      if (!wrap)
        sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
      else
        sf.FormatFlags = StringFormatFlags.NoClip;

      Font font = new Font(fontFamily, em, fontStyle, GraphicsUnit.Point);

      SolidBrush textBrush = new SolidBrush(textColor);

      SolidBrush bgBrush = new SolidBrush(bgColor);

      RectangleF layoutRect = new RectangleF(0, 0, (float)w, (float)h);

      // The empty-text check runs after the bitmap and graphics objects have been created.
      if ((text == null) || (text.Length == 0))
        throw new SystemException("Text Overlay: Invalid configuration - the length of text is zero.");

      // A single range covering the whole text makes the first region the measured bounding box of
      // all the text within layoutRect.
      CharacterRange[] cr = { new CharacterRange(0, text.Length) };
      sf.SetMeasurableCharacterRanges(cr);
      RectangleF textBounds = g.MeasureCharacterRanges(text, font, layoutRect, sf)[0].GetBounds(g);

      // Text is probably too long for the area covered
      if ((textBounds.Height == 0) || (textBounds.Width == 0))
        throw new SystemException("Text Overlay: Invalid configuration - overlay area is too small.");

      // Rectangle.Round rounds to integer pixels. These measured sizes, not w and h, drive the
      // alignment offsets below.
      int actualTextWidth = (int)Rectangle.Round(textBounds).Width;
      int actualTextHeight = (int)Rectangle.Round(textBounds).Height;

      // Set overlay bounding box width to the full width
      if (wrap)
        textBounds.Width = w;

      // Adjust draw origin X-coordinate for horizontal alignment
      if (horizontalAlign == Vocabulary.TextOverlayHorizontalAlign.Right)
        ofx += w - actualTextWidth;
      else if (horizontalAlign == Vocabulary.TextOverlayHorizontalAlign.Center)
        ofx += (w - actualTextWidth) / 2;

      // Adjust draw origin Y-coordinate for vertical alignment
      if (verticalAlign == Vocabulary.TextOverlayVerticalAlign.Bottom)
        ofy += h - actualTextHeight;
      else if (verticalAlign == Vocabulary.TextOverlayVerticalAlign.Middle)
        ofy += (h - actualTextHeight) / 2;

  	  // With center alignment, w 320 and a measured width of 201, ofx is (320 - 201) / 2 = 59 by
  	  // integer division, and right alignment gives 119. Text wider than w gives a negative
  	  // offset.
  	  textBounds.X = ofx;
	    textBounds.Y = ofy;

      // Draw background first
      if (bgColor.A != Color.Transparent.A)
      {
        // The background covers the measured text box, or the full width when wrapping, at the
        // aligned origin. Its width is rounded up to a whole pixel.
        textBounds.Width = (float)Math.Ceiling(textBounds.Width);
        g.FillRectangle(bgBrush, textBounds);
      }

      // The text is drawn into the same rectangle as the background, so both start at the same
      // origin.
      g.DrawString(text, font, textBrush, textBounds, sf);

      var memStream = new MemoryStream();
      // PNG keeps the alpha channel, so transparent areas survive the round trip through
      // DibReadImageFile.
      img.Save(memStream, System.Drawing.Imaging.ImageFormat.Png);

      uint outputBufferFormat = 0;

      // w and h are passed by ref and outputBufferFormat is filled in, so the values stored below
      // are those left after this call.
      var imgTemp = DibReadImageFile(null, ref w, ref h, null, false, ref outputBufferFormat, false, memStream.ToArray());
      // Some keys are built by appending the instance number to a fixed name, so overlay 0 and
      // overlay 1 use separate keys.
      namedProperties.SetProperty(PropertyName.Create("transcoders.useSourceDimension" + compositeInstance), false);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetBuffer(compositeInstance), imgTemp);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetFormat(compositeInstance), outputBufferFormat);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetWidth(compositeInstance), w);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetHeight(compositeInstance), h);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetLeft(compositeInstance), x);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetTop(compositeInstance), y);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetOpacity(compositeInstance), opacity);
      namedProperties.SetProperty(PropertyName.Create("transcoders.useSourceTimecode" + compositeInstance), true);
      // Each TimeCode is converted through TimeSpan to total seconds as a float. A time that was
      // never set keeps the value of new TimeCode(false).
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetStartTime(compositeInstance), (float)startTime.ToTimeSpan().TotalSeconds);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetEndTime(compositeInstance), (float)endTime.ToTimeSpan().TotalSeconds);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetFadeInTime(compositeInstance), (float)fadeInTime.ToTimeSpan().TotalSeconds);
      namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetFadeOutTime(compositeInstance), (float)fadeOutTime.ToTimeSpan().TotalSeconds);

      // The counter is instance state, so each later overlay processed by this object writes under
      // the next index.
      ++compositeInstance;
    }

    /// <summary>
    /// For setting up input and output properties for VPL converter
    /// The VPL converter is capable of resizing video, so width and height must be set.
    /// </summary>
    private CVideoConverter InitVPL(CVideoProperties inputProps, int width, int height, int aspectRatioChangeAlgorithm)
    {
      // A new converter is created on each call and then given the input properties.
      CVideoConverter vpl = CVideoConverterInventory.CreateInstance(FilterType.VplConverter); ;
      vpl.SetInputProperties(inputProps);

      // The MxPA path is set only when it is non-empty. Its CString is disposed as soon as
      // SetProperty returns.
      if (!String.IsNullOrEmpty(mxpaPath))
      {
        using (CString cMxpaPath = new CString(mxpaPath))
        {
          vpl.SetProperty(CodeBookProperty.OpenCLConverter.MxPAPath, cMxpaPath);
        }
      }

      // The output size comes from the arguments, while the pixel aspect ratio is copied from the
      // input as numerator and denominator.
      vpl.SetProperty(CodeBookProperty.VideoConverter.Width, width);
      vpl.SetProperty(CodeBookProperty.VideoConverter.Height, height);
      vpl.SetProperty(CodeBookProperty.VideoConverter.HorizontalPixelAspectRatio, inputProps.GetPixelAspectRatio().numerator);
      vpl.SetProperty(CodeBookProperty.VideoConverter.VerticalPixelAspectRatio, inputProps.GetPixelAspectRatio().denominator);
      // Frame duration and time scale are cast to int before they are set.
      vpl.SetProperty(CodeBookProperty.VideoConverter.FrameDuration, (int)inputProps.GetFrameDuration());
      vpl.SetProperty(CodeBookProperty.VideoConverter.TimeScale, (int)inputProps.GetTimeScale());
      vpl.SetProperty(CodeBookProperty.VideoConverter.FieldOrder, inputProps.GetFieldOrder());
      vpl.SetProperty(CodeBookProperty.VplConverter.UserAspectRatioChangeAlgorithm, aspectRatioChangeAlgorithm);
      // GPU use is turned off and the output is packed BGRA, so callers receive 32-bit pixels.
      vpl.SetProperty(CodeBookProperty.OpenCLConverter.DisallowGPU, true);
      vpl.SetOutputFormat(VideoFormat.PackedBGRA);

      return vpl;
    }

    /// <summary>
    /// Creates a container to read media file and reads the attributes to build a CVideoProperties instance.
    /// </summary>
    protected CVideoProperties GetVideoProperties(string filePath)
    {
      CContainerReader reader;
      // The CString exists only for the Create call.
      using (CString cfilePath = new CString(filePath))
        reader = CContainerReader.Create(cfilePath);
      // The path string is disposed before a failed reader creation returns.
      if (reader == null)
        return null;
      using (reader)
      {
        // A failed index returns null, and the using block still disposes the reader.
        if (reader.BeginIndex().Failed())
          return null;
        // Only the first video track, index 0, is read. The reader is disposed on return.
        return reader.GetVideoProperties(0);
      }
    }

    /// <summary>
    /// The buffer is sized from stream.Length, so the stream must report a length. Only the byte
    /// count returned by one Read call is copied. The returned stream's Position is left at its
    /// end, so a reader must rewind it first.
    /// </summary>
    protected MemoryStream ReadImageResource(Stream stream)
    {
      byte[] data = new byte[stream.Length];
      MemoryStream memStream = new MemoryStream();
      Int32 result = stream.Read(data, 0, data.Length);
      memStream.Write(data, 0, result);
      return memStream;
    }
  }
}
