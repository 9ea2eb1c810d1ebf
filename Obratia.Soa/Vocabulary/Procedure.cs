using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Obratia.Soa.Constants;


namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// Container for a Methods that can be concatentated together to represent 
	/// work that the domain provides
	/// </summary>
	[Serializable]
	[ DataContract ( Namespace = "http://Obratia.Vantage.Sdk/2010/07" )]
	[ KnownType ( typeof( ConditionList ))]
	[XmlRoot ( "Procedure", Namespace = Schema.VANTAGE_URI )]
    public partial class Procedure : Unique, IVersionable
	{
		private string name;
		private string description ;
		/// <summary>
		/// Conditions and monikers are assigned to fields directly, so their change handlers are
		/// only hooked when the property is later set.
		/// </summary>
		private MonikerList monikers = null ;
		private ConditionList conditions = null ;
        private ComponentVersion version = null;
        private ProcedureLockState lockState = ProcedureLockState.Unlocked;
        private CloudBurstInfo cloudBurst = null;

		/// <summary>
		/// Default constructor
		/// </summary>
		public Procedure()
		{
			monikers = new MonikerList();
			conditions = new ConditionList();
            // A new procedure always starts with cloud burst disabled and an empty subfolder path.
            CloudBurstInfo = new CloudBurstInfo();
		}
		

		/// <summary>
		/// Unique, user-configured name for this Procedure
		/// </summary>
		[ DataMember]
		[XmlAttribute ( "name" , Namespace=Schema.VANTAGE_URI )]
		public string Name
		{
			get
			{
				return name ;
			}
			set
			{
				//-- November 2010, because we want to consider '&' and '&amp ;' as the same, and becuse Concero might give us
				//-- "name ", which is a valid, but unpleasant-to-type, XML attribute name,...
				if ( String.Compare( name, value ) == 0 ) return ;
				name = value ;
				OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// User-specified, human-readable description of this Procedure
		/// </summary>
		[ DataMember]
		[XmlAttribute ( "description" , Namespace=Schema.VANTAGE_URI )]
		public string Description
		{
			get
			{
				return description ;
			}
			set
			{
				//-- November 2010, because we want to consider '&' and '&amp ;' as the same, and becuse Concero might give us
				//-- "name ", which is a valid, but unpleasant-to-type, XML attribute name,...
				if ( String.Compare( description, value ) == 0 ) return ;
				description = value ;
				OnPropertyChanged("Description");
			}
		}


        [ DataMember ]
        [XmlAttribute("lockstate", Namespace = Schema.VANTAGE_URI)]
        public ProcedureLockState LockState
        {
            get
            {
                return lockState;
            }
            set
            {
                if (lockState == value) return;

                lockState = value;
                OnPropertyChanged("LockState");
            }
        }


		/// <summary>
		/// List of monikers that a Service or Interface can identifier itself by 
		/// as this Procedure
		/// </summary>
		[ Obsolete ( "This property is no longer utilized.  The domain.procedure class does not populate this when a procedure is built." ) ]
		[XmlElement ( "Moniker" , Namespace=Schema.VANTAGE_URI )]
		public MonikerList Monikers
		{
			get
			{
				return monikers;
			}
			set
			{
				if ( monikers == value ) return ;

				monikers = value ;
				OnPropertyChanged("Monikers");

				if ( null == monikers ) return ;

				monikers.CollectionChanged += new NotifyCollectionChangedEventHandler(MonikersCollectionChanged);
			}
		}


        [ XmlElement ( "CloudBurst" , Namespace = Schema.VANTAGE_URI )]
		public CloudBurstInfo CloudBurstInfo
		{
			get
            {
                return cloudBurst;
            }
			set
            {
                if (cloudBurst == value) return;

                cloudBurst = value;
				OnPropertyChanged ( "CloudBurstInfo" );
			}
		}

		protected void MonikersCollectionChanged ( Object sender , NotifyCollectionChangedEventArgs e )
		{
			OnPropertyChanged("Monikers");
		}



		/// <summary>
		/// List of conditions that govenr whether this resultant workflow
		/// can accept our passed job
		/// </summary>
		[ DataMember]
		[XmlElement ( "Condition" , Namespace=Schema.VANTAGE_URI )]
		public ConditionList Conditions
		{
			get
			{
				return conditions;
			}
			set
			{
				if ( conditions == value ) return ;

				conditions = value ;
				OnPropertyChanged("Conditions");

				if ( null == conditions ) return ;

				conditions.CollectionChanged += new NotifyCollectionChangedEventHandler( ConditionsCollectionChanged );
			}
		}

        /// <summary>
        /// Reports the first offending condition only; errorMessage is left unchanged when all
        /// conditions pass or there are none.
        /// </summary>
        public bool ConditionsValidForCloudPortII(ref string errorMessage)
        {
            if (conditions != null)
                foreach (Condition cond in conditions)
                    if (    (cond.TypeCode == TypeCode.Color)
                         || (cond.TypeCode == TypeCode.Image)
                         || (cond.TypeCode == TypeCode.Complex)
                         || (cond.TypeCode == TypeCode.Priority))
                    {
                        errorMessage = "A variable of type type:  " + cond.TypeCode.ToString() + " may not be utilized in a Cloud Port workflow.";
                        return false;
                    }
            return true;
        }
		

		protected void ConditionsCollectionChanged ( Object sender , NotifyCollectionChangedEventArgs e )
		{
			OnPropertyChanged("Conditions");
		}
		
		/// <summary>
		/// The version of this workflow
		/// </summary>
		[XmlElement ( "WorkflowVersion" , Namespace=Schema.VANTAGE_URI )]
        public ComponentVersion Version
		{
			get
			{
				return version;
			}
			set
			{
				// Version raises no change notification.
				version = value;
			}
		}

    }
}
