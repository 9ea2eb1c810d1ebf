/*
 * Runs the SubtitleConform service as a child process for tests and talks to it over a WCF
 * channel. The constructor works in a fixed order: it finds the repository root, copies the sample
 * files into Dir, picks a port, starts the executable with that port, builds Factory for the same
 * port, and then blocks in Connect until the service answers. Composition reads the copied files
 * and Status goes through Channel, so both need a constructed instance. Dispose tears down the
 * channel, the factory, the process and the folder, in that order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Obratia.Soa.Contract;
using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleConform;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Vocabulary;
using Process = System.Diagnostics.Process;
using Stub = Obratia.Soa.Contract.ProcessIsolationStub<Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleConform.Conform, Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleConform.ISubtitleConform>;

namespace Obratia.Soa.Tests.Conform
{
    /// <summary>
    /// One SubtitleConform.exe process on a free loopback port with a channel to it, and a temp copy
    /// of the ConformHost sample whose composition has its locations made absolute as the host does.
    /// Dispose kills the process if it is still running and deletes the folder.
    /// </summary>
    sealed class ConformService : IDisposable
    {
        public readonly Process Process;
        public readonly ChannelFactory<ISubtitleConform> Factory;
        public ISubtitleConform Channel;
        /// <summary>
        /// The trailing separator lets later code append file names by plain concatenation, as
        /// Composition does with Dir + "composition.xml".
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "s-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public ConformService()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output directory, one parent at a time, until a folder
            // holding Obratia.Soa.sln is found.
            while (!System.IO.File.Exists(Path.Combine(root, "Obratia.Soa.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Dir);
            // Copies only the files directly in the sample folder, not its subfolders; File.Copy
            // will not overwrite, which is fine because Dir was just created.
            foreach (string file in Directory.GetFiles(Path.Combine(root, "examples", "ConformHost", "sample")))
                System.IO.File.Copy(file, Dir + Path.GetFileName(file));

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SubtitleConform.exe");
            // An executable beside the test assembly is preferred; otherwise the Debug net48 build
            // output inside the repository is used.
            if (!System.IO.File.Exists(exe))
                exe = Path.Combine(root, "SubtitleConform", "bin", "Debug", "net48", "SubtitleConform.exe");
            // Port 0 makes the OS choose a free loopback port; the listener is stopped at once so
            // the child process can bind that port, which it receives as its only argument.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // When the Mono.Runtime type exists, the program is launched through the mono command
            // with the exe path quoted.
            ProcessStartInfo info = Type.GetType("Mono.Runtime") != null
                ? new ProcessStartInfo("mono", "\"" + exe + "\" " + port)
                : new ProcessStartInfo(exe, port.ToString());
            info.UseShellExecute = false;
            // Output is redirected and read asynchronously by a handler that discards it, so the
            // child's writes to standard output are drained rather than left in the pipe.
            info.RedirectStandardOutput = true;
            Process = Process.Start(info);
            Process.OutputDataReceived += (s, e) => { };
            Process.BeginOutputReadLine();

            Factory = new ChannelFactory<ISubtitleConform>(Stub.CreateBinding(),
                new EndpointAddress(Stub.CreateAddress(port)));
            // Connect returns only after a successful call, so a constructed instance holds a
            // working Channel.
            Channel = Connect();
        }

        /// <summary>A new channel, retried until the service listens (about ten seconds).</summary>
        public ISubtitleConform Connect()
        {
            // Each attempt probes with GetProcessId. A CommunicationException or SocketException
            // is retried after 100 ms while attempt is below 100 and the process is alive;
            // otherwise the filter fails and the exception propagates. That gives at most 101
            // attempts and about 10 s of sleeping.
            for (int attempt = 0; ; attempt++)
            {
                ISubtitleConform channel = null;
                try
                {
                    channel = Factory.CreateChannel();
                    channel.GetProcessId();
                    return channel;
                }
                catch (Exception e) when ((e is CommunicationException || e is SocketException) && attempt < 100 && !Process.HasExited)
                {
                    // Abort frees the failed channel without the wait or exception that Close can
                    // bring on a faulted channel.
                    if (channel != null)
                        ((ICommunicationObject)channel).Abort();
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>The sample composition, its locations made absolute against the temp folder.</summary>
        public Composition Composition()
        {
            string file = Dir + "composition.xml";
            var composition = (Composition)Document.Deserialize(typeof(Composition), new FileInfo(file));
            // Locations resolve against this file URI, so a relative "in.mxf" becomes the file in
            // Dir; a location that is already absolute stays as it is.
            var folder = new Uri(file);
            foreach (Input input in composition.Inputs)
                input.Media.Location = new UriField(new Uri(folder, input.Media.Location.Value.OriginalString));
            foreach (Output output in composition.Outputs)
                output.Media.Location = new UriField(new Uri(folder, output.Media.Location.Value.OriginalString));
            return composition;
        }

        public SubtitleConformStatus Status()
        {
            return (SubtitleConformStatus)Document.Deserialize(typeof(SubtitleConformStatus), Channel.GetStatusString());
        }

        public void Dispose()
        {
            try
            {
                ((ICommunicationObject)Channel)?.Abort();
                Factory.Abort();
            }
            finally
            {
                // The process gets up to five seconds to exit after Kill, before its folder is
                // deleted.
                if (!Process.HasExited)
                {
                    Process.Kill();
                    Process.WaitForExit(5000);
                }
                Process.Dispose();
                // Only an IOException from the delete is ignored, so a folder that cannot be
                // removed is left behind.
                try { Directory.Delete(Dir, true); } catch (IOException) { }
            }
        }
    }
}
