/*
 * Runs one conform job against a separate service process and turns its outcome into an exit code:
 * 0 when the reported state is Succeeded, 1 when it is not or the service had to be killed, 2 on
 * wrong usage. Main calls the service in a fixed order: ConfigureWithString, Start,
 * GetStatusString, GetResultString, GetOutputMediaString for each output, then Shutdown. Connect
 * makes the first call, GetProcessId, and retries it until the service listens. Whatever happens,
 * Main ends by waiting for the service process to exit.
 */
using System;
using System.Collections.Generic;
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

namespace ConformHost
{
    /// <summary>
    /// The host's part of a conform job: starts the service process on a free loopback port,
    /// sends it the composition named on the command line, runs it and prints what comes back.
    /// Relative locations in the composition are taken from the composition file's folder.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ConformHost <composition.xml>");
                return 2;
            }

            string compositionFile = Path.GetFullPath(args[0]);
            var composition = (Composition)Document.Deserialize(typeof(Composition), new FileInfo(compositionFile));
            var folder = new Uri(compositionFile);
            foreach (Input input in composition.Inputs)
                input.Media.Location = new UriField(new Uri(folder, input.Media.Location.Value.OriginalString));
            foreach (Output output in composition.Outputs)
                output.Media.Location = new UriField(new Uri(folder, output.Media.Location.Value.OriginalString));

            int port = FreePort();
            string service = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SubtitleConform.exe");
            // The port goes as the service's first argument, which ProcessIsolationStub reads as
            // the second command-line element; under Mono the service path is quoted because it
            // follows the mono command.
            ProcessStartInfo startInfo = Type.GetType("Mono.Runtime") != null
                ? new ProcessStartInfo("mono", "\"" + service + "\" " + port)
                : new ProcessStartInfo(service, port.ToString());
            startInfo.UseShellExecute = false;
            Process process = Process.Start(startInfo);

            int exitCode = 0;
            var factory = new ChannelFactory<ISubtitleConform>(
                ProcessIsolationStub<Conform, ISubtitleConform>.CreateBinding(),
                new EndpointAddress(ProcessIsolationStub<Conform, ISubtitleConform>.CreateAddress(port)));
            try
            {
                ISubtitleConform conform = Connect(factory, process);

                conform.ConfigureWithString(composition.Serialize());
                // A fault from Start is only printed, so status and result are still read and the
                // exit code comes from the reported state.
                try
                {
                    conform.Start();
                }
                catch (FaultException e)
                {
                    Console.WriteLine("Start failed: " + e.Message);
                }

                Console.WriteLine("Status:");
                string statusString = conform.GetStatusString();
                Console.WriteLine(statusString);
                var status = (SubtitleConformStatus)Document.Deserialize(typeof(SubtitleConformStatus), statusString);
                if (status.State != SubtitleConformState.Succeeded)
                    exitCode = 1;
                Console.WriteLine("Result:");
                Console.WriteLine(conform.GetResultString());
                foreach (Output output in composition.Outputs)
                {
                    Console.WriteLine("Output media " + output.Media.Identifier + ":");
                    List<string> files = conform.GetOutputMediaString(output.Media.Identifier);
                    // Asks again after each non-empty list and stops at the first empty one, so
                    // files handed out over several calls are all printed.
                    while (files.Count > 0)
                    {
                        foreach (string file in files)
                            Console.WriteLine(file);
                        files = conform.GetOutputMediaString(output.Media.Identifier);
                    }
                }

                conform.Shutdown();
                ((ICommunicationObject)conform).Close();
            }
            finally
            {
                // Also runs when a call above throws; the exception then propagates after the
                // wait. A service still running after ten seconds is killed and the exit code
                // becomes 1.
                if (!process.WaitForExit(10000))
                {
                    Console.Error.WriteLine("The service did not exit; killing it.");
                    process.Kill();
                    exitCode = 1;
                }
                else
                {
                    Console.WriteLine("Service exited with code " + process.ExitCode);
                }
            }
            return exitCode;
        }

        static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped so the
            // service process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Retries until the service process listens, or gives up after about ten seconds or
        /// when the process has ended.
        /// </summary>
        static ISubtitleConform Connect(ChannelFactory<ISubtitleConform> factory, Process process)
        {
            // The filter allows a retry while attempt is below 100, so there are at most 101 tries
            // 100 ms apart, about ten seconds; after that, or once the process has exited, the
            // exception reaches Main.
            for (int attempt = 0; ; attempt++)
            {
                ISubtitleConform channel = null;
                try
                {
                    // Under Mono, CreateChannel already connects.
                    channel = factory.CreateChannel();
                    // GetProcessId forces a round trip, so a channel that cannot reach the service
                    // fails here and is retried.
                    Console.WriteLine("Service process " + channel.GetProcessId() + " (started as " + process.Id + ")");
                    return channel;
                }
                catch (Exception e) when ((e is CommunicationException || e is SocketException) && attempt < 100 && !process.HasExited)
                {
                    // A channel that failed is aborted before the next try.
                    if (channel != null)
                        ((ICommunicationObject)channel).Abort();
                    Thread.Sleep(100);
                }
            }
        }
    }
}
