/*
 * Describes one method: its action, monikers, conditions, evaluations, fallback entries, recovery,
 * relative order and weight, serialized as Vantage-namespace XML. Setters for the list properties
 * raise a change of that property and forward the new list's CollectionChanged events as the same
 * property change. EvaluateConditions checks each of the method's evaluations against a supplied
 * condition list. It adds the merit of each evaluation that passes into a score and fails as soon
 * as a required one fails. AllowFallback reads the same evaluations to decide whether fallback
 * applies.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;
using Obratia.Soa.Constants;

namespace Obratia.Soa.Vocabulary
{
	[Serializable]
	[XmlRoot ( "Method", Namespace = Schema.VANTAGE_URI )]
    public partial class Method : Unique
	{
        private CloudBurstInfo cloudBurst = null;
		private GuidField action = null;
		private MonikerList monikers = null;
		private ConditionList conditions = null;
		private EvaluationList evaluations = null;
        private Recovery recovery = null;
        private FallbackList fallbackEntries = null;
        private Field<double> relativeOrder = null;
        private int weight = 0;

		/// <summary>
		/// Monikers and conditions are set on their fields, so their first lists get no
		/// CollectionChanged handler until a list is assigned through the property. Evaluations and
		/// fallback entries go through their setters and are hooked at once.
		/// </summary>
		public Method()
		{
			monikers = new MonikerList();
			conditions = new ConditionList();
			Evaluations = new EvaluationList();
            FallbackEntries = new FallbackList();
		}
        /// <summary>
        /// Defaults to null. Only a new reference raises a notification; changes inside the
        /// CloudBurstInfo are not forwarded here.
        /// </summary>
        [XmlElement("CloudBurst", Namespace = Schema.VANTAGE_URI)]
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
                OnPropertyChanged("CloudBurstInfo");
            }
        }

		/// <summary>
		/// Action, Weight, RelativeOrder and Recovery only store the value and raise no change
		/// notifications.
		/// </summary>
		[XmlElement ( "Action" , Namespace=Schema.VANTAGE_URI)]
		public GuidField Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
			}
		}

        [XmlAttribute("weight", Namespace = Schema.VANTAGE_URI)]
        public int Weight
        {
            get
            {
                return weight;
            }
            set
            {
                weight = value;
            }
        }

        /// <summary>
        /// Place where in the network we go after completing 
        /// this method successfully
        /// </summary>
        [XmlElement("Order", Namespace = Schema.VANTAGE_URI)]
        public Field<double> RelativeOrder
        {
            get
            {
                return relativeOrder;
            }
            set
            {
                relativeOrder = value;
            }
        }

        [XmlElement("Recovery", Namespace = Schema.VANTAGE_URI)]
        public Recovery Recovery
        {
            get
            {
                return recovery;
            }
            set
            {
                recovery = value;
            }
        }


		[XmlElement ( "Moniker" , Namespace=Schema.VANTAGE_URI)]
		public MonikerList Monikers
		{
			get
			{
				return monikers;
			}
			set
			{
				// Reassigning the same list returns early, so its handler is not subscribed a
				// second time.
				if ( monikers == value ) return;

				monikers = value ;
				OnPropertyChanged("Monikers");

				if ( null == monikers ) return ;

				monikers.CollectionChanged += new NotifyCollectionChangedEventHandler(MonikersCollectionChanged);
			}
		}

		protected void MonikersCollectionChanged ( Object sender , NotifyCollectionChangedEventArgs e )
		{
			OnPropertyChanged("Monikers");
		}


		[XmlElement ( "Condition" , Namespace=Schema.VANTAGE_URI)]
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

				conditions.CollectionChanged += new NotifyCollectionChangedEventHandler(ConditionsCollectionChanged);
			}
		}
	


		[XmlElement ( "Evaluation" , Namespace=Schema.VANTAGE_URI)]
		public EvaluationList Evaluations
		{
			get
			{
				return evaluations;
			}
			set
			{
				if ( evaluations == value ) return ;

				evaluations = value ;
				OnPropertyChanged("Evaluations");

				if ( null == evaluations ) return ;

				evaluations.CollectionChanged += new NotifyCollectionChangedEventHandler(EvaluationsCollectionChanged);
			}
		}


		[XmlElement ( "FallbackEntry" , Namespace=Schema.VANTAGE_URI)]
        public FallbackList FallbackEntries
		{
			get
			{
                return fallbackEntries;
			}
			set
			{
                if (fallbackEntries == value) return;

                fallbackEntries = value;
				OnPropertyChanged("FallbackEntries");

                if (fallbackEntries == null) return;

                fallbackEntries.CollectionChanged += new NotifyCollectionChangedEventHandler(FallbackEntriesCollectionChanged);
			}
		}

        /// <summary>
        /// Returns true only when the evaluations include a Lightspeed evaluation and do not
        /// include one for the K80 condition. For example, Lightspeed alone gives true, Lightspeed
        /// plus K80 gives false, and neither gives false.
        /// </summary>
        public bool AllowFallback()
        {
            bool result = false;

            if (Evaluations.ContainsLightspeedEvaluation())
            {
                //-- Means we allow fallback, but check to see that the method does not utilize
                //-- the K80, which has no concept of fallback.
                result = true;
                if (Evaluations.ContainsSpecificEvaluation(Constants.Schema.K80ConditionGuid))
                    result = false;
            }

            return result;
        }

		protected void ConditionsCollectionChanged ( Object sender , NotifyCollectionChangedEventArgs e )
		{
			OnPropertyChanged("Conditions");
		}

		protected void EvaluationsCollectionChanged ( Object sender , NotifyCollectionChangedEventArgs e )
		{
			OnPropertyChanged("Evaluations");
		}

        protected void FallbackEntriesCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("FallbackEntries");
        }

        public bool EvaluateConditions(System.Guid serviceIdentifier, ConditionList conditions, Context context, out int score)
        {
            // Passes this method's own evaluation list. The ignoreLightspeed argument keeps its
            // default of false.
            return EvaluateConditions(serviceIdentifier, evaluations, conditions, context, out score);
        }

        public bool EvaluateNonLightspeedConditions(System.Guid serviceIdentifier, ConditionList conditions, Context context, out int score)
        {
            // Same check as EvaluateConditions, but any Lightspeed evaluation is skipped, so it
            // neither adds merit nor can fail the method.
            return EvaluateConditions(serviceIdentifier, evaluations, conditions, context, out score, true);
        }

		/// <summary>
		/// Could maybe become the actual class that Evaluates and transforms the 
		/// worklfow into an encapsulated and busy-upon task...
		/// 
		/// Should give back a score to the retriever so that the job can be pushed up the web
		/// </summary>
        /// <param name="serviceIdentifier"></param>
		/// <param name="conditions"></param>
        /// <param name="evaluations"></param>
		/// <param name="context"></param>
        /// <param name="score"></param>
        /// <param name="ignoreLightspeed">By default, we don't</param>
        /// <returns></returns>
        public static bool EvaluateConditions ( Guid serviceIdentifier, EvaluationList evaluations , ConditionList conditions , Context context , out int score , bool ignoreLightspeed = false)
		{
			// Score starts at zero, so every early return below reports at least the merit counted
			// so far.
			score = 0 ;

			// With no evaluations there is nothing to fail, so the method matches with score 0.
			if ( null == evaluations ) return true ;
			if ( 0 == evaluations.Count ) return true ;
			// When evaluations exist but no condition list is supplied, the method does not match.
			if ( null == conditions ) return false ;

			Condition cond = null;

			// Example: A is required with merit 5 and passes, B is optional with merit 3 and
			// fails, C is required with merit 2 and passes. That gives true with score 7. If C
			// failed instead, the result is false and score stays 5.
			foreach ( Evaluation e in evaluations )
			{
				// The matching condition is looked up by the evaluation's identifier before the
				// skip checks, because the cloud-burst branch needs it.
				cond = conditions[e.Identifier] ;

                if (ignoreLightspeed && e.Identifier == Schema.LightSpeedConditionGuid) continue;

                // A context that overrides open workflow makes the open-workflow evaluation count
                // as neither pass nor fail.
                if (e.Identifier == Schema.OpenWorkflowConditionGuid && context != null && context.OverrideOpenWorkflow == true) continue;

                // When the context overrides cloud burst, a supplied cloud-burst condition fails
                // the whole method outright. Without one, the evaluation is simply skipped.
                if (e.Identifier == Schema.CloudBurstConditionGuid && context != null && context.OverrideCloudBurst == true)
                {
                    if (cond != null && cond.Identifier == Schema.CloudBurstConditionGuid) return false;
                    else continue;
                }

                // Workaround for JIRA-4978
                // Need a general Condition to and override Evaluate to suit specified virtual guid - in this case, VANTAGE_SOURCE_CONDITION
                if ( e.Identifier == Schema.VantageSourceConditionGuid )
                {
                    // For the source evaluation, a missing condition is built from the service
                    // identifier. An existing source condition has its Value overwritten with that
                    // identifier's string, which also changes the caller's condition object.
                    if ( cond == null )
                    {
                        cond = Condition.CreateSourceCondition( new List<Guid>() { serviceIdentifier } );
                    }
                    else if ( cond.Identifier == Schema.VantageSourceConditionGuid )
                    {
                        cond.Value = serviceIdentifier.ToString();
                    }
                }

				//-- Won't check non-required, just won't include it in their result
				if ( e.Evaluate( cond ))
					score += e.Merit ;
				else if ( e.IsRequired )
					return false ;
			}

			// Every required evaluation passed. Failed optional ones only left their merit out of
			// the score.
			return true ;
		}
    }
}
