using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Obratia.Soa.IO;

namespace Obratia.Soa.Contract
{
    /// <summary>
    /// A Flag for turning on IncludeExceptionDetailInFaults. This is required to get the soap fault reason propegated. <see href="http://katanaproject.codeplex.com/wikipage?title=ExceptionHandling">Reference</see>
    /// The app.config <serviceDebug includeExceptionDetailInFaults="true"/>
    /// </summary>
    public class DebugHelper
    {
        /// <summary>
        /// Because this is a const, its value is copied into each compiled caller, so a change
        /// takes effect only after those callers are rebuilt.
        /// </summary>
        public const bool IncludeExceptionDetailInFaults = true;
    }

    /// <summary>
    /// Thrown when the Soa endpoint is not available.
    /// </summary>
    [Serializable]
    public class SoaEndpointNotAvailableException : ApplicationException
    {
        /// <summary>
        /// Creates a new endpoint not available exception.
        /// </summary>
        public SoaEndpointNotAvailableException()
        {
        }

        /// <summary>
        /// Creates a new endpoint not available exception.
        /// </summary>
        /// <param name="message">The detailed fault message.</param>
        public SoaEndpointNotAvailableException(string message) : base(message)
        {
        }

        /// <summary>
        /// Deserialization constructor. Without it this [Serializable] exception cannot be rebuilt
        /// on the receiving side.
        /// </summary>
        protected SoaEndpointNotAvailableException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                        :
                base(info, context)
        {
        }

        public SoaEndpointNotAvailableException(string message, Exception inner)
                        :
                base(message, inner)
        {
        }
    }

    /// <summary>
    /// A Serviceable Fault Exception. Thrown when the get method is requested but the service is not idle.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class ServiceNotIdleException
    {
        /// <summary>
        /// This is a fault detail contract, not an Exception subclass. Only Message is a data
        /// member, so _reason never travels. DataContractSerializer skips constructors, so a
        /// deserialized instance has a null Reason.
        /// </summary>
        [DataMember(Name = "Message")]
        private string _messageDetails;
        private  FaultReason _reason;

        /// <summary>
        /// Creates a new NotIdle fault.
        /// </summary>
        public ServiceNotIdleException()
        {
            // Reason reads "Unknown" here, while Message shows the prefix followed by an empty
            // detail.
            _reason = new System.ServiceModel.FaultReason("Unknown");
        }

        /// <summary>
        /// Creates a new NotIdle fault.
        /// </summary>
        /// <param name="message">The detailed fault message.</param>
        public ServiceNotIdleException(String message)
        {
            _messageDetails = message;
            _reason = new System.ServiceModel.FaultReason(message);
        }

        /// <summary>
        /// A description message of the fault.
        /// </summary>
        public String Message
        {
            // The prefix is added on read only, and the setter stores the raw text, which is what
            // travels; so detail "busy" reads as "Service Not Idle Message: busy" on both ends.
            get { return  String.Format("Service Not Idle Message: {0}", _messageDetails); }
            set { _messageDetails = value; }
        }

        /// <summary>
        /// The FaultReason associated with the fault. This method exists as convenience schema location to assist in setting the Faultreason object while logging a serviceable fault
        /// The correct FaultReason is the one used in the catch clause where the fault exception is caught.
        /// </summary>
        public  FaultReason Reason
        {
            // Set once by the constructor. Later writes to Message do not change it.
            get { return this._reason; }
        }
    }

    /// <summary>
    /// A Serviceable Fault Exception. Thrown when the action being delivered is not hosted by the destination service.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class ExecutionNotHostedException
    {
        /// <summary>
        /// Same shape as ServiceNotIdleException: only Message is serialized, so Reason is null on
        /// a deserialized instance.
        /// </summary>
        [DataMember(Name = "Message")]
        private string _messageDetails;
        private FaultReason _reason;

        /// <summary>
        /// Creates a new NotHosted fault.
        /// </summary>
        public ExecutionNotHostedException()
        {
            // Reason text is "Unknown" and the detail stays null.
            _reason = new System.ServiceModel.FaultReason("Unknown");
        }

        /// <summary>
        /// Creates a new NotHosted fault.
        /// </summary>
        /// <param name="message">The detailed fault message.</param>
        public ExecutionNotHostedException(String message)
        {
            _messageDetails = message;
            _reason = new System.ServiceModel.FaultReason(message);
        }

        /// <summary>
        /// A description message of the fault.
        /// </summary>
        public String Message
        {
            // The prefix is added on read only; the raw detail travels. Detail "x" reads as "The
            // action is currently not hosted within this service: x" on both ends.
            get { return String.Format("The action is currently not hosted within this service: {0}", _messageDetails); }
            set { _messageDetails = value; }
        }

        /// <summary>
        /// The FaultReason associated with the fault. This method exists as convenience schema location to assist in setting the Faultreason object while logging a serviceable fault
        /// The correct FaultReason is the one used in the catch clause where the fault exception is caught.
        /// </summary>
        public FaultReason Reason
        {
            // Fixed at construction. Setting Message afterwards leaves it unchanged.
            get { return this._reason; }
        }
    }

    /// <summary>
    /// A Serviceable Fault Exception. Thrown when the action being paused cannot be paused or resumed.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class PauseResumeNotSupportedException
    {
        /// <summary>
        /// Same shape as ServiceNotIdleException: only Message is serialized, so Reason is null
        /// after deserialization.
        /// </summary>
        [DataMember(Name = "Message")]
        private string _messageDetails;
        private FaultReason _reason;

        /// <summary>
        /// Creates a new PauseResumeNotSupported fault.
        /// </summary>
        public PauseResumeNotSupportedException()
        {
            // Reason text is "Unknown" and the detail stays null.
            _reason = new System.ServiceModel.FaultReason("Unknown");
        }

        /// <summary>
        /// Creates a new PauseResumeNotSupported fault.
        /// </summary>
        /// <param name="message">The detailed fault message.</param>
        public PauseResumeNotSupportedException(String message)
        {
            _messageDetails = message;
            _reason = new System.ServiceModel.FaultReason(message);
        }

        /// <summary>
        /// A description message of the fault.
        /// </summary>
        public String Message
        {
            // The prefix is added on read only, and the setter keeps the raw text, which travels.
            get { return String.Format("The action does not support the pause/resume request: {0}", _messageDetails); }
            set { _messageDetails = value; }
        }

        /// <summary>
        /// The FaultReason associated with the fault. This method exists as convenience schema location to assist in setting the Faultreason object while logging a serviceable fault
        /// The correct FaultReason is the one used in the catch clause where the fault exception is caught.
        /// </summary>
        public FaultReason Reason
        {
            // Fixed at construction. Setting Message afterwards leaves it unchanged.
            get { return this._reason; }
        }
    }

    /// <summary>
    /// A ConfigurationSession data contract defintion of what a session object is.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class ConfigurationSession
    {
        /// <summary>
        /// The section name of the configuration to parse
        /// </summary>
        String Name;

        /// <summary>
        /// The Assembly name hosting the configuration
        /// </summary>
        String Assembly;

        /// <summary>
        /// The XML Configuration data format
        /// </summary>
        String RawXml;
        
        /// <summary>
        /// The Name of the section in the Configuration file
        /// </summary>
        [DataMember]
        public String SectionName
        {
            // The backing fields are not data members, so the wire element names are SectionName,
            // AssemblyName and Xml. Renaming these properties breaks existing peers.
            get { return this.Name; }
            set { this.Name = value; }
        }

        /// <summary>
        /// The AssemblyName of the contract which will read the section.
        /// </summary>
        [DataMember]
        public String AssemblyName
        {
            get { return this.Assembly; }
            set { this.Assembly = value; }
        }

        /// <summary>
        /// The xml itself
        /// </summary>
        [DataMember]
        public String Xml
        {
            // Sent as an ordinary string element, so the XML is escaped as text on the wire rather
            // than nested as markup.
            get { return this.RawXml; }
            set { this.RawXml = value; }
        }
    }

    /// <summary>
    /// A SoaType data contract defintion of what a Type object is.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class SoaType
    {
        /// <summary>
        /// Public field, but not a data member. Only TypeName crosses the wire, and the Type is
        /// rebuilt from it.
        /// </summary>
        public System.Type SystemType;

        /// <summary>
        /// No parameterless constructor is needed, because DataContractSerializer creates instances
        /// without running constructors.
        /// </summary>
        public SoaType(System.Type type)
        {
            this.SystemType = type;
        }

        /// <summary>
        /// SoaType contains a .Net Type
        /// </summary>
        [DataMember]
        public String TypeName
        {
            // A null type is sent as an empty string. The assembly-qualified name lets the
            // receiver load the type from any assembly.
            get { return (this.SystemType != null) ? this.SystemType.AssemblyQualifiedName : String.Empty; }
            // Type.GetType returns null when the type is not found, which leaves SystemType null.
            // A null value throws ArgumentNullException.
            set { this.SystemType = System.Type.GetType(value); }
        }
    }

    /// <summary>
    /// A BalanceMetric data contract definition of what a Load Balance Metric object is.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class BalanceMetric
    {
        /// <summary>
        /// Field initializers run only on local construction. DataContractSerializer skips them, so
        /// a message lacking AcceptingWork deserializes as false.
        /// </summary>
        private int queueLength = 0;
        private int headPriority = 0;
        private bool acceptingWork = true;
   
        /// <summary>
        /// The number of queued jobs.
        /// </summary>
        [DataMember]
        public int QueueLength
        {
            get { return this.queueLength; }
            set { this.queueLength = value; }
        }

        /// <summary>
        /// The priority of the head of the queue (0 if none).
        /// </summary>
        [DataMember]
        public int HeadPriority
        {
            get { return this.headPriority; }
            set { this.headPriority = value; }
        }

        /// <summary>
        /// The current status of the service to long for work or not.
        /// </summary>
        [DataMember]
        public bool AcceptingWork
        {
            get { return this.acceptingWork; }
            set { this.acceptingWork = value; }
        }
    }

    /// <summary>
    /// A ServiceLoad data contract defintion of what a load and idle object is.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class ServiceLoad
    {
        /// <summary>
        /// Load is a fraction: 0.75 means 75 percent.
        /// </summary>
        private double load;
        private int queuedJobs;
        /// <summary>
        /// The true defaults hold only for local construction. A deserialized message missing these
        /// members yields false.
        /// </summary>
        private bool idle = true;
        private bool acceptingJobs = true;

        public ServiceLoad()
        {}

        /// <summary>
        /// AcceptingJobs is always reset to true here. A service that is refusing jobs must clear
        /// it afterwards.
        /// </summary>
        public ServiceLoad(double load, bool idle, int queuedJobs)
        {
            this.load = load;
            this.idle = idle;
            this.queuedJobs = queuedJobs;
            this.acceptingJobs = true;
        }

        /// <summary>
        /// AcceptingJobs and IsIdle are independent flags, and any combination can be sent.
        /// </summary>
        [DataMember]
        public bool AcceptingJobs
        {
            get { return this.acceptingJobs; }
            set { this.acceptingJobs = value; }
        }

        /// <summary>
        /// The percent load of the service as a 1.0 scale.
        /// </summary>
        [DataMember]
        public double Load
        {
            get { return load; }
            set { this.load = value; }
        }

        /// <summary>
        /// Indicates that the service is Idle.
        /// </summary>
        [DataMember]
        public bool IsIdle
        {
            get { return idle; }
            set { this.idle = value; }
        }

        /// <summary>
        /// The total count of jobs queued to execute upon reaching an Idle state.
        /// </summary>
        [DataMember]
        public int QueuedJobs
        {
            get { return queuedJobs; }
            set { this.queuedJobs = value;   }
        }
    }

    /// <summary>
    /// A Machine DiskUse data contract defintion of what a Disk Volume Usage object is, which supports Windows, Linux, and Mac Servers.
    /// Expect a MachineDiskUseMetric for each physical server node, which may include more then one disk volume such as C: D: E:  etc...
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class MachineDiskUseMetric
    {
        /// <summary>
        /// Field initializers apply only to local construction. After deserialization, an absent
        /// VolumeName is null rather than empty.
        /// </summary>
        private long totalDiskVolumeSpaceInMB = 0;  //Total Disk Space in MB
        private long usedDiskVolumeSpaceInMB = 0;   //Used Disk Space in MB.
        private string diskVolumeName = String.Empty;      //Name associated with the Server, such as C:, D:, boot, data, etc...


        public MachineDiskUseMetric()
        {}

        public MachineDiskUseMetric(string name)
        {
            // Stored as given, including null.
            this.diskVolumeName = name;
        }

        /// <summary>
        /// The Disk Volume Name, which is meaningful to the specific operation system
        /// </summary>
        [DataMember]
        public String VolumeName
        {
            get { return this.diskVolumeName; }
            set { this.diskVolumeName = value; }
        }

         /// <summary>
        /// Total Disk Size in MB
         /// </summary>
        [DataMember]
        public long TotalSpaceInMB
        {
            get { return this.totalDiskVolumeSpaceInMB; }
            set { this.totalDiskVolumeSpaceInMB = value; }
        }


        /// <summary>
        /// Used Disk Space in MB.
        /// </summary>
        [DataMember]
        public long UsedSpaceInMB
        {
            get { return this.usedDiskVolumeSpaceInMB; }
            set { this.usedDiskVolumeSpaceInMB = value; }
        }
    }


    /// <summary>
    /// A MachineMetric data contract defintion of what the Operating System resource utilization object is.
    /// </summary>
    /// Note that this object is a superset on all the new server types.
    /// BladeServer16xxxx would set most of these values to 0, as they are not exposes.
    /// Rendering Servers would set many of these.
    /// Keep the DataMember types common between client and service
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class MachineMetric
    {
        /// <summary>
        /// CPU and RAM figures are whole percentages, so fractions are dropped.
        /// </summary>
        private int cpuUtilization = 0;
        private int networkUtilization = 0;
        private int ramUtilization = 0;
        private double totalRamInMB = 0;  //Total RAM in MB
        private bool lightspeedServer = false;
        private string serverModel = String.Empty;
        private int gpuAggregateUtilization = 0;        //NVidia GPU aggregate utilization. 
        private int gpuAggregateMemoryUtilization = 0;  //NVidia GPU aggregate memory utilization. 
        private double databaseSize = 0;                    //Database size
        /// <summary>
        /// Created by the constructor. A deserialized message without DiskVolume leaves it null, so
        /// readers check before iterating.
        /// </summary>
        private List<MachineDiskUseMetric> diskUsage;   //The Attached  Disk Volume(s).
        /// <summary>
        /// These four strings hold one comma-separated token per card, for example "3550, 3550" for
        /// two cards. Readers split and parse them.
        /// </summary>
        private String totalGpuMemoryPerCard;           //Comma delimted GPU memory/count of cards
        private String gpuMemoryPerCard;                //Comma delimited Used GPU memory/count of cards
        private String gpuUtilationPerCard;             //Comma delimited GPU utilization/count of cards
        private String gpuMemoryUtilizationPerCard;     //Comma delimited GPU memory utilization/count of cards
        /// <summary>
        /// No initializer, so it holds the enum's zero value both on local construction and when
        /// absent from a message.
        /// </summary>
        private Constants.VantageHostType hostType;     //Indicated proper of the server type LS_VHD_D6 | LS_VHD_D2 | LS_VHD_D1 | UNKNOWN  

        public MachineMetric()
        {
            this.diskUsage = new List<MachineDiskUseMetric>();
        }

        /// <summary>
        /// The percentage of CPU utilization
        /// </summary>
        [DataMember]
        public int CpuUtilization
        {
            get { return this.cpuUtilization; }
            set { this.cpuUtilization = value; }
        }

        /// <summary>
        /// The utilization of theconfigured network.
        /// </summary>
        [DataMember]
        public int NetworkUtilization
        {
            get { return this.networkUtilization; }
            set { this.networkUtilization = value; }
        }

        /// <summary>
        /// The percentage use of RAM.
        /// </summary>
        [DataMember]
        public int RamUtilization
        {
            get { return this.ramUtilization; }
            set { this.ramUtilization = value; }
        }

        /// <summary>
        /// The Total RAM memory in MB
        /// </summary>
        [DataMember]
        public double TotalRamInMB
        {
            get { return this.totalRamInMB; }
            set { this.totalRamInMB = value; }
        }

        /// <summary>
        /// Determines if this is a Lightspeed server as opposed to any LS or non-LS appliance.
        /// </summary>
        [DataMember]
        public bool IsLightspeedServer
        {
            get { return this.lightspeedServer; }
            set { this.lightspeedServer = value; }
        }

        /// <summary>
        /// The name or model of a server.
        /// </summary>
        [DataMember]
        public String ServerModel
        {
            get { return this.serverModel; }
            set { this.serverModel = value; }
        }

        /// <summary>
        /// The AGGREGATE of GPU Utilization for the service. Not availble on Tarkin's or VHD-D1 as that has only a single GPU.
        /// </summary>
        [DataMember]
        public int AggregateGpuUtilization
        {
            get { return this.gpuAggregateUtilization; }
            set { this.gpuAggregateUtilization = value; }
        }

        /// <summary>
        /// The AGGREGATE of GPU Memory Utilization for the service. Not available on Tarkin's or VHD-D1 as that has only a single GPU.
        /// </summary>
        [DataMember]
        public int AggregateGpuMemoryUtilization
        {
            get { return this.gpuAggregateMemoryUtilization; }
            set { this.gpuAggregateMemoryUtilization = value; }
        }

        /// <summary>
        /// Description Comma delimited string where each token is the GPU memory in units of MB for all installed cards.
        /// Example: 3550, 3550, 3550, 3550, 3550, 3550
        /// </summary>
        [DataMember]
        public String TotalGpuMemoryPerCard
        {
            get { return this.totalGpuMemoryPerCard; }
            set { this.totalGpuMemoryPerCard = value; }
        }

        /// <summary>
        /// Description Comma delimited string where each token is the GPU memory used in units of MB for all installed cards.
        /// Example: 3550, 3550, 3550, 3550, 3550, 3550
        /// </summary>
        [DataMember]
        public String GpuMemoryPerCard
        {
            get { return this.gpuMemoryPerCard; }
            set { this.gpuMemoryPerCard = value; }
        }

        /// <summary>
        /// Description Comma delimited string where each token is the GPU 3D engine percentage utilization for all installed cards.
        /// </summary>
        [DataMember]
        public String GpuUtilizationPerCard
        {
            get { return this.gpuUtilationPerCard; }
            set { this.gpuUtilationPerCard = value; }
        }

        /// <summary>
        /// Description Comma delimited string where each token is the GPU memory controller percentage utilization for all installed cards.
        /// </summary>
        [DataMember]
        public String GpuMemoryUtilizationPerCard
        {
            get { return this.gpuMemoryUtilizationPerCard; }
            set { this.gpuMemoryUtilizationPerCard = value; }
        }
    

        /// <summary>
        /// The Disk Volume Usage object which contains the information about the local disk usage on the server.
        /// </summary>
        [DataMember]
        public List<MachineDiskUseMetric> DiskVolume
        {
            get { return this.diskUsage; }
            set { this.diskUsage = value; }
        }

        /// <summary>
        /// The Database size in Bytes.
        /// </summary>
        [DataMember]
        public double DatabaseSize
        { 
            get { return this.databaseSize; }
            set { this.databaseSize = value; }
        }


        /// <summary>
        /// HostType tells the caller exactly what type of server this is. ie: D6, D2, D1 Tarkin, BAS21000 are the known types.
        /// </summary>
        [DataMember]
        public Constants.VantageHostType HostType
        {
            get { return this.hostType; }
            set { this.hostType = value; }
        }
    }

    /// <summary>
    /// A ServicePerformanceCounters data contract definition of the performance counters of a service.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class ServicePerformanceCounters
    {
        /// <summary>
        /// Both counters stay 0 unless set. No unit is fixed here.
        /// </summary>
        private int memoryUtilization = 0;
        private int cputUtilization = 0;

        public ServicePerformanceCounters()
        { }

        /// <summary>
        /// The memory utilization of the service.
        /// </summary>
        [DataMember]
        public int MemoryUtilization
        {
            get { return this.memoryUtilization; }
            set { this.memoryUtilization = value; }
        }

        /// <summary>
        /// The CPU utilization of the service
        /// </summary>
        [DataMember]
        public int CpuUtilization
        {
            get { return this.cputUtilization; }
            set { this.cputUtilization = value; }
        }
    }

    /// <summary>
    /// A ServiceDefinition data contract defintion of what a service provides.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(Obratia.Soa.Vocabulary.Service))]
    public class ServiceDefinition
    {
        /// <summary>
        /// This contract uses a different XML namespace from the others in this file. Peers must
        /// use the same namespace or the members will not match.
        /// </summary>
        Obratia.Soa.Vocabulary.Service definition;
        /// <summary>
        /// Guid.Empty marks an unset identifier. The parameterless constructor leaves both Guids
        /// empty and the definition null.
        /// </summary>
        Guid storage = Guid.Empty;
        Guid identifier = Guid.Empty;

        public ServiceDefinition()
        {}

        public ServiceDefinition(Guid identifier, Obratia.Soa.Vocabulary.Service definition, Guid storage)
        {
            this.definition = definition;
            this.storage = storage;
            this.identifier = identifier;
        }

        /// <summary>
        /// The service provider.
        /// </summary>
        [DataMember]
        public Guid Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        /// <summary>
        /// The service definition.
        /// </summary>
        [DataMember]
        public Vocabulary.Service Definition
        {
            get { return definition; }
            set { definition = value; }
        }

        /// <summary>
        /// The universal serial identifier for the local job queue.
        /// </summary>
        [DataMember]
        public Guid StorageIdentifier
        {
            get { return storage; }
            set { storage = value; }
        }
    }

    /// <summary>
    /// A SupervisorStatus data contract definition of what a status with topic string data object is.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class SupervisorStatus
    {
        /// <summary>
        /// The empty-string defaults apply only to local construction. A deserialized message
        /// missing a member leaves it null.
        /// </summary>
        string status = String.Empty;
        string target = String.Empty;
        string detail = String.Empty;

        public SupervisorStatus()
        {
        }

        /// <summary>
        /// The supervisors current status.
        /// </summary>
        [DataMember]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// The supervisors target replication status.
        /// </summary>
        [DataMember]
        public string Target
        {
            get { return target; }
            set { target = value; }
        }

        /// <summary>
        /// Store details of the topic string.
        /// </summary>
        [DataMember]
        public string Detail
        {
            get { return detail; }
            set { detail = value; }
        }
    }

    /// <summary>
    /// A ExecutionRequest data contract definition of what a ExecutionRequest object is.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class ExecutionRequest
    {
        /// <summary>
        /// Initializers run only on local construction. On deserialization, absent members fall
        /// back to 0, Guid.Empty, a null dictionary, and the enum's zero value.
        /// </summary>
        private int priority = 0;
        private long arbitrationValue = 0;
        /// <summary>
        /// Maps a rule Guid to its integer cost. Dictionary keys are unique, so each rule has
        /// exactly one cost.
        /// </summary>
        private Dictionary<Guid, int> rulesAndCost;
        private Guid proposedExecutionGuid = Guid.Empty;
        private Guid kind = Guid.Empty;
        private Guid actionId = Guid.Empty;
        private Guid spawningTransactionId = Guid.Empty;
        /// <summary>
        /// Completed is the default only for local construction. Without this member a deserialized
        /// request holds the enum's zero value.
        /// </summary>
        private ExecutionLifecycleType lifecycleEvent = ExecutionLifecycleType.Completed;
        private Guid contentReference = Guid.Empty;

        public ExecutionRequest()
        {
            // Created here so callers can add entries directly. The setter accepts null.
            this.rulesAndCost = new Dictionary<Guid, int>();
        }
        /// <summary>
        /// The ID to the Job Queue Execution reference this request is in regards to.
        /// </summary>
        [DataMember]
        public Guid ProposedExecution
        {
            get { return proposedExecutionGuid; }
            set { proposedExecutionGuid = value; }
        }
        
        /// <summary>
        /// The priority of the execution being proposed.
        /// </summary>
        [DataMember]
        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        /// <summary>
        /// An arbitration value for the execution being proposed.
        /// </summary>
        
        [DataMember]
        public Int64 Arbitration
        {
            get { return arbitrationValue; }
            set { arbitrationValue = value; }
        }

        /// <summary>
        /// The queue category.  For future use.
        /// </summary>
        [DataMember]
        public Guid Kind
        {
            get { return kind; }
            set { kind = value; }
        }

        /// <summary>
        /// The identifier of the action.
        /// </summary>
        [DataMember]
        public Guid ActionIdentifier
        {
            get { return actionId; }
            set { actionId = value; }
        }

        /// <summary>
        /// The identifier of the spawning transaction.
        /// </summary>
        [DataMember]
        public Guid SpawningTransaction
        {
            get { return spawningTransactionId; }
            set { spawningTransactionId = value; }
        }

        /// <summary>
        /// The lifecycle event of the execution.
        /// </summary>
        [DataMember]
        public ExecutionLifecycleType LifecycleEvent
        {
            get { return lifecycleEvent; }
            set { lifecycleEvent = value; }
        }

        /// <summary>
        /// The content reference of the execution.
        /// </summary>
        [DataMember]
        public Guid Content
        {
            get { return contentReference; }
            set { contentReference = value; }
        }

        /// <summary>
        /// Arbitration rules and cost.
        /// </summary>
        [DataMember]
        public Dictionary<Guid, int> RulesAndCost
        {
            get { return rulesAndCost; }
            set { rulesAndCost = value; }
        }
    }
}
