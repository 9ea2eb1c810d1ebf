/*
 * Defines attributes that are placed on classes (and, for some, on assemblies) to attach
 * descriptive metadata such as a name, a description, a kind identifier, behavior flags, a
 * resource cost and a weight. Each attribute stores the single constructor argument in a private
 * field and exposes it through a read-only property. The kind attribute parses its string argument
 * into a Guid when the attribute object is created. Two attributes also offer a static FromType
 * helper that reads the attribute straight off a Type and falls back to a default value when it is
 * absent.
 */
namespace Obratia.Soa
{
	using System;


	[AttributeUsage( AttributeTargets.Class )]
	public class ActionNameAttribute : Attribute
	{
		#region Variables
		private string name = string.Empty;
		#endregion

		#region Construction
		public ActionNameAttribute( string name )
		{
			this.name = name;
		}
		#endregion

		#region Accessors
		public string Name
		{
			get { return name; }
		}
		#endregion
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class ActionDescriptionAttribute : Attribute
	{
		#region Variables
		private string description = string.Empty;
		#endregion

		#region Construction
		public ActionDescriptionAttribute( string description )
		{
			this.description = description;
		}
		#endregion

		#region Accessors
		public string Description
		{
			get { return description; }
		}
		#endregion
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class ActionKindAttribute : Attribute
	{
		#region Variables
		private Guid kind = Guid.Empty;
		#endregion

		#region Construction
		public ActionKindAttribute( string kind )
		{
			// The string must be in a format Guid accepts. Otherwise the constructor throws
			// FormatException, and because attribute objects are built on demand, this surfaces
			// when the attribute is read through reflection, not when the code compiles.
			this.kind = new Guid( kind );
		}
		#endregion
		#region Accessors
		public Guid Kind
		{
			get { return kind; }
		}
		#endregion
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class ActionBehaviorAttribute : Attribute
	{
		#region Variables
		private ActionBehavior behavior;
		#endregion

        #region Static Methods

        /// <summary>
        /// Reads the behavior declared on the given class, or returns ActionBehavior.Unknown when
        /// the class has none. Callers can therefore treat a missing attribute the same as an
        /// unknown behavior.
        /// </summary>
        public static ActionBehavior FromType(Type type)
        {
            // Passing false means only attributes declared directly on this type are seen. A
            // subclass does not pick up an ActionBehaviorAttribute from its base class.
            object[] objects = type.GetCustomAttributes(typeof(ActionBehaviorAttribute), false);

            if (objects.Length == 0)
                return ActionBehavior.Unknown;

            // AttributeUsage here leaves AllowMultiple at its default of false, so at most one
            // instance can be present and index 0 is that one.
            return ((ActionBehaviorAttribute)objects[0]).Behavior;
        }

        #endregion

		#region Construction
		public ActionBehaviorAttribute( ActionBehavior behavior )
		{
			this.behavior = behavior;
		}
		#endregion
		#region Accessors
		public ActionBehavior Behavior
		{
			get { return behavior; }
		}
		#endregion
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class AdvancedAttribute : Attribute
	{
		#region Variables
		private bool advanced;
		#endregion

		#region Construction
		public AdvancedAttribute( bool advanced )
		{
			this.advanced = advanced;
		}
		#endregion
		#region Accessors
		public bool Advanced
		{
			get { return advanced; }
		}
		#endregion
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActionIsLinkableAttribute : Attribute
	{
		public ActionIsLinkableAttribute(bool linkage)
		{
			this.linkage = linkage;
		}

		private bool linkage;
		public bool Linkage
		{
			get { return linkage; }
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActionSupportsRetryAttribute : Attribute
	{
		public ActionSupportsRetryAttribute(bool supportsRetry)
		{
			this.supportsRetry = supportsRetry;
		}

		private bool supportsRetry;
		public bool SupportsRetry
		{
			get { return supportsRetry; }
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActionSupportsDefaultsAttribute : Attribute
	{
		public ActionSupportsDefaultsAttribute(bool supportsDefaults)
		{
			this.supportsDefaults = supportsDefaults;
		}

		private bool supportsDefaults = true;

		public bool SupportsDefaults
		{
			get 
			{
				return supportsDefaults; 
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ActionSupportsMetricsAttribute : Attribute
	{
		public ActionSupportsMetricsAttribute(bool supportsMetrics)
		{
			this.supportsMetrics = supportsMetrics;
		}

		private bool supportsMetrics = true;
		public bool SupportsMetrics
		{
			get
			{
				return supportsMetrics;
			}
		}
	}

    [AttributeUsage(AttributeTargets.Class)]
    public class ActionSupportsDragNDropSubmitAttribute : Attribute
    {
        public ActionSupportsDragNDropSubmitAttribute(bool supportsDndSubmit)
        {
            this.supportsDndSubmit = supportsDndSubmit;
        }

        private bool supportsDndSubmit;

        public bool SupportsDragNDropSubmit
        {
            get
            {
                return supportsDndSubmit;
            }
        }
    }


    /// <summary>
    /// The cost is stored exactly as given. No range is enforced, so zero and negative values are
    /// kept as they are.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
	public class ActionResourceCostAttribute : Attribute
	{
		public ActionResourceCostAttribute(int resourceCost)
		{
			this.resourceCost = resourceCost;
		}

		private int resourceCost;
		public int ResourceCost
		{
			get
			{
				return resourceCost;
			}
		}
	}

    [AttributeUsage(AttributeTargets.Class)]
    public class ActionWeightAttribute : Attribute
    {
        /// <summary>
        /// Returns the declared weight, or 0 when the class carries no ActionWeightAttribute.
        /// Because of this, an unmarked class cannot be told apart from one marked with weight 0.
        /// </summary>
        public static int FromType(Type type)
        {
            // As in ActionBehaviorAttribute.FromType, inherited attributes are ignored because the
            // inherit flag is false.
            object[] objects = type.GetCustomAttributes(typeof(ActionWeightAttribute), false);

            if (objects.Length == 0)
                return 0;

            return ((ActionWeightAttribute)objects[0]).ActionWeight;
        }

        public ActionWeightAttribute(int weight)
        {
            this.weight = weight;
        }

        private int weight;
        public int ActionWeight
        {
            get
            {
                return weight;
            }
        }
    }

}
