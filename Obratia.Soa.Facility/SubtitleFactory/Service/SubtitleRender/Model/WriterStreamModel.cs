using System;
using System.Collections.Generic;
using System.Linq;

using Obratia.Dib;

using Obratia.Soa.Facility.Transcoder.Model;

using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
	/// <summary>
	/// This represents an individual stream in a subtitle render writer
	/// </summary>
	internal abstract class WriterStreamModel : IStreamTarget
	{
		/// <summary>
		/// The stream feeding this writer stream.
		/// </summary>
		private StreamModel inputStream;

		/// <summary>
		/// The name of the input stream.
		/// </summary>
		protected string name;

		/// <summary>
		/// Write a sample to the stream
		/// </summary>
		/// <param name="stream">The stream known to the base class that contructed this writer.</param>
		/// <param name="sample">The sample to write</param>
		/// <param name="messages">Messages generated in writing the sample</param>
		/// <returns>Continue, Disable, Stop</returns>
		public abstract TResult Write(StreamModel stream, CMediaSample sample, out MessageList messages);

		/// <summary>
		/// Begin 
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="property"></param>
		/// <param name="messages"></param>
		public abstract void Begin(StreamModel stream, CMediaProperties property, MessageList messages);

		/// <summary>
		/// The name to use for the stream.
		/// </summary>
		public string Name { get { return name; } }

		/// <summary>
		/// This is where this stream are attached    
		/// </summary>
		/// <param name="sources">The sources that may feed this stream.</param>
		/// <returns>The stream that feeds us.</returns>
		public StreamModel Attach(IEnumerable<IStreamSource> sources)
		{
			// Sources are searched in the order given and the first one offering a stream under
			// this name wins; later sources are not consulted.
			StreamModel stream = null;
			foreach(IStreamSource source in sources)
			{
				stream = source.GetStreamSources(name, false).FirstOrDefault();
				if (stream != null)
					break;
			}
			// When no source matches, any stream attached by an earlier call is kept and returned,
			// and no target is added.
			if (stream != null)
			{
				inputStream = stream;
				// Registers this writer with the stream so samples are delivered to it. Calling
				// Attach again with a match adds this writer as a target again.
				inputStream.AddTarget(this);
			}
			// Null means nothing could feed this stream; the pass-through properties then report
			// Unknown, empty or zero values.
			return inputStream;
		}

		/// <summary>
		/// Pass thru metric functions to the input stream.
		/// </summary>
		public EssenceType Essence { get { return (inputStream == null) ? EssenceType.None : inputStream.Essence; } }
		/// <summary>
		/// Pass thru metric functions to the input stream.
		/// </summary>
		public Guid Identifier { get { return (inputStream == null) ? Guid.Empty : inputStream.Identifier; } }
		/// <summary>
		/// Pass thru metric functions to the input stream.
		/// </summary>
		public int FramesPerSecond { get { return (inputStream == null) ? 0 : inputStream.FramesPerSecond; } }
		/// <summary>
		/// Pass thru metric functions to the input stream.
		/// </summary>
		public int PercentComplete { get { return (inputStream == null) ? 0 : inputStream.PercentComplete; } }
		/// <summary>
		/// Pass thru metric functions to the input stream.
		/// </summary>
		public double Progress { get { return (inputStream == null) ? 0 : inputStream.Progress; } }
		/// <summary>
		/// Pass thru metric functions to the input stream.
		/// </summary>
		public double Duration { get { return (inputStream == null) ? 0 : inputStream.Duration; } }

		/// <summary>
		/// Indicates if this stream is stalled.
		/// </summary>
		/// <remarks>Stalled is defined as a 1 minute interval during deque attempts and no sample available.</remarks>
		public bool Stall { get { return (inputStream == null) ? false : inputStream.DequeueStall > 60; } }

		/// <summary>
		/// The messages from the input stream.
		/// </summary>
		public MessageList Messages { get { return (inputStream == null) ? new MessageList { "Input stream missing from writer.  This could be because an attempt was made to perform a direct convert in restricted mode." } : inputStream.Messages; } }


		/// <summary>
		/// If this stream is at the end of this stream.
		/// </summary>
		public bool EndOfStream { get { return (inputStream == null) ? false : inputStream.EndOfStream; } }

		/// <summary>
		/// This allows the derived class to do any initialization once the input stream has been hooked up.
		/// </summary>
		/// <param name="stream">The newly attached stream.</param>
		/// <param name="messages">Messages returned by this method.</param>
		/// <remarks>This is known to have access to inputStream.</remarks>
		public virtual void Initialize(StreamModel stream, MessageList messages) { }

	}
}
