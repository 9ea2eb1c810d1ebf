namespace Obratia.Soa.Vocabulary
	{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;

	using Obratia.Soa.Constants;

	/// <summary>
	/// Encapsulates a list of evaluations within the SOA Framework.
	/// </summary>
	[CollectionDataContract(Namespace = Schema.Namespace)]
	[KnownType(typeof(Evaluation))]
	[Serializable]
	public class EvaluationList : System.Collections.ObjectModel.ObservableCollection<Evaluation>
		{
		/// <summary>
		/// Initializes a new instance of the <see cref="EvaluationList"/> class.
		/// </summary>
		public EvaluationList() : base()
			{
			}

		/// <summary>
		/// Gets the condition with the specified identification (local or generated guid.
		/// </summary>
		/// <value>A condition instance or null if the condition was not found.</value>
		public Evaluation this[Guid identifier]
			{
			// Returns the first evaluation whose condition identifier matches. Evaluations without
			// a condition report Guid.Empty, so looking up Guid.Empty returns the first of those.
			get
				{
				foreach (Evaluation condition in this)
					{
					if (condition.Identifier == identifier)
						{
						return condition;
						}
					}

				return null;
				}
			}

		/// <summary>
		/// Add an <see cref="Evaluation">item</see> to the list if it doesn't already
		/// exist.
		/// </summary>
		/// <param name="item">An evaluation item to attempt to add.</param>		
		public new void Add(Evaluation item)
			{
			// Nulls are rejected because the lookup and search methods dereference every item.
			if (item == null)
				{
				throw new ArgumentNullException("This list does not allow null items.");
				}

			// A duplicate throws rather than being skipped.
			if (this.Contains(item))
				{
				throw new ArgumentException("This list already contains an item with the same unique identifier.");
				}

			base.Add(item);
			}

		/// <summary>
		/// Determines whether this list contains an internal evaluation.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if the list contains an internal evaluation; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsInternalEvaluation()
			{
			foreach (Evaluation item in this)
				{
				if (item.Internal)
					{
					return true;
					}
				}

			return false;
			}

		/// <summary>
		/// Determines whether this list contains a lightspeed evaluation.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if the list contains a lightspeed evaluation; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsLightspeedEvaluation()
			{
			foreach (Evaluation item in this)
				{
				if (item.IsLightSpeedEvaluation())
					{
					return true;
					}
				}

			return false;
			}

		/// <summary>
		/// Determines whether this instance references a specific condition.
		/// </summary>
		/// <param name="conditionIdentifier">The condition identifier.</param>
		/// <returns>
		/// 	<c>true</c> if the instance references the specified condition; otherwise, <c>false</c>.
		/// </returns>
		public bool ReferencesSpecificCondition(Guid conditionIdentifier)
			{
			foreach (Evaluation item in this)
				{
				if (item.ReferencesSpecifiedCondition(conditionIdentifier))
					{
					return true;
					}
				}

			return false;
			}


		/// <summary>
		/// Determines whether this list contains a specific condition.
		/// </summary>
		/// <param name="evaluationIdentifier">The condition identifier.</param>
		/// <returns>
		/// 	<c>true</c> if the list contains the specified condition; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsSpecificEvaluation(Guid evaluationIdentifier)
			{
			foreach (Evaluation item in this)
				{
				if (item.IsSpecifiedEvaluation(evaluationIdentifier))
					{
					return true;
					}
				}

			return false;
			}

		/// <summary>
		/// Locates the lightspeed evaluation.
		/// </summary>
		/// <returns>
		/// The lightspeed evaluation or null.
		/// </returns>
		public Evaluation LocateLightspeedEvaluation()
			{
			// Returns the first match; any later Lightspeed evaluation is not reported.
			foreach (Evaluation item in this)
				{
				if (item.IsLightSpeedEvaluation())
					{
					return item;
					}
				}

			return null;
			}

		/// <summary>
		/// Adds a range of evaluations to this instance
		/// </summary>
		/// <param name="collection">Collection of evaluations</param>
		public void AddRange(IEnumerable<Evaluation> collection)
			{
			// Each item goes through Add, so a null or duplicate item throws part way and the
			// items before it stay in the list.
			foreach (Evaluation item in collection)
				{
				this.Add(item);
				}
			}

		/// <summary>
		/// Resets this instance's observable collection.
		/// </summary>
		public void Reset()
			{
			// Raises a Reset notification without changing the items, so bound views rebuild from
			// the current contents.
			this.OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
			}
		}
	}
