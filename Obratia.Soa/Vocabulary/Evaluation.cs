namespace Obratia.Soa.Vocabulary
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Web;

	using Obratia.Soa.Constants;

	/// <summary>
	/// Encapsulaes a "condition" within the soa sdk interface reference implementation.
	/// A condition, essentially a value of a given type, can be evaluated to determine
	/// a boolean state. That condition, when associated with a service mapping, executor,
	/// and event can used to determine if an action should be called (or message sent)
	/// on behalf of the executor. We simple word for "check if executor has a matching
	/// condition." If it does, we send the event. Otherwise, we do not.
	/// </summary>
	[DataContract(Namespace = Schema.Namespace)]	
	[Serializable]
	public class Evaluation : Element
		{
		/// <summary>
		/// Builds a required, internal equality check on the Lightspeed condition. Default is
		/// false, so a context that lacks that condition fails the check.
		/// </summary>
		public static Evaluation CreateLightspeedEvaluation(bool value)
			{
			return new Evaluation()
				{
				Operator	= Operator.Equality,
				Condition	= Condition.CreateLightspeedCondition(true),
				IsRequired	= true,
				Default		= false,
				Internal	= true,
				};
			}

		/// <summary>
		/// This has the same shape as the Lightspeed factory but is bound to the K20 condition. It
		/// is required and internal, and it fails when the context holds no matching condition.
		/// </summary>
		public static Evaluation CreateK20Evaluation()
			{
			return new Evaluation()
				{
				Operator	= Operator.Equality,
				Condition	= Condition.CreateLightspeedK20Condition(true),
				IsRequired	= true,
				Default		= false,
				Internal	= true,
				};
			}

		/// <summary>
		/// K80 variant of the same required, internal equality check.
		/// </summary>
		public static Evaluation CreateK80Evaluation()
			{
			return new Evaluation()
				{
				Operator	= Operator.Equality,
				Condition	= Condition.CreateLightspeedK80Condition(true),
				IsRequired	= true,
				Default		= false,
				Internal	= true,
				};
			}

	    /// <summary>
	    /// OpenWorkflow variant of the same required, internal equality check.
	    /// </summary>
	    public static Evaluation CreateOpenWorkflowEvaluation()
	    {
            return new Evaluation()
            {
                Operator = Operator.Equality,
                Condition = Condition.CreateOpenWorkflowCondition(true),
                IsRequired = true,
                Default = false,
                Internal = true,
            };
        }

		public static Evaluation CreateMachineNameEvaluation(string machineNameList = null)
			{
			string machineNames	= machineNameList;

			// A null or whitespace-only list falls back to the name of the machine running this
			// code, so the reference list is then that single name.
			if (string.IsNullOrWhiteSpace(machineNames))
				{
				machineNames	= Environment.MachineName;
				}

			// IsContainedIn asks whether this list of machine names contains the incoming value,
			// not the reverse.
			return new Evaluation()
				{
				Operator	= Operator.IsContainedIn,
				Condition	= Condition.CreateMachineNameCondition(machineNames),
				IsRequired	= true,
				Default		= false,
				Internal	= true,
				};
			}

		public static Evaluation CreateSourceEvaluation(string sourceName, List<Guid> compatibleServicesList)
			{
			return new Evaluation()
				{
				Operator	= Operator.IsContainedIn,
				Condition	= Condition.CreateSourceCondition(compatibleServicesList),
				IsRequired	= true,
				Default		= false,
				Internal	= true,
				Context		= sourceName,
				};
			}				

		/// <summary>
		/// creates an evaluation set for cloudburst service
		/// </summary>
		/// <returns></returns>
		public static Evaluation CreateCloudBurstEvaluation()
			{
			return new Evaluation()
				{
				Operator = Operator.Equality,
				Condition = Condition.CreateCloudBurstCondition(true),
				IsRequired = true,
				Default = false,
				Internal = true
				};
			}

		/// <summary>
		/// Initializes a new instance of the <see cref="Evaluation"/> class.
		/// </summary>
		public Evaluation()
			{
			}

		/// <summary>
		/// Returns the unique identifier for this condition
		/// </summary>
		[XmlIgnore]
		public Guid Identifier
			{
			get
				{
				// Guid.Empty when no condition is set. EvaluationList's indexer and
				// Service.EvaluateContext look up the context's condition by this identifier.
				return	(this.condition == null)
							? Guid.Empty
							: this.condition.Identifier;
				}
			}

		/// <summary>
		/// Gets or sets the operator value.
		/// </summary>
		/// <value>The operator.</value>
		[DataMember]
		[XmlAttribute(AttributeName = "operator", Namespace = Schema.SoaCoreNamespace)]
		public Operator Operator
			{
			get
				{
				return this.@operator;
				}

			set
				{
				if (this.@operator != value)
					{
					this.@operator	= value;

					this.OnPropertyChanged("Operator");
					}
				}
			}

		/// <summary>
		/// Gets or sets the default value for the condition.
		/// </summary>
		[DataMember]
		[XmlAttribute(AttributeName = "default", Namespace = Schema.SoaCoreNamespace)]
		public bool Default
			{
			get
				{
				return this.@default;
				}

			set
				{
				if (this.@default != value)
					{
					this.@default	= value;

					this.OnPropertyChanged("Default");
					}
				}
			}

		/// <summary>
		/// Gets or sets a boolean value that reflects the requied nature of this condition
		/// </summary>
		[DataMember]
		[XmlAttribute(AttributeName = "required", Namespace = Schema.SoaCoreNamespace)]
		public bool IsRequired
			{
			get
				{
				return this.@required;
				}

			set
				{
				if (this.@required != value)
					{
					this.@required	= value;

					this.OnPropertyChanged("IsRequired");
					// Qualifier is derived from IsRequired, so its listeners are told it changed
					// as well.
					this.OnPropertyChanged("Qualifier");
					}
				}
			}

		/// <summary>
		/// Gets or sets the internal value for the evaluation.
		/// </summary>
		/// <value><c>true</c> if internal; otherwise, <c>false</c>.</value>
		[XmlAttribute(AttributeName = "internal", Namespace = Schema.SoaCoreNamespace)]
		public virtual bool Internal
			{
			// Internal has no DataMember, so it survives XML serialization only. Setting it raises
			// no change notification.
			get
				{
				return this.internalEvaluation;
				}

			set
				{
				this.internalEvaluation = value;
				}
			}

		/// <summary>
		/// Context for a source.
		/// </summary>
		[XmlAttribute("evaluation_context", Namespace = Schema.SoaCoreNamespace)]
		public string Context
			{
			get { return this.context; }
			set { this.context = value; }
			}

		/// <summary>
		/// Gets or sets the score associated with this condition.
		/// </summary>
		[DataMember]
		[XmlAttribute(AttributeName = "merit", Namespace = Schema.SoaCoreNamespace)]
		public int Merit
			{
			get
				{
				return this.merit;
				}

			set
				{
				if (this.merit != value)
					{
					this.merit	= value;

					this.OnPropertyChanged("Merit");
					}
				}
			}

		/// <summary>
		/// Gets or sets a boolean indicating whether wildcards are
		/// used during the evaluation.
		/// </summary>
		/// <value>
		/// <c>true</c> to use wildcards; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		[XmlAttribute(AttributeName = "usewildcards", Namespace = Schema.SoaCoreNamespace)]
		public bool UseWildcards
			{
			get
				{
				return this.useWildcards;
				}

			set
				{
				if (this.useWildcards != value)
					{
					this.useWildcards	= value;

					this.OnPropertyChanged("UseWildcards");
					}
				}
			}

		/// <summary>
		/// Gets or sets a boolean indicating whether string comparisons will
		/// be performed without regard to case.
		/// </summary>
		/// <value>
		/// <c>true</c> to ignore case; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		[XmlAttribute(AttributeName = "ignorecase", Namespace = Schema.SoaCoreNamespace)]
		public bool IgnoreCase
			{
			get
				{
				return this.ignoreCase;
				}

			set
				{
				if (this.ignoreCase != value)
					{
					this.ignoreCase	= value;

					this.OnPropertyChanged("IgnoreCase");
					}
				}
			}

		/// <summary>
		/// Gets or set the qualifier for the evaluation
		/// </summary>
		[XmlIgnore]
		public QualifierType Qualifier
			{
			get
				{
				// The qualifier is not stored; reads and writes both go through IsRequired.
				return	(this.@required)
							? QualifierType.Required
							: QualifierType.Optional;
				}

			set
				{
				if (value  == QualifierType.Required) 
					{
					this.IsRequired  = true;
					} 
				else 
					{
					this.IsRequired	 = false;
					}
				}			
			}

		/// <summary>
		/// Gets or sets the evaluation's contained condition
		/// </summary>
		[DataMember]
		[XmlElement(ElementName = "Condition", Namespace = Schema.SoaCoreNamespace)]
		public Condition Condition
			{
			get
				{
				return this.condition;
				}

			set
				{
				// A change is raised for a new reference. It is also raised when the held
				// condition's value differs under an exact comparison, with wildcards off and case
				// respected.
				if ((this.condition != value) || ((this.condition != null) && !this.condition.ValueEquals(value, false, false)))
					{
					this.condition	= value;

					this.OnPropertyChanged("Condition");

					if (this.condition != null)
						{
						// Changes inside the condition surface as a change of this evaluation's
						// Condition property.
						this.condition.PropertyChanged	+= this.OnConditionPropertyChanged;
						}
					}
				}
			}

		/// <summary>
		/// Called when the contained condition's properties changed.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">Evaluation args provided with the condition's changed properties.</param>
		private void OnConditionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
			this.OnPropertyChanged("Condition");
			}

		/// <summary>
		/// Determines whether this evaluation is a Lightspeed evaluation.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this evaluation is a Lightspeed evaluation; otherwise, <c>false</c>.
		/// </returns>
		public bool IsLightSpeedEvaluation()
			{
			return	this.IsSpecifiedEvaluation(Schema.LightSpeedConditionGuid);
			}
			
		/// <summary>
		/// Determines whether this instance is a particular evaluation.
		/// </summary>
		/// <param name="identifier">The condition identifier.</param>
		/// <returns>
		/// </returns>
		public	bool IsSpecifiedEvaluation(Guid identifier)
			{
			// A "specified" evaluation must also be a required equality check.
			// ReferencesSpecifiedCondition below matches on the identifier alone.
			return (this.condition != null) && this.condition.Identifier == identifier && this.@operator == Operator.Equality && this.IsRequired;
			}

		public bool ReferencesSpecifiedCondition(Guid identifier)
			{
			return (this.condition != null) && (this.condition.Identifier == identifier);
			}

		/// <summary>
		/// Evaluates this instance using a given condition, as defined within the context of
		/// a contextual service
		/// </summary>
		/// <param name="condition">The supplied condition.</param>
		/// <returns></returns>
		public bool Evaluate(Condition condition)
			{
			// A reference condition is a precondition; without one no comparison is defined, so
			// this throws rather than returning Default.
			if (this.condition == null)
				{
				throw new InvalidOperationException("Attempted to perform an evaluation with no reference condition.");
				}

			// if we were passed no condition, then we check the "default" value,
			// which defaults to false. Otherwise, we return false
			if (condition == null)
				{
				return this.@default;
				}

			// if the condition value is of a different type (not expected structurally), simply
			// return false
			if (condition.ValueType != this.condition.ValueType)
				{
				return false;
				}

			int compare;

			// supports wild cards. Are identifiers are redundant, so we check those against one
			// another
			if ((this.@operator == Operator.Equality) || (this.@operator == Operator.Inequality))
				{
				bool equals	= this.condition.ValueEquals(condition, this.UseWildcards, this.IgnoreCase);

				if (this.@operator == Operator.Inequality)
					{
					equals	= !equals;
					}

				return equals;
				}
			else if (this.@operator == Operator.Contains)
				{
				// Contains and IsContainedIn swap roles. Contains asks whether the incoming value
				// contains the reference; IsContainedIn asks whether the reference contains the
				// incoming value.
				return	condition.ValueContains(this.condition, this.IgnoreCase);
				}
			else if (this.@operator == Operator.IsContainedIn)
				{
				return	this.condition.ValueContains(condition, this.IgnoreCase);
				}
			
			// compare is taken as incoming versus reference. For example, String.Compare("B", "a",
			// true) is positive, so GreaterThan with reference "a" and incoming "B" passes.
			compare	= 0;

			// comparision operators - do we have an=x numeric value, or a string
			// if string, do we want to use case when comparing? are we case insensitive
			// in our comparision knowing that we are case sensitive by default
			if (this.IgnoreCase && this.Condition.TypeCode == TypeCode.String)
				{
				compare	= String.Compare(condition.ValueString, this.condition.ValueString, true);
				}
			else
				{
				compare	= Condition.Compare(condition, this.condition);
				}

			// now, determine the comparision that was requested
			switch (this.@operator)
				{
				case(Operator.GreaterThan):
					return (compare > 0);
				
				case(Operator.LessThan):
					return (compare < 0);
				
				case(Operator.GreaterThanOrEqual):
					return (compare >= 0);

				case(Operator.LessThanOrEqual):
					return (compare <= 0);

				// Reached only for operator values not handled above, which then evaluate to
				// false.
				default:
					break;
				}

			// we should never get here - fail, return false
			return false;									
			}

		/// <summary>
		/// Evaluates this instance using the value given by condition.
		/// </summary>
		/// <param name="type">The type of the condition </param>
		/// <param name="value">The value to test.</param>
		/// <returns>True if the potential value satisfies this condition</returns>
		public bool Evaluate(Type type, object value)
			{
			// The value is wrapped in a new condition so the same comparison rules apply. That
			// condition is never null, so Default is not used on this path even for a null value.
			Condition	condition = new Condition(type);

			condition.Value		= value;

			return this.Evaluate(condition);
			}

		/// <summary>
		/// Gets the ordered list of operators given this condition, specifically, what
		/// operations are permitted on the incoming condition given my currently value?
		/// </summary>
		/// <param name="condition">A given condition</param>
		/// <returns>An ordered list of operators that are supported on input.</returns>
		public static List<Operator> GetOperatorsByCondition(Condition condition)
			{
			// Boolean, Uri, MailAddressCollection, Color and Image get only Equality and
			// Inequality. Every other type, and a null condition, gets every operator except the
			// two containment ones. Contains is then appended for String, Uri and
			// MailAddressCollection, so a Uri yields Equality, Inequality, Contains. IsContainedIn
			// is never offered.
			List<Operator>	operators	= new List<Operator>();

			if ((condition != null) &&
				((condition.TypeCode == TypeCode.Boolean) || 
				(condition.TypeCode == TypeCode.Uri) ||
				(condition.TypeCode == TypeCode.MailAddressCollection) ||
				(condition.TypeCode == TypeCode.Color) ||
				(condition.TypeCode == TypeCode.Image)))
				{
				operators.Add(Operator.Equality);
				operators.Add(Operator.Inequality);
				}
			else
				{
				// The order follows the declaration order of the Operator enum.
				operators.AddRange(Enum.GetValues(typeof(Operator)).Cast<Operator>().Where(o => o != Operator.Contains && o != Operator.IsContainedIn));
				}

			if ((condition != null) &&
				((condition.TypeCode == TypeCode.String) ||
				(condition.TypeCode == TypeCode.Uri) ||
				(condition.TypeCode == TypeCode.MailAddressCollection)))
				{
				operators.Add(Operator.Contains);
				}

			return operators;
			}

		/// <summary>
		/// Closes this instance, returning a new instance with the same properties and type
		/// </summary>
		/// <returns>A new evaluation</returns>
		public Evaluation Clone()
			{
			// Condition is dereferenced here, so an evaluation must hold a condition to be cloned.
			// Setting Qualifier carries IsRequired across.
			return	new Evaluation()
						{
						Condition	= this.Condition.Clone() as Condition,
						Operator	= this.Operator,
						Default		= this.Default,
						Qualifier	= this.Qualifier,
						Merit		= this.Merit,
						UseWildcards = this.UseWildcards,
						IgnoreCase	= this.IgnoreCase,
						Internal	= this.Internal,
						Context		= this.Context,						
						};
			}

		#region Private members

		private Operator		@operator;
		private bool			@default;
		private bool			@required;
		private int				merit;
		private Condition		condition;
		private bool			useWildcards;
		private bool			ignoreCase;
		private bool			internalEvaluation;
		private string			context;

		#endregion


		}
	}
