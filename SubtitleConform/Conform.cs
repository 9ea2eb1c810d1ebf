/*
 * Hosts a single-instance WCF service that reads a CML playlist, gathers caption and subtitle data
 * from the sources it lists, trims and retimes that data per sequence segment, and writes SCC, MCC
 * or TTML output files. Configure stores the Composition with its first input and its outputs.
 * Start runs DoConform synchronously, and Run blocks on endEvent and then exitEvent until Start,
 * UpdateStatus or Shutdown release it. DoConform calls ConformCML, which indexes CmlSource
 * objects, fills their caches through CreateCiem and ReadSource, and merges the trimmed caches;
 * each output then gets its own CCiem from CreateOutputCiem. The shared status object is reported
 * through GetStatus, and several public methods synchronise on the instance lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Obratia.Dib;
using Obratia.Soa.Contract;
using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Transcoder;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;
using File = Obratia.Soa.Vocabulary.File;
using System.Xml;
using System.ServiceModel;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleConform
{

    /// <summary>
    /// InstanceContextMode.Single sends every client call to this one object, so the fields below
    /// are shared between calls; lock(this) in GetStatus, Truncate, Pause, Resume and configuration
    /// keeps those paths from interleaving. Exception details are included in faults, and
    /// MaxItemsInObjectGraph is int.MaxValue, so large status or result graphs are not cut off by
    /// the serializer's item limit.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true, MaxItemsInObjectGraph = 2147483647)]
    public class Conform :
        IProcessIsolation,
        ISubtitleConform
    {
        /// <summary>
        /// Component lists read by End and UpdateStatus: End joins the threads, then ends writers,
        /// transcoders and readers in that order, and UpdateStatus polls all three component lists
        /// for progress, stalls and messages.
        /// </summary>
        readonly List<IStreamSource> readers = new List<IStreamSource>();
        readonly List<IStreamSource> transcoders = new List<IStreamSource>();
        readonly List<SubtitleWriterModel> writers = new List<SubtitleWriterModel>();
        readonly List<Thread> threads = new List<Thread>();
        /// <summary>
        /// Set by Shutdown; Run waits on it last, after endEvent, so the process keeps serving
        /// calls until shutdown is requested.
        /// </summary>
        readonly ManualResetEvent exitEvent = new ManualResetEvent(false);   
        /// <summary>
        /// Marks the end of the conform work. Start sets it when it returns or throws, UpdateStatus
        /// sets it when the components fail or every writer succeeds, and Shutdown sets it when
        /// nothing was configured; Run waits on it first.
        /// </summary>
        readonly ManualResetEvent endEvent = new ManualResetEvent(false);   
        /// <summary>
        /// Mutated by Start, Run, ActuallyDoConfigure and UpdateStatus, and handed out by GetStatus
        /// as this same object.
        /// </summary>
        readonly SubtitleConformStatus status = new SubtitleConformStatus();
        /// <summary>
        /// Filled once by DisassociateOutputFiles with each output media's file list, keyed by
        /// media identifier; GetOutputMedia then removes files from the front of each list as it
        /// hands them out.
        /// </summary>
        private Dictionary<Guid, List<File>> outputFiles = new Dictionary<Guid, List<File>>();
        private ProcessIsolationStub<Conform, ISubtitleConform> stub;
        /// <summary>
        /// Paths deleted at the end of End, after all components have been ended.
        /// </summary>
        List<string> temporaryFiles = new List<string>();

        public Dictionary<Guid, Summary> summaries;

        /// <summary>
        /// Per-media summaries keyed by media identifier; AppendSummaryElement adds the matching
        /// one to each output that has no summary manifest yet, and does nothing while this is
        /// null.
        /// </summary>
        public Dictionary<Guid, Summary> Summaries
        {
            get { return summaries; }
            set { summaries = value; }
        }

        /// <summary>
        /// Writes o.ToString() as the whole content of filename, creating or overwriting it; o must
        /// not be null because ToString is called on it, and Close flushes the text to disk.
        /// </summary>
        public static void DumpObject(string filename, object o)
        {
            var writer = System.IO.File.CreateText(filename);
            writer.WriteLine(o.ToString());
            writer.Close();
        }

        /// <summary>
        /// Blocks the calling thread for the life of the service. After handing this instance to
        /// the stub it waits for endEvent, finishes the job if it is still marked Running, then
        /// waits for exitEvent.
        /// </summary>
        public void Run()
        {
            status.State = SubtitleConformState.Started;
            stub = new ProcessIsolationStub<Conform, ISubtitleConform>();
            stub.Start(this, false);

            endEvent.WaitOne();
            // Start replaces Running with Succeeded or Failed before it signals, and
            // UpdateStatus's failure path sets Failed, so Running here means the signal came from
            // UpdateStatus's success path. End is then run on this thread, and any message it
            // collects turns the result into Failed.
            if (status.State == SubtitleConformState.Running)
            {
                End();        

                if (status.Messages.Count > 0)
                {
                    status.State = SubtitleConformState.Failed;
                }
                else
                {
                    status.State = SubtitleConformState.Succeeded;
                }
                status.Completed = DateTime.Now;
            }

            // Run returns only after Shutdown sets exitEvent, and then only after a further
            // one-second pause.
            exitEvent.WaitOne();
            Thread.Sleep(1000);
        }


        /// <summary>
        /// Serialized forms of GetStatus and GetResult for string-based callers; GetStatusString
        /// therefore also runs UpdateStatus under the lock, and GetResultString also strips the
        /// output file lists.
        /// </summary>
        public string GetStatusString()
        {
            return GetStatus().Serialize();
        }

        public string GetResultString()
        {
            return GetResult().Serialize();
        }

        /// <summary>
        /// Serializes the next chunk from GetOutputMedia, one string per file; when GetOutputMedia
        /// returns null because the list is used up, the caller gets an empty list instead.
        /// </summary>
        public List<string> GetOutputMediaString(Guid mediaIdentifier)
        {
            List<string> pieces = new List<string>();
            List<File> files = GetOutputMedia(mediaIdentifier);
            if (files != null)
                foreach (File piece in files)
                    pieces.Add(piece.Serialize());
            return pieces;
        }

        /// <summary>
        /// The as cast yields null when the deserialized document is not a Composition, and
        /// Configure then stores that null.
        /// </summary>
        public void ConfigureWithString(string assembleString)
        {
            Configure(Document.Deserialize(typeof(Composition), assembleString) as Composition);
        }

        /// <summary>
        /// conform is stored before the configuration is applied, so from then on Shutdown no
        /// longer signals endEvent itself and Start can read the pass numbers.
        /// </summary>
        public void Configure(Composition conform)
        {
            this.conform = conform;
            AssemblyUtils.Initialize();
            AssemblyUtils.FuzzyLumpkins();
            ActuallyDoConfigure(conform);
        }

        private void ActuallyDoConfigure(Composition conform)
        {
            lock (this)
            {
                // The OpenMP thread count is a quarter of the logical processors, rounded up: 8
                // processors give (8 + 3) / 4 = 2, 6 give 2, and 1 gives 1. The variable is set
                // for this process, so only code that reads it afterwards sees the value.
                int totalthreads = (Environment.ProcessorCount + 3) / 4;
                Environment.SetEnvironmentVariable("OMP_NUM_THREADS", totalthreads.ToString());
                // When the current pass equals the total, no work is left: the state becomes
                // Succeeded, input and outputs stay unset, and Start later just signals endEvent.
                bool disableConform = conform.Configuration.CurrentPass == conform.Configuration.TotalPasses;

                if (disableConform)
                {
                    status.State = SubtitleConformState.Succeeded;
                    return;
                }

                // Only the first input is used, as the CML document that DoConform loads;
                // FirstOrDefault leaves input null when there are no inputs.
                input = conform.Inputs.FirstOrDefault();
                outputs = conform.Outputs;
            }

        }

        /// <summary>
        /// Runs the whole conform synchronously on the calling thread and signals endEvent whether
        /// or not any work was done, or an exception ended it, which releases Run.
        /// </summary>
        public void Start()
        {
            // Work runs only while CurrentPass is below TotalPasses; otherwise the state stays as
            // configuration left it and Start only signals endEvent.
            if (conform.Configuration.CurrentPass < conform.Configuration.TotalPasses)
            {
                status.State = SubtitleConformState.Running;

                Obratia.Dib.Result result;
                try
                {
                    result = DoConform();
                }
                catch (Exception e)
                {
                    // The exception still reaches the caller as a fault; the status keeps it.
                    status.State = SubtitleConformState.Failed;
                    status.Messages.Add(e.Message);
                    status.Completed = DateTime.Now;
                    endEvent.Set();
                    throw;
                }
                // A failed result keeps PercentComplete as it was and records the result's details
                // as a message.
                status.State = result.Succeeded() ? SubtitleConformState.Succeeded : SubtitleConformState.Failed;
                if (result.Succeeded())
                    status.PercentComplete = 100;
                else
                    status.Messages.Add(result.GetDetails());
                status.Completed = DateTime.Now;
            }

            endEvent.Set();
        }


        /// <summary>
        /// Joins every worker thread first, so no thread is still running when the components are
        /// ended. Writer messages are added to status; each transcoder's End runs under that
        /// transcoder's lock, and an exception there becomes a message instead of stopping the
        /// loop; messages from the readers' End are discarded.
        /// </summary>
        private void End()
        {
            foreach (Thread thread in threads)
            {
                if (thread != null)
                    thread.Join();
            }

            MessageList messages;
            foreach (SubtitleWriterModel writer in writers)
            {
                writer.End(out messages);
                status.Messages.AddRange(messages);
            }

            foreach (SubtitleTranscoderModel transcoder in transcoders)
            {
                lock (transcoder)
                {
                    try
                    {
                        transcoder.End();
                    }
                    catch (Exception e)
                    {
                        status.Messages.Add(e.Message);
                    }  
                }
            }

            foreach (ReaderModel reader in readers)
            {
                MessageList messageList;
                reader.End(out messageList);
            }

            foreach (string temp in temporaryFiles)
            {
                // File.Delete does nothing for a path that does not exist, but other I/O errors
                // propagate out of End and leave the later paths in place.
                System.IO.File.Delete(temp);
            }
        }

        /// <summary>
        /// Aggregates component state into status, and only while the job is Running and below 100
        /// percent. A message from any transcoder or writer, an errored writer, or a writer stall
        /// coinciding with a reader stall marks the job failed. Otherwise, once at least one writer
        /// exists and all writers report Success, it is marked complete. Both outcomes signal
        /// endEvent.
        /// </summary>
        private void UpdateStatus()
        {
            if (status.State == SubtitleConformState.Running && status.PercentComplete != 100)
            {
                // ready starts false when there are no writers, so an empty writer list can never
                // complete the job here.
                bool ready = writers.Count > 0;
                bool failed = false;

                // Progress figures are minimums across transcoders and writers: a transcoder at 60
                // percent and writers at 40 and 75 percent give 40. The starting values remain
                // when every list is empty.
                int minPercentComplete = 100;
                double minProgress = Double.MaxValue;
                double minDuration = Double.MaxValue;
                int totalFramesPerSecond = 0;

                bool videoStall = false;
                bool audioStall = false;
                bool readAudioStall = false;
                bool readVideoStall = false;
                bool readSubtitleStall = false;
                bool firstPassInProgress = false;

                foreach (SubtitleTranscoderModel transcoder in transcoders)
                {
                    // A non-empty message list from any transcoder marks the conform failed, and
                    // its messages are copied into status.
                    MessageList messages = transcoder.StreamMessages;
                    if (messages != null && messages.Count > 0)
                    {
                        status.Messages.AddRange(messages);
                        failed = true;
                    }

                    if (transcoder.PercentComplete < minPercentComplete)
                        minPercentComplete = transcoder.PercentComplete;

                    if (transcoder.Duration < minDuration)
                        minDuration = transcoder.Duration;

                    if (transcoder.Progress < minProgress)
                        minProgress = transcoder.Progress;

                    // All transcoders are visited before the writer loop, so firstPassInProgress
                    // is final when writers are checked; while it is true, writer progress is left
                    // out of minProgress.
                    firstPassInProgress |= transcoder.IsWritingFirstPassOutput;
                }

                foreach (var writer in writers)
                {
                    MessageList messages = writer.StreamMessages;
                    if (messages != null && messages.Count > 0)
                    {
                        status.Messages.AddRange(messages);
                        failed = true;
                    }

                    videoStall |= writer.VideoStall;
                    audioStall |= writer.AudioStall;

                    if (writer.PercentComplete < minPercentComplete)
                        minPercentComplete = writer.PercentComplete;

                    if (writer.Duration < minDuration)
                        minDuration = writer.Duration;

                    // Some writers (e.g. NULL) indicate a completion percent but no duration.
                    // In that case, we don't want to claim the conform is 100% complete on that basis alone.
                    if (!firstPassInProgress && (writer.Progress < minProgress))
                        minProgress = writer.Progress;

                    // FramesPerSecond reports the sum over writers, not a minimum.
                    totalFramesPerSecond += writer.FramesPerSecond;

                    // ready stays true only if every writer is in Success; a single writer in
                    // Error sets failed.
                    ready = ready && (writer.State == SubtitleRenderState.Success);
                    failed = failed || (writer.State == SubtitleRenderState.Error);
                }

                foreach (ReaderModel reader in readers)
                {
                    readVideoStall |= reader.VideoStall;
                    readAudioStall |= reader.AudioStall;
                    readSubtitleStall |= reader.SubtitleStall;

                }

                // A writer stalled on audio while any reader is stalled on video or audio counts
                // as a failure, and likewise for a video stall. A reader's subtitle stall is
                // collected but takes no part in these checks.
                if ((readVideoStall || readAudioStall) && audioStall)
                {
                    status.Messages.Add("Stalled writing audio (i.e. no video)");
                    failed = true;
                }

                if ((readVideoStall || readAudioStall) && videoStall)
                {
                    status.Messages.Add("Stalled writing video (i.e. no audio)");
                    failed = true;
                }

                status.FramesPerSecond = totalFramesPerSecond;

                // When every component reports 100 percent, the previous PercentComplete, Duration
                // and Progress are kept, and completion is left to the ready branch below.
                if (minPercentComplete < 100)
                {
                    status.PercentComplete = minPercentComplete;
                    status.Duration = minDuration;
                    status.Progress = minProgress;
                }

                if (failed)
                {
                    status.State = SubtitleConformState.Failed;
                    // The same message can arrive from several components or polls; Distinct keeps
                    // one copy of each string, in first-seen order.
                    status.Messages = new MessageList(status.Messages.Distinct());

                    Console.WriteLine("Conform Failed");
                    foreach (SubtitleTranscoderModel xcoder in transcoders)
                    {
                        try
                        {
                            // Each transcoder's SubtitleFileOut is deleted. A failure for one file
                            // is only logged, so the remaining files are still tried.
                            System.IO.File.Delete(xcoder.SubtitleFileOut.LocalPath);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("Couldn't delete 1st pass temp file: " + e.Message);
                        }
                    }

                    endEvent.Set();
                    return;
                }

                // Reader messages are gathered only on success, and any message in status at that
                // point, including one from a reader, turns the result into Failed. Otherwise the
                // state stays Running, which Run later finishes with End.
                if (ready)
                {
                    status.PercentComplete = 100;

                    foreach (ReaderModel reader in readers)
                    {
                        status.Messages.AddRange(reader.Messages);
                    }

                    if (status.Messages.Count() > 0)
                        status.State = SubtitleConformState.Failed;

                    endEvent.Set();
                }
            }
        }

        /// <summary>
        /// Truncate, Pause and Resume pass the request to every reader while holding the instance
        /// lock, so they do not interleave with GetStatus or configuration.
        /// </summary>
        public void Truncate()
        {
            lock (this)
            {
                foreach (ReaderModel mediaReader in readers)
                {
                    mediaReader.Truncate();
                }
            }
        }

        /// <summary>
        /// Before Configure, conform is null and nothing else will signal endEvent, so it is set
        /// here to let Run pass its first wait; exitEvent then lets Run return. After Configure,
        /// Run still needs endEvent from Start or UpdateStatus.
        /// </summary>
        public void Shutdown()
        {
            if (conform == null)
                endEvent.Set();
            exitEvent.Set();
        }

        /// <summary>
        /// Ends the process at once with exit code 0, without waiting for Run, End or the removal
        /// of temporary files.
        /// </summary>
        public void Terminate()
        {
            Environment.Exit(0);
        }

        public bool Pause()
        {
            lock (this)
            {
                foreach (ReaderModel mediaReader in readers)
                {
                    mediaReader.Pause();
                }
            }

            // Returns true whatever the readers do, including when there are none.
            return true;
        }

        public void Resume()
        {
            lock (this)
            {
                foreach (ReaderModel mediaReader in readers)
                {
                    mediaReader.Resume();
                }
            }
        }

        /// <summary>
        /// Creates a new ConformCapability on each call and returns its Enumerate list for kind.
        /// </summary>
        public List<string> CreateComponent(Guid kind)
        {
            ConformCapability conformFactory = new ConformCapability();
            return conformFactory.Enumerate(kind);
        }

        /// <summary>
        /// Both the update and the read happen under the instance lock, but the object returned is
        /// the live status rather than a snapshot, so it can change after the lock is released.
        /// </summary>
        public SubtitleConformStatus GetStatus()
        {
            lock (this)
            {
                UpdateStatus();
                return status;
            }
        }

        /// <summary>
        /// Moves every output's file list into outputFiles and empties Files on the composition, so
        /// GetResult returns outputs without files and GetOutputMedia hands them out separately. It
        /// acts only while outputFiles is empty; an output with no files still adds an empty list,
        /// so later calls do nothing. Two outputs with the same media identifier make
        /// Dictionary.Add throw.
        /// </summary>
        private void DisassociateOutputFiles()
        {
            if (outputFiles.Count == 0)
            {
                foreach (Output output in conform.Outputs)
                {
                    outputFiles.Add(output.Media.Identifier, output.Media.Files.ToList());
                    output.Media.Files.Clear();
                }
            }
        }

        // Add the summary to the output item object
        private void AppendSummaryElement()
        {
            if (this.Summaries == null)
                return;

            // A summary is added only to outputs whose SummaryManifest is null, and only when
            // Summaries has an entry for that output's media identifier; all other outputs are
            // left unchanged.
            foreach (Output output in conform.Outputs)
            {
                if (output.Media.SummaryManifest == null)
                    if (this.Summaries.ContainsKey(output.Media.Identifier))
                    {
                        output.Media.Manifests.Add(this.Summaries[output.Media.Identifier]);
                    }
            }
        }

        /// <summary>
        /// Strips the file lists through DisassociateOutputFiles, then returns the same Composition
        /// object that Configure stored.
        /// </summary>
        public Composition GetResult()
        {
            DisassociateOutputFiles();
            return conform;
        }

        /// <summary>
        /// The transcoder file identifier returns one File for each transcoder that has a
        /// SubtitleFileOut, all at once. Any other identifier pages through outputFiles: 2500 files
        /// come back as 1024, 1024 and 452, then null once the list is empty. An identifier missing
        /// from outputFiles makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public List<File> GetOutputMedia(Guid mediaIdentifier)
        {
            if (mediaIdentifier == Obratia.Soa.Facility.Transcoder.Vocabulary.SubtitleFileOutIdentifier)
            {
                var files = new List<File>();
                foreach (SubtitleTranscoderModel transcoderModel in transcoders)
                {
                    if (transcoderModel.SubtitleFileOut != null)
                        files.Add(new File { Location = new UriField(transcoderModel.SubtitleFileOut) });
                }
                return files;
            }
            else
            {
                DisassociateOutputFiles();
                int chunkSize = outputFiles[mediaIdentifier].Count;

                if (chunkSize == 0)
                {
                    return null;
                }

                // don't return more than 1024 at a time
                if (chunkSize > 1024)
                    chunkSize = 1024;
                // GetRange returns a new list, so removing the same range afterwards does not
                // change what is returned.
                var chunks = outputFiles[mediaIdentifier].GetRange(0, chunkSize);
                outputFiles[mediaIdentifier].RemoveRange(0, chunkSize);
                return chunks;
            }
        }

        #region IProcessIsolation methods

        /// <summary>
        /// Returns the operating-system id of the service process.
        /// </summary>
        public int GetProcessId()
        {
            return System.Diagnostics.Process.GetCurrentProcess().Id;
        }

        // -----------------------------------------------------------------------------

        Composition conform = null;
        /// <summary>
        /// Set by ActuallyDoConfigure from the first input and from the outputs; DoConform reads
        /// both.
        /// </summary>
        Input input = null;
        ObservableCollection<Output> outputs = null;
        String dbPath = null;
        String mxpaPath = null;

        #endregion

        //---------------------------------------------------------------------------
        // DoConform
        //
        public Obratia.Dib.Result DoConform()
        {
            // Turns the CML document into merged caption and subtitle caches and writes every
            // output from them. A load failure surfaces as a SystemException carrying the XML
            // error text, ConformCML errors are returned as results, and an unknown writer
            // identifier throws.
            var cml = new XmlDocument();
            try
            {
                cml.Load(input.Media.Location.ValueString);
            }
            catch (Exception e)
            {
                throw new SystemException("Error reading CML file: " + e.Message);
            }

            // Source file locations in the CML are resolved against this directory through
            // CmlSource.CreateReader.
            var path = new CString(Path.GetDirectoryName(input.Media.Location.ValueString));

            CUltCache seqUltCache = null;
            CSubtitleCache seqSubtitleCache = null;
            Rational64 cacheFrameRate = null;
            bool cacheDropFrame;

            // A failed ConformCML ends the job: its caches would be null, or hold only the segments
            // before the one that failed.
            Obratia.Dib.Result cmlResult = ConformCML(cml, path, out seqUltCache,out seqSubtitleCache, out cacheFrameRate, out cacheDropFrame);
            // On an OK result, cacheFrameRate and cacheDropFrame hold the subtitle rate and
            // drop-frame flag of the first segment's source, and every output below depends on
            // them.
            if (cmlResult.Failed())
                return cmlResult;

            foreach (var outputRecord in outputs)
            {
                // assume single output file
                var uri = new Uri(outputRecord.Media.Location.Value, outputRecord.Media.Files.FirstOrDefault().Location.Value);
                var outputFile = uri.LocalPath;

                // Defect 14039
                double seqStartTime = 0.0;  // for 30 fps
                
                foreach (Selection selection in outputRecord.Writer.Container.Selections)
                {
                    var collection = selection.SelectedCollection;
                    // Every selection is checked; if several starting timecode parameters are
                    // found, the last one read wins, since each assignment overwrites
                    // seqStartTime.
                    if (collection != null && collection.Identifier == Obratia.Soa.Facility.Transcoder.Vocabulary.ClosedCaptionRetimingCollection)
                        {
                            foreach (Parameter parm in collection.Parameters)
                            {
                                if (parm.Identifier == Obratia.Soa.Facility.Transcoder.Vocabulary.ClosedCaptionStartingTimecode)
                                {
                                    // if the value is "Specified Timecode"
                                    if (parm.ValueString == "Specified Timecode")
                                    {
                                        // The specified starting timecode parameter is used only
                                        // when present; without it, seqStartTime keeps its earlier
                                        // value.
                                        Parameter subParm = collection.Parameters.Where(p => p.Identifier == Obratia.Soa.Facility.Transcoder.Vocabulary.ClosedCaptionSpecifiedStartingTimecode).FirstOrDefault();
                                        if (subParm != null)
                                        {
                                            seqStartTime = subParm.GetValueAs<TimeCode>().FromTimeToSeconds();
                                        }
                                    }
                                    else
                                    {
                                        // Any other starting timecode choice reads
                                        // ts:Target/ts:Timecode@time from the CML and parses it
                                        // with the sequence cache's frame rate and drop-frame
                                        // flag; a missing node or attribute leaves seqStartTime
                                        // unchanged.
                                        var root = cml.DocumentElement;
                                        if (root == null)
                                            return new ResultNullPointer();
                                        
                                        var ns = new XmlNamespaceManager(cml.NameTable);
                                        // XPath needs the ts prefix bound to the playlist
                                        // namespace before ts:Target can match; ConformCML uses
                                        // the same binding.
                                        ns.AddNamespace("ts", "Obratia.Soa.Facility.Playlist");

                                        XmlNode targetNode = root.SelectSingleNode("ts:Target", ns);
                                        if (targetNode != null)
                                        {
                                            XmlNode tcNode = targetNode.SelectSingleNode("ts:Timecode", ns);
                                            if (tcNode != null)
                                            {
                                            if (tcNode.Attributes["time"] != null)
                                            {
                                                string s = tcNode.Attributes["time"].Value;
                                                var tc = new TimeCode(cacheFrameRate.ToDouble(), cacheDropFrame);
                                                tc.FromString(s);
                                                seqStartTime = tc.FromTimeToSeconds();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                }

                // Rates close to the NTSC values are snapped to exact rationals: a cache rate of
                // 2997/100 is within 0.01 of 29.97 and becomes 30000/1001; 59.94 becomes
                // 60000/1001 and 23.976 becomes 24000/1001. Any other rate, such as 25/1, is used
                // as it is. The SCC branch does not use this value.
                double seqRateValue = cacheFrameRate.ToDouble();
                Rational64 outputFrameRate;
                if (Math.Abs(seqRateValue - 29.97) < 0.01)
                    outputFrameRate = new Rational64(30000, 1001);
                else if (Math.Abs(seqRateValue - 59.94) < 0.01)
                    outputFrameRate = new Rational64(60000, 1001);
                else if (Math.Abs(seqRateValue - 23.976) < 0.01)
                    outputFrameRate = new Rational64(24000, 1001);
                else
                    outputFrameRate = cacheFrameRate;
                
                // SCC output is always produced at 30000/1001 drop-frame: the output CCiem renders
                // C708 at that rate with output drop-frame set, and an SCC analyzer turns its
                // samples into SCC subtitle samples for the SCC container writer.
                if (outputRecord.Writer.Identifier == Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.ConformSccContainerWriterIdentifier)
                {
                    CCiem outputCiem = null;
                    CreateOutputCiem(SubtitleFormat.C708, 
                                     seqUltCache, 
                                     seqSubtitleCache, 
                                     cacheFrameRate, 
                                     cacheDropFrame, 
                                     new Rational64(30000, 1001), // SCC forcing 
                                     true, 
                                     out outputCiem, 
                                     seqStartTime);
                    

	                var scc_writer = CContainerWriter.Create(new CString(outputFile), ContainerFormat.SCC);
	                var videoProps = new CVideoProperties();
	                videoProps.SetFormat(SubtitleFormat.C708);
	                videoProps.SetFrameRate(new Rational64(30000, 1001)); // override output frame rate
	                videoProps.SetProperty(CodeBookProperty.SccAnalyzer.OutputDropFrame, true);
	                CMetadataAnalyzer sccAnalyzer = CMetadataAnalyzerInventory.CreateInstance(FilterType.SccAnalyzer);
	                sccAnalyzer.SetInputProperties(videoProps);
	                sccAnalyzer.SetOutputFormat(SubtitleFormat.SCC);
	                sccAnalyzer.Begin();

	                var subtitleProps = new CSubtitleProperties();
	                subtitleProps.SetFormat(SubtitleFormat.SCC);
	                // The writer's subtitle time scale is read from the analyzer's output
	                // properties, after the analyzer's Begin has been called.
	                subtitleProps.SetTimeScale(sccAnalyzer.GetOutputProperties().GetTimeScale());
	                scc_writer.SetProperty(ContainerProperty.SccContainerWriter.DropFrame, true);
	                scc_writer.AddSubtitleMedia(subtitleProps);
	                scc_writer.BeginIndex();
	
                    CMediaSample inputSample = null;
                    // The CCiem was already ended inside CreateOutputCiem. ReadSample is called
                    // until it yields null, and each sample goes to the analyzer as a video
                    // sample.
                    outputCiem.ReadSample(ref inputSample);
                    while (inputSample != null)
                    {
                        sccAnalyzer.WriteSample(inputSample as CVideoSample);
                        outputCiem.ReadSample(ref inputSample);
                    }
                    // A null sample follows the last input, marking the end of input before the
                    // analyzer's results are drained.
                    sccAnalyzer.WriteSample(null);

                    CMediaSample outputSample = null;
                    // GetAnalysisResult is called until it yields null; each result is upcast to a
                    // subtitle sample and written to track 0, then a null sample and EndIndex
                    // close the file.
                    sccAnalyzer.GetAnalysisResult(ref outputSample);
                    while (outputSample != null)
                    {
                        CSubtitleSample subtitleSample = CSubtitleSample.Upcast(outputSample);
                        scc_writer.WriteSubtitleSample(0, subtitleSample);
                        sccAnalyzer.GetAnalysisResult(ref outputSample);
			        }
			        scc_writer.WriteSubtitleSample(0, (CSubtitleSample)null);

			        scc_writer.EndIndex();

                }
                else if (outputRecord.Writer.Identifier == Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.ConformMccContainerWriterIdentifier)
                {
                    // MCC output keeps the cache's own drop-frame flag and uses the snapped output
                    // frame rate; the container gets a single video track whose frame rate comes
                    // from the output CCiem.
                    CCiem outputCiem = null;
                    CreateOutputCiem(SubtitleFormat.C708, 
                                     seqUltCache, 
                                     seqSubtitleCache, 
                                     cacheFrameRate, 
                                     cacheDropFrame, 
                                     outputFrameRate, 
                                     cacheDropFrame, 
                                     out outputCiem, 
                                     seqStartTime);
                    
                    CContainerWriter scc_writer = CContainerWriter.Create(new CString(outputFile), ContainerFormat.MCC);
                    CVideoProperties videoProps = new CVideoProperties();
                    videoProps.SetFrameRate(outputCiem.GetFrameRate());
                    videoProps.SetProperty(ContainerProperty.SccContainerWriter.DropFrame, cacheDropFrame);
                    scc_writer.SetProperty(ContainerProperty.SccContainerWriter.DropFrame, cacheDropFrame);
                    scc_writer.AddVideoMedia(videoProps);
                    scc_writer.BeginIndex();
	
                    CMediaSample inputSample = null;
                    outputCiem.ReadSample(ref inputSample);
                    while (inputSample != null)
                    {
                        // Each CCiem sample becomes a new I-type video sample with a third
                        // constructor argument of 0, carrying over the source sample's duration,
                        // metadata and time.
                        CVideoSample outputSample = new CVideoSample(CVideoSample.I, inputSample.GetDuration(), (int)0);
                        CMetadata metadataSet = inputSample.GetMetadata();
                        outputSample.SetMetadata(metadataSet);
                        outputSample.SetTime(inputSample.GetTime());
                        scc_writer.WriteVideoSample(0, outputSample);
                        outputCiem.ReadSample(ref inputSample);
                    }
                    scc_writer.WriteVideoSample(0, (CVideoSample)null);
			        scc_writer.EndIndex();
                }
                else if (outputRecord.Writer.Identifier == Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory.ConformImscContainerWriterIdentifier)
                {
                // IMSC output asks CreateOutputCiem for TTML, which switches the CCiem to the
                // IMSC1 profile, and each resulting sample is written as a subtitle sample to a
                // subtitle document container.
                CCiem outputCiem = null;
                    CreateOutputCiem(SubtitleFormat.TTML, 
                                     seqUltCache, 
                                     seqSubtitleCache, 
                                     cacheFrameRate, 
                                     cacheDropFrame, 
                                     outputFrameRate, 
                                     cacheDropFrame, 
                                     out outputCiem, 
                                     seqStartTime);
                    
                    CContainerWriter writer = CContainerWriter.Create(new CString(outputFile), ContainerFormat.SubtitleDocument);
                CSubtitleProperties subtitleProps = new CSubtitleProperties();
                subtitleProps.SetFormat(SubtitleFormat.TTML);
                // The time scale is the cache rate's numerator: 30000 for 30000/1001, or 25 for
                // 25/1.
                subtitleProps.SetTimeScale(cacheFrameRate.numerator);
                    writer.AddSubtitleMedia(subtitleProps);
                    writer.BeginIndex();
	
                    CMediaSample inputSample = null;
                    outputCiem.ReadSample(ref inputSample);
                    while (inputSample != null)
                    {
                        CSubtitleSample outputSample = CSubtitleSample.Upcast(inputSample);
                        writer.WriteSubtitleSample(0, outputSample);
                        outputCiem.ReadSample(ref inputSample);
                    }
                    writer.WriteSubtitleSample(0, (CSubtitleSample)null);
			        writer.EndIndex();
                }
                else
                {
                    // Outputs earlier in the list have already been written when this is thrown.
                    throw new SystemException("Unknown output container.");
                }
            }

            return new ResultOK();
        }

        /// <summary>
        /// Treats C608, C708, SCC and MCC as caption formats; every other format, TTML among them,
        /// is handled as subtitles by CreateCiem.
        /// </summary>
        private bool IsCaptionFormat(uint format)
        {
            if (format == SubtitleFormat.C608)
                return true;
            if (format == SubtitleFormat.C708)
                return true;
            if (format == SubtitleFormat.SCC)
                return true;
            if (format == SubtitleFormat.MCC)
                return true;
            return false;
        }

        /// <summary>
        /// Builds the reading CCiem for one source. Video rate, video drop-frame and C708 are the
        /// defaults; a source with a subtitle file uses that file's rate, drop-frame flag and
        /// format instead. The four service pairs map each transcoder function output to the
        /// matching callback input, and the result of Begin is returned.
        /// </summary>
        private Obratia.Dib.Result CreateCiem(CmlSource source, out CCiem ciem)
        {
            Rational64 rate = source.GetVideoFrameRate();
            bool dropFrame = source.IsVideoDropFrame();
            uint format = SubtitleFormat.C708;
            if (!CString.IsNullOrEmpty(source.GetSubtitleLocation()))
            {
                rate = source.GetSubtitleFrameRate();
                dropFrame = source.IsSubtitleDropFrame();
                format = source.GetSubtitleFormat();
            }
    
            ciem = new CCiem();
            ciem.SetFormat(format);
            // Only formats outside IsCaptionFormat set SourceIsCaptions to false; caption formats
            // leave the property as the CCiem has it.
            if (!IsCaptionFormat(format))
            {
                ciem.SetProperty(CodeBookProperty.CiemAnalyzer.SourceIsCaptions, false);
            }
            ciem.SetFrameRate(rate);
            
            // internal
            ciem.SetProperty(PropertyName.Create("InputDropFrame"), dropFrame);
            ciem.SetProperty(CodeBookProperty.CiemAnalyzer.EnableCaptionOutput, true);
    
            // for compute better time code
            ciem.SetProperty(CodeBookProperty.CiemAnalyzer.StartingTimecodeMode, CodeBookProperty.CiemAnalyzer.StartingTimecodeMode_FromPrimary); // 1
            CCiemConfiguration config = ciem.GetConfiguration();
            // set up 1:1 mappings
            config.SetTranscoderInputService(0, (byte)TranscoderFunction.TF_AdmVideoReadyOutput);
            config.SetTranscoderOutputService(0, (byte)TranscoderCallback.TC_AdmVideoReadyInput);
            config.SetTranscoderInputService(1, (byte)TranscoderFunction.TF_AdmMetadataReadyOutput);
            config.SetTranscoderOutputService(1, (byte)TranscoderCallback.TC_AdmMetadataReadyInput);
            config.SetTranscoderInputService(2, (byte)TranscoderFunction.TF_AdmUltReadyOutput);
            config.SetTranscoderOutputService(2, (byte)TranscoderCallback.TC_AdmUltReadyInput);
            config.SetTranscoderInputService(3, (byte)TranscoderFunction.TF_AdmSubtitleReadyOutput);
            config.SetTranscoderOutputService(3, (byte)TranscoderCallback.TC_AdmSubtitleReadyInput);

            // pass extension to ciem for writing metadata
            ciem.AddExtension(source.GetExtension());

            return ciem.Begin();
        }

        /// <summary>
        /// Restamps one sample and writes it to the CCiem. The first call takes the sample's own
        /// timecode metadata when it has some, otherwise keeps tc as given, and sets both the
        /// running time and the CCiem start timecode from it. Every call then replaces the sample's
        /// timecode and time with tc at the running time, so samples become contiguous, each
        /// starting where the previous one's composition duration ended.
        /// </summary>
        private Obratia.Dib.Result ProcessSample(CMediaSample sample,
                                                    CCiem ciem,
                                                    ref bool firstTc,
                                                    ref CTimeCode tc,
                                                    ref long time,
                                                    Rational64 frameRate)
        {
            // A sample without metadata gets an empty set, so the timecode element can still be
            // added below.
            CMetadata outputMetadata = sample.GetMetadata();
            if (outputMetadata == null)
            {
                outputMetadata = new CMetadata();
                sample.SetMetadata(outputMetadata);
            }

            if (firstTc)
            {
                CTimeCodeMetadata timecodeMetadata = null;
                using (CMetadataElement element = outputMetadata.GetElement(MetadataType.TimeCode))
                {
                    timecodeMetadata = CTimeCodeMetadata.Upcast(element);
                }

                // tc is replaced by a new timecode from the metadata at frameRate; the caller's
                // variable sees the new object through ref.
                if (timecodeMetadata != null)
                    tc = timecodeMetadata.GetTimeCode(frameRate);

                time = tc.GetTime();

                ciem.SetStartTimecode(tc);

                firstTc = false;
            }

            tc.FromTime(time);
            CTimeCodeMetadata newTimecodeMetadata = new CTimeCodeMetadata();
            newTimecodeMetadata.SetTimeCode(tc);

            // The existing timecode element is removed before the new one is added, so the
            // rewritten timecode takes the place of the original.
            outputMetadata.RemoveElement(CTimeCodeMetadata.Type);
            outputMetadata.AddElement(newTimecodeMetadata);

            sample.SetTime(tc.GetTime());

            Console.WriteLine("ciem->WriteSample time=" + sample.GetTime() + " tc=" + TCDebug(tc));

            Obratia.Dib.Result sampleResult = ciem.WriteSample(sample);

            // time advances even when WriteSample fails, and the write result is returned to the
            // caller.
            time += sample.GetCompositionDuration();

            return sampleResult;
        }

        /// <summary>
        /// Reads one source to its end and leaves the CCiem's caches on the source. The subtitle
        /// file is read when present, otherwise the video file. Video track 0 goes through an
        /// MplConverter with default timecode, ancillary, C708 and C608 deformatters, and every
        /// converted sample goes to ProcessSample; subtitle samples go to ProcessSample directly;
        /// audio data is read and discarded.
        /// </summary>
        private Obratia.Dib.Result ReadSource(CmlSource source, CCiem ciem)
        {
            bool subtitleSource = true;
            CString ccmedia = source.GetSubtitleLocation();
            if (CString.IsNullOrEmpty(ccmedia))
            {
                ccmedia = source.GetVideoLocation();
                subtitleSource = false;
            }

            CContainerReader reader = source.CreateReader(ccmedia);

            reader.BeginIndex();

            CMediaFilter metadataReader = null;
            if (reader.GetVideoMediaCount() > 0)
            {
                metadataReader = CMetadataConverterInventory.CreateInstance(FilterType.MplConverter);
                if (metadataReader == null)
                {
                    return new ResultError();
                }
                metadataReader.SetProperty(CodeBookProperty.MplConverter.InsertDefaultTimeCodeDeformatters, true);
                metadataReader.SetProperty(CodeBookProperty.MplConverter.InsertDefaultAncillaryDeformatters, true);
                metadataReader.SetProperty(CodeBookProperty.MplConverter.InsertDefaultC708Deformatters, true);
                metadataReader.SetProperty(CodeBookProperty.MplConverter.InsertDefaultC608Deformatters, true);

                var format = reader.GetVideoProperties(0);
                metadataReader.AddInputMedia(format);
                metadataReader.Begin();
            }
            reader.WaitForMedia(1000);

            // Timecodes use the subtitle file's rate when that file is read and the video rate
            // otherwise, while drop-frame always comes from the source's start timecode.
            Rational64 frameRate = source.GetVideoFrameRate();
            if (subtitleSource)
            {
                frameRate = source.GetSubtitleFrameRate();
            }

            bool firstTc = true;
            var tc = new CTimeCode(frameRate.numerator, frameRate.denominator, source.GetStartTC().IsDropFrame());
            CString initialTC = null;
            reader.GetProperty(ContainerProperty.Container.TimeCode, out initialTC);

            // A container timecode property, when present, becomes the starting timecode;
            // ProcessSample may still replace it from the first sample's metadata.
            if (initialTC != null)
            {
                tc.FromString(initialTC);
            }

            long time = 0;
            // The loop ends after the first full pass over video, audio and subtitle tracks in
            // which no sample is read.
            bool hadSample = true;
            while (hadSample)
            {
                hadSample = false;
                for (int i = 0; i < reader.GetVideoMediaCount(); i++)
                {
                    if (reader.IsVideoReady(i))
                    {
                        CVideoSample video;
                        reader.ReadVideoSample(i, out video);
                        if (video != null)
                        {
                            hadSample = true;

                            reader.ReadVideoData(i, video);
                            reader.ReadVideoMetadata(i, video);

                            // Only the first video track feeds the converter; samples from other
                            // video tracks are read but not used.
                            if (i == 0)
                            {
                                if (metadataReader != null)
                                {
                                    metadataReader.WriteSample(0, video);

                                    CMediaSample converted;
                                    metadataReader.ReadSample(0, out converted);
                                    while (converted != null)
                                    {
                                        ProcessSample(converted, ciem, ref firstTc, ref tc, ref time, frameRate);
                                        metadataReader.ReadSample(0, out converted);
                                    }
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < reader.GetAudioMediaCount(); i++)
                {
                    if (reader.IsAudioReady(i))
                    {
                        CAudioSample audio = null;
                        reader.ReadAudioSample(i, out audio);
                        if (audio != null)
                        {
                            hadSample = true;
                            reader.ReadAudioData(i, audio);
                        }
                    }
                }

                for (int i = 0; i < reader.GetSubtitleMediaCount(); i++)
                {
                    if (reader.IsSubtitleReady(i))
                    {
                        CSubtitleSample subtitle = null;
                        reader.ReadSubtitleSample(i, out subtitle);
                        if (subtitle != null)
                        {
                            hadSample = true;
                            reader.ReadSubtitleData(i, subtitle);
                            ProcessSample(subtitle, ciem, ref firstTc, ref tc, ref time, frameRate);
                        }
                    }
                }
            }

            if (metadataReader != null)
            {
                metadataReader.End();
            }

            reader.EndIndex();

            // The caches are stored on the source, so ConformCML reads them back and later
            // segments of the same source skip reading.
            CUltCache ultCache = ciem.GetUltCache();
            source.SetUltCache(ultCache);
            CSubtitleCache subtitleCache = ciem.GetSubtitleCache();
            source.SetSubtitleCache(subtitleCache);
            return new ResultOK();
        }

        /// <summary>
        /// Turns a timecode string into a file-name form: 01:00:00;00 becomes 01.00.00.00.
        /// </summary>
        private string TCFileName(CTimeCode tc)
        {
            return tc.ToString().GetChars().Replace(":", ".").Replace(";", ".");
        }
        /// <summary>
        /// Debug form: the timecode string followed by its time, then its time scale and duration
        /// in parentheses.
        /// </summary>
        private string TCDebug(CTimeCode tc)
        {
            string chars = tc.ToString().GetChars();
            chars += " " + tc.GetTime() + " (" + tc.GetTimeScale() + "/" + tc.GetDuration() + ")";
            return chars;
        }

        /// <summary>
        /// Builds the sequence caches from the CML. Each ts:Source with a video or subtitle file
        /// becomes a CmlSource and is indexed; then each ts:Segment with a ts:Video child is
        /// trimmed from its source's caches between head and tail, shifted to its place in the
        /// sequence and appended. The out values start as 30000/1001 drop-frame with null caches
        /// and are replaced from the first segment's source.
        /// </summary>
        private Obratia.Dib.Result ConformCML(XmlDocument cml,
                                                 CString path,
                                                 out CUltCache sequenceCCCache,
                                                 out CSubtitleCache sequenceSubtitleCache,
                                                 out Rational64 cacheFrameRate,
                                                 out bool cacheDropFrame)
        {
            sequenceCCCache = null;
            sequenceSubtitleCache = null;
            cacheFrameRate = new Rational64(30000, 1001);
            cacheDropFrame = true;

            if (cml == null)
                return new ResultNullPointer();
            
            var cmlSources = new List<CmlSource>();
            var root = cml.DocumentElement;
            if (root == null)
                return new ResultNullPointer();

            var ns = new XmlNamespaceManager(cml.NameTable);
            ns.AddNamespace("ts", "Obratia.Soa.Facility.Playlist");

            // Each source needs an identifier attribute; its video file comes from
            // ts:File@location and its subtitle file from ts:Subtitle/ts:File@location. A source
            // with neither is skipped.
            foreach (XmlNode element in root.SelectNodes("ts:Source", ns))
            {
                CString id = new CString(((XmlNode)element).Attributes["identifier"].Value);
                CString videoFile = null;
                CString subtitleFile = null;

                XmlNode child = element.SelectSingleNode("ts:File", ns);
                if (child != null)
                {
                    videoFile = new CString(child.Attributes["location"].Value);
                }

                child = element.SelectSingleNode("ts:Subtitle", ns);
                if (child != null)
                {
                    XmlNode file = child.SelectSingleNode("ts:File", ns);
                    if (file != null)
                    {
                        subtitleFile = new CString(file.Attributes["location"].Value);
                    }
                }

                if (videoFile != null || subtitleFile != null)
                {
                    Console.WriteLine("cml source id=" + id.GetChars() + " videoFile=" + (videoFile != null ? videoFile.GetChars() : "null") + " subtitleFile=" + (subtitleFile != null ? subtitleFile.GetChars() : "null"));
                    var cmlSource = new CmlSource(id, videoFile, subtitleFile, path);
                    cmlSources.Add(cmlSource);
                }
            }

            // Having no usable source at all produces an error result rather than an exception.
            if (cmlSources.Count() == 0)
            {
                return new ResultError();
            }

            // Indexing exceptions are rethrown as SystemException naming the source, and a source
            // whose duration is 0 or negative after indexing also throws, so every listed source
            // must be readable even if no segment refers to it.
            foreach (var cmlSource in cmlSources)
            {
                CString id = cmlSource.GetIdentifier();

                try
                {
                    cmlSource.Index();
                }
                catch (Exception e)
                {
                    throw new SystemException("Error indexing source " + id.GetChars() + " Details: " + e.Message);
                }

                double duration = cmlSource.GetDuration();
                CTimeCode startTc = cmlSource.GetStartTC();
                startTc.ToString(); // seems to fix up dropframe in string from start tc.

                Console.WriteLine("source id=" + id.GetChars() + " duration=" + duration + " startTc=" + TCDebug(startTc));
                
                if (duration <= 0)
                {
                    throw new SystemException("Duration 0 for source: " + id.GetChars());
                }
            }

            Console.WriteLine("\n\nSEQUENCE:");

            // A missing ts:Sequence element produces an error result.
            var seqNode = root.SelectSingleNode("ts:Sequence", ns);
            if (seqNode == null)
            {
                return new ResultError();
            }

            // startTC and seqStartTime track the sequence position; seqStartTime, in seconds,
            // drives the retiming, while startTC is only advanced and logged.
            var startTC = new CTimeCode();
            double seqStartTime = 0;
            var segmentNodes = seqNode.SelectNodes("ts:Segment", ns);
            int segmentIndex = 0;

            bool firstSegment = true;
            // Segments without a ts:Video child are skipped and do not advance the sequence
            // position or segmentIndex.
            foreach (var segmentNode in segmentNodes)
            {
                var node = ((XmlNode)segmentNode).SelectSingleNode("ts:Video", ns);
                if (node != null)
                {
                    CString source = new CString(node.Attributes["source"].Value);
                    if (source == null)
                        return new ResultError();

                    CmlSource cmlSource = null;

                    // The segment's source attribute is matched case-insensitively against the
                    // source identifiers, and the first match wins; an unknown source produces an
                    // error result.
                    foreach (var cs in cmlSources)
                    {
                        var sourceid = cs.GetIdentifier();
                        if (sourceid != null && sourceid.EqualsIgnoreCase(source))
                        {
                            cmlSource = cs;
                            break;
                        }
                    }

                    if (cmlSource == null)
                    {
                        return new ResultError();
                    }

                    if (firstSegment)
                    {
                        // On the first segment seqStartTime is still 0, so startTC starts at zero
                        // time with the source's video rate and drop-frame flag.
                        startTC = new CTimeCode(cmlSource.GetVideoFrameRate().numerator, cmlSource.GetVideoFrameRate().denominator, cmlSource.IsVideoDropFrame());
                        startTC.FromTime((long)(seqStartTime * (double)cmlSource.GetVideoFrameRate().numerator));
                        firstSegment = false;
                    }
                    startTC.ToString(); // just to get the DF set correctly in the timecode.

                    Console.WriteLine("\nsequence tc=" + TCDebug(startTC) + " time=" + seqStartTime);

                    bool tailSet = false;

                    // GetStartTC returns a new object on each call, so head and tail can be
                    // changed without altering the source's start.
                    CTimeCode head = cmlSource.GetStartTC();
                    CTimeCode tail = cmlSource.GetStartTC();

                    XmlNode elementNode = node.SelectSingleNode("ts:Head", ns);
                    if (elementNode != null)
                    {
                        var editNode = elementNode.SelectSingleNode("ts:Edit", ns);
                        if (editNode != null)
                        {
                            // mode defaults to absolute when the attribute is missing. absolute
                            // sets head to the given timecode; relative parses it as an offset and
                            // adds the source start, so 00:00:10:00 on a source starting at
                            // 01:00:00:00 gives 01:00:10:00. Any other mode, or an empty time with
                            // either mode, returns ResultNotImplemented.
                            CString mode = new CString("absolute");
                            if (editNode.Attributes["mode"] != null)
                                mode = new CString(editNode.Attributes["mode"].Value);
                            CString timeString = new CString(editNode.Attributes["time"].Value);
                            if (mode.EqualsIgnoreCase("absolute") && !CString.IsNullOrEmpty(timeString))
                            {
                                head.FromString(timeString);
                            }
                            else if (mode.EqualsIgnoreCase("relative") && !CString.IsNullOrEmpty(timeString))
                            {
                                head.FromString(timeString);
                                head = head.__Add__(cmlSource.GetStartTC()); // and the source start TC

                            }
                            else
                            {
                                return new ResultNotImplemented();
                            }
                        }
                    }

                    elementNode = node.SelectSingleNode("ts:Tail", ns);
                    if (elementNode != null)
                    {
                        var editNode = elementNode.SelectSingleNode("ts:Edit", ns);
                        if (editNode != null)
                        {
                            // An absolute tail is taken as given. A relative tail counts back from
                            // the source's end: with a start of 01:00:00:00, a 60-second duration
                            // and a time of 00:00:10:00, tail is 01:00:50:00. Other modes or an
                            // empty time return ResultNotImplemented.
                            CString mode = new CString("absolute");
                            if (editNode.Attributes["mode"] != null)
                                mode = new CString(editNode.Attributes["mode"].Value);
                            CString timeString = new CString(editNode.Attributes["time"].Value);
                            if (mode.EqualsIgnoreCase("absolute") && !CString.IsNullOrEmpty(timeString))
                            {
                                tail.FromString(timeString);
                                tailSet = true;
                            }
                            else if (mode.EqualsIgnoreCase("relative") && !CString.IsNullOrEmpty(timeString))
                            {
                                tail = cmlSource.GetStartTC();

                                // Plus the duration of the clip into the tail time
                                double duration = cmlSource.GetDuration();
                                tail.AddTime((long)(duration * tail.GetTimeScale()));

                                // Now get the relative time specified in the tail element
                                CTimeCode relTC = cmlSource.GetStartTC();
                                relTC.FromString(timeString);
                                tail.AddTime(relTC.GetTime() * -1);
                                tailSet = true;
                            }
                            else
                            {
                                return new ResultNotImplemented();
                            }
                        }
                    }
                    // With no tail edit, tail is the end of the source: the start plus the
                    // duration in seconds times the timecode's time scale.
                    if (!tailSet)
                    {
                        tail = cmlSource.GetStartTC();
                        // check timebase here.
                        double duration = cmlSource.GetDuration();
                        tail.AddTime((long)(duration * tail.GetTimeScale()));
                    }

                    // h and t are the string forms of head and tail, used to build trimStart and
                    // trimEnd with the same time scale, duration and drop-frame setting.
                    CString h = head.ToString();
                    CString t = tail.ToString();
                    Console.WriteLine("segment " + segmentIndex + " src=" + source.GetChars() + " startTc=" + TCDebug(cmlSource.GetStartTC()) + " duration=" + cmlSource.GetDuration() +
                        ", head=" + TCDebug(head) + " tail=" + TCDebug(tail));

                    CUltCache segUltCache = cmlSource.GetUltCache();
                    CSubtitleCache segSubtitleCache = cmlSource.GetSubtitleCache();
                    // A source is read only for its first segment; later segments of the same
                    // source find the caches that ReadSource stored on it.
                    if (segUltCache == null)
                    {
                        CCiem ciem;
                        CreateCiem(cmlSource, out ciem);
                        if (ciem == null)
                        {
                            return new ResultNullPointer();
                        }
                        ReadSource(cmlSource, ciem);
                        segUltCache = cmlSource.GetUltCache();
                        segSubtitleCache = cmlSource.GetSubtitleCache();
                    }

                    // Trim and timing adjustment are applied to caches constructed from the
                    // source's caches rather than to the source's own objects.
                    var trimUltCache = new CUltCache(segUltCache);
                    var trimSubCache = new CSubtitleCache(segSubtitleCache);

                    // apply trim
                    CTimeCode trimStart = new CTimeCode(head.GetTimeScale(), head.GetDuration(), head.IsDropFrame());
                    trimStart.FromString(h);

                    CTimeCode trimEnd = new CTimeCode(tail.GetTimeScale(), tail.GetDuration(), tail.IsDropFrame());
                    trimEnd.FromString(t);

                    Console.WriteLine("original head=" + TCDebug(trimStart) + " tail=" + TCDebug(trimEnd));

                    // When subtitle and video differ in rate or drop-frame, head and tail are
                    // moved to the subtitle rate: whole hours convert exactly and only the
                    // remainder is scaled. A head at 3610 s on a 24000 scale is time 86,640,000;
                    // hrs is 1 and hrFrames 86,400,000, the remaining 240,000 scales to 300,000 on
                    // a 30000 scale, and adding 3600 × 30000 = 108,000,000 gives 108,300,000.
                    if (cmlSource.GetSubtitleFrameRate() != cmlSource.GetVideoFrameRate() || cmlSource.IsVideoDropFrame() != cmlSource.IsSubtitleDropFrame())
                    {
                        // The SMPTE approx process of timecode does not handle composite rates.
                        // This code goes from base frames to hours, minutes seconds, subframes then back again.
                        int hrs = (int) Math.Floor(head.GetTime() / head.GetTimeScale() / 3600.0);
                        long hrFrames = hrs * 3600 * head.GetTimeScale();
                        long sourceHrFrames = hrs * 3600 * cmlSource.GetSubtitleFrameRate().numerator;
                        // subFrame = BaseFrame * CaptionRateNumerator / CaptionRateTimescale;
                        trimStart = new CTimeCode(cmlSource.GetSubtitleFrameRate().numerator, cmlSource.GetSubtitleFrameRate().denominator, cmlSource.IsSubtitleDropFrame());
                        trimStart.FromTime((long)((head.GetTime() - hrFrames) * (long)cmlSource.GetSubtitleFrameRate().numerator / (double)head.GetTimeScale()));
                        trimStart.AddTime(sourceHrFrames);

                        trimEnd = new CTimeCode(cmlSource.GetSubtitleFrameRate().numerator, cmlSource.GetSubtitleFrameRate().denominator, cmlSource.IsSubtitleDropFrame());
                        trimEnd.FromTime((long)((tail.GetTime() - hrFrames) * (long)cmlSource.GetSubtitleFrameRate().numerator / (double)tail.GetTimeScale()));
                        trimEnd.AddTime(sourceHrFrames);
                    }

                    Console.WriteLine("adjusted head=" + TCDebug(trimStart) + " tail=" + TCDebug(trimEnd));

                    trimUltCache.Trim(trimStart, trimEnd);
                    trimSubCache.Trim(trimStart, trimEnd);
                    // totalTime shifts the trimmed data so that the head lands at the current
                    // sequence time: a head at 3600 s with seqStartTime 0 gives -3600, and a
                    // following segment whose head is at 3650 s after 30 s of sequence gives
                    // -3620.
                    double sourceStartOffset = (double)head.GetTime() / (double)head.GetTimeScale();
                    double totalTime = -sourceStartOffset + seqStartTime;

                    Console.WriteLine("source start offset=" + sourceStartOffset + ", sequenceTime=" + seqStartTime + ", total offset=" + totalTime);

                    // timeAdjust is true only when the head's rate is within 0.01 of 23.976, and
                    // only the caption cache adjustment receives it.
                    bool timeAdjust = Math.Abs(head.GetFrameRate() - 23.976) < 0.01; // Defect 15498/40

                    trimUltCache.ApplyTimingAdjustment(1, totalTime, 0, timeAdjust);

                    trimSubCache.ApplyTimingAdjustment(1, totalTime, 0);

                    // The first segment creates the sequence caches from its trimmed caches and
                    // fixes cacheFrameRate and cacheDropFrame from its source's subtitle settings;
                    // later segments are appended without any rate comparison.
                    if (sequenceCCCache == null)
                    {
                        sequenceCCCache = new CUltCache(trimUltCache);
                        sequenceSubtitleCache = new CSubtitleCache(trimSubCache);
                        cacheFrameRate = cmlSource.GetSubtitleFrameRate();
                        cacheDropFrame = cmlSource.IsSubtitleDropFrame();
                    }
                    else
                    {
                        sequenceCCCache.Append(trimUltCache);
                        sequenceSubtitleCache.Append(trimSubCache);
                    }

                    // The segment's active length is tail minus head, and the value named rate
                    // holds it in seconds: head 01:00:00:00 and tail 01:00:30:00 give 30, which
                    // moves seqStartTime to the next segment's start.
                    CTimeCode d = tail.__Subtract__(head);
                    double rate = (double)d.GetTime() / (double)d.GetTimeScale();
                    Console.WriteLine("segment activeDuration=" + TCDebug(d) + " =" + rate);
                    startTC = startTC.__Add__(d);
                    seqStartTime += rate;

                    segmentIndex++;
                }
            }

            // A sequence in which no segment produced caches yields an error result.
            if (sequenceCCCache == null)
            {
                return new ResultError();
            }

            Console.WriteLine("\nsequence end tc=" + TCDebug(startTC) + " time=" + seqStartTime);

            return new ResultOK();
        }

        /// <summary>
        /// Builds a CCiem that renders the merged caches in outputFormat. SourceIsCaptions follows
        /// whether the caption cache has entries, and having both caches empty throws. Begin runs,
        /// the caches are planted, and the result of End is returned, after which DoConform reads
        /// samples from the ended CCiem.
        /// </summary>
        private Obratia.Dib.Result CreateOutputCiem(uint outputFormat, CUltCache ultCache, CSubtitleCache subtitleCache, Rational64 sourceRate, bool sourceDrop,
                                                        Rational64 outputRate, bool outputDrop, out CCiem ciem, double startTime)
        {
            ciem = new CCiem();
            ciem.SetFormat(outputFormat);

            if (ultCache.GetCount() == 0)
            {
                if (subtitleCache.GetCount() == 0)
                    throw new SystemException("No captions or subtitles are in the output sequence.");
                ciem.SetProperty(CodeBookProperty.CiemAnalyzer.SourceIsCaptions, false);
            }
            else
            {
                ciem.SetProperty(CodeBookProperty.CiemAnalyzer.SourceIsCaptions, true);
            }

            ciem.SetFrameRate(sourceRate);

            // Internal property
            ciem.SetProperty(PropertyName.Create("InputDropFrame"), sourceDrop);
            // The output rate reaches the CCiem as two separate numerator and denominator
            // properties, alongside the source rate set above.
            ciem.SetProperty(PropertyName.Create("OutputFrameRate.numerator"), outputRate.numerator);
            ciem.SetProperty(PropertyName.Create("OutputFrameRate.denominator"), outputRate.denominator);

            ciem.SetProperty(CodeBookProperty.SccAnalyzer.OutputDropFrame, outputDrop);

            // Defect 14039
            ciem.SetProperty(CodeBookProperty.CiemAnalyzer.StartingTimecodeMode, CodeBookProperty.CiemAnalyzer.StartingTimecodeMode_None); // this sets starting time to 0.

            // StartFrame is the start time counted in frames of the source rate, rounded to
            // nearest by adding 0.5. For non-drop 29.97 or 59.94, and for 23.976 regardless of
            // drop-frame, it is scaled by 1.001 to count at the nominal rate: 3600 s at 30000/1001
            // is 107,892.1 frames, and times 1.001 that is 108,000, the frame count of 01:00:00:00
            // in non-drop timecode.
            double value = sourceRate.ToDouble();
            double st = startTime * value;
            if (!outputDrop && (Math.Abs(value - 29.97) < 0.01 || Math.Abs(value - 59.94) < 0.01))
            {
                st = st * 1.001;
            }
            else if (Math.Abs(value - 23.976) < 0.01)
            {
                st = st * 1.001;
            }

            ciem.SetProperty(PropertyName.Create("StartFrame"), (long)(st + 0.5));
            // The unscaled start time in seconds is passed separately as the caption ripple
            // timecode.
            ciem.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionRippleTimecode, startTime);

            // TTML output is IMSC1, set before the ciem begins.
            if (outputFormat == SubtitleFormat.TTML)
            {
                ciem.SetProperty(PropertyName.Create("EnableTtmlOutput"), true);
                ciem.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTtmlProfile, (int)TTMLProfile.TTML_ProfileIMSC1);
            }
            else
                ciem.SetProperty(CodeBookProperty.CiemAnalyzer.EnableCaptionOutput, true);


            CCiemConfiguration config = ciem.GetConfiguration();

            // set up 1:1 mappings
            config.SetTranscoderInputService(0, (byte)TranscoderFunction.TF_AdmVideoReadyOutput);
            config.SetTranscoderOutputService(0, (byte)TranscoderCallback.TC_AdmVideoReadyInput);
            config.SetTranscoderInputService(1, (byte)TranscoderFunction.TF_AdmMetadataReadyOutput);
            config.SetTranscoderOutputService(1, (byte)TranscoderCallback.TC_AdmMetadataReadyInput);
            config.SetTranscoderInputService(2, (byte)TranscoderFunction.TF_AdmUltReadyOutput);
            config.SetTranscoderOutputService(2, (byte)TranscoderCallback.TC_AdmUltReadyInput);
            config.SetTranscoderInputService(3, (byte)TranscoderFunction.TF_AdmSubtitleReadyOutput);
            config.SetTranscoderOutputService(3, (byte)TranscoderCallback.TC_AdmSubtitleReadyInput);


            // A failed Begin is returned before the caches are planted or End is called.
            Obratia.Dib.Result result = ciem.Begin();
            if (result.Failed())
            {
                return result;
            }
            // Since we can't write caption samples, we'll plant the ult cache and the subtitle cache in the ciem.
            CUltCache outputUlt = new CUltCache(ultCache);
            CSubtitleCache outputSub = new CSubtitleCache(subtitleCache);
            ciem.SetUltCache(outputUlt);
            ciem.SetSubtitleCache(outputSub);
            result = ciem.End();

            return result;
        }


        /// <summary>
        /// Describes one CML source: its file names, rates, drop-frame flags, start timecode and
        /// duration, which Index fills in, plus the caption and subtitle caches that ReadSource
        /// stores. Rates default to 30000/1001 drop-frame and the format to C708 until Index
        /// replaces them.
        /// </summary>
        class CmlSource
        {
            CString id;
            CString video;
            CString subtitle;
            CString path;
            double duration;
            Rational64 videoFrameRate;
            Rational64 subtitleFrameRate;
            bool videoDropFrame;
            bool subtitleDropFrame;
            /// <summary>
            /// start stays null until Index sets it, so GetStartTC can only be used after Index.
            /// </summary>
            CTimeCode start;

            CContainerReader reader = null;

            CUltCache ultCache = null;
            CSubtitleCache subtitleCache = null;
            uint subtitleFormat;
            CMediaPropertiesExtension extension = null;

            public CmlSource(CString id, CString video, CString subtitle, CString path)
            {
                this.id = id;
                this.video = video;
                this.subtitle = subtitle;
                this.path = path;

                duration = 0;
                videoFrameRate = new Rational64(30000, 1001);
                videoDropFrame = true;
                subtitleFrameRate = new Rational64(30000, 1001);
                subtitleDropFrame = true;
                reader = null;
                ultCache = null;
                subtitleCache = null;
                subtitleFormat = SubtitleFormat.C708;
                extension = null;
            }

            public CString GetIdentifier()
            {
                return id;
            }

            public CString GetVideoLocation()
            {
                return video;
            }

            public CString GetSubtitleLocation()
            {
                return subtitle;
            }           

            public CMediaPropertiesExtension GetExtension()
            {
                return extension;
            }

            /// <summary>
            /// Returns a new timecode with the same scale, duration, drop-frame flag and time as
            /// start, so callers may modify it freely.
            /// </summary>
            public CTimeCode GetStartTC()
            {
                CTimeCode tmp = new CTimeCode(start.GetTimeScale(), start.GetDuration(), start.IsDropFrame());
                tmp.FromTime(start.GetTime());
                return tmp;
            }

            public Rational64 GetVideoFrameRate()
            {
                return videoFrameRate;
            }

            public Rational64 GetSubtitleFrameRate()
            {
                return subtitleFrameRate;
            }

            public uint GetSubtitleFormat()
            {
                return subtitleFormat;
            }

            public double GetDuration()
            {
                return duration;
            }

            public CUltCache GetUltCache()
            {
                return ultCache;
            }

            public void SetUltCache(CUltCache cache)
            {
                ultCache = cache;
            }

            public CSubtitleCache GetSubtitleCache()
            {
                return subtitleCache;
            }

            public void SetSubtitleCache(CSubtitleCache cache)
            {
                subtitleCache = cache;
            }


            public bool IsVideoDropFrame()
            {
                return videoDropFrame;
            }

            public bool IsSubtitleDropFrame()
            {
                return subtitleDropFrame;
            }

            /// <summary>
            /// Resolves file against the CML directory given at construction.
            /// </summary>
            public CContainerReader CreateReader(CString file)
            {
                return CContainerReader.Create(new CContainerDirectoryContext(path, file));
            }

            /// <summary>
            /// Reads media properties once; a later call returns OK at once because reader is
            /// already set. A video file, if any, sets both rates, drop-frame, start timecode,
            /// duration and extension from its first video track. A subtitle file then replaces
            /// reader and may override those values. Failures to open throw, while missing tracks
            /// or a zero duration return error results.
            /// </summary>
            public Obratia.Dib.Result Index()
            {
                if (reader != null)
                {
                    return new ResultOK();
                }

                bool found = false;
                if (!CString.IsNullOrEmpty(video))
                {
                    reader = CreateReader(video);
                    if (reader == null)
                    {
                        throw new SystemException("Error creating reader for: " + video.GetChars());
                    }

                    var result = reader.BeginIndex();
                    if (result.Failed())
                    {
                        throw new SystemException("Error creating reader for: " + video.GetChars() + " Details: " + result.GetDetails());
                    }

                    CVideoProperties videoProperties = reader.GetVideoProperties(0);
                    if (videoProperties == null)
                    {
                        return new ResultError();
                    }

                    found = true;

                    videoFrameRate = videoProperties.GetFrameRate();
                    subtitleFrameRate = videoProperties.GetFrameRate();

                    // Drop-frame is inferred from the rate alone: only rates within 0.01 of 29.97
                    // or 59.94 count as drop-frame.
                    videoDropFrame = Math.Abs(videoFrameRate.ToDouble() - 29.97) < 0.01 || Math.Abs(videoFrameRate.ToDouble() - 59.94) < 0.01;
                    subtitleDropFrame = videoDropFrame;

                    start = new CTimeCode(videoFrameRate.numerator, videoFrameRate.denominator, videoDropFrame);
                    // The duration in seconds is the track duration divided by the rate numerator,
                    // e.g. 1,800,000 over 30000 gives 60.
                    duration = videoProperties.GetDuration() / (double)videoFrameRate.numerator;

                    // initial timecode
                    CString initialTC = null;
                    reader.GetProperty(ContainerProperty.Container.TimeCode, out initialTC);
                    if (initialTC != null)
                    {
                        start.FromString(initialTC);
                    }

                    extension = videoProperties.GetExtensions().FirstOrDefault();
                }

                bool subtitleFound = false;
                if (!CString.IsNullOrEmpty(subtitle))
                {
                    reader = CreateReader(subtitle);

                    if (reader == null)
                    {
                        throw new SystemException("Error creating reader for: " + subtitle.GetChars());
                    }

                    var subResult = reader.BeginIndex();
                    if (subResult.Failed())
                    {
                        throw new SystemException("Error creating reader for: " + subtitle.GetChars() + " Details: " + subResult.GetDetails());
                    }

                    if (reader.GetSubtitleMediaCount() == 0)
                    {
                        return new ResultError();
                    }
                    subtitleFound = true;
                    for (int i = 0; i < reader.GetSubtitleMediaCount(); ++i)
                    {
                        CSubtitleProperties subtitleProperties = reader.GetSubtitleProperties(i);
                        // A subtitle time scale above 1000 is read as an NTSC-style rate: 30000
                        // gives 30000/1001, about 29.97, while 25 gives 25/1.
                        subtitleFrameRate.numerator = subtitleProperties.GetTimeScale();
                        if (subtitleFrameRate.numerator > 1000)
                        {
                            subtitleFrameRate.denominator = 1001;
                        }
                        else
                        {
                            subtitleFrameRate.denominator = 1;
                        }
                        subtitleDropFrame = Math.Abs(subtitleFrameRate.ToDouble() - 29.97) < 0.01 || Math.Abs(subtitleFrameRate.ToDouble() - 59.94) < 0.01;

                        CString secondaryInitialTC = null;
                        reader.GetProperty(ContainerProperty.Container.TimeCode, out secondaryInitialTC);

                        // When the subtitle container carries a timecode string, a semicolon in it
                        // decides drop-frame, overriding the rate test above.
                        if (!CString.IsNullOrEmpty(secondaryInitialTC))
                        {
                            subtitleDropFrame = secondaryInitialTC.Contains(";");
                        }

                        double subtitleDuration = (double)subtitleProperties.GetDuration() / (double)subtitleProperties.GetTimeScale();
                        // The subtitle duration is used when no duration is known yet, or, for a
                        // subtitle-only source, when it is longer; with a video file present, the
                        // video's duration and start stand unless that duration was 0. A
                        // subtitle-only source also takes its video rate and drop-frame from the
                        // subtitle.
                        if (duration == 0 || (!found && subtitleDuration > duration))
                        {
                            duration = subtitleDuration;
                            if (!found)
                            {
                                videoFrameRate = new Rational64(subtitleFrameRate.numerator, subtitleFrameRate.denominator);
                                videoDropFrame = subtitleDropFrame;
                            }
                            start = new CTimeCode(subtitleFrameRate.numerator, subtitleFrameRate.denominator, subtitleDropFrame);

                            // initial timecode
                            CString initialTC = null;
                            reader.GetProperty(ContainerProperty.Container.TimeCode, out initialTC);
                            if (initialTC != null)
                            {
                                start.FromString(initialTC);
                            }
                        }

                        // Format and extension are overwritten on each pass, so with several
                        // subtitle tracks the last track's values remain.
                        subtitleFormat = subtitleProperties.GetFormat();
                        extension = subtitleProperties.GetExtensions().FirstOrDefault();
                    }
                }


                if (!found && !subtitleFound)
                {
                    return new ResultError();
                }

                // reader is the last one opened, the subtitle reader when there is one, and
                // EndIndex is called on that reader.
                if (reader == null)
                {
                    return new ResultError();
                }
                if (duration <= 0)
                {
                    return new ResultError();
                }

                reader.EndIndex();

                return new ResultOK();
            }
        }
    }
}
