namespace Obratia.Soa.Vocabulary
{
    using System;
	using System.Collections.Generic;
	using System.Linq;
    using System.Xml.Serialization;
	using System.ServiceModel;
	using System.Xml;
	using System.ComponentModel;

  	/// <summary>
  	/// Base for every workflow action. Most setters skip equal values and raise PropertyChanged
  	/// only on a real change, so listeners see no redundant notifications.
  	/// </summary>
  	[Serializable()]
	public abstract class Action: Unique, IVersionable, ITechnologyVersion
	{
		private string name;
		private string description;
		private string annotation;
		private bool valid;
		private bool factoryGenerated;

		private List<GuidField> boundConditions;

		private RetrySet customRetrySet;
		private ResourceCostMode resourceCostMode;

		private ComponentVersion version;
		private ComponentVersion techVersion;

		private int customResourceCost;
		private bool lightspeedUtilized;
		private bool lightSpeedCapable;

		private GenerateList metricGenerateList;
		private GenerateList variableGenerateList;
		private Parameter self;
		private VantageWorkflowMode mode;
		private bool openCapable;
        private bool forceCpuMode;
		private bool cloudPortPhase2Allowed;

        public static ActionBehavior GetBehavior(Type type)
        {
            return ActionBehaviorAttribute.FromType(type);
        }

		private ActionBehavior behavior = ActionBehavior.Modify;

		private ContentDisposition disposition = ContentDisposition.Success;

		private RetryMode retryMode = RetryMode.Default;

		private Guid signature = Guid.Empty;

		private GPUType requiredArchitecture = GPUType.VantageServer;

		private CloudLifespanType lifespan = CloudLifespanType.Permanent;

		/// <summary>
		/// The constructor assigns through the properties, so the retry set and both generator
		/// lists are subscribed to from the start. Without this, edits inside them would not
		/// surface as changes on the action.
		/// </summary>
		public Action()
		{
			BoundConditions = new List<GuidField>();
			CustomRetrySet = new RetrySet();
			Generators = new GenerateList();
			MetricGenerators = new GenerateList();
		}
		
	    public virtual void CreateDefaults() 
		{
		}

		[XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
		public string Name
		{
			get { return name; }
			set
			{
				// string.Compare with ignoreCase false treats null and null as equal, so setting
				// null over null raises no event. A change of letter case does count as a change.
				if (string.Compare(name, value, false) == 0)
					return;

				name = value;
				OnPropertyChanged("Name");
			}
		}

		[XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
		public string Description
		{
			get { return description; }
			set
			{
				if (string.Compare(description, value, false) == 0)
					return;

				description = value;
				OnPropertyChanged("Description");
			}
		}

		[XmlAttribute("annotation", Namespace = "urn:obratia.net:soa:core")]	
		public string Annotation
		{
			get { return annotation; }
			set
			{
				if (string.Compare(annotation, value, false) == 0)
					return;

				annotation = value;
				OnPropertyChanged("Annotation");
				// IsActionAnnotated is computed from annotation, so it has to be announced here
				// too. Otherwise bindings to it go stale.
				OnPropertyChanged("IsActionAnnotated");
			}
		}
		
		[XmlIgnore]
		public bool IsActionAnnotated
		{
			get 
			{
				// Whitespace-only text counts as not annotated, even though it is stored and
				// serialized.
				if (string.IsNullOrWhiteSpace(annotation))
					return false;

				return true;
			}
		}

		[XmlAttribute("workflowmode", Namespace = "urn:obratia.net:soa:core")]
		public VantageWorkflowMode Mode
		{
			get	{ return mode; }
			set	{ mode = value; }
		}

		[XmlAttribute("opencapable", Namespace = "urn:obratia.net:soa:core")]
		public bool OpenCapable
		{
			get { return openCapable; }
			set	{ openCapable = value; }
		}

		/// <summary>
		/// is this OpenCapable action's "forceCpuMode"
		/// flag set, i.e. is the action forced to 
		/// 'CPU Selection' = 'CPU Only'?
		/// </summary>
		[XmlAttribute("forcecpumode", Namespace = "urn:obratia.net:soa:core")]
		public bool ForceCpuMode
		{
			get { return forceCpuMode; }
			set { forceCpuMode = value; }
		}

		[XmlAttribute("behavior", Namespace = "urn:obratia.net:soa:core")]
		public ActionBehavior Behavior
		{
			get { return behavior; }
			set	{ behavior = value; }
		}

		[XmlAttribute("disposition", Namespace = "urn:obratia.net:soa:core")]
		public ContentDisposition Disposition
		{
			get { return disposition; }
			set
			{
				if (disposition == value)
					return;

				disposition = value;
				OnPropertyChanged("Disposition");
			}
		}

		/// <summary>
		/// Get the set of conditions bound to this action
		/// </summary>
		[XmlElement("BoundConditions", Namespace = "urn:obratia.net:soa:core")]
		public List<GuidField> BoundConditions
		{
			get { return boundConditions; }
			set	{ boundConditions = value; }
		}

		/// <summary>
		/// The unique signature of the component
		/// </summary>
		[XmlAttribute("signature", Namespace = "urn:obratia.net:soa:core")]
		public Guid ComponentSignature
		{
			get { return signature; }
			set	{ signature = value; }
		}

        /// <summary>
        /// Whether or not the action is eligible for I/O phase 2 support in Obratia Cloud.
        /// </summary>
        [XmlAttribute("cloudport_2", Namespace = "urn:obratia.net:soa:core")]
        public bool CloudPortPhase2Allowed
        {
            get { return cloudPortPhase2Allowed; }
            set
            {
                // This setter raises no PropertyChanged, unlike its neighbours.
                if (cloudPortPhase2Allowed == value)
                    return;

                cloudPortPhase2Allowed = value;
            }
        }

        /// <summary>
        /// The lifespan of a job created through this kind of action
        /// (Permanent, Ephemeral, Custom, etc.)
        /// </summary>
        [XmlAttribute("lifespan", Namespace = "urn:obratia.net:soa:core")]
        public CloudLifespanType Lifespan
        {
            get { return lifespan; }
            set
            {
                if (lifespan == value)
                    return;

                lifespan = value;
                OnPropertyChanged("Lifespan");
            }
        }

		/// <summary>
		/// Get optional self parameter
		/// </summary>
		[XmlElement("Self", Namespace = "urn:obratia.net:soa:core")]
		public Parameter Self
		{
			get { return self; }
			set
			{
				if (self == value)
					return;

				self = value;
				OnPropertyChanged("Self");

				// Clearing Self to null still raises the event above before returning. Only a
				// non-null value gets a handler.
				if (self == null)
					return;

				// The handler stays attached to the previous Self when it is replaced, so a
				// detached parameter can still raise "Self" on this action.
				self.PropertyChanged += self_PropertyChanged;
			} 
		}

		void self_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Self");
		}
		
		/// <summary>
		/// Add a condition reference
		/// </summary>
		/// <param name="identifier">The condition indentifier</param>
		public void AddConditionReference(Guid identifier)
		{
			// BoundConditions has a public setter and can be set to null, for example by
			// deserialization, so the list is recreated on demand.
			if (BoundConditions == null)
				BoundConditions = new List<GuidField>();

			// Duplicates are not checked, and the same identifier added twice gives two entries.
			BoundConditions.Add(new GuidField(identifier));
		}

		/// <summary>
		/// Add a list of condition references
		/// </summary>
		/// <param name="identifiers">Condition indentifiers</param>
		public void AddConditionReferences(Guid[] identifiers)
		{
			// Throws if identifiers is null. An empty array adds nothing.
			for (int i = 0; i < identifiers.Length; ++i)
				AddConditionReference(identifiers[i]);
		}

		[XmlAttribute("factorygenerated", Namespace = "urn:obratia.net:soa:core")]
		public bool FactoryGenerated
		{
			get
			{ 
				return factoryGenerated;
			}

			set
			{
				if (factoryGenerated == value)
					return;

				factoryGenerated = value;

				OnPropertyChanged("FactoryGenerated");
			}
		}
		
		[XmlAttribute("lightspeed", Namespace = "urn:obratia.net:soa:core")]
		public bool Lightspeed
		{
			get { return lightspeedUtilized;  }
			set 
			{
				if (lightspeedUtilized == value)
					return;

				lightspeedUtilized = value;
				OnPropertyChanged("Lightspeed");
			}
		}
		
		[XmlAttribute("required_architecture", Namespace = "urn:obratia.net:soa:core")]
		public GPUType RequiredArchitecture
		{
			get { return requiredArchitecture;  }
			set 
			{
				if (requiredArchitecture == value)
					return;

				requiredArchitecture = value;
				OnPropertyChanged("RequiredArchitecture");
			}
		}

		/// <summary>
		/// This flag is not serialized, so after a round trip it reads false until it is set again,
		/// and AllowFallback then returns false.
		/// </summary>
		[XmlIgnore]
		public bool LightspeedCapable
		{
			get { return lightSpeedCapable; }
			set
			{
				lightSpeedCapable = value;
			}
		}

		public bool AllowFallback()
		{
			// K80 and K20 never allow fallback. Any other architecture allows it only when
			// LightspeedCapable is set.
			if ((RequiredArchitecture == GPUType.K80) || (RequiredArchitecture == GPUType.K20))
				return false;

			if (!LightspeedCapable)
				return false;
			
			return true;
		}

		[XmlAttribute("valid", Namespace = "urn:obratia.net:soa:core")]
		public bool Valid
		{
			get
			{ 
				return valid;
			}

			set
			{
				if (valid == value) 
					return;

				valid = value;

				OnPropertyChanged("Valid");
			}
		}


		[XmlAttribute("retrymode", Namespace = "urn:obratia.net:soa:core")]
		public RetryMode RetryMode
		{
			get
			{ 
				return retryMode;
			}

			set
			{
				if (retryMode == value)
					return;

				retryMode = value;

				OnPropertyChanged("RetryMode");
			}
		}

		[XmlElement("CustomRetrySet", Namespace = "urn:obratia.net:soa:core")]
		public RetrySet CustomRetrySet
		{
			get
			{
				return customRetrySet;
			}

			set
			{
				if (customRetrySet == value)
					return;

				customRetrySet = value;

				OnPropertyChanged("CustomRetrySet");

				if (customRetrySet == null)
					return;

				// A replaced retry set keeps this handler, and it goes on raising "CustomRetrySet"
				// here.
				customRetrySet.PropertyChanged += new PropertyChangedEventHandler(customRetrySet_PropertyChanged);
			}
		}

		public virtual FileSystem FileSystem
		{
			get { return null; }
		}

		public virtual Storage VantageFolder
		{
			get { return null; ; }
		}

		void customRetrySet_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("CustomRetrySet");
		}

		[XmlAttribute("resourcecostmode", Namespace = "urn:obratia.net:soa:core")]
		public ResourceCostMode ResourceCostMode
		{
			get
			{
				return resourceCostMode;
			}

			set
			{
				if (resourceCostMode == value)
					return;

                resourceCostMode = value;

				OnPropertyChanged("ResourceCostMode");
			}
		}

		[XmlAttribute("customresourcecost", Namespace="urn:obratia.net:soa:core")]
		public int CustomResourceCost
		{
			get
			{
				return customResourceCost;
			}

			set
			{
				if (customResourceCost == value)
					return;

				customResourceCost = value;

				OnPropertyChanged("CustomResourceCost");
			}
		}

		[XmlElement("VariableGenerate", Namespace = "urn:obratia.net:soa:core")]
		public GenerateList Generators
		{
			get
			{
				return variableGenerateList;
			}

			set
			{
				if (variableGenerateList == value)
					return;

				variableGenerateList = value;

				OnPropertyChanged("Generators");

				if (variableGenerateList == null)
					return;

				// Items already in the list are hooked here. Items added later are hooked in
				// VariableGeneratorsCollectionChanged, so both paths are needed to cover every
				// generate.
				foreach (Generate generate in variableGenerateList)
					generate.PropertyChanged += generate_PropertyChanged;

				variableGenerateList.CollectionChanged += VariableGeneratorsCollectionChanged;
			}
		}

		/// <summary>
		/// Only NewItems are subscribed. Removed or replaced generates are not unsubscribed, so
		/// they can still raise "Generators".
		/// </summary>
		protected void VariableGeneratorsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("Generators");

			var generates = e.NewItems;
			if (generates != null)
			{
				foreach (var item in generates)
				{
					var generate = (Generate) item;

					generate.PropertyChanged += generate_PropertyChanged;
				}
			}
		}

		void generate_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Generators");
		}
		
		[XmlElement("Generate", Namespace = "urn:obratia.net:soa:core")]
		public GenerateList MetricGenerators
		{
			get
			{
				return metricGenerateList;
			}

			set
			{
				if (metricGenerateList == value)
					return;

				metricGenerateList = value;

				OnPropertyChanged("MetricGenerators");

				if (metricGenerateList == null)
					return;

				// Unlike Generators, items already in this list get no PropertyChanged handler.
				// Only later additions do, through the collection handler below.
				metricGenerateList.CollectionChanged += MetricGeneratorsCollectionChanged;
			}
		}

		protected void MetricGeneratorsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("MetricGenerators");

			var generates = e.NewItems;
			if (generates != null)
			{
				foreach (var item in generates)
				{
					var generate = (Generate) item;

					// This is an anonymous lambda, so it cannot be unsubscribed later. A removed
					// generate keeps notifying "MetricGenerators".
					generate.PropertyChanged += (s, e2) => OnPropertyChanged("MetricGenerators");
				}
			}
		}

        /// <summary>
        /// Creates the default set of Generates for this Action.
        /// Fields valid for any Action are:
        /// - Start Time
        /// - End Time
        /// - Elapsed Time
        /// - Throughput Value
        /// - Throughput Units
        /// - Machine Executed On    
        /// - Final State
        /// - ComponentPac
        /// Derived classes can extend this list if needed.
        /// </summary>
        /// <returns>The default list of Generates.</returns>
        public virtual GenerateList CreateDefaultGenerates()		
		{
			// Each call builds fresh Generate instances. PopulateDefault relies on
			// MetricGenerators.Contains to skip those already present.
			GenerateList list = new GenerateList
            {
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.Start, Name = "Start time", Description = "When enabled, the specified variable will be set to the action start time", TypeCode = TypeCode.DateTime },
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.End, Name = "End time", Description = "When enabled, the specified variable will be set to the action end time", TypeCode = TypeCode.DateTime },
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.ElapsedSeconds, Name = "Elapsed time (seconds)", Description = "When enabled, the specified variable will be set to the action elapsed time in seconds", TypeCode = TypeCode.Int32 },
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.ThroughputValue, Name = "Throughput value", Description = "When enabled, the specified variable will be set to the action throughput value. For transcode actions, this value will indicate the realtime speed factor. For example, a value of 0.5 indicates that the transcode was performed at 2x realtime speed, a value of 2.0 indicates that the transcode was performed at 1/2 realtime speed.", TypeCode = TypeCode.Double },
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.ThroughputDescription, Name = "Throughput description", Description = "When enabled, the specified variable will be set to the action throughput description", TypeCode = TypeCode.String },
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.MachineExecutedOn, Name = "Machine run on", Description = "When enabled, the specified variable will be set to the name of the machine on which the action was executed", TypeCode = TypeCode.String },
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.FinalState, Name = "Final state", Description = "When enabled, the specified variable will be set to the action's final state (usually \"Complete\" or \"Failed\")", TypeCode = TypeCode.String },
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.ComponentPac, Name = "ComponentPac", Description = "When enabled, the specified variable will be set to the ComponentPac used to perform the action.", TypeCode = TypeCode.String },
                new Generate { Identifier = Obratia.Soa.Constants.ActionMetricGenerates.EstimatedCloudCost, Name = "Estimated Cost", Description = "When enabled, the specified variable will be set with the estimated computed cost for this job at Obratia Cloud.", TypeCode = TypeCode.Double }
            };
			return list;
		}

		/// <summary>
		/// Auto-populate the componentAction with inputs/outputs determined from predecessors
		/// This virtual method will only be called when the action has no dependencies on 
		/// predecessors. This is expected to be most useful in situations where the component 
		/// only officially supports being the first action in a workflow.
		/// The componentAction passed in will have inputs/outputs auto-populated.
		/// Override this method in your own componentaction to provide this functionality.  
		/// </summary>
		public virtual void AutoPopulate(IActionDesign actionDesign)
		{
		}

		/// <summary>
		/// Populate set of default runtime parameters, generators, etc.
		/// </summary>
		public virtual void PopulateDefault(IDomainUtilities utilities, bool inSimpleMode)
		{
			// Populate default metric generates
            GenerateList generates = this.CreateDefaultGenerates();

            // Add generates that don't already exist
            MetricGenerators.AddRange(generates.Where(generate => !MetricGenerators.Contains(generate)));
		}

	    public virtual bool TechnologyPreview()
	    {
	        return false;
	    }

        /// <summary>
        /// Get the set of media available to this action based on simulation
        /// </summary>
        /// <param name="actionDesign">This container should be populated with predecessor simulation</param>
        /// <returns>a list of all the media available to this action</returns>
        public List<Media> GetMediaAvailable(IActionDesign actionDesign)
        {
            List<Media> returnList = new List<Media>();
            if (actionDesign != null && actionDesign.ItemsAvailable != null)
            {
                foreach (Item item in actionDesign.ItemsAvailable)
                {
                    if (item is Media)
                        returnList.Add(item as Media);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Get the set of items available to this action based on simulation
        /// </summary>
        /// <param name="actionDesign">This container should be populated with predecessor simulation</param>
        /// <returns>A list of all the items available to this action</returns>
        public List<Item> GetItemsAvailable(IActionDesign actionDesign)
        {
            List<Item> returnList = new List<Item>();
            if (actionDesign != null && actionDesign.ItemsAvailable != null)
            {
                foreach (Item item in actionDesign.ItemsAvailable)
                {
                    if ((item is Media) || (item is Store))
                        returnList.Add(item);
                }
            }

            return returnList;
        }

		/// <summary>
		/// Configure.
		/// IMPORT UI requires this method be overriden in the actionbase.
		/// Each action should know where it's UIConfiguration implementation is and configure itself with the content that
		/// is passed in.
		/// To remain fully compatible, we say because it is a calldown in the ConnectActionUI calls case a specific defined behavior.
		/// So we require that the method existence must be overriden by all dependents, while allowing the implementation to be 
		/// optional to populate.
		/// </summary>
		public virtual void Configure(string definition, IComponentSigner authenticator)
		{
			// Derived actions must override this method. Calling the base version always throws.
			throw new NotImplementedException("The configure method is not implemented.");
		}

		/// <summary>
		/// Extract infomation out of the specific action. Needed only on specific cases where extraction produces a
		/// requirement on saving a parameter of interest to the design.
		/// </summary>
		public virtual Document Extract()
		{
			return null;
		}

		[XmlElement("ActionVersion", Namespace = "urn:obratia.net:soa:core")]
		public ComponentVersion Version
		{
			get { return version; }
			set { version = value; }
		}

		[XmlElement("TechnologyVersion", Namespace = "urn:obratia.net:soa:core")]
		public virtual ComponentVersion TechnologyVersion
		{
			get { return techVersion; }
			set { techVersion = value; }
		}

        /// <summary>
        /// <para>Returns true if a TechnologyVersion exists</para>
        /// </summary>
        [XmlIgnore]
        public bool TechnologyVersionPresent
        {
            get
            {
                bool present = false;
                // A TechnologyVersion that is present but has no version set still counts as not
                // present.
                if (TechnologyVersion != null)
                {
                    present = TechnologyVersion.IsVersionSet;
                }
                return present;
            }
        }
	}
}
