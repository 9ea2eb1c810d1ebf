/*
 * Takes one Assemble from set-up to a final status: Run calls Create, Attach and Start in that
 * order, stops at the first that returns false, joins every thread the models started, then calls
 * End whether or not the steps succeeded. Create fills three lists (readers, transcoders and
 * writers), and the transcoders and writers line up by index, one pair per output. Attach joins
 * transcoder i to the reader and writer i to transcoder i. Every failure adds its messages to the
 * shared status, and End sets Success or Error from those messages and from the writers' states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Obratia.Dib;
using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender
{
    /// <summary>
    /// Runs one render of an Assemble to its end: its input is read by a reader model, each output
    /// gets a caption transcoder model and a writer model, and the status is taken from them.
    /// </summary>
    public class Render
    {
        /// <summary>
        /// The subtitle format that the transcoder hands to each caption and subtitle writer;
        /// other writers take the transcoder's rendered output.
        /// </summary>
        private static readonly Dictionary<Guid, uint> OutputFormats = new Dictionary<Guid, uint>
        {
            { Vocabulary.SubtitleFactory.SccContainerWriterIdentifier, SubtitleFormat.SCC },
            { Vocabulary.SubtitleFactory.MccContainerWriterIdentifier, SubtitleFormat.MCC },
            { Vocabulary.SubtitleFactory.SrtContainerWriterIdentifier, SubtitleFormat.SRT },
            { Vocabulary.SubtitleFactory.TtmlContainerWriterIdentifier, SubtitleFormat.TTML },
            { Vocabulary.SubtitleFactory.VttContainerWriterIdentifier, SubtitleFormat.VTT },
            { LocalGuids.EbuStlContainerWriterIdentifier, SubtitleFormat.STL },
            { Vocabulary.SubtitleFactory.DvbSubContainerWriterIdentifier, SubtitleFormat.DVB },
            { LocalGuids.DvbTeletextContainerWriterIdentifier, SubtitleFormat.DVBT },
        };

        private readonly Assemble assemble;
        private readonly SubtitleStatus status;
        /// <summary>
        /// Holds one reader at most. Attach and Start read index 0, which exists because they only
        /// run after Create returned true.
        /// </summary>
        private readonly List<ReaderModel> readers = new List<ReaderModel>();
        private readonly List<SubtitleTranscoderModel> transcoders = new List<SubtitleTranscoderModel>();
        private readonly List<SubtitleWriterModel> writers = new List<SubtitleWriterModel>();
        /// <summary>
        /// Fills with the threads from each Start call. Run joins them only when Create, Attach and
        /// Start have all succeeded.
        /// </summary>
        private readonly List<Thread> threads = new List<Thread>();

        public Render(Assemble assemble)
        {
            this.assemble = assemble;
            // The start time is taken when the Render is built, not when Run begins; Completed is
            // set as Run returns.
            this.status = new SubtitleStatus(assemble.Name, DateTime.Now);
        }

        public SubtitleStatus Run()
        {
            status.State = SubtitleRenderState.Rendering;
            // The && short-circuits, so Attach runs only after Create succeeds, and Start only
            // after Attach succeeds.
            if (Create() && Attach() && Start())
            {
                foreach (Thread thread in threads)
                {
                    thread.Join();
                }
            }
            // Runs after a failed step too, so every model created so far is ended and its
            // messages reach the status.
            End();

            status.Completed = DateTime.Now;
            return status;
        }

        private bool Create()
        {
            MessageList messages;
            // Only the first input is read. With no inputs, FirstOrDefault hands null to
            // SubtitleReaderModel.Create.
            ReaderModel reader = SubtitleReaderModel.Create(assemble.Inputs.FirstOrDefault(), out messages);
            if (!Succeeded(reader, messages))
            {
                return false;
            }
            readers.Add(reader);

            foreach (Output output in assemble.Outputs)
            {
                // Every output is built from the same first transcoder description, or from null
                // if the Assemble lists none.
                SubtitleTranscoderModel transcoder = SubtitleTranscoderModel.Create(assemble.Transcoders.FirstOrDefault(), output, out messages);
                if (!Succeeded(transcoder, messages))
                {
                    return false;
                }
                uint format;
                // A null Writer, or a writer identifier missing from OutputFormats, leaves the
                // OutputFormat the transcoder was created with.
                if (output.Writer != null && OutputFormats.TryGetValue(output.Writer.Identifier, out format))
                {
                    transcoder.OutputFormat = format;
                }
                transcoders.Add(transcoder);

                // Each writer gets the reader's container format and extension, so the reader must
                // be created before any output is.
                SubtitleWriterModel writer = SubtitleWriterModel.Create(output, reader.ContainerFormat, reader.Extension, out messages);
                if (!Succeeded(writer, messages))
                {
                    return false;
                }
                writers.Add(writer);
            }
            return true;
        }

        private bool Attach()
        {
            // Index i is only valid because Create adds a transcoder and a writer together for
            // each output.
            for (int i = 0; i < writers.Count; i++)
            {
                transcoders[i].Attach(readers);
                writers[i].Attach(new IStreamSource[] { transcoders[i] });
            }

            // Configuring the reader begins every stream model, and with it the targets attached
            // above.
            if (!readers[0].Configure())
            {
                // The null model makes Succeeded return false, and the reader's configuration
                // messages are still recorded.
                return Succeeded(null, readers[0].Messages);
            }
            return true;
        }

        private bool Start()
        {
            MessageList messages;
            foreach (SubtitleWriterModel writer in writers)
            {
                // Writers start first, then transcoders, then the reader, so every target's Start
                // has returned before the reader starts.
                threads.AddRange(writer.Start(out messages));
                if (!Succeeded(writer, messages))
                {
                    return false;
                }
            }
            foreach (SubtitleTranscoderModel transcoder in transcoders)
            {
                threads.AddRange(transcoder.Start(out messages));
            }
            threads.AddRange(readers[0].Start(out messages));
            return Succeeded(readers[0], messages);
        }

        private void End()
        {
            MessageList messages;
            foreach (SubtitleWriterModel writer in writers)
            {
                writer.End(out messages);
                status.Messages.AddRange(messages);
                // The ?? lets a writer with null StreamMessages add nothing instead of throwing.
                status.Messages.AddRange(writer.StreamMessages ?? new MessageList());
            }
            foreach (SubtitleTranscoderModel transcoder in transcoders)
            {
                transcoder.End();
                status.Messages.AddRange(transcoder.StreamMessages ?? new MessageList());
            }
            foreach (ReaderModel reader in readers)
            {
                reader.End(out messages);
                status.Messages.AddRange(messages);
            }

            // Any recorded message marks the render as Error. Example: writers stuck at 40 and 75
            // give PercentComplete 40. With no outputs and no messages, the result is Success at
            // 100.
            if (status.Messages.Count > 0 || writers.Any(w => w.State != SubtitleRenderState.Success))
            {
                status.State = SubtitleRenderState.Error;
                status.PercentComplete = writers.Count == 0 ? 0 : writers.Min(w => w.PercentComplete);
            }
            else
            {
                status.State = SubtitleRenderState.Success;
                status.PercentComplete = 100;
            }
        }

        private bool Succeeded(object model, MessageList messages)
        {
            if (model != null && (messages == null || messages.Count == 0))
            {
                return true;
            }
            // A null message list records one generic message. A null model with an empty list
            // returns false and adds nothing.
            status.Messages.AddRange(messages ?? new MessageList { "Render could not be set up" });
            return false;
        }
    }
}
