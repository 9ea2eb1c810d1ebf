namespace Obratia.Soa.Vocabulary
{
    using System;
	using System.Collections.Generic;
	using System.Linq;
    using System.Xml.Serialization;
	using System.ServiceModel;
	using System.Xml;

	/// <summary>
	/// Expresses a rules document
	/// </summary>
	[Serializable()]
	[XmlInclude(typeof(Access))]
	public abstract class Rule : Document
	{
		public Rule()
		{
		}
	}

	/// <summary>
	/// Expresses a rules document
	/// </summary>
	[Serializable()]
	[XmlRoot("Access", Namespace = "urn:obratia.net:soa:core")]
	public class Access : Rule
	{
		public Access()
		{
		}
	}

	/// <summary>
	/// Expresses a set of rules
	/// </summary>
	[Serializable()]
	[XmlRoot("Conduct", Namespace = "urn:obratia.net:soa:core")]
	public class Conduct : Document
	{
		private List<Rule> _rules;
		private ExpirationUnitOption expirationUnits;

		public Conduct()
		{
			_rules = new List<Rule>();
		}

		[XmlAttribute("expirationunits", Namespace = "urn:obratia.net:soa:core")]
		public ExpirationUnitOption ExpirationUnits
		{
			get { return expirationUnits; }
			set
			{
				if (expirationUnits == value)
					return;

				expirationUnits = value;
				OnPropertyChanged("ExpirationUnits");
			}
		}
		
		/// <summary>
		/// Set the rules assigned to this collection
		/// </summary>
		[XmlElement("Rule", Namespace = "urn:obratia.net:soa:core")]
		public List<Rule> Rules
		{
			get	{ return _rules; }
			set { _rules = value; }
		}

		/// <summary>
		/// Fetch the rule with the specified index
		/// </summary>
		/// <param name="index">An index</param>
		/// <returns>a matching rule</returns>
		public Rule this[int index]
		{
			get
			{
				// Reports an out-of-range index with ArgumentOutOfRangeException rather than
				// relying on the list's own check.
				if ((index < 0) || (index >= _rules.Count))
					throw new ArgumentOutOfRangeException();

				return _rules[index];
			}
		}

		/// <summary>
		/// Add a rule to this conduct
		/// </summary>
		/// <param name="rule"></param>
		public void AddRule(Rule rule)
		{
			// At most one rule of each concrete type is kept. A second rule of the same type is
			// dropped silently, not merged.
			if (!ContainsRule(rule))
				_rules.Add(rule);
		}

		/// <summary>
		/// Check to see if the collection contains this particular type of rule.
		/// NOTE- this means if there are multiple of this rule type they all match
		/// </summary>
		/// <param name="rule">A rule not null.</param>
		/// <returns>true if this rule exists inside of this collection</returns>
		public bool ContainsRule(Rule rule)
		{
			for (int i = 0; i < _rules.Count; ++i)
			{
				// Types are compared exactly, so a subclass of a stored rule's type does not count
				// as a match. A null rule throws here.
				if (_rules[i].GetType() == rule.GetType())
					return true;
			}

			return false;
		}

		/// <summary>
		/// Find a particular rule type in the collection
		/// </summary>
		/// <param name="type">A type</param>
		/// <returns>the matching rule</returns>
		public Rule FindRuleByType(Type type)
		{
			// Returns null when no rule has exactly this type. Derived types do not match.
			return _rules.Find(entry =>
			{
				return entry.GetType().Equals(type);
			});
		}
	}
}
