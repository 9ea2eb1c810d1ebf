/*
 * Owns the container writer for one output file and the per-stream models that fill it. The
 * constructor creates the writer for the path and format, and builds a video, audio or subtitle
 * model for each stream of those essence types, skipping any other. Start has every model add its
 * track through Configure, then sets the writer parameters and begins the index. After that the
 * models write samples. End closes the index, adds a summary manifest built from the first video
 * and all audio properties, and disposes the writer. With output suppressed, no index is written
 * and End clears the output's file list.
 */
namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
    using Obratia.Dib;
    using Obratia.Soa.Facility.Transcoder;
    using Obratia.Soa.Facility.Transcoder.Model;
    using Obratia.Soa.Vocabulary;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;

    internal partial class ContainerWriterModel : SubtitleWriterModel
    {
        private CContainerWriter writer;
        /// <summary>
        /// Replaced in End by the summary built there. Until then it is an empty summary.
        /// </summary>
        private Summary summary = new Summary();
        /// <summary>
        /// Seconds written so far. The subtitle model's Write increases it and reads it when
        /// building its summary.
        /// </summary>
        private double outputDuration;

        public ContainerWriterModel(string path, uint format, IEnumerable<Stream> streams, CProperties parameters, Output output) :
            base(path, parameters)
        {
            this.outputDuration = 0.0;
            using (var cs = new CString(path))
            {
                // The path is wrapped in a CString that is disposed once Create returns. Start
                // reports a null writer.
                this.writer = CContainerWriter.Create(cs, format);
            }

            foreach (Stream s in streams)
            {
                ContainerStreamModel streamModel = null;
                if (s.Essence == EssenceType.Video)
                {
                    streamModel = new VideoStreamModel(this, s);                    
                }
                else if (s.Essence == EssenceType.Audio)
                {
                    streamModel = new AudioStreamModel(this, s);
                }
                else if(s.Essence == EssenceType.Subtitle)
                {
                    streamModel = new SubtitleStreamModel(this, s, output);
                }

                if (streamModel != null)
                {
                    this.writerStreams.Add(streamModel);
                }
            }
        }

        public CContainerWriter Writer
        {
            get
            {
                return this.writer;
            }

            set
            {
                this.writer = value;
            }
        }

        public Summary Summary
        {
            get
            {
                return this.summary;
            }
        }

        public override System.Collections.Generic.List<System.Threading.Thread> Start(out MessageList messages)
        {   
            messages = new MessageList();

            this.state = SubtitleRenderState.Rendering;

            // Tracks are added in stream order, which fixes the index each model records.
            foreach (ContainerStreamModel model in this.writerStreams)
            {
                model.Configure();
            }

            if (this.writer == null)
            {
                messages.Add("The output container format is not supported.");
                // Returns an empty list, because this model starts no threads.
                return new System.Collections.Generic.List<System.Threading.Thread>();
            }
            
            // Set container writer parameters
            this.SetContainerWriterParameters(this.writer);

            if (!this.suppressOutput)
            {
                // BeginIndex runs only after every track has been added and the writer parameters
                // are set.
                Obratia.Dib.Result result = this.writer.BeginIndex();
                if (result.Failed())
                {
                    string error = result.GetErrorMessage();
                    if (!string.IsNullOrEmpty(error))
                        messages.Add(error);
                }

                ErrorUtils.CheckMessage(this.writerStreams.Select(s => s.Name), "container", "start", result, ref messages);
            }

            return new System.Collections.Generic.List<System.Threading.Thread>();
        }

	    public override void End(out MessageList messages)
        {
            messages = new MessageList();

            if (!this.suppressOutput)
            {
                Obratia.Dib.Result result = this.writer.EndIndex();
                if (result.Failed())
                {
                    string error = result.GetErrorMessage();
                    if (!string.IsNullOrEmpty(error))
                        messages.Add(error);
                }

                ErrorUtils.CheckMessage(this.writerStreams.Select(s => s.Name), "container", "complete", result, ref messages);

                // Only the first video stream's properties go into the summary, alongside every
                // audio stream's properties, null ones included.
                CVideoProperties properties = this.writerStreams.OfType<VideoStreamModel>().Select(v => v.Properties).FirstOrDefault();
                IEnumerable<CAudioProperties> auProperties = this.writerStreams.OfType<AudioStreamModel>().Select(a => a.Properties);

                summary = CodeBookUtils.CreateSummary(properties, auProperties);
                try
                {
                    // The file name and size come from the output path. Any exception while
                    // reading them is ignored, and the summary is kept without them.
                    if (summary.Format != null && this.Path != null)
                    {                        
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(this.Path);
                        summary.Format.FileName = new Field<string>(fileInfo.Name);
                        summary.Format.FileSize = new Field<long>(fileInfo.Length);
                    }
                }
                catch(System.Exception)
                {

                }

                if (summary != null)
                {
                    this.media.Manifests.Add(summary);
                }                
            }
            else
            {
                // With output suppressed, the output's file list is emptied instead.
                this.media.Files.Clear();
            }

            // The writer is disposed on both branches, so no model may write after End.
            this.writer.Dispose();
        }

        /// <summary>
        /// Turns a hex string into bytes, ignoring spaces: "47 1F 00" gives 0x47, 0x1F, 0x00. Null
        /// or empty input returns null, and an odd leftover character is dropped. A pair that is
        /// not hex makes byte.Parse throw a FormatException.
        /// </summary>
        public static byte[] HexStringToByteArray(string descriptor)
        {
            byte[] bytes = null;
            if (descriptor != null && descriptor.Length > 0)
            {
                string hex = descriptor.Replace(" ", string.Empty);
                bytes = new byte[hex.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                {
                    string pair = hex.Substring(i * 2, 2);
                    bytes[i] = byte.Parse(pair, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
            }

            return bytes;
        }
    }    
}
