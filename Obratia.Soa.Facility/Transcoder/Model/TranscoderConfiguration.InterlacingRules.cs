/*
 * Translates a user's interlacing filter into settings on a property bag for the converter. Each
 * selection in the filter is matched by its exact name against five rule groups: interlaced to
 * interlaced, interlaced to progressive, progressive to interlaced, input frame configuration and
 * output frame configuration. Within a group, the identifier of the chosen collection picks a
 * mode. That branch first writes its fixed settings: an auto-detect flag, a mode value and
 * sometimes a field choice. It then walks the collection's parameters and copies the values it
 * recognises into named properties. ProcessReinterlacedMode is the one other call it makes.
 * Nothing is returned; every result is a write to the namedProperties argument.
 */
using Obratia.Dib;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// The base class for transcoder configurations.
    /// </summary>
    public abstract partial class TranscoderConfiguration
    {

        /// <summary>
        /// Static, so it keeps no state of its own and all output goes through namedProperties.
        /// Example: a selection named "Rules for interlaced input to interlaced output" whose
        /// collection is KeepUppersCollection, with parameters PerformInverseTelecine=true and
        /// InverseTelecineCadence=ThreeThreeTwoTwo. This writes the auto-detect flag false, the
        /// deinterlace mode KEEP_FIELD and the keep-uppers flag true, then UserApplyInverseTelecine
        /// true and UserTelecinePatternMode 3322, in that order. A null filter or namedProperties
        /// makes the first use throw NullReferenceException.
        /// </summary>
        public static void ProcessInterlacingRulesFilter(Filter filter, CProperties namedProperties)
        {

            // Selections are handled in the filter's own order. The interlaced-to-interlaced and
            // interlaced-to-progressive groups write several of the same keys, such as
            // UserApplyInverseTelecine, UserTelecinePatternMode, UserFirstRepeatedFieldPosition
            // and UserVerticalLowpassFiltering. When both groups are present, the group that comes
            // later in this list makes the later write to those keys.
            foreach (Selection selection in filter.Selections)
            {
                // C# string equality is ordinal and case-sensitive, so a name must match this
                // literal exactly. A selection whose name matches none of the five literals is
                // skipped without any write. A selection whose name is null matches none of them
                // and does not throw here.
                if (selection.Name == "Rules for interlaced input to interlaced output")
                {
                    // Only the selected collection is read. The other collections a selection may
                    // hold are never looked at. A null SelectedCollection throws at the next line,
                    // where its Identifier is read.
                    Collection collection = selection.SelectedCollection;

                    // Automatic mode for interlaced to interlaced. It is the only branch in this
                    // group that turns the auto-detect flag on. It reads a speed/quality level but
                    // not ReinterlacingParam.
                    if (collection.Identifier == Vocabulary.AutomaticCollection)
                    {
                        // Every branch in this group writes
                        // AutoDetectInterlacedToInterlacedConversion, true here and false
                        // elsewhere. Picking any collection therefore overrides whatever value the
                        // property held before this call.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, true);
                        // Both the deinterlace mode and the interlace mode are set to VC_NONE, so
                        // no manual mode is left over from earlier settings while auto-detection
                        // is on.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.VC_NONE);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntInterlaceMode, (int)VC_INTERLACINGMODE.VC_NONE);

                        // Parameters are matched by identifier in an if/else chain. A parameter
                        // whose identifier is not listed in this branch is ignored. When two
                        // parameters share an identifier, both are written in list order.
                        foreach (Parameter parameter in collection.Parameters)
                        {

                            // SpeedQualityParam is read only in the Automatic branches, where it
                            // sets a quality level for that conversion direction instead of a
                            // fixed mode.
                            if (parameter.Identifier == Vocabulary.SpeedQualityParam)
                            {
                                // The parsed Capability.GoodBestBetter value is cast to its
                                // underlying integer. The number stored is therefore whatever
                                // value that enum member has, so reordering or renumbering that
                                // enum changes what the converter receives.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserAutoDetectIntToIntConvQualityLevel, (int)EnumUtils.Parse<Capability.GoodBestBetter>(parameter));
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                // The cast to bool unboxes Value. If the parameter holds no bool,
                                // the cast throws at run time and the remaining parameters and
                                // selections are not processed.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                // The three inverse-telecine switches (plain, cautious and fixed
                                // cadence) each have their own key. This method writes each one
                                // independently and does not check them against each other.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                // Like the other boolean switches, this one is written only when
                                // the parameter is present. If the parameter is absent, the
                                // property keeps whatever value it had before the call.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                // The cadence parameter is parsed as
                                // Capability.TelecineCadenceType and translated into a converter
                                // pattern-mode constant. The Capability enum's numbers are not
                                // passed through directly.
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    // The recognised cadence values each map to a specific
                                    // VC_TELECINEPATTERNMODE constant. The mapping uses the enum
                                    // member names, not their numeric values.
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    // Any other parsed value falls through to UNKNOWN, including
                                    // members that may be added to TelecineCadenceType later and
                                    // undefined numeric values. The property is still written
                                    // rather than left unchanged.
                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }
                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                // The integer cast must match the boxed type exactly. A Value
                                // holding a long or short boxed as object makes this unboxing
                                // throw InvalidCastException even when the number is small.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.IndependentFieldsCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        // This is one of only two branches in this group that writes
                        // UserIntToIntInterlaceMode directly; the other is Automatic. The
                        // remaining branches leave that key to ProcessReinterlacedMode or to its
                        // earlier value.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.INDEPENDENT_FIELDS);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntInterlaceMode, (int)VC_INTERLACINGMODE.KEEP_FIELD);
                    }
                    else if (collection.Identifier == Vocabulary.KeepUppersCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.KEEP_FIELD);
                        // The flag is set to true here and false in the keep-lowers branch. Both
                        // branches always write it, so switching between them never leaves a stale
                        // value.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceDecimationKeepUppers, true);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            // ReinterlacingParam is delegated to ProcessReinterlacedMode with the
                            // same property bag. This group's non-automatic branches use it,
                            // except IndependentFields, Weston3Field and Yadif, which have no such
                            // branch.
                            if (parameter.Identifier == Vocabulary.ReinterlacingParam)
                            {
                                // The parameter object itself is passed on, not its Value. Any
                                // parsing and casting of that value happens inside
                                // ProcessReinterlacedMode.
                                ProcessReinterlacedMode(parameter, namedProperties);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                // The keep-uppers cadence handling is the same mapping as in the
                                // Automatic branch. A change to the mapping has to be made in
                                // every branch of both interlaced-input groups, because each
                                // repeats it.
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.KeepLowersCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.KEEP_FIELD);
                        // Writing false here, rather than skipping the write, matters. Without it,
                        // a true written earlier for keep uppers would remain and the wrong field
                        // would be kept.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceDecimationKeepUppers, false);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.ReinterlacingParam)
                            {
                                // Delegated the same way as in keep uppers. The reinterlacing
                                // setting is read from whichever of this collection's parameters
                                // carries ReinterlacingParam.
                                ProcessReinterlacedMode(parameter, namedProperties);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                // Parsed with the same TelecineCadenceType enum as in the other
                                // branches, so the same three outcomes apply.
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.MotionAdaptiveCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        // Only the deinterlace mode is set. The interlace mode for output comes
                        // from ProcessReinterlacedMode when ReinterlacingParam is present.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.MAP);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.ReinterlacingParam)
                            {
                                ProcessReinterlacedMode(parameter, namedProperties);
                            }
                            else if (parameter.Identifier == Vocabulary.FrameThresholdParam)
                            {
                                // The frame threshold goes to the IntToInt key. The
                                // interlaced-to-progressive group has its own IntToProg threshold
                                // keys, so the two directions can hold different thresholds.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntMotionAdaptiveDeinterlaceFrameThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.FieldThresholdParam)
                            {
                                // Field threshold is read in this branch. In this group, the
                                // advanced motion-adaptive branch has no field-threshold branch.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntMotionAdaptiveDeinterlaceFieldThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.SmoothInterpolationParam)
                            {
                                // UserSmoothInterpolation has no direction prefix, so it shares
                                // one key with the motion-adaptive branch of the
                                // interlaced-to-progressive group.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserSmoothInterpolation, (bool)parameter.Value);
                            }

                        }
                    }
                    else if (collection.Identifier == Vocabulary.Weston3FieldCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.WOSTON3FIELDMOTION);
                    }
                    else if (collection.Identifier == Vocabulary.AdvancedMotionAdaptiveCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        // Mode ADVANCED_MOTIONADAPTIVE is a distinct value from MAP. Its frame
                        // threshold below still goes to the MotionAdaptive frame-threshold key
                        // shared with the MAP branch.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.ADVANCED_MOTIONADAPTIVE);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.ReinterlacingParam)
                            {
                                ProcessReinterlacedMode(parameter, namedProperties);
                            }
                            else if (parameter.Identifier == Vocabulary.FrameThresholdParam)
                            {
                                // Same IntToInt frame-threshold key as the motion-adaptive branch.
                                // Whichever branch runs, the converter reads one key for this
                                // threshold.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntMotionAdaptiveDeinterlaceFrameThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }

                        }
                    }
                    else if (collection.Identifier == Vocabulary.ZeroMotionCompensatedCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        // The mode constant here is MCDIZEROMOTION. The plain motion-compensated
                        // branch below uses MCDIONEREFERENCEFIELD.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.MCDIZEROMOTION);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.ReinterlacingParam)
                            {
                                ProcessReinterlacedMode(parameter, namedProperties);
                            }
                            else if (parameter.Identifier == Vocabulary.NoiseThresholdParam)
                            {
                                // The noise threshold has its own IntToInt key, separate from the
                                // IntToProg noise threshold written in the progressive-output
                                // group.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntMotionCompensatedNoiseThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.FrameThresholdParam)
                            {
                                // The frame threshold reuses the IntToInt motion-adaptive
                                // frame-threshold key rather than a key of its own.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntMotionAdaptiveDeinterlaceFrameThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }
                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.VerticalLowpassFilteringParam)
                            {
                                // UserVerticalLowpassFiltering has no direction prefix. Both
                                // motion-compensated branches in both interlaced-input groups
                                // write this single key.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserVerticalLowpassFiltering, (bool)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.MotionCompensatedCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.MCDIONEREFERENCEFIELD);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.ReinterlacingParam)
                            {
                                ProcessReinterlacedMode(parameter, namedProperties);
                            }
                            else if (parameter.Identifier == Vocabulary.NoiseThresholdParam)
                            {
                                // Same noise-threshold key as the zero-motion branch, so only the
                                // chosen mode's value is written in a given call.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntMotionCompensatedNoiseThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }
                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.VerticalLowpassFilteringParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserVerticalLowpassFiltering, (bool)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.YadifDeinterlacingCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntDeinterlaceMode, (int)VC_INTERLACINGMODE.YADIFMODE);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.SpatialInterlacingCheckParam)
                            {
                                // The spatial-interlacing check has a single key shared by the
                                // Yadif branches of both interlaced-input groups.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserYadifSpatialInterlacingCheck, (bool)parameter.Value);
                            }
                        }
                    }
                }
                else if (selection.Name == "Rules for interlaced input to progressive output")
                {
                    Collection collection = selection.SelectedCollection;

                    // Only the deinterlace mode is reset to VC_NONE here. This group has no
                    // interlace-mode key.
                    if (collection.Identifier == Vocabulary.AutomaticCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, true);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.VC_NONE);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.SpeedQualityParam)
                            {
                                // The quality level goes to the IntToProg key. The
                                // interlaced-to-interlaced Automatic branch writes its own
                                // IntToInt quality key.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserAutoDetectIntToProgConvQualityLevel, (int)EnumUtils.Parse<Capability.GoodBestBetter>(parameter));
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                // Inverse-telecine switches in this group write the same keys as
                                // the interlaced-to-interlaced group. The last group processed
                                // sets the value the converter finally sees.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                // Same cadence mapping as the other group: the two named cadences
                                // get their own pattern mode, and everything else becomes UNKNOWN.
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                        }

                    }
                    else if (collection.Identifier == Vocabulary.ResizeBothCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.KEEP_RESIZE_BOTH);

                    }
                    else if (collection.Identifier == Vocabulary.BlendBothCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.KEEP_BLEND_BOTH);

                    }
                    else if (collection.Identifier == Vocabulary.KeepBothCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.KEEP_ALL);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.KeepUppersCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.KEEP_FIELD);
                        // The keep-lowers branch writes false to this same key, so the field
                        // choice is always set explicitly whichever of the two is chosen.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceDecimationKeepUppers, true);


                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.KeepLowersCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.KEEP_FIELD);
                        // Writes false to the IntToProg keep-uppers key, leaving the IntToInt key
                        // untouched.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceDecimationKeepUppers, false);


                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }

                        }
                    }
                    else if (collection.Identifier == Vocabulary.MotionAdaptiveCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.MAP);


                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.FrameThresholdParam)
                            {
                                // The IntToProg frame threshold is independent of the IntToInt
                                // threshold set in the other group.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgMotionAdaptiveDeinterlaceFrameThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.FieldThresholdParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgMotionAdaptiveDeinterlaceFieldThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.SmoothInterpolationParam)
                            {
                                // Same unprefixed key as the interlaced-to-interlaced
                                // motion-adaptive branch.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserSmoothInterpolation, (bool)parameter.Value);
                            }

                        }
                    }
                    else if (collection.Identifier == Vocabulary.Weston3FieldCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.WOSTON3FIELDMOTION);
                    }
                    else if (collection.Identifier == Vocabulary.AdvancedMotionAdaptiveCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.ADVANCED_MOTIONADAPTIVE);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.FrameThresholdParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgMotionAdaptiveDeinterlaceFrameThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.FieldThresholdParam)
                            {
                                // The field-threshold test sits after the other tests in the
                                // chain. Order does not change the result, because each parameter
                                // matches at most one identifier.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgMotionAdaptiveDeinterlaceFieldThreshold, (int)parameter.Value);
                            }

                        }
                    }
                    else if (collection.Identifier == Vocabulary.ZeroMotionCompensatedCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.MCDIZEROMOTION);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.FrameThresholdParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgMotionAdaptiveDeinterlaceFrameThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }
                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.NoiseThresholdParam)
                            {
                                // The noise threshold goes to the IntToProg key, separate from the
                                // IntToInt noise threshold.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgMotionCompensatedNoiseThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.VerticalLowpassFilteringParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserVerticalLowpassFiltering, (bool)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.MotionCompensatedCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.MCDIONEREFERENCEFIELD);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.PerformInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformCautiousInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyCautiousInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.PerformFixedCadenceInverseTelecineParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserApplyFixedCadenceInverseTelecine, (bool)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.InverseTelecineCadenceParam)
                            {
                                switch (EnumUtils.Parse<Capability.TelecineCadenceType>(parameter))
                                {
                                    case Capability.TelecineCadenceType.ThreeTwoThreeTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3223);
                                        break;

                                    case Capability.TelecineCadenceType.ThreeThreeTwoTwo:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_3322);
                                        break;

                                    default:
                                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePatternMode, (int)VC_TELECINEPATTERNMODE.VC_TELECINEPATTERNMODE_UNKNOWN);
                                        break;
                                }

                            }
                            else if (parameter.Identifier == Vocabulary.FirstRepeatedFieldPositionParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFirstRepeatedFieldPosition, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.NoiseThresholdParam)
                            {
                                // Same IntToProg noise-threshold key as the zero-motion branch
                                // above.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgMotionCompensatedNoiseThreshold, (int)parameter.Value);
                            }
                            else if (parameter.Identifier == Vocabulary.VerticalLowpassFilteringParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserVerticalLowpassFiltering, (bool)parameter.Value);
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.YadifDeinterlacingCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectInterlacedToProgressiveConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToProgDeinterlaceMode, (int)VC_INTERLACINGMODE.YADIFMODE);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.SpatialInterlacingCheckParam)
                            {
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserYadifSpatialInterlacingCheck, (bool)parameter.Value);
                            }
                        }
                    }
                }
                else if (selection.Name == "Rules for progressive input to interlaced output")
                {
                    Collection collection = selection.SelectedCollection;

                    if (collection.Identifier == Vocabulary.AutomaticCollection)
                    {
                        // Auto-detect is turned on and the manual interlace mode is cleared to
                        // VC_NONE.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectProgressiveToInterlacedConversion, true);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserProgToIntInterlaceMode, (int)VC_INTERLACINGMODE.VC_NONE);

                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.SpeedQualityParam)
                            {
                                // The quality level is the only parameter this group reads, and
                                // only in Automatic mode.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserAutoDetectProgToIntConvQualityLevel, (int)EnumUtils.Parse<Capability.GoodBestBetter>(parameter));
                            }
                        }
                    }
                    else if (collection.Identifier == Vocabulary.SubSampleCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectProgressiveToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserProgToIntInterlaceMode, (int)VC_INTERLACINGMODE.VC_REDUCTION_SUBSAMPLING);
                    }
                    else if (collection.Identifier == Vocabulary.FilteredSubsampleCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectProgressiveToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserProgToIntInterlaceMode, (int)VC_INTERLACINGMODE.VC_REDUCTION_FILTERED_SUBSAMPLING);
                    }
                    else if (collection.Identifier == Vocabulary.Telecine3322Collection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectProgressiveToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserProgToIntInterlaceMode, (int)VC_INTERLACINGMODE.VC_NONE);
                        // The value comes from VC_TELECINEPATTERNS, a different enum from the
                        // VC_TELECINEPATTERNMODE values used for inverse telecine.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePattern, (int)VC_TELECINEPATTERNS.VC_TELECINEPATTERN_3322);
                    }
                    else if (collection.Identifier == Vocabulary.Telecine3232Collection)
                    {
                        // Same three writes as the branch above, differing only in the pattern
                        // constant.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectProgressiveToInterlacedConversion, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserProgToIntInterlaceMode, (int)VC_INTERLACINGMODE.VC_NONE);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePattern, (int)VC_TELECINEPATTERNS.VC_TELECINEPATTERN_3223);
                    }

                }
                else if (selection.Name == "Input Frame Configuration")
                {
                    Collection collection = selection.SelectedCollection;
                    if (collection.Identifier == Vocabulary.AutomaticCollection)
                    {
                        // Automatic is expressed by writing the FRM_INPUT_UNKNOW constant, not by
                        // a separate flag.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserInputFrameType, (int)VC_FRAMEMODENAME.FRM_INPUT_UNKNOW);
                    }
                    else if (collection.Identifier == Vocabulary.ManualCollection)
                    {
                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.FrameModeParam)
                            {
                                // The parsed Capability.FrameType is cast to int and stored under
                                // the same key that Automatic fills with a VC_FRAMEMODENAME value,
                                // so the two enums' numbers share this property.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserInputFrameType, (int)EnumUtils.Parse<Capability.FrameType>(parameter));
                            }
                        }
                    }

                }
                else if (selection.Name == "Output Frame Configuration")
                {
                    Collection collection = selection.SelectedCollection;
                    if (collection.Identifier == Vocabulary.AutomaticCollection)
                    {
                        // Automatic output uses the same FRM_INPUT_UNKNOW constant as automatic
                        // input.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserOutputFrameType, (int)VC_FRAMEMODENAME.FRM_INPUT_UNKNOW);
                    }
                    else if (collection.Identifier == Vocabulary.ManualCollection)
                    {
                        foreach (Parameter parameter in collection.Parameters)
                        {
                            if (parameter.Identifier == Vocabulary.FrameModeParam)
                            {
                                // As with input, the manual frame type reaches the property bag as
                                // the integer value of Capability.FrameType.
                                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserOutputFrameType, (int)EnumUtils.Parse<Capability.FrameType>(parameter));
                            }
                        }
                    }

                }
            }
        }
    }
}
