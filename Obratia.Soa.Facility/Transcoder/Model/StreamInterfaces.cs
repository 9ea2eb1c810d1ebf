/*
 * Declares the contracts through which readers supply media streams and targets receive them.
 * IReaderModel extends IStreamSource, so a reader both runs the read through Configure, Start,
 * Pause, Resume and End, and also hands out StreamModel objects by name. Targets take a stream
 * through Initialize, then Begin with its CMediaProperties, then Write for each CMediaSample.
 */
namespace Obratia.Soa.Facility.Transcoder.Model
{
	using System.Collections.Generic;
	using Obratia.Soa.Facility.Transcoder;
	using Obratia.Dib;
	using Obratia.Soa.Vocabulary;
	using System.Xml.Serialization;
	using System.ServiceModel;
	using Obratia.Soa;
    using Obratia.Soa.Facility;

    public interface IReaderModel : IStreamSource
	{
		bool Configure();
		/// <summary>
		/// Returns the list of threads started, and reports messages through the out parameter.
		/// </summary>
		List<System.Threading.Thread> Start(out MessageList messages);
		void End(out MessageList messages);
		void Pause();
		void Resume();
		void Truncate();
		void SetOpenFileMode(bool bOpenFileMode);
		void OpenModeComplete();
		bool VideoStall { get; }
		bool AudioStall { get; }
		bool SubtitleStall { get; }
		bool VancStall { get; }
		bool IsPaused { get; }
		MessageList Messages { get; }
	}

	/// <summary>
	/// Interface to decide semantics for StreamSource classes.
	/// </summary>
	public interface IStreamSource
	{
		IEnumerable<StreamModel> GetStreamSources(string name, bool decompress = false);
		bool HasStreamSource(string name);
		IStreamSource Clone(out MessageList messages);
	}

	/// <summary>
	/// Interface to decide semantics for StreamSource classes that can provide all sources.
	/// </summary>
	public interface IAllStreamSources
	{
		IEnumerable<StreamModel> GetAllStreamSources();
	}

	public interface IAutoStreamSource
	{
		bool Auto { get; }
		string AutoStreamName { get; }
		void InitializeAutoStreams();
		IEnumerable<StreamModel> GetDecompressedAudioStreams();
	}

	public interface IAutoStreamTarget
	{
		void Invalidate(StreamModel stream);
	}

	public interface IStreamTarget
	{
		void Initialize( StreamModel stream, MessageList messages );

		void Begin( StreamModel stream, CMediaProperties property, MessageList messages );

		/// <summary>
		/// Initialize and Begin fill a MessageList the caller passes in, whereas Write returns its
		/// messages through an out parameter alongside a TResult.
		/// </summary>
		TResult Write( StreamModel stream, CMediaSample sample, out MessageList messages );
	}
}
