using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Obratia.Dib;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
	/// <summary>
	/// Encoder-Transcoder-Task-Option assurance that at its minimum these values should be present when while processing a subtitle.
	/// -FinalPass
	/// -SubtitleFileIn
	/// </summary>
	public abstract class SubtitleConfiguration
	{
		/// <summary>Any process specific messages.</summary>
		protected MessageList messages;
		public MessageList Messages
		{
			get
			{
				return messages;
			}
		}

		public CProperties NamedProperties
		{
			get { return namedProperties; }
		}

		protected CProperties namedProperties = new CProperties();
		protected CProperties mplProperties = new CProperties();

		/// <summary>
		/// Defaults to a single thread unless DesiredThreads is set. The setter does not check the
		/// range.
		/// </summary>
		protected int desiredThreads = 1;
		protected bool finalPass;
		protected Uri subtitleFileIn;
		protected Uri subtitleFileOut;

		public SubtitleConfiguration()
		{
		}

		/// <summary>Organize the values from a Transcoder option list into what is needed to process a subtitle.</summary>
		public SubtitleConfiguration(IEnumerable<Parameter> parameters, IEnumerable<Selection> selections, IEnumerable<ParameterSetCollection> parameterSetCollections)
		{
			// The messages list exists only when this constructor is used. The parameterless
			// constructor leaves Messages null.
			messages = new MessageList();
			foreach (Parameter parameter in parameters)
			{
				if (parameter.Identifier == Vocabulary.FinalPassIdentifier)
				{
					// A direct cast: a FinalPass value that is not a bool throws
					// InvalidCastException.
					finalPass = (bool)parameter.Value;
				}
				else if (parameter.Identifier == Vocabulary.SubtitleFileInIdentifier)
				{
					// An 'as' cast: a value that is not a Uri leaves the field null instead of
					// throwing. If an identifier appears more than once, the last value wins.
					subtitleFileIn = parameter.Value as Uri;
				}
				else if (parameter.Identifier == Vocabulary.SubtitleFileOutIdentifier)
				{
					subtitleFileOut = parameter.Value as Uri;
				}
			}
		}

		public bool FinalPass
		{
			get
			{
				return finalPass;
			}
		}
		public Uri SubtitleFileIn
		{
			get
			{
				return subtitleFileIn;
			}
		}

		public Uri SubtitleFileOut
		{
			get
			{
				return subtitleFileOut;
			}
			set
			{
				subtitleFileOut = value;
			}
		}

		public int DesiredThreads
		{
			get
			{
				return desiredThreads;
			}
			set
			{
				desiredThreads = value;
			}
		}
	}
}
