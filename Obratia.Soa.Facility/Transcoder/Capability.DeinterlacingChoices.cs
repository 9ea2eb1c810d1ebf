/*
 * Builds the deinterlacing and color-range choices a transcoder capability offers. Each private
 * static helper creates one named ts::Collection, fills it with ts::Parameter entries that carry
 * names, descriptions, starting values and numeric ranges, and appends it to the ts::Selection it
 * is given; some helpers also return that collection. Helpers from elsewhere in the partial class
 * supply shared pieces: AddInverseTelecineParamters, GetReinterlacingParameter and
 * AddEnumParameterValues. Because of this, many deinterlacing collections carry the same inverse
 * telecine and reinterlacing parameters. Within each helper, parameters go into the collection
 * before the collection goes into the selection, and the order of the Parameters.Add calls sets
 * the parameter order. The three YUV helpers build the same six clamp parameters at 8, 10 and 16
 * bit scale.
 */
using System.Collections.ObjectModel;
using System.Linq;

using ts = Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder
{
  public partial class Capability
  {
    /// <summary>
    /// Builds the "Manual" collection, which holds one string-typed frame mode parameter. The
    /// caller supplies that parameter's Name and Description, so one builder can serve different
    /// selections with different wording. The bindable argument controls only whether the parameter
    /// is marked Bindable. Returns the collection after it has been attached to selection.
    /// </summary>
    private static ts::Collection AddManual(ts::Selection selection, string name, string description, bool bindable)
    {
      var manualCollection = new ts::Collection
      {
        // The collection's Name is fixed as "Manual", while the parameter inside it takes the
        // caller's name, so the two labels can differ.
        Name = "Manual",
        Identifier = Vocabulary.ManualCollection,
      };
      ts::Parameter frameMode = new ts::Parameter(Vocabulary.FrameModeParam, typeof(string), true)
      {
        Name = name,
        Description = description
      };
            
      // The FrameType enum drives this parameter, and InterlacedUpperFieldFirst is the member
      // passed alongside it. This call runs before the optional Bindable step, so Bindable is
      // applied on top of whatever this call sets.
      AddEnumParameterValues(frameMode, typeof(FrameType), FrameType.InterlacedUpperFieldFirst, false, false);
      // When bindable is false, Bindable is left untouched rather than set to false. The parameter
      // then keeps whatever value the constructor or AddEnumParameterValues gave it.
      if (bindable)
      {
        frameMode.Bindable = true;
      }
      manualCollection.Parameters.Add(frameMode);
      selection.Collections.Add(manualCollection);
      return manualCollection;
    }

    /// <summary>
    /// Add a collection of motion compensated deinterlacing using full motion vector search.
    /// </summary>
    private static void AddMotionCompensated(ts::Selection interlacedInInterlacedOutSelection)
    {
      var motionCompCollection = new ts::Collection
      {
        Identifier = Vocabulary.MotionCompensatedCollection,
        Name = "Motion Compensated Deinterlacing",
        Description = "Highest quality algorithm at the expense of time, the algorithm converts every field into a frame and keep or reject the frame based upon a full motion-vector search of a given region to discover motion."
      };

      // Noise threshold accepts whole numbers 3 through 10 in steps of 1, which gives eight
      // choices, and it starts at 5. Only Value carries the 5; DefaultValue is not assigned here,
      // unlike the boolean parameters below.
      motionCompCollection.Parameters.Add(new ts::Parameter(Vocabulary.NoiseThresholdParam, typeof(int), true)
      {
        Name = "Noise Threshold",
        Description = "Indicates how sensitive the algorithm will be to pixel noise.  A higher value indicates that pixel noise will be treated as motion.  Lower values will result in more detail, but also a higher chance of pixel noise artifacts.",
        Value = 5, //default
        IncrementValue = 1,
        MinimumValue = 3,
        MaximumValue = 10
      });

      // Vertical lowpass filtering is built with false as the constructor's third argument, where
      // the noise threshold uses true. It is also marked Bindable and starts with both Value and
      // DefaultValue false.
      motionCompCollection.Parameters.Add(new ts::Parameter(Vocabulary.VerticalLowpassFilteringParam, typeof(bool), false)
      {
        Name = "Vertical Lowpass Filtering",
        Description = "Provides vertical lowpass filtering before field interpolation.",
        Value = false, //default
        DefaultValue = false,
        Bindable = true
      });

      // Shared tail: the inverse telecine settings come first, then a reinterlacing parameter
      // requested with true. The keep-single-field collections request it with false instead.
      AddInverseTelecineParamters(motionCompCollection);
      motionCompCollection.Parameters.Add(Capability.GetReinterlacingParameter(true));

      interlacedInInterlacedOutSelection.Collections.Add(motionCompCollection);
    }

    /// <summary>
    /// Add a collection of zero motion compensated deinterlacing using block matching.
    /// </summary>
    private static void AddZeroMotionCompensated(ts::Selection interlacedInInterlacedOutSelection)
    {
      // Same shape as the motion compensated builder, plus a frame motion threshold. That
      // threshold sits between the noise threshold and vertical lowpass filtering, so it holds the
      // second parameter slot.
      var zeroMotionCompCollection = new ts::Collection
      {
        Identifier = Vocabulary.ZeroMotionCompensatedCollection,
        Name = "Zero-Motion Compensated Deinterlacing",
        Description = "Converts every field into a progressive frame and either keeps or discards the frame based upon block matching to determine whether a region contains movement."
      };

      // Same noise threshold settings as the motion compensated collection, but a separate object,
      // so changing one collection's range leaves the other unchanged.
      zeroMotionCompCollection.Parameters.Add(new ts::Parameter(Vocabulary.NoiseThresholdParam, typeof(int), true)
      {
        Name = "Noise Threshold",
        Description = "Indicates how sensitive the algorithm will be to pixel noise.  A higher value indicates that pixel noise will be treated as motion.  Lower values will result in more detail, but also a higher chance of pixel noise artifacts.",
        Value = 5, //default
        IncrementValue = 1,
        MinimumValue = 3,
        MaximumValue = 10
      });

      // Frame motion threshold runs from 5 to 50 in steps of 1, which gives 46 choices, and starts
      // at 20. The same numbers reappear in both motion adaptive collections below.
      zeroMotionCompCollection.Parameters.Add(new ts::Parameter(Vocabulary.FrameThresholdParam, typeof(int), true)
      {
        Name = "Frame Motion Threshold",
        Description = "Indicates how much of a difference in pixel value should be treated as motion.  Lower values will result in less detail, but fewer motion artifacts.",
        Value = 20, //default
        IncrementValue = 1,
        MinimumValue = 5,
        MaximumValue = 50
      });

      // Boolean, Bindable and off by default, built the same way as in the motion compensated
      // collection.
      zeroMotionCompCollection.Parameters.Add(new ts::Parameter(Vocabulary.VerticalLowpassFilteringParam, typeof(bool), false)
      {
        Name = "Vertical Lowpass Filtering",
        Description = "Provides vertical lowpass filtering before field interpolation.",
        Value = false, //default
        DefaultValue = false,
        Bindable = true
      });

      // Same inverse telecine and reinterlacing tail, requested with true, as the motion
      // compensated collection.
      AddInverseTelecineParamters(zeroMotionCompCollection);
      zeroMotionCompCollection.Parameters.Add(Capability.GetReinterlacingParameter(true));

      interlacedInInterlacedOutSelection.Collections.Add(zeroMotionCompCollection);
    }
    
    /// <summary>
    /// Builds the collection shown as "EDMA Deinterlacing", which has one boolean spatial check
    /// that starts false. Unlike the other field-to-frame collections here, it gets neither inverse
    /// telecine nor reinterlacing parameters.
    /// </summary>
    private static void AddYadifDeinterlacing(ts::Selection interlacedInInterlacedOutSelection)
    {
      var yadifDeinterlacingCollection = new ts::Collection
      {
        Identifier = Vocabulary.YadifDeinterlacingCollection,
        Name = "EDMA Deinterlacing",
        Description = "Converts every field into a progressive frame using edge directed motion adaptive deinterlacing algorithm."
      };
      // Built with true as the constructor's third argument and not marked Bindable, unlike the
      // vertical lowpass parameters.
      yadifDeinterlacingCollection.Parameters.Add(new ts::Parameter(Vocabulary.SpatialInterlacingCheckParam, typeof(bool), true)
      {
        Name = "Spatial Interlacing Check",
        Description = "Indicates if we allow spatial interlacing check for EDMA deinterlacing",
        Value = false, //default
        DefaultValue = false,
      });

      interlacedInInterlacedOutSelection.Collections.Add(yadifDeinterlacingCollection);
    }


    /// <summary>
    /// Has only a frame motion threshold, with the same 5 to 50 range and starting value of 20,
    /// followed by the shared tail. There is no noise threshold and no field threshold.
    /// </summary>
    private static void AddAdvancedMotionAdaptive(ts::Selection interlacedInInterlacedOutSelection)
    {
      var advancedMotionAdaptiveCollection = new ts::Collection
      {
        Identifier = Vocabulary.AdvancedMotionAdaptiveCollection,
        Name = "Advanced Motion Adaptive Deinterlacing",
        Description = "Motion Adaptive Deinterlacing with the ability to specify thresholds for what constitutes motion."
      };
      // Separate instance with the same numbers as the zero-motion frame threshold: 46 allowed
      // values, starting at 20.
      advancedMotionAdaptiveCollection.Parameters.Add(new ts::Parameter(Vocabulary.FrameThresholdParam, typeof(int), true)
      {
        Name = "Frame Motion Threshold",
        Description = "Indicates how much of a difference in pixel value should be treated as motion.  Lower values will result in less detail, but fewer motion artifacts.",
        Value = 20, //default
        IncrementValue = 1,
        MinimumValue = 5,
        MaximumValue = 50
      });

      AddInverseTelecineParamters(advancedMotionAdaptiveCollection);
      advancedMotionAdaptiveCollection.Parameters.Add(Capability.GetReinterlacingParameter(true));

      interlacedInInterlacedOutSelection.Collections.Add(advancedMotionAdaptiveCollection);
    }

    
    /// <summary>
    /// Builds the collection with two thresholds, one for frame motion and one for field motion.
    /// Both run from 5 to 50 in steps of 1, start at 20, and share an identical description text.
    /// </summary>
    private static void AddMotionAdaptive(ts::Selection interlacedInInterlacedOutSelection)
    {
      var motionAdaptiveCollection = new ts::Collection
      {
        Identifier = Vocabulary.MotionAdaptiveCollection,
        Name = "Motion Adaptive Deinterlacing",
        Description = "Every field is converted to a frame and then is kept or discarded based upon the presence of motion."
      };
      motionAdaptiveCollection.Parameters.Add(new ts::Parameter(Vocabulary.FrameThresholdParam, typeof(int), true)
      {
        Name = "Frame Motion Threshold",
        Description = "Indicates how much of a difference in pixel value should be treated as motion.  Lower values will result in less detail, but fewer motion artifacts.",
        Value = 20, //default
        IncrementValue = 1,
        MinimumValue = 5,
        MaximumValue = 50
      });

      // Field threshold copies the frame threshold's range and start. Being its own object, it can
      // be retuned without affecting the frame threshold.
      motionAdaptiveCollection.Parameters.Add(new ts::Parameter(Vocabulary.FieldThresholdParam, typeof(int), true)
      {
        Name = "Field Motion Threshold",
        Description = "Indicates how much of a difference in pixel value should be treated as motion.  Lower values will result in less detail, but fewer motion artifacts.",
        Value = 20, //default
        IncrementValue = 1,
        MinimumValue = 5,
        MaximumValue = 50
      });
      // The shared tail is added between the thresholds and smooth interpolation, so smooth
      // interpolation ends up last in this collection's parameter order.
      AddInverseTelecineParamters(motionAdaptiveCollection);
      motionAdaptiveCollection.Parameters.Add(Capability.GetReinterlacingParameter(true));

      // Boolean that starts false in both Value and DefaultValue. It is built with true as the
      // third constructor argument and, unlike vertical lowpass filtering, is not marked Bindable.
      motionAdaptiveCollection.Parameters.Add(new ts::Parameter(Vocabulary.SmoothInterpolationParam, typeof(bool), true)
      {
        Name = "Smooth Interpolation",
        Description = "Provides a smooth transition between interpolation modes at the expense of some spatial resolution.",
        Value = false,
        DefaultValue = false
      });

      interlacedInInterlacedOutSelection.Collections.Add(motionAdaptiveCollection);
    }

    /// <summary>
    /// Has no parameters of its own; the collection holds only the inverse telecine settings and a
    /// reinterlacing parameter requested with true.
    /// </summary>
    private static void AddWeston3Field(ts::Selection interlacedInInterlacedOutSelection)
    {
      var weston3FieldCollection = new ts::Collection
      {
        Identifier = Vocabulary.Weston3FieldCollection,
        Name = "Weston Three Field Deinterlacing",
        Description = "Low frequencies come from the current field and are free of movement. High frequencies come the current field and the adjacent field."
      };

      AddInverseTelecineParamters(weston3FieldCollection);
      weston3FieldCollection.Parameters.Add(Capability.GetReinterlacingParameter(true));

      interlacedInInterlacedOutSelection.Collections.Add(weston3FieldCollection);
    }

    /// <summary>
    /// Same layout as the Weston collection, but the reinterlacing parameter is requested with
    /// false.
    /// </summary>
    private static void AddKeepLowers(ts::Selection interlacedInInterlacedOutSelection)
    {
      var keepLowersCollection = new ts::Collection
      {
        Identifier = Vocabulary.KeepLowersCollection,
        Name = "Keep Only Lower Field",
        Description = "The lower field is kept in order to produce a progressive frame."
      };

      AddInverseTelecineParamters(keepLowersCollection);
      // Passing false here, as AddKeepUppers also does, sets the keep-one-field collections apart
      // from the motion-based ones, which pass true.
      keepLowersCollection.Parameters.Add(Capability.GetReinterlacingParameter(false));

      interlacedInInterlacedOutSelection.Collections.Add(keepLowersCollection);
    }

    /// <summary>
    /// Mirrors AddKeepLowers field for field; only the identifier, name and description differ.
    /// </summary>
    private static void AddKeepUppers(ts::Selection interlacedInInterlacedOutSelection)
    {
      var keepUppersCollection = new ts::Collection
      {
        Identifier = Vocabulary.KeepUppersCollection,
        Name = "Keep Only Upper Field",
        Description = "The upper field is kept in order to produce a progressive frame."
      };

      AddInverseTelecineParamters(keepUppersCollection);
      keepUppersCollection.Parameters.Add(Capability.GetReinterlacingParameter(false));

      interlacedInInterlacedOutSelection.Collections.Add(keepUppersCollection);
    }

    /// <summary>
    /// Carries the inverse telecine settings but no reinterlacing parameter. Returns the collection
    /// it has just added to selection.
    /// </summary>
    private static ts::Collection AddKeepBoth(ts::Selection selection)
    {
      var keepBothCollection = new ts::Collection
      {
        Identifier = Vocabulary.KeepBothCollection,
        Name = "Keep Both Fields",
        Description = "Generates a frame by combining both fields (basically disabling deinterlacing).  Useful for content with no/low motion."
      };

      AddInverseTelecineParamters(keepBothCollection);

      selection.Collections.Add(keepBothCollection);

      return keepBothCollection;
    }

    /// <summary>
    /// Adds no parameters at all, not even inverse telecine, so the collection goes into selection
    /// empty and is returned as is.
    /// </summary>
    private static ts::Collection AddResizeBoth(ts::Selection selection)
    {
      var resizeBothCollection = new ts::Collection
      {
        Identifier = Vocabulary.ResizeBothCollection,
        Name = "Resize Both Fields as Separate Frames",
        Description = "Each field is treated as a progressive frame and scaled to the output resolution."
      };

      selection.Collections.Add(resizeBothCollection);

      return resizeBothCollection;
    }

    /// <summary>
    /// Like the resize collection, this one is attached and returned with an empty parameter list.
    /// </summary>
    private static ts::Collection AddBlendBoth(ts::Selection selection)
    {
      var blendBothCollection = new ts::Collection
      {
        Identifier = Vocabulary.BlendBothCollection,
        Name = "Blend Both Fields",
        Description = "Both fields are blended together to create a progressive frame."
      };

      selection.Collections.Add(blendBothCollection);

      return blendBothCollection;
    }


    /// <summary>
    /// Uses IndependentFieldsCollection as its identifier, despite the local's name, and sets a
    /// Name but no Description. Its only parameters are the inverse telecine settings.
    /// </summary>
    private static ts::Collection AddHandleFieldsSeparately(ts::Selection selection)
    {
      var keepBothCollection = new ts::Collection
      {
        Identifier = Vocabulary.IndependentFieldsCollection,
        Name = "Process Fields Independently",
      };
      AddInverseTelecineParamters(keepBothCollection);

      selection.Collections.Add(keepBothCollection);

      return keepBothCollection;
    }

    /// <summary>
    /// Builds the "Automatic" collection. A speed-versus-quality parameter comes first, followed by
    /// the inverse telecine settings; no reinterlacing parameter is added.
    /// </summary>
    private static ts::Collection AddAutoDetect(ts::Selection selection)
    {
      var collection = new ts::Collection
      {
        Identifier = Vocabulary.AutomaticCollection,
        Name = "Automatic",
        Description = "Selects an optimal deinterlacing algorithm based upon the input and output frame size using the user preference (speed vs. quality) to decide."
      };

      var qualityParameter = new ts::Parameter(Vocabulary.SpeedQualityParam, typeof(string), true)
      {
        Name = "Quality Level",
        Description = "Indicates whether processing speed, or visual quality, should be the priority during processing."
      };
      // The GoodBestBetter enum, passed with its Fastest member, drives this string parameter.
      // Bindable is then set unconditionally, whereas AddManual makes the same step depend on its
      // argument.
      AddEnumParameterValues(qualityParameter, typeof(GoodBestBetter), GoodBestBetter.Fastest, false, false);
      qualityParameter.Bindable = true;
      collection.Parameters.Add(qualityParameter);

      // Adding the inverse telecine settings after the quality parameter keeps the quality
      // parameter in the first slot.
      AddInverseTelecineParamters(collection);
      selection.Collections.Add(collection);

      return collection;
    }

    /// <summary>
    /// Same identifier, Name, Description and quality parameter as AddAutoDetect, but without
    /// inverse telecine parameters. Both collections share AutomaticCollection as their identifier,
    /// so the only difference between them is this shorter parameter list.
    /// </summary>
    private static ts::Collection AddAutoDetectProgressiveInInterlacedOut(ts::Selection selection)
    {
      var collection = new ts::Collection
      {
        Identifier = Vocabulary.AutomaticCollection,
        Name = "Automatic",
        Description = "Selects an optimal deinterlacing algorithm based upon the input and output frame size using the user preference (speed vs. quality) to decide."
      };

      var qualityParameter = new ts::Parameter(Vocabulary.SpeedQualityParam, typeof(string), true)
      {
        Name = "Quality Level",
        Description = "Indicates whether processing speed, or visual quality, should be the priority during processing."
      };
      // Identical call to the one in AddAutoDetect; the two quality parameters are separate
      // objects built the same way.
      AddEnumParameterValues(qualityParameter, typeof(GoodBestBetter), GoodBestBetter.Fastest, false, false);
      qualityParameter.Bindable = true;
      collection.Parameters.Add(qualityParameter);
      selection.Collections.Add(collection);

      return collection;
    }

    /// <summary>
    /// Builds the 8 bit range group with a minimum and a maximum clamp for each of the Y, U and V
    /// channels. Every bound lies in 0 to 255. The default minimums are 16 and the
    /// default maximums are 235. Nothing here keeps a minimum below its matching maximum.
    /// </summary>
    private static ts::Collection AddYUV8bit(ts::Selection selection)
    {
      var collection = new ts::Collection
      {
        Identifier = Vocabulary.YUV8bitCollection,
        Name = "8 bit YUV color range",
      };

      // None of these clamp parameters sets IncrementValue, unlike the threshold parameters above.
      // All six use the Numerical editor. The default Y window of 16 through 235 admits 220
      // values.
      var minimumValueParameter = new ts::Parameter(Vocabulary.MinimumValueY, typeof(int), true)
      {
        Name = "Minimum for Y channel",
        Value = 16,
        DefaultValue = 16,
        Description = "Y value less than minimum value will be set to minimum.",
        MaximumValue = 255,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      var maximumValueParameter = new ts::Parameter(Vocabulary.MaximumValueY, typeof(int), true)
      {
        Name = "Maximum for Y channel",
        Value = 235,
        DefaultValue = 235,
        Description = "Y value greater than maximum value will be set to maximum.",
        MaximumValue = 255,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      var minimumValueParameterU = new ts::Parameter(Vocabulary.MinimumValueU, typeof(int), true)
      {
        Name = "Minimum for U channel",
        Value = 16,
        DefaultValue = 16,
        Description = "U value less than minimum value will be set to minimum.",
        MaximumValue = 255,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      var maximumValueParameterU = new ts::Parameter(Vocabulary.MaximumValueU, typeof(int), true)
      {
        Name = "Maximum for U channel",
        Value = 235,
        DefaultValue = 235,
        Description = "U value greater than maximum value will be set to maximum.",
        MaximumValue = 255,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };
      var minimumValueParameterV = new ts::Parameter(Vocabulary.MinimumValueV, typeof(int), true)
      {
        Name = "Minimum for V channel",
        Value = 16,
        DefaultValue = 16,
        Description = "V value less than minimum value will be set to minimum.",
        MaximumValue = 255,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      var maximumValueParameterV = new ts::Parameter(Vocabulary.MaximumValueV, typeof(int), true)
      {
        Name = "Maximum for V channel",
        Value = 235,
        DefaultValue = 235,
        Description = "V value greater than maximum value will be set to maximum.",
        MaximumValue = 255,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      // Parameters are added in Y, U, V order, with the minimum before the maximum in each
      // channel, and that order is the order they hold in the collection.
      collection.Parameters.Add(minimumValueParameter);
      collection.Parameters.Add(maximumValueParameter);
      collection.Parameters.Add(minimumValueParameterU);
      collection.Parameters.Add(maximumValueParameterU);
      collection.Parameters.Add(minimumValueParameterV);
      collection.Parameters.Add(maximumValueParameterV);
      // The collection is attached only after all six parameters are in it, and it is then
      // returned.
      selection.Collections.Add(collection);

      return collection;
    }

    /// <summary>
    /// Builds the 10 bit range group with the same six clamp settings as the 8 bit group, each
    /// scaled by 4 (two extra bits). The default maximum 940 is 235 × 4, and the upper bound 1020
    /// is 255 × 4, not 1023. The default minimums are 64 (16 × 4).
    /// </summary>
    private static ts::Collection AddYUV10bit(ts::Selection selection)
    {
      var collection = new ts::Collection
      {
        Identifier = Vocabulary.YUV10bitCollection,
        Name = "10 bit YUV color range",
      };

      // The default window of 64 through 940 admits 877 values; as in the 8 bit group, no
      // IncrementValue is set.
      var minimumValueParameter = new ts::Parameter(Vocabulary.MinimumValueY, typeof(int), true)
      {
        Name = "Minimum for Y channel",
        Value = 64,
        DefaultValue = 64,
        Description = "Y value less than minimum value will be set to minimum.",
        MaximumValue = 1020,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      var maximumValueParameter = new ts::Parameter(Vocabulary.MaximumValueY, typeof(int), true)
      {
        Name = "Maximum for Y channel",
        Value = 940,
        DefaultValue = 940,
        Description = "Y value greater than maximum value will be set to maximum.",
        MaximumValue = 1020,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      var minimumValueParameterU = new ts::Parameter(Vocabulary.MinimumValueU, typeof(int), true)
      {
        Name = "Minimum for U channel",
        Value = 64,
        DefaultValue = 64,
        Description = "U value less than minimum value will be set to minimum.",
        MaximumValue = 1020,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical
      };

      var maximumValueParameterU = new ts::Parameter(Vocabulary.MaximumValueU, typeof(int), true)
      {
        Name = "Maximum for U channel",
        Value = 940,
        DefaultValue = 940,
        Description = "U value greater than maximum value will be set to maximum.",
        MaximumValue = 1020,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical
      };

      var minimumValueParameterV = new ts::Parameter(Vocabulary.MinimumValueV, typeof(int), true)
      {
        Name = "Minimum for V channel",
        Value = 64,
        DefaultValue = 64,
        Description = "V value less than minimum value will be set to minimum.",
        MaximumValue = 1020,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical
      };

      var maximumValueParameterV = new ts::Parameter(Vocabulary.MaximumValueV, typeof(int), true)
      {
        Name = "Maximum for V channel",
        Value = 940,
        DefaultValue = 940,
        Description = "V value greater than maximum value will be set to maximum.",
        MaximumValue = 1020,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical
      };

      // Same Y, U, V and minimum-then-maximum order as the 8 bit group.
      collection.Parameters.Add(minimumValueParameter);
      collection.Parameters.Add(maximumValueParameter);
      collection.Parameters.Add(minimumValueParameterU);
      collection.Parameters.Add(maximumValueParameterU);
      collection.Parameters.Add(minimumValueParameterV);
      collection.Parameters.Add(maximumValueParameterV);
      selection.Collections.Add(collection);

      return collection;
    }

    /// <summary>
    /// Builds the 16 bit range group with the same six clamp parameters. The defaults scale the 8
    /// bit ones by 256 (eight extra bits): 4096 is 16 × 256 and 60160 is 235 × 256. The upper bound
    /// 65535 is the full 16 bit range rather than 255 × 256 = 65280. So this group does not follow
    /// the 10 bit group's rule of scaling 255 for the bound.
    /// </summary>
    private static ts::Collection AddYUV16bit(ts::Selection selection)
    {
      var collection = new ts::Collection
      {
        Identifier = Vocabulary.YUV16bitCollection,
        Name = "16 bit YUV color range",
      };

      // Each channel's minimum and maximum start 56064 apart (60160 − 4096). Every bound runs from
      // 0 to 65535, which still fits in the int type these parameters declare.
      var minimumValueParameter = new ts::Parameter(Vocabulary.MinimumValueY, typeof(int), true)
      {
        Name = "Minimum for Y channel",
        Value = 4096,
        DefaultValue = 4096,
        Description = "Y value less than minimum value will be set to minimum.",
        MaximumValue = 65535,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      var maximumValueParameter = new ts::Parameter(Vocabulary.MaximumValueY, typeof(int), true)
      {
        Name = "Maximum for Y channel",
        Value = 60160,
        DefaultValue = 60160,
        Description = "Y value greater than maximum value will be set to maximum.",
        MaximumValue = 65535,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical,
      };

      var minimumValueParameterU = new ts::Parameter(Vocabulary.MinimumValueU, typeof(int), true)
      {
        Name = "Minimum for U channel",
        Value = 4096,
        DefaultValue = 4096,
        Description = "U value less than minimum value will be set to minimum.",
        MaximumValue = 65535,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical
      };

      var maximumValueParameterU = new ts::Parameter(Vocabulary.MaximumValueU, typeof(int), true)
      {
        Name = "Maximum for U channel",
        Value = 60160,
        DefaultValue = 60160,
        Description = "U value greater than maximum value will be set to maximum.",
        MaximumValue = 65535,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical
      };

      var minimumValueParameterV = new ts::Parameter(Vocabulary.MinimumValueV, typeof(int), true)
      {
        Name = "Minimum for V channel",
        Value = 4096,
        DefaultValue = 4096,
        Description = "V value less than minimum value will be set to minimum.",
        MaximumValue = 65535,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical
      };

      var maximumValueParameterV = new ts::Parameter(Vocabulary.MaximumValueV, typeof(int), true)
      {
        Name = "Maximum for V channel",
        Value = 60160,
        DefaultValue = 60160,
        Description = "V value greater than maximum value will be set to maximum.",
        MaximumValue = 65535,
        MinimumValue = 0,
        Editor = ts::EditorType.Numerical
      };

      // Same Y, U, V and minimum-then-maximum order as the 8 and 10 bit groups, so code that walks
      // these collections sees the same parameter order at every bit depth.
      collection.Parameters.Add(minimumValueParameter);
      collection.Parameters.Add(maximumValueParameter);
      collection.Parameters.Add(minimumValueParameterU);
      collection.Parameters.Add(maximumValueParameterU);
      collection.Parameters.Add(minimumValueParameterV);
      collection.Parameters.Add(maximumValueParameterV);
      selection.Collections.Add(collection);

      return collection;
    }

  }
}
