namespace Obratia.Soa.Vocabulary
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using System.Xml;
	using System.Xml.Serialization;
	using Obratia.Soa.Constants;

	/// <summary>
	/// Instantiate a service, specifying a collection of required and optional
	/// evaluations. Further specify an array of actions that can be applied to
	/// a file. Passes a given executor instance and candidate source file through 
	/// each evaluation. If the pass passes through all required evaluations, optionally
	/// scored against the optional evalations, it add it to the list of
	/// candidate service instances available to execute a given action.
	/// </summary>	
	[DataContract(Namespace = Schema.Namespace)]	
	[KnownType(typeof(Unique))]
	[KnownType(typeof(Evaluation))]
	[KnownType(typeof(Condition))]
	[KnownType(typeof(EvaluationList))]
	[KnownType(typeof(ConditionList))]
	[XmlRoot("Service", Namespace = Schema.SoaCoreNamespace)]
	[Serializable]
	public class Service : Unique
		{
		/// <summary>
		/// Default constructor for the service instance.
		/// </summary>
		public Service(): base()			
			{
			// The lists start non-null; EvaluateContext reads evaluations.Count directly and
			// relies on this.
			this.evaluations		= new EvaluationList();
			this.conditions			= new ConditionList();
			this.supportedActionKinds = new List<Guid>();
			this.serviceSettings	 = new List<Setting>();
			}	

		/// <summary>
		/// Gets or set the maintenance mode of the queue.
		/// </summary>
		[XmlAttribute("maintenancemode", Namespace = Schema.SoaCoreNamespace)]
		public	bool	MaintenanceMode
			{
			get
				{
				return	this.maintenanceMode;
				}
			
			set
				{
				this.maintenanceMode	=	value;
				}
			}

		/// <summary>
		/// Gets or sets the vantage host type on which to run
		/// </summary>
		[XmlAttribute("hosttype", Namespace = Schema.SoaCoreNamespace)]
		public VantageHostType HostType
			{
			get
				{
				return this.hostType;
				}
			set
				{
				this.hostType = value;
				}
			}

		/// <summary>
		/// Gets or sets the type of the supported actions.
		/// </summary>
		/// <value>The type of the supported action.</value>
		[DataMember]
		[XmlElement(ElementName = "SupportedAction", Namespace = Schema.SoaCoreNamespace)]
		public List<Guid>	SupportedActions
			{
			get
				{
				return	this.supportedActionKinds;			
				}

			set
				{
				this.supportedActionKinds	= value;	
				}
			}

		/// <summary>
		/// Gets or sets the settings.
		/// </summary>
		/// <value>The settings.</value>
		[XmlElement(ElementName = "Setting", Namespace = Schema.SoaCoreNamespace)]
		public List<Setting>	Settings
			{
			get
				{
				return	this.serviceSettings;
				}

			set
				{
				this.serviceSettings = value;
				}
			}

		/// <summary>
		/// Given a service with a collection of evaluations, walk through the evaluations and apply
		/// any matching contexts we find.
		/// </summary>
		/// <param name="context">A context instance containing conditions to evaluate.</param>
		/// <returns>True if all required parametrs have been satisfied</returns>
		public bool EvaluateContext(Context context, out int score)
			{
			// score is reset first so every return path leaves it defined. An empty evaluation
			// list passes even when the context is null.
			score = 0;

			if (this.evaluations.Count == 0)
				{
				return true;
				}

			if (context == null)
				{
				return false;
				}
			
			foreach (Evaluation evaluation in this.evaluations)
				{
				// If the context has no condition with this identifier and the lookup yields null,
				// the evaluation answers with its Default.
				Condition condition	= context.Conditions[evaluation.Identifier];

				if (evaluation.Evaluate(condition))
					{
					// Merit accumulates only for passing evaluations. For example, passes with
					// merit 5 and 3 plus one failing optional evaluation give a score of 8.
					score	+= evaluation.Merit;
					}
				else if (evaluation.IsRequired)
					{
					// The first failing required evaluation ends the walk, and score then holds
					// only the merit gathered before it.
					return false;
					}
				}

			return true;
			}

		/// <summary>
		/// Gets or sets the evaluations.
		/// </summary>
		/// <value>The evaluations.</value>
		[DataMember]
		[XmlElement(ElementName = "Evaluation", Namespace = Schema.SoaCoreNamespace)]
		public EvaluationList	Evaluations
			{
			get
				{
				return	this.evaluations;
				}

			set
				{
				this.evaluations = value;
				}
			}

		/// <summary>
		/// Gets or sets the conditions.
		/// </summary>
		/// <value>The conditions.</value>
		[DataMember]
		[XmlElement(ElementName = "Condition", Namespace = Schema.SoaCoreNamespace)]
		public ConditionList Conditions
			{
			get
				{
				return this.conditions;
				}

			set
				{
				this.conditions = value;
				}
			}

		#region Private members

		EvaluationList		evaluations;
		ConditionList		conditions;
		List<Guid>			supportedActionKinds;
		List<Setting>		serviceSettings;
		bool				maintenanceMode;
		VantageHostType		hostType;

		#endregion
		}
	}
