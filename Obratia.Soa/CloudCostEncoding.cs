/*
 * Models the outputs of an action as plain data containers, for use in cost estimation. A
 * CloudCostEncoding describes one rendition by size, bitrate, frame rate and feature list. A
 * CloudCostAction collects encodings, packages (CloudCostPackaging), option features and a pass
 * count. A CloudCost pairs one action with a kind Guid. None of these classes compute anything;
 * they only hold values set by callers.
 */
namespace Obratia.Soa
{
	using System;
	using System.Collections.Generic;

	public class CloudCostEncoding
	{
		private string name = string.Empty;
		private int resolution_width;
		private int resolution_height;
		private long bitrate;
		private double frameRate;
		private List<Obratia.Soa.Vocabulary.Feature> outputFeatures = new List<Obratia.Soa.Vocabulary.Feature>();

		public CloudCostEncoding(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Passing true puts every numeric property into the "same as source" state through
		/// SetSameAsSource. Passing false leaves each of them at 0.
		/// </summary>
		public CloudCostEncoding(string name, bool sameAsSource)
			: this(name)
		{
			if (sameAsSource)
			{
				SetSameAsSource();
			}
		}

		/// <summary>
		/// Uses -1 in each numeric field to mean "same as source". Readers of Width, Height,
		/// Bitrate and FrameRate must treat negative values as this marker, not as real
		/// measurements.
		/// </summary>
		public void SetSameAsSource()
		{
			resolution_height = -1;
			resolution_width = -1;
			bitrate = -1L;
			frameRate = -1d;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public int Height
		{
			get { return resolution_height; }
			set { resolution_height = value; }
		}

		public int Width
		{
			get { return resolution_width; }
			set { resolution_width = value; }
		}

		public long Bitrate
		{
			get { return bitrate; }
			set { bitrate = value; }
		}

		public double FrameRate
		{
			get { return frameRate; }
			set { frameRate = value; }
		}

		public List<Obratia.Soa.Vocabulary.Feature> Features
		{
			get { return outputFeatures; }
		}


		/// <summary>
		/// Feature identity is decided by Identifier alone, so the first feature added with a given
		/// identifier is the one that is kept. Features exposes the live list, so code that adds to
		/// it directly skips this check.
		/// </summary>
		public void AddFeature(Obratia.Soa.Vocabulary.Feature feature)
		{
			foreach (Obratia.Soa.Vocabulary.Feature f in outputFeatures)
			{
				if (f.Identifier == feature.Identifier)
					return; /// don't add it to the list if it already exists
			}

			outputFeatures.Add(feature);
		}
	}

	#region WorkflowAdvice

	#region CloudCostAction

	public class CloudCostAction
	{
		List<CloudCostEncoding> encodings = new List<CloudCostEncoding>();
		List<CloudCostPackaging> packages = new List<CloudCostPackaging>();
		List<Obratia.Soa.Vocabulary.Feature> options = new List<Obratia.Soa.Vocabulary.Feature>();

		/// <summary>
		/// Starts at 1, so an action counts as single-pass unless the caller sets a different
		/// value. The setter accepts any integer.
		/// </summary>
		int numberOfEncodingPasses = 1;

		public CloudCostAction()
		{
		}
		public int NumberOfEncodingPasses { get { return numberOfEncodingPasses; } set { numberOfEncodingPasses = value; } }

		public List<CloudCostEncoding> Encodings { get { return encodings; } }
		public List<CloudCostPackaging> Packages { get { return packages; } }
		public List<Obratia.Soa.Vocabulary.Feature> Options { get { return options; } }

		/// <summary>
		/// Applies the same first-wins rule, matching on Identifier, to the option features.
		/// </summary>
		public void AddFeature(Obratia.Soa.Vocabulary.Feature feature)
		{
			foreach (Obratia.Soa.Vocabulary.Feature f in options)
			{
				if (f.Identifier == feature.Identifier)
					return; /// don't add it to the list if it already exists
			}

			options.Add(feature);
		}
	}
	#endregion

	#region CloudCost

	public class CloudCost
	{
		CloudCostAction cloudCostAction;
		/// <summary>
		/// Stays Guid.Empty until a caller assigns it. The action itself is null until it is set.
		/// </summary>
		Guid actionKind = Guid.Empty;

		public CloudCost()
		{
		}
		public CloudCostAction CloudCostAction { get { return cloudCostAction; } set { cloudCostAction = value; } }

		public Guid ActionKind { get { return actionKind; } set { actionKind = value; } }
	}
	#endregion

    #endregion
}
