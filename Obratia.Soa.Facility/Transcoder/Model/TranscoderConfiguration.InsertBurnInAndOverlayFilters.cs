/*
 * Turns transcoder filter descriptions into assemble ranges and named properties: black and
 * silence inserts, an audio offset, timecode and caption burn-ins, fades, stream inserts, open
 * subtitles and file overlays. Most methods read a filter's selections and parameters, build a
 * range model, append it to the shared assembleRanges list and write its Id, StartTime and related
 * values into namedProperties under names from GetPropertyName. They then advance insertInstance
 * or overlayInstance, so the next range gets a distinct instance number. Some methods also set
 * insertMetadata or MPL converter properties. ProcessOpenSubtitle reports problems as a returned
 * message, while ProcessFileOverlayFilter throws.
 */
using System;
using System.Drawing.Drawing2D;
using System.Linq;
using Obratia.Dib;
using Obratia.Soa;
using Obratia.Soa.Facility.Transcoder;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public abstract partial class TranscoderConfiguration
    {
        /// <summary>
        /// The start and duration come first from the filter's selections and can then be replaced
        /// by enabled filter-level parameters. A black range with GenerateMetadata set is recorded
        /// only when both values are known and the duration is non-zero.
        /// </summary>
        public void ProcessInsertBlackFilter(Filter filter)
        {
			// Both values stay null unless a selection or parameter supplies a TimeCode, and a
			// null at the end means no range is added.
			TimeCode insertStart = null;
			TimeCode insertDuration = null;
			foreach (Selection sel in filter.Selections)
			{
				var collection = sel.SelectedCollection;
				if (sel.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointSelection)
				{
					if (collection.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionBeginning)
					{
						// The Beginning option is a timecode at rate 30 set to frame zero.
						insertStart = new Obratia.Soa.Media.TimeCode(30, false);
						insertStart.FromString("00:00:00:00");
					}
					else if (collection.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionEnd)
					{
						// insert at the end of the timeline.
						insertStart = new Obratia.Soa.Media.TimeCode(30, false);
						// The End option is stored as the largest timecode of the day with frames
						// up to 29. It is recognised later by its hours and minutes and moved back
						// by the duration.
						insertStart.FromString("23:59:59:29");
					}
					else if (collection.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionTimeCode)
					{
						foreach (var tsParam in collection.Parameters.Where(p => p.Enabled))
						{
							if (tsParam.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionTimeCodeParam)
							{
								// The `as` cast yields null for a value that is not a TimeCode,
								// which later suppresses the range. If several enabled parameters
								// match, the last one wins.
								insertStart = tsParam.Value as TimeCode;
							}
						}
					}
				}
				if (sel.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationSelection)
				{
					foreach (var tsParam in collection.Parameters.Where(p => p.Enabled))
					{
						if (tsParam.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationOptionTimeCodeParam)
						{
							insertDuration = tsParam.Value as TimeCode;
						}
					}
				}
			}

            // This loop runs after the selections, so an enabled InsertStartTimeParam or
            // InsertDurationTimeParam replaces whatever the selections chose.
            foreach (Parameter param in filter.Parameters.Where(p => p.Enabled))
            {
                if (param.Identifier == Vocabulary.InsertStartTimeParam)
                {
                    insertStart = param.Value as TimeCode;
                }
                else if (param.Identifier == Vocabulary.InsertDurationTimeParam)
                {
                    insertDuration = param.Value as TimeCode;
                }
            }

			// A zero-frame duration is skipped, along with a missing start or duration, so no
			// empty insert reaches the timeline.
			if (insertStart != null && insertDuration != null && insertDuration.TotalFrames != 0)
			{
				// The stream name is null because the black content is generated rather than read
				// from a stream. The duration is passed to the model, and the start is set through
				// the initializer.
				InsertRangeModel range = new InsertRangeModel(null, insertInstance, insertDuration)
				{
					InsertTime = insertStart,
					GenerateMetadata = true
				};
				assembleRanges.Add(range);

				// Any start in hour 23, minute 59 counts as the end marker, not only 23:59:59:29.
				// Subtracting the duration makes the range finish at the marker: for example, with
				// a 10-second duration the range ends at the marker and starts 10 seconds before
				// it.
				if (insertStart.Hours == 23 && insertStart.Minutes == 59)
				{
					// at the 'END' of the timeline - moving 00:00:00:00 (e.g frame 0) up by duration doesn't work
					insertStart -= insertDuration;
				}
				// The Id is written as Int32.MinValue here, whereas the overlay methods and
				// ProcessInsertFilter write range.InstanceId.
				namedProperties.SetProperty(range.GetPropertyName("Id"), Int32.MinValue);
				// Start and end are written in seconds through CDibUtils.GetTotalSeconds, and the
				// end is start plus duration after any end-marker shift.
				namedProperties.SetProperty(range.GetPropertyName("StartTime"), CDibUtils.GetTotalSeconds(insertStart));
				namedProperties.SetProperty(range.GetPropertyName("EndTime"), CDibUtils.GetTotalSeconds(insertStart + insertDuration));
				// insertInstance advances only when a range was added, so insert instance numbers
				// stay consecutive across calls.
				insertInstance++;
			}
        }

        /// <summary>
        /// Start and duration are resolved in the same way as for black inserts. Here, though, the
        /// range model gets neither InsertTime nor GenerateMetadata, so the start reaches the model
        /// only through the named properties.
        /// </summary>
        public void ProcessInsertSilenceFilter(Filter filter)
        {
            TimeCode insertStart = null;
            TimeCode insertDuration = null;
            foreach (Selection sel in filter.Selections)
            {
                var collection = sel.SelectedCollection;
                if (sel.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointSelection)
                {
                    if (collection.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionBeginning)
                    {
                        insertStart = new Obratia.Soa.Media.TimeCode(30, false);
                        insertStart.FromString("00:00:00:00");
                    }
                    else if (collection.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionEnd)
                    {
                        // insert at the end of the timeline.
                        insertStart = new Obratia.Soa.Media.TimeCode(30, false);
                        insertStart.FromString("23:59:59:29");
                    }
                    else if (collection.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionTimeCode)
                    {
                        foreach (var tsParam in collection.Parameters.Where(p => p.Enabled))
                        {
                            if (tsParam.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionTimeCodeParam)
                            {
                                insertStart = tsParam.Value as TimeCode;
                            }
                        }
                    }
                }
                if (sel.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationSelection)
                {
                    foreach (var tsParam in collection.Parameters.Where(p => p.Enabled))
                    {
                        if (tsParam.Identifier == Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationOptionTimeCodeParam)
                        {
                            insertDuration = tsParam.Value as TimeCode;
                        }
                    }
                }
            }

            foreach (Parameter param in filter.Parameters.Where(p => p.Enabled))
            {
                if (param.Identifier == Vocabulary.InsertStartTimeParam)
                {
                    insertStart = param.Value as TimeCode;
                }
                else if (param.Identifier == Vocabulary.InsertDurationTimeParam)
                {
                    insertDuration = param.Value as TimeCode;
                }
            }

            if (insertStart != null && insertDuration != null && insertDuration.TotalFrames != 0)
            {
                InsertRangeModel range = new InsertRangeModel(null, insertInstance, insertDuration);
                assembleRanges.Add(range);

                if (insertStart.Hours == 23 && insertStart.Minutes == 59)
                {
                    // at the 'END' of the timeline - moving 00:00:00:00 (e.g frame 0) up by duration doesn't work
                    insertStart -= insertDuration;
                }
                namedProperties.SetProperty(range.GetPropertyName("Id"), Int32.MinValue);

                // Seconds come from the TimeSpan conversion, narrowed to float, rather than from
                // CDibUtils.GetTotalSeconds.
                namedProperties.SetProperty(range.GetPropertyName("StartTime"), (float)insertStart.ToTimeSpan().TotalSeconds);
                namedProperties.SetProperty(range.GetPropertyName("EndTime"), (float)(insertStart + insertDuration).ToTimeSpan().TotalSeconds);

                insertInstance++;
            }
        }

        /// <summary>
        /// A signed offset is turned into one trim and one silence property on the given property
        /// set, with the magnitude multiplied by 48. For -2, Start and TrailingSilence become "96".
        /// For 5, Stop becomes "-240" and LeadingSilence "240". Zero takes the non-negative branch
        /// and writes "0" and "0". All values are written as strings.
        /// </summary>
        public void ProcessOffsetFilter(Filter filter, CProperties audioOffsetFilterProperties)
        {
            foreach (Parameter param in filter.Parameters.Where(p => p.Enabled))
            {
                if (param.Identifier == Vocabulary.AudioOffsetParam)
                {
                    // The value is parsed from its string form, so it must be a whole number. A
                    // fractional or non-numeric value makes Int64.Parse throw.
                    var offsetUserFrames = Int64.Parse(param.Value.ToString());
                    if (offsetUserFrames < 0)
                    {
                        Int64 numberOfFrames = Math.Abs(offsetUserFrames);
                        numberOfFrames *= 48;
                        audioOffsetFilterProperties.SetProperty(CodeBookProperty.AudioTrimConverter.Start, numberOfFrames.ToString());
                        audioOffsetFilterProperties.SetProperty(CodeBookProperty.AudioTrimConverter.TrailingSilence, numberOfFrames.ToString());
                    }
                    else
                    {
                        Int64 numberOfFrames = Math.Abs(offsetUserFrames);
                        numberOfFrames *= 48;
                        // The Stop value is the negated product, while the matching LeadingSilence
                        // keeps the positive product.
                        Int64 negativeValue = Math.Abs(numberOfFrames) * -1;
                        audioOffsetFilterProperties.SetProperty(CodeBookProperty.AudioTrimConverter.Stop, negativeValue.ToString());
                        audioOffsetFilterProperties.SetProperty(CodeBookProperty.AudioTrimConverter.LeadingSilence, numberOfFrames.ToString());
                    }
                }
            }
        }

		/// <summary>
		/// This forwards mplProperties and deformatters to the shared helper, which adds the
		/// timecode deformat step.
		/// </summary>
		public void AddTimeCodeDeformat()
		{
			CDibUtils.AddTimeCodeDeformat(mplProperties, deformatters);
		}

        /// <summary>
        /// insertMetadata, the timecode deformat and the MPL interpolator are set before the
        /// parameters are read. They therefore stay in effect even when no burn-in range is added.
        /// Position defaults to 0,0 and both opacities default to 100.
        /// </summary>
        public void ProcessTimeCodeBurnInFilter(Filter filter)
        {
            int xPos = 0;
            int yPos = 0;
            int fontSize = 0;
			double foregroundOpacity = 100;
			double backgroundOpacity = 100.0;

			insertMetadata = true;

			AddTimeCodeDeformat();
            mplProperties.SetProperty(CodeBookProperty.MplConverter.EnableTimeCodeInterpolator, true);

            foreach (Parameter param in filter.Parameters.Where(p => p.Enabled))
            {
                if (param.Identifier == Vocabulary.XPositionParam)
                {
                    xPos = param.GetValueAs<int>();
                }
                else if (param.Identifier == Vocabulary.YPositionParam)
                {
                    yPos = param.GetValueAs<int>();
                }
                else if (param.Identifier == Vocabulary.FontSizeParam)
                {
                    fontSize = param.GetValueAs<int>();
                }
				else if (param.Identifier == Vocabulary.SubtitleForegroundOpacityParam)
				{
					foregroundOpacity = param.GetValueAs<double>();
				}
				else if (param.Identifier == Vocabulary.SubtitleBackgroundOpacityParam)
				{
					backgroundOpacity = param.GetValueAs<double>();
				}

			}

            // A font size of zero or less, including a missing parameter, adds no burn-in range.
            if (fontSize > 0)
            {
				TimeCodeBurnInOverlayRangeModel burnIn = new TimeCodeBurnInOverlayRangeModel(null, overlayInstance, fontSize)
				{					
					ForegroundOpacity = foregroundOpacity,
					BackgroundOpacity = backgroundOpacity
				};

				assembleRanges.Add(burnIn);

                // StartTime 0.0 makes the burn-in cover the timeline from its start, and Top and
                // Left take the y and x positions.
                namedProperties.SetProperty(burnIn.GetPropertyName("Id"), burnIn.InstanceId);
                namedProperties.SetProperty(burnIn.GetPropertyName("StartTime"), 0.0);
                namedProperties.SetProperty(burnIn.GetPropertyName("Top"), yPos);
                namedProperties.SetProperty(burnIn.GetPropertyName("Left"), xPos);

                overlayInstance++;
            }
        }

        /// <summary>
        /// The caption overlay range is added at top-left and overlayInstance is advanced before
        /// the caption type is examined. The channel is then written onto the range already in the
        /// list.
        /// </summary>
        public void ProcessClosedCaptionBurnInFilter(Filter filter)
        {
			insertMetadata = true;

			EnableClosedCaptionsMplProcessing();

			CaptionBurnInOverlay ccBurnIn = new CaptionBurnInOverlay(null, overlayInstance);
			assembleRanges.Add(ccBurnIn);

			namedProperties.SetProperty(ccBurnIn.GetPropertyName("Id"), ccBurnIn.InstanceId);
			namedProperties.SetProperty(ccBurnIn.GetPropertyName("StartTime"), 0.0);
			namedProperties.SetProperty(ccBurnIn.GetPropertyName("Top"), 0);
			namedProperties.SetProperty(ccBurnIn.GetPropertyName("Left"), 0);

			overlayInstance++;

			// The filter must carry a CaptionBurnInType parameter selection, and its selected
			// collection must hold the matching channel or service parameter with a boxed int
			// value.
			var selection = filter.ParameterSelections.Where(s => s.Identifier == Vocabulary.CaptionBurnInType).FirstOrDefault();
			if (selection.SelectedCollection.Identifier == Vocabulary.CaptionBurnInType608)
			{
				// 608 channels are stored zero-based: channel 1 becomes 0 and channel 4 becomes 3.
				ccBurnIn.ccChannel = (int)selection.SelectedCollection.Parameters.Where(p => p.Identifier == Vocabulary.CaptionBurnInType608Channel).FirstOrDefault().Value;
				ccBurnIn.ccChannel--; // CCH1 is 0
			}
			else
			{
				// Any selected collection other than the 608 one is treated as 708.
				ccBurnIn.ccChannel = (int)selection.SelectedCollection.Parameters.Where(p => p.Identifier == Vocabulary.CaptionBurnInType708Service).FirstOrDefault().Value;
				// 708 services are offset to start at 10, so service 1 becomes 10 and service 3
				// becomes 12. This keeps them apart from the 608 values 0 to 3.
				ccBurnIn.ccChannel = (ccBurnIn.ccChannel - 1) + 10; // SRV1 is 10
			}
		}

        /// <summary>
        /// Every parameter is read here, whether or not it is enabled. Each fade value must be a
        /// boxed double, because it is unboxed as double before narrowing to float.
        /// </summary>
        public void ProcessFadeInOutFilter(Filter filter)
        {
            foreach (Parameter param in filter.Parameters)
            {
                if (param.Identifier == Vocabulary.FadeInDuration)
                {
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFadeInTime,(float)(double)param.Value);
                }
                else if (param.Identifier == Vocabulary.FadeOutDuration)
                {
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.UserFadeOutTime, (float)(double)param.Value);
                }
			}
        }

        /// <summary>
        /// A range is added only when a start time is given and the assemble filter's stream has a
        /// non-empty name. The format defaults to SameAsOutput.
        /// </summary>
        public void ProcessInsertFilter(AssembleFilter assembleFilter)
        {
            TimeCode insertTime = null;
            Capability.AssembleFormat assembleFormat = Capability.AssembleFormat.SameAsOutput;
            foreach (Parameter param in assembleFilter.Parameters)
            {
                if (param.Identifier == Vocabulary.InsertLeftParam)
                {
                    int left = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.InsertTopParam)
                {
                    int top = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.InsertOpacityParam)
                {
                    int opacity = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.InsertWidthParam)
                {
                    int width = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.InsertHeightParam)
                {
                    int height = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.InsertStartTimeParam)
                {
                    insertTime = param.Value as TimeCode;
                }
                else if (param.Identifier == Vocabulary.InsertEndTimeParam)
                {
                    TimeCode endingTime = param.Value as TimeCode;
                }
                else if (param.Identifier == Vocabulary.AssembleFormatParam)
                {
                    assembleFormat = EnumUtils.Parse<Capability.AssembleFormat>(param);
                }
            }
            // The range is named after the source stream and gets no duration, unlike the black
            // and silence inserts.
            if (insertTime != null && !string.IsNullOrEmpty(assembleFilter.Stream.Name))
            {
                InsertRangeModel range = new InsertRangeModel(assembleFilter.Stream.Name, insertInstance, null)
                {
                    InsertTime = insertTime,
                    AssembleFormat = (int)assembleFormat,
                };

                assembleRanges.Add(range);

                // Here the Id is the range's InstanceId, and the AssembleFormat is also written as
                // an int.
                namedProperties.SetProperty(range.GetPropertyName("Id"), range.InstanceId);
                namedProperties.SetProperty(range.GetPropertyName("StartTime"), CDibUtils.GetTotalSeconds(insertTime));
                namedProperties.SetProperty(range.GetPropertyName("AssembleFormat"), (int)assembleFormat);

                insertInstance++;
            }
        }

        /// <summary>
        /// Returns null on success or an error message. The checks run in order: the XML path, then
        /// the start-timecode selection, then the selected collection's values. A failed parse
        /// clears the path, which signals the error further down.
        /// </summary>
        public String ProcessOpenSubtitle(Filter filter)
        {
			Rational64 timeOffset = new Rational64(0, 1000); // must have a default value for XML loader

			TimeCode timelineStartTime = null;
			string subtitleXmlFile = null;
			Capability.AssembleFormat assembleFormat = Capability.AssembleFormat.SameAsOutput;

			Selection selection;

			foreach (Parameter param in filter.Parameters)
			{
				if (param.Identifier == Vocabulary.ScreenOpenSubtitleXmlParam)
				{
					subtitleXmlFile = param.Value == null ? null : param.Value.ToString();
				}
			}
			// A missing, null or whitespace-only path stops processing before any range is
			// created.
			if (String.IsNullOrWhiteSpace(subtitleXmlFile))
			{
				return "Open Subtitle Overlay Filter: No open subtitle XML file specified.";
			}

			selection = null;
			foreach (Selection sel in filter.Selections)
			{
				if (sel.Identifier == Vocabulary.ScreenOpenSubtitleStartTimecodeSelection)
				{
					selection = sel;
					break;
				}
			}
			// Without the start-timecode selection the filter is treated as misconfigured.
			if (null == selection)
			{
				return "Open Subtitle Overlay Filter: Unspecified filter configuration error.";
			}

			// Only the selected collection is processed, and all other collections of the
			// selection are skipped.
			foreach (Collection collection in selection.Collections)
			{
				if (selection.SelectedCollection != collection)
					continue;
				if (collection.Identifier == Vocabulary.ScreenOpenSubtitleStartTimecodeCollection)
				{
					foreach (Parameter param in collection.Parameters)
					{
						if (param.Enabled && param.Identifier == Vocabulary.ScreenOpenSubtitleStartTimecodeValue)
						{
							// The preset value is replaced by the parsed one. If parsing fails,
							// the path is cleared instead, and the method returns the
							// invalid-value message.
							timelineStartTime = Obratia.Soa.Media.TimeCode.Parse("10:00:00.000");
							try
							{
								timelineStartTime = Obratia.Soa.Media.TimeCode.Parse(param.Value.ToString());
							}
							catch (Exception)
							{
								subtitleXmlFile = null;
							}
						}
					}
				}
				else if (collection.Identifier == Vocabulary.ScreenOpenSubtitleUseMovieStartTimecodeCollection)
				{
					foreach (Parameter param in collection.Parameters)
					{
						if (param.Enabled && param.Identifier == Vocabulary.ScreenOpenSubtitleUseMovieStartTimecodeValue && param.Value != null)
						{
							try
							{
								// The parsed seconds are truncated to a whole number and stored as
								// numerator over 1000. For example, "2.7" gives 2/1000.
								double offsetSeconds = Double.Parse(param.Value.ToString());
								timeOffset.numerator = (long)(offsetSeconds);
								timeOffset.denominator = 1000;
							}
							catch (Exception)
							{
								subtitleXmlFile = null;
							}
						}
					}
				}
			}

			// A subtitleXmlFile cleared by a failed parse ends here, and an error message is
			// returned.
			if (String.IsNullOrEmpty(subtitleXmlFile))
			{
				return "Open Subtitle Overlay Filter: Invalid start timecode or offset value.";
			}
			if (!String.IsNullOrEmpty(subtitleXmlFile))
			{
				// The subtitle overlay sits at the top-left, fully opaque and unscaled, starting
				// at zero with the default assemble format.
				OpenSubtitleOverlayRangeModel range = new OpenSubtitleOverlayRangeModel(null, overlayInstance);
				namedProperties.SetProperty(range.GetPropertyName("Id"), range.InstanceId);
				namedProperties.SetProperty(range.GetPropertyName("Left"), 0);
				namedProperties.SetProperty(range.GetPropertyName("Top"), 0);
				namedProperties.SetProperty(range.GetPropertyName("Opacity"), 100);
				namedProperties.SetProperty(range.GetPropertyName("ScalingFactorX"), 100);
				namedProperties.SetProperty(range.GetPropertyName("ScalingFactorY"), 100);
				namedProperties.SetProperty(range.GetPropertyName("StartTime"), 0.0);
				namedProperties.SetProperty(range.GetPropertyName("AssembleFormat"), (int)assembleFormat);

				range.subtitleXmlFile = subtitleXmlFile;
				range.timelineStartTime = timelineStartTime;
				// This flag is true only when the start-timecode collection supplied an enabled
				// value. With the movie-start collection, timelineStartTime stays null.
				range.timelineStartTimeFromUserIntraface = timelineStartTime != null;
				range.timeOffset = timeOffset;

				// The range is added and overlayInstance advanced even if loading the XML reports
				// an error, which is then returned to the caller.
				string result = range.LoadXmlTimeline();

				assembleRanges.Add(range);

				overlayInstance++;

				if (null != result)
				{
					return result;
				}
			}
			return null;
		}
		/// <summary>
		/// Needs a start time to add an overlay. Numeric parameters must be boxed ints, and the
		/// file path and looping flag are looked up by identifier once the range exists.
		/// </summary>
		public void ProcessFileOverlayFilter(Filter filter)
		{
			//input list collections
			int xPosition = 0;
			int yPosition = 0;
			Int32 opacity = 100;
			Int32 scalingFactorX = 100;
			Int32 scalingFactorY = 100;
            int width = 0;
            int height = 0;
			TimeCode startTime = null;
			Capability.AssembleFormat assembleFormat = Capability.AssembleFormat.SameAsOutput;

			foreach (Parameter param in filter.Parameters)
			{
				if (param.Identifier == Vocabulary.OverlayLeftParam)
				{
					xPosition = (int)param.Value;
				}
				else if (param.Identifier == Vocabulary.OverlayTopParam)
				{
					yPosition = (int)param.Value;
				}
				else if (param.Identifier == Vocabulary.OverlayOpacityParam)
				{
					opacity = (int)param.Value;
				}
				else if (param.Identifier == Vocabulary.OverlayScalingFactorXParam)
				{
					scalingFactorX = (int)param.Value;
				}
				else if (param.Identifier == Vocabulary.OverlayScalingFactorYParam)
				{
					scalingFactorY = (int)param.Value;
				}
                else if (param.Identifier == Vocabulary.OverlayWidthParam)
                {
                    width = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.OverlayHeightParam)
                {
                     height = (int)param.Value;
               }
                else if (param.Identifier == Vocabulary.OverlayStartTimeParam)
				{
					startTime = param.Value as TimeCode;
				}
				else if (param.Identifier == Vocabulary.OverlayEndTimeParam)
				{
					TimeCode endingTime = param.Value as TimeCode;
				}
				else if (param.Identifier == Vocabulary.AssembleFormatParam)
				{
					assembleFormat = EnumUtils.Parse<Capability.AssembleFormat>(param);
				}
			}
			// Without a start time, no overlay is created, and the file parameters are never read.
			if (startTime != null)
			{
				OverlayRangeModel range = new OverlayRangeModel(null, overlayInstance);
				assembleRanges.Add(range);

				namedProperties.SetProperty(range.GetPropertyName("Id"), range.InstanceId);
				namedProperties.SetProperty(range.GetPropertyName("Left"), xPosition);
				namedProperties.SetProperty(range.GetPropertyName("Top"), yPosition);
				namedProperties.SetProperty(range.GetPropertyName("Opacity"), opacity);
				namedProperties.SetProperty(range.GetPropertyName("ScalingFactorX"), scalingFactorX);
				namedProperties.SetProperty(range.GetPropertyName("ScalingFactorY"), scalingFactorY);				
                namedProperties.SetProperty(range.GetPropertyName("StartTime"), CDibUtils.GetTotalSeconds(startTime));
				namedProperties.SetProperty(range.GetPropertyName("AssembleFormat"), (int)assembleFormat);

				// FileSourcePathParam must be present. A value that is not a Uri gives null and
				// leads to the exception below.
				Uri fileOverlayPath = filter.Parameters.Where(p => p.Identifier ==
					Vocabulary.FileSourcePathParam).FirstOrDefault().Value as Uri;

				string fileOverlayDone = null;
				if (fileOverlayPath != null)
				{
					fileOverlayDone = fileOverlayPath.LocalPath;
				}

				// By the time this throws, the range is already in assembleRanges with its
				// properties written, but overlayInstance has not advanced.
				if (fileOverlayDone == null)
				{
					throw new Exception("Video File Overlay settings error: file name parameter is not set");
				}

				// The looping parameter must be present and hold a bool, because the cast below
				// fails on a null value.
				bool? fileOverlayLooping = filter.Parameters.Where(p => p.Identifier ==
					Vocabulary.OverlayLoopingParam).FirstOrDefault().Value as bool?;

				// The local path of the Uri and the looping flag start the range's file reading.
				range.InitFileReading(fileOverlayDone, (Boolean)fileOverlayLooping);

				overlayInstance++;
			}
        }
    }
}
