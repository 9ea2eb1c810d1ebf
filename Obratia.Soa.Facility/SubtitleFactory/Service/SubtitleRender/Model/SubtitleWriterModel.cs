using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Obratia.Dib;

using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;

using Obratia.Soa.Vocabulary;



namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
	using SubtitleFactory = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory;
	using Media = Obratia.Soa.Vocabulary.Media;

	/// <summary>
	/// This represents a render for a single output.
	/// </summary>
	abstract class SubtitleWriterModel : WriterModel
	{
		/// <summary>
		/// Taken from the output in Create, after the container writer has been constructed.
		/// </summary>
		protected Media media;

		protected List<WriterStreamModel> writerStreams = new List<WriterStreamModel>();

		/// <summary>
		/// Set during Attach when some transcoder is not on its final pass and has output format
		/// zero.
		/// </summary>
		protected bool suppressOutput;

		public SubtitleRenderState state;

		private string path;


		public SubtitleWriterModel(string path, CProperties parameters)
			: base(parameters)
		{
			this.path = path;
		}

		// This method starts our attempt to spawn interpreter components at the start of a render.
		public abstract List<Thread> Start(out MessageList messages);

		/// <summary>
		/// Termination method.   Informs this writer that it should terminate.
		/// </summary>
		/// <param name="messages">Receives status/messages.</param>
		public abstract void End( out MessageList messages);


		/// <summary>
		/// This method creates a render writer from a manifest.
		/// </summary>
		/// <param name="output">The output desired.</param>
		/// <param name="sameAsSourceFormat">Format to use for "same as source" format if indicated by parameter.</param>
		/// <param name="messages">Returns errors.</param>
		/// <returns>The writer created or null on error.</returns>
		public static SubtitleWriterModel Create(Output output, uint sameAsSourceFormat, string sameAsSourceExtension, out MessageList messages)
		{
			// Every failure path returns null with a reason in messages, so callers test the
			// writer and not the message count.
			messages = new MessageList();
			if (output.Media == null || output.Writer == null)
			{
				messages.Add("Output missing media or writer");
				return null;
			}

			uint container;

			string path = null;
			SubtitleWriterModel writerModel = null;
			if (output.Writer.Container != null)
			{
				// Only the first file of the output media forms the path, resolved against the
				// media location; with no files the path stays null.
				if (output.Media.Files.FirstOrDefault() != null)
					path = new Uri(output.Media.Location.Value, output.Media.Files.FirstOrDefault().Location.Value).LocalPath;
				IEnumerable<Stream> streams = output.Writer.Container.Streams.Where(s => s.Enabled == true);
				// Several identifiers share one container: SRT, TTML, VTT and EBU STL all map to
				// SubtitleDocument, and DVB subtitles, DVB teletext and the syntactic writer all
				// map to MPEG2_TS.
				if (output.Writer.Identifier == SubtitleFactory.Mpeg4ContainerWriterIdentifier)
					container = ContainerFormat.MPEG4;
				else if (output.Writer.Identifier == SubtitleFactory.TifoContainerWriterIdentifier)
					container = ContainerFormat.TIFO;
				else if (output.Writer.Identifier == SubtitleFactory.ManzanitaContainerWriterIdentifier)
					container = ContainerFormat.Manzanita;
				else if (output.Writer.Identifier == SubtitleFactory.SyntacticContainerWriterIdentifier)
					container = ContainerFormat.MPEG2_TS;
				else if (output.Writer.Identifier == SubtitleFactory.SccContainerWriterIdentifier)
					container = ContainerFormat.SCC;
				else if (output.Writer.Identifier == SubtitleFactory.MccContainerWriterIdentifier)
					container = ContainerFormat.MCC;
				else if (output.Writer.Identifier == SubtitleFactory.MovContainerWriterIdentifier)
					container = ContainerFormat.MOV;
				else if (output.Writer.Identifier == SubtitleFactory.SrtContainerWriterIdentifier)
					container = ContainerFormat.SubtitleDocument;
				else if (output.Writer.Identifier == SubtitleFactory.TtmlContainerWriterIdentifier)
					container = ContainerFormat.SubtitleDocument;
				else if (output.Writer.Identifier == SubtitleFactory.VttContainerWriterIdentifier)
					container = ContainerFormat.SubtitleDocument;
				else if ( output.Writer.Identifier == LocalGuids.EbuStlContainerWriterIdentifier )
					container = ContainerFormat.SubtitleDocument;
				else if (output.Writer.Identifier == SubtitleFactory.DvbSubContainerWriterIdentifier)
					container = ContainerFormat.MPEG2_TS;
				else if  (output.Writer.Identifier == LocalGuids.MxfOp47ContainerWriterIdentifier )
				{
					// MXF OP47 output appends the same-as-source extension to the path the same
					// way as the same-as-source writer does.
					container = ContainerFormat.MXF_OP1A;
					if (sameAsSourceExtension != null)
						path += sameAsSourceExtension;
				}
				else if (output.Writer.Identifier == LocalGuids.TeletextVbiContainerWriterIdentifier)
					container = ContainerFormat.MOV;
				else if (output.Writer.Identifier == SubtitleFactory.SameAsSourceContainerWriterIdentifier)
				{
					// uint.MaxValue marks a source format that could not be determined, so no
					// container can be chosen for a same-as-source output.
					if (sameAsSourceFormat == uint.MaxValue)
					{
						messages.Add("Unknown source format for Same as Source output");
						return null;
					}
					if (sameAsSourceExtension != null)
						path += sameAsSourceExtension;
					container = sameAsSourceFormat;
				}
				else if (output.Writer.Identifier == LocalGuids.DvbTeletextContainerWriterIdentifier)
					container = ContainerFormat.MPEG2_TS;
				else
				{
					messages.Add("Output has unknown container");
					return null;
				}

				CProperties parameters = GetParameters(output.Writer.Container);

				// Only enabled streams from the container are passed to the writer.
				writerModel = new ContainerWriterModel(path, container, streams, parameters, output);
			}
			else
			{
				messages.Add("Output does not contain a container");
				return null;
			}

			// Reached only on success, since every failure above has already returned.
			writerModel.media = output.Media;




			return writerModel;
		}

		public SubtitleRenderState State
		{
			get
			{
				// Only a Rendering state is re-evaluated from the streams; every other state is
				// returned unchanged.
				if ( state == SubtitleRenderState.Rendering )
					CheckState();
				return state;
			}
		}

		public IEnumerable<WriterStreamModel> WriterStreams{get {return writerStreams; } }

		/// <summary>
		/// This method looks at the states of the streams to determine render state.
		/// </summary>
		private void CheckState()
		{
			// An empty stream list counts as finished, so a writer with no streams moves straight
			// to Success.
			bool done = true;
			foreach (WriterStreamModel writerStream in writerStreams)
			{
				if ( !writerStream.EndOfStream )
				{
					done = false;
					break;
				}
			}

			// An Error state is never replaced by Success, even when every stream has reached its
			// end.
			if (done && state != SubtitleRenderState.Error )
				state = SubtitleRenderState.Success;
		}


		/// <summary>
		/// This Attaches this writer's streams to the relevant transcoders.
		/// </summary>
		/// <param name="sources">The available stream sources.</param>
		public void Attach(IEnumerable<IStreamSource> sources)
		{
			foreach (WriterStreamModel writerStream in writerStreams)
			{
				writerStream.Attach(sources);

				// Every transcoder in the sources is checked for each writer stream, whether or
				// not it feeds that stream. A writer with no streams never sets suppressOutput.
				foreach (SubtitleTranscoderModel transcoder in sources.OfType<SubtitleTranscoderModel>() )
				{
					if ( !transcoder.FinalPass && transcoder.OutputFormat == 0u )
						suppressOutput = true;			// Suppress output - we'll do it when processing is complete
				}
			}
		}

		/// <summary>
		/// Returns the name from the stream sources.
		/// </summary>
		/// <remarks>This is used for diagnostic purposes as it's assumed all streams will use the same name since 
		/// it's actually used in a match.  This will give you the first non-null output.</remarks>
		public string WriterStreamSourceName
		{
			get
			{
				string name = null;
				foreach (WriterStreamModel writerStream in writerStreams)
				{
					if (writerStream.Name != null)
					{
						name = writerStream.Name;
						break;
					}
				}
				return name;
			}
		}


		public int FramesPerSecond
		{
			get
			{
				int result = 0;
				foreach (WriterStreamModel writerStream in writerStreams)
				{
					// Only video streams add to the frame rate, so each video stream contributes
					// its own rate. With two video streams at 25 each, the result is 50.
					if (writerStream.Essence == EssenceType.Video)
						result += writerStream.FramesPerSecond;
				}
				return result;
			}
		}

		/// <summary>
		/// Returns percent complete until the lowest percentage stream
		/// </summary>
		public int PercentComplete
		{
			get
			{
				// Starts at 100 and data streams are skipped, so a writer holding only data
				// streams reports 100.
				int result = 100;
				foreach (WriterStreamModel writerStream in writerStreams)
				{
					// An unattached stream reports 0 and therefore holds the overall percentage at
					// 0.
					if (writerStream.PercentComplete < result && writerStream.Essence != EssenceType.Data)
						result = writerStream.PercentComplete;
				}
				return result;
			}
		}

		/// <summary>
		/// Returns estimated duration until the lowest percentage time of the streams.
		/// </summary>
		public double Duration
		{
			get
			{
				// With no non-data streams the result stays double.MaxValue, which callers must
				// treat as having no estimate.
				double duration = double.MaxValue;
				foreach (WriterStreamModel writerStream in writerStreams)
				{
					if (writerStream.Duration < duration && writerStream.Essence != EssenceType.Data)
						duration = writerStream.Duration;
				}
				return duration;
			}
		}

		public double Progress
		{
			get
			{
				// Same minimum rule as Duration; double.MaxValue is returned when no non-data
				// stream exists.
				double progress = double.MaxValue;
				foreach (WriterStreamModel writerStream in writerStreams)
				{
					if (writerStream.Progress < progress && writerStream.Essence != EssenceType.Data)
						progress = writerStream.Progress;
				}
				return progress;
			}
		}

		public MessageList StreamMessages
		{
			get
			{
				MessageList messages = null;
				foreach (WriterStreamModel writerStream in writerStreams)
				{
					MessageList streamMessages = writerStream.Messages;
					if (streamMessages != null)
					{
						// The first non-null list is returned as it is, not copied, and each later
						// list produces a new concatenated list. Returns null when there are no
						// streams.
						if (messages == null)
							messages = streamMessages;
						else
							messages = new MessageList(messages.Concat(streamMessages));
					}
				}
				return messages;
			}
		}

		/// <summary>
		/// Indicates if any video has stalled for 60 or more seconds.
		/// </summary>
		/// <remarks>This is useful in determining if some video terminated early, but other video continues to move.
		/// If this returns true and Stall also returns true, then some video has stalled for 60 seconds while another
		/// has not.  If this returns false and Stall returns true, then all video has stalled.</remarks>
		public bool VideoStall
		{
			get
			{
				foreach (WriterStreamModel writerStream in writerStreams.Where(s => s.Essence == EssenceType.Video))
				{
					if (writerStream.Stall)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Indicates if any audio has stalled for 60 or more seconds.
		/// </summary>
		/// <remarks>This is useful in determining if some audio terminated early, but other audio continues to move.
		/// If this returns true and Stall also returns true, then some audio has stalled for 60 seconds while another
		/// has not.  If this returns false and Stall returns true, then all audio has stalled.</remarks>
		public bool AudioStall
		{
			get
			{
				foreach (WriterStreamModel writerStream in writerStreams.Where(s => s.Essence == EssenceType.Audio))
				{
					if (writerStream.Stall)
						return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Public accessor for path for external access.
		/// </summary>
		public string Path { get { return path; } }
	}
}
