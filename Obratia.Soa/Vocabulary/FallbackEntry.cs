using System;
using System.Collections.Generic;
using Obratia.Soa.Constants;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// Container for a peice of fallback logic.
	/// </summary>
	[Serializable]
	public partial class FallbackEntry : Unique
	{
        /// <summary>
        /// Helper to create a fallback entry for lightspeed
        /// </summary>
        /// <returns></returns>
        public static FallbackEntry CreateLightspeedQueueFallbackEntry()
        {
            // The condition is typed as int and starts at 1; SetCriteriaValue later replaces the
            // value the queue length is compared against.
            Condition queueLength     = new Condition( typeof( int ));
            queueLength.Name          = "Queue size";
            queueLength.Identifier    = Constants.FallbackIdentifiers.LightspeedFallbackQueueLengthConditionId;
            queueLength.Value         = 1;
            queueLength.Internal      = true;                    //-- This is a fake condition.

            FallbackEntry result      = new FallbackEntry( Constants.FallbackIdentifiers.LightspeedFallbackQueueLengthId );
            result.Name               = "Fallback if queue greater than";
            result.Description        = "Fallback based upon the length of the waiting queue.";

            Evaluation e              = new Evaluation();
            // LessThanOrEqual with a threshold of 1 means a queue length of 0 or 1 passes the
            // check.
            e.Operator                = Operator.LessThanOrEqual;
            e.Condition               = queueLength;
            // Marked required with a default of false, so a failed check is not ignored.
            e.IsRequired              = true;
            e.Default                 = false;
 
            result.Evaluation         = e;
 
            return result;
        }

		private bool enabled     = false;
		private Evaluation criteria = null;
        private String name = String.Empty;
        private String description = String.Empty;

		/// <summary>
		/// Default constructor
		/// </summary>
		public FallbackEntry()
		{
		}


		/// <summary>
		/// Constructor to initialize the identifier
		/// </summary>
		public FallbackEntry ( Guid identifier )
			: base ( identifier )
		{
		}

        #region ICloneable Members
        /// <summary>
        /// ICloneable
        /// </summary>
        /// <returns></returns>
        override public object Clone()
        {
            // The copy shares no Evaluation with the source, so editing one does not raise change
            // events on the other. This throws if Evaluation is null.
            return new FallbackEntry { 
                Identifier  = Identifier,
                Enabled     = Enabled,
                Name        = Name,
                Description = Description,
                Evaluation  = Evaluation.Clone() as Evaluation};
        }
        #endregion


		/// <summary>
		/// Name field to make it easier on the UI 
		/// </summary>
		[XmlAttribute( "name" , Namespace=Schema.VANTAGE_URI)]
		public String Name
		{
			get 
			{ 
				return name; 
			}
			set 
			{ 
				name = value ;
			}
		}

		/// <summary>
		/// Description field to make it easier on the UI 
		/// </summary>
		[XmlAttribute( "description" , Namespace=Schema.VANTAGE_URI)]
		public String Description
		{
			get 
			{ 
				return description; 
			}
			set 
			{ 
				description = value ;
			}
		}


		/// <summary>
		/// Whether or not to enforce the policy
		/// </summary>
		[XmlAttribute( "enabled" , Namespace=Schema.VANTAGE_URI)]
		public bool Enabled
		{
			get 
			{ 
				return enabled; 
			}
			set 
			{ 
				// Setting the same value raises no notification, which keeps editors from looping
				// on their own updates.
				if ( enabled == value ) return;

				enabled = value ;
				OnPropertyChanged("Enabled");
			}
		}

		/// <summary>
		/// Describe the situations where we'd allow a fallback
		/// </summary>
		[XmlElement ( "Evaluation" , Namespace=Schema.VANTAGE_URI)]
		public Evaluation Evaluation
		{
			get
			{
				return criteria;
			}
			set
			{
				if ( criteria == value ) return;

				// The old criteria is unhooked before the swap so a replaced Evaluation no longer
				// forwards its changes to this entry.
				if ( null != criteria ) criteria.PropertyChanged -= new PropertyChangedEventHandler(criteria_PropertyChanged);
				criteria = value ;
				if ( null != criteria ) criteria.PropertyChanged += new PropertyChangedEventHandler(criteria_PropertyChanged);

				OnPropertyChanged("Evaluation");
			}
		}

		/// <summary>
		/// When an internal property on Criteria changes, we want to reflect that 
		/// in this property
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void criteria_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any nested change is reported as a change of the whole Evaluation property.
			OnPropertyChanged("Evaluation");
		}


		/// <summary>
		/// Modify the value of our criteria
		/// </summary>
		/// <param name="newValue"></param>
		public void SetCriteriaValue( Value newValue )
		{
			// Does nothing when no criteria is set; a criteria without a Condition throws here.
			if ( null != criteria ) criteria.Condition.Value = newValue ;
		}

		/// <summary>
		/// Evaluate the variable against the criteria
		/// </summary>
		/// <param name="type"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool Evaluate( Type type , object value )
		{
			// Throws when no Evaluation has been assigned.
			return criteria.Evaluate( type, value );
		}
	}
}
