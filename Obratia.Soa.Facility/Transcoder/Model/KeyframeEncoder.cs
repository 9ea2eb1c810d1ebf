/*
 * Turns compressed video samples into PNG or JPEG image files on disk through a chain of
 * decompressor, format converter, optional resizer and compressor. Configure builds the chain from
 * the input video properties and the nullable options. End releases the chain. Prepare
 * decompresses a sample, and Write converts, compresses and saves it. IsMatchingTimecode counts
 * frames against TimeCode.TotalFrames to decide which frames to capture, and pathCounter numbers
 * the output files when CaptureMode is nonzero.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using Obratia.Dib;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder.Model
{
	/// <summary>
	/// Encapsulates decompressor and encoder in a way usable for both keyframing
	/// and thumb-capture.
	/// </summary>
	public class KeyframeEncoder
	{
		/// <summary>Keyframe encoder isn't usable until one of the
		/// video-properties is given.</summary>
		public KeyframeEncoder()
		{
			// All options start null. Configure reads FrameWidth, FrameHeight and ImageQuality
			// through .Value, and IsMatchingTimecode reads CaptureMode.Value and dereferences
			// TimeCode, so each must be set before those calls.
			FrameWidth = null;
			FrameHeight = null;
			ImageQuality = null;
			CaptureMode = null;
			TimeCode = null;
			Enable = true;
		}

		public uint PathCounter
		{
			get
			{
				return pathCounter;
			}
		}

		public uint? FrameWidth { get; set; }
		public uint? FrameHeight { get; set; }
		public uint? ImageQuality { get; set; }
		public uint? CaptureMode { get; set; }
		public string FileExtension { get; set; }
		// Set dynamically
		public TimeCode TimeCode { get; set; }
		public bool Enable { get; set; }
		/// <summary>
		/// Returns true only after Configure has created the decompressor and the format converter
		/// and while Enable holds. Both End and IsMatchingTimecode can make it false.
		/// </summary>
		public bool IsKeyframeEncoder()
		{
			return decompressor != null
				&& formatConverter != null
				&& Enable;
		}

		public bool HasOutput()
		{
			// pathCounter grows only while CaptureMode is nonzero, so in mode 0 this stays false
			// even after files are written.
			return pathCounter != 0;
		}
		public bool IsMatchingTimecode(ref CVideoSample uncompressedSample)
		{
			// With TotalFrames 3 and CaptureMode nonzero, Enable stays true and the calls return
			// true, false, false, true, and so on, once per wrapped cycle. With CaptureMode 0, the
			// call that finds frameCounter equal to 3 clears Enable and returns true. The other
			// calls return false.
			Enable = CaptureMode.Value != 0 || frameCounter != TimeCode.TotalFrames;

			if (TimeCode.TotalFrames != 0)
			{
				frameCounter = frameCounter % (uint)TimeCode.TotalFrames;
			}
			frameCounter++;

			if (Enable)
			{
				return CaptureMode.Value != 0 && ((frameCounter - 1) == 0);
			}
			return true;
		}

		public Result Configure(CVideoProperties properties)
		{
			// The properties are kept so that a later parameterless Configure can rebuild the
			// chain.
			this.properties = properties;
			return Configure();
		}

		/// <summary>Create sub-media-filters necessary for thumbnail transformation</summary>
		/// <returns>Result of setup operation.</returns>
		public virtual Result Configure()
		{
			// Releases any chain from an earlier Configure before building a new one.
			End();

			decompressor = CDibUtils.CreateVideoDecompressor(properties);

			if (TimeCode != null && TimeCode.FrameRate == 1000d)
			{
				Rational64 frameRate = properties.GetFrameRate();
				// With FrameRate 1000, 0h 1m 30s at 30000/1001 gives 90 seconds times 29.97, which
				// is about 2697.3 and rounds up to 2698 frames.
				int totalSeconds = (TimeCode.Hours * 60 + TimeCode.Minutes) * 60 + TimeCode.Seconds;
				double framesPerSecond = (double)frameRate.numerator / (double)frameRate.denominator;
				TimeCode.TotalFrames = (int)Math.Ceiling(totalSeconds * framesPerSecond);
			}

			decompressor.SetInputProperties(properties);
			decompressor.Begin();


			formatConverter = CVideoConverterInventory.CreateInstance(FilterType.VideoFormatConverter);
			using (CVideoProperties outputProperties = decompressor.GetOutputProperties())
			{
				formatConverter.SetInputProperties(outputProperties);
			}

			// The match is case-sensitive. For any extension other than png, jpg or jpeg, the
			// converter keeps its default format and compressor stays null, so setting its input
			// properties throws NullReferenceException.
			if (FileExtension == "png")
			{
				formatConverter.SetOutputFormat(VideoFormat.PackedRGB);
			}
			else if (FileExtension == "jpg" ||
					 FileExtension == "jpeg")
			{
				formatConverter.SetOutputFormat(VideoFormat.Planar420YUV);
			}
			formatConverter.Begin();

			CVideoProperties outputVideoProperties = formatConverter.GetOutputProperties();

			int width = (int)FrameWidth.Value;
			int height = (int)FrameHeight.Value;

			// Resizing happens only when both requested sizes are nonzero and both differ from the
			// source. For a 1920x1080 source, a request for 320x1080 skips resizing.
			if (width != 0 && width != properties.GetWidth()
				&& height != 0 && height != properties.GetHeight())
			{
				resizeConverter = CVideoConverterInventory.CreateInstance(FilterType.ResizeConverter);
				resizeConverter.SetInputProperties(outputVideoProperties);
				resizeConverter.SetProperty(CodeBookProperty.ResizeConverter.Width, width);
				resizeConverter.SetProperty(CodeBookProperty.ResizeConverter.Height, height);
				resizeConverter.Begin();

				// The converter's output properties are released before the resizer's output
				// properties replace them.
				outputVideoProperties.Dispose();
				outputVideoProperties = resizeConverter.GetOutputProperties();
			}

			if (FileExtension == "png")
			{
				compressor = CVideoCompressorInventory.CreateInstance(FilterType.PngCompressor);
				compressor.SetOutputFormat(VideoFormat.Png);
			}
			else if (FileExtension == "jpg" ||
					 FileExtension == "jpeg")
			{
				compressor = CVideoCompressorInventory.CreateInstance(FilterType.JpegCompressor);
				compressor.SetOutputFormat(VideoFormat.JPEG);
			}
			compressor.SetInputProperties(outputVideoProperties);
			// The quality value is set through the JPEG property key for the PNG compressor as
			// well.
			compressor.SetProperty(CodeBookProperty.JpegCompressor.Quality, (int)ImageQuality.Value);
			outputVideoProperties.Dispose();

			// let's configure compressor
			return compressor.Begin();
		}

		/// <summary>Destroy thumbnail transformation sub-media-filters.</summary>
		public void End()
		{
			// Each filter is ended, disposed and nulled, so a repeated call skips filters that are
			// already released.
			if (decompressor != null)
			{
				decompressor.End();
				decompressor.Dispose();
				decompressor = null;
			}
			if (formatConverter != null)
			{
				formatConverter.End();
				formatConverter.Dispose();
				formatConverter = null;
			}
			if (resizeConverter != null)
			{
				resizeConverter.End();
				resizeConverter.Dispose();
				resizeConverter = null;
			}
			if (compressor != null)
			{
				compressor.End();
				compressor.Dispose();
				compressor = null;
			}
		}

		/// <summary>Dispose sample if it isn't in use.</summary>
		protected bool DisposeSample(Result result, ref CVideoSample sample)
		{
			// Keeps the sample and returns true only on success with a non-null sample. Otherwise
			// it disposes the sample and nulls the caller's reference.
			if (result.Succeeded() && sample != null)
			{
				return true;
			}

			if (sample != null)
			{
				sample.Dispose();
				sample = null;
			}
			return false;
		}

		/// <summary>Decompress sample. First step to exporting a bitmap.</summary>
		public void Prepare(ref CVideoSample sample, out CVideoSample uncompressedSample)
		{
			Result result;

			result = decompressor.WriteSample(sample);
			// Only the read result decides the outcome. On failure, the caller receives a null
			// uncompressedSample.
			result = decompressor.ReadSample(out uncompressedSample);

			DisposeSample(result, ref uncompressedSample);
		}

		/// <summary>Compress sample and write to desired path.</summary>
		protected void WriteCompressedSample(ref CVideoSample convertedSample, ref string path)
		{
			// The pre-resize sample is disposed and the ref parameter is replaced with the resized
			// sample, which Write disposes later.
			if (resizeConverter != null)
			{
				resizeConverter.WriteSample(convertedSample);

				convertedSample.Dispose();
				resizeConverter.ReadSample(out convertedSample);
			}

			compressor.WriteSample(convertedSample);
			compressor.WaitForOutputMedia();

			CVideoSample compressedSample;
			compressor.ReadSample(out compressedSample);

			if (compressedSample == null)
			{
				return;
			}

			if (CaptureMode.Value != 0)
			{
				pathCounter++;

				// For example, C:\out\thumb.jpg with counter 2 becomes C:\out\thumb_2.jpg. Because
				// path is passed by ref, the caller sees the new name.
				path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + "_" + pathCounter + Path.GetExtension(path);
			}

			using (CLockedDataReference lockedDataReference = compressedSample.GetLockedDataReference(CDataReference.ReadOnly))
			{
				compressedSample.Dispose();
				if (lockedDataReference == null)
				{
					return;
				}

				byte[] byteArray = new byte[lockedDataReference.GetLength()];
				Marshal.Copy(lockedDataReference.GetData(), byteArray, 0, byteArray.Length);

				// File.Create overwrites any existing file at path.
				FileStream stream = File.Create(path);
				stream.Write(byteArray, 0, byteArray.Length);
				stream.Close();
			}
		}

		/// <summary>Compress and write keyframe thumbnail to path.</summary>
		public void Write(ref CVideoSample uncompressedSample, ref string path)
		{
			// Exceptions are swallowed, so a failure leaves no file and reports nothing to the
			// caller.
			try
			{
				CVideoSample convertedSample = null;
				formatConverter.WriteSample(uncompressedSample);
				formatConverter.ReadSample(out convertedSample);

				// the uncompressed data is no longer needed.
				// disposing may return its buffer to the pool
				DisposeSample(new ResultFalse(), ref uncompressedSample);

				// Ends with no output when the converter yields no sample.
				if (convertedSample == null)
				{
					return;
				}

				if (!convertedSample.HasDataReference())
				{
					convertedSample.Dispose();
					return;
				}

				WriteCompressedSample(ref convertedSample, ref path);
				convertedSample.Dispose();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Counts calls to IsMatchingTimecode, wrapped modulo TimeCode.TotalFrames when that value
		/// is nonzero.
		/// </summary>
		protected uint frameCounter;

		protected uint pathCounter;
	
		protected CVideoDecompressor decompressor;
		protected CVideoConverter formatConverter;
		protected CVideoConverter resizeConverter;
		protected CVideoCompressor compressor;
		protected CVideoProperties properties;
	}	
}
