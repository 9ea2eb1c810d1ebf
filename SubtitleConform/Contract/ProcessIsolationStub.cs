using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using System.Xml;

namespace Obratia.Soa.Contract
{
    /// <summary>
    /// Hosts one service instance for its contract over net.tcp on the loopback address, at the
    /// port given as the process's first argument or, failing that, by the appSettings key "Port".
    /// The host is closed when the process exits.
    /// </summary>
    public class ProcessIsolationStub<TImpl, TContract>
        where TImpl : class, TContract, IProcessIsolation
    {
        ServiceHost host;
        readonly ManualResetEvent closedEvent = new ManualResetEvent(false);

        /// <summary>
        /// Opens the host on the singleton instance and returns at once, unless wait is true, in
        /// which case it returns only after Close.
        /// </summary>
        public void Start(TImpl instance, bool wait)
        {
            host = new ServiceHost(instance);
            host.AddServiceEndpoint(typeof(TContract), CreateBinding(), CreateAddress(GetPort()));
            host.Open();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Close();

            if (wait)
                closedEvent.WaitOne();
        }

        /// <summary>
        /// Stops listening; calls still in progress are cut off.
        /// </summary>
        public void Close()
        {
            if (host != null)
            {
                host.Abort();
                host = null;
            }
            closedEvent.Set();
        }

        /// <summary>
        /// The binding both ends use: no security, long timeouts because Start runs a whole job in
        /// one call, and no practical limit on message size because compositions and file lists
        /// travel as XML strings.
        /// </summary>
        public static NetTcpBinding CreateBinding()
        {
            var binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            binding.SendTimeout = TimeSpan.FromDays(1);
            binding.ReceiveTimeout = TimeSpan.FromDays(1);
            return binding;
        }

        public static Uri CreateAddress(int port)
        {
            return new Uri("net.tcp://127.0.0.1:" + port + "/" + typeof(TContract).Name);
        }

        static int GetPort()
        {
            string[] args = Environment.GetCommandLineArgs();
            string port = args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["Port"];
            if (String.IsNullOrEmpty(port))
                throw new InvalidOperationException("No port: give it as the first argument or as the appSettings key \"Port\".");
            return Int32.Parse(port);
        }
    }
}
