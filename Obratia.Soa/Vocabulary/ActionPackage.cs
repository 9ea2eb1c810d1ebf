/*
 * Describes actions and rule references in a form the XML serializer writes under the core
 * namespace. ExportableAction carries an action as XML text in its Action string, plus kind,
 * facility, group, a version string and a list of Exportable entries; ExportableRuleReference
 * pairs a rule identifier with an enabled flag and a cost. ExportableActionTechnologyVersion
 * parses that text again on every read, and nothing is cached.
 */
namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Linq;
	using System.Collections.Generic;
    using System.Xml.Serialization;
	using System.ServiceModel;
	using System.Xml;
	using System.ComponentModel;

	[Serializable()]
	[XmlRoot("ExportableRuleReference", Namespace = "urn:obratia.net:soa:core")]
	public class ExportableRuleReference : Exportable
	{
		private bool enabled;
		private int cost;
		private Guid ruleReference = Guid.Empty;

		public ExportableRuleReference()
		{}

		public ExportableRuleReference(Guid rule, bool enabled, int cost)
		{
			ruleReference = rule;
			this.cost = cost;
			this.enabled = enabled;
		}
		
		[XmlAttribute("rule", Namespace = "urn:obratia.net:soa:core")]
		public Guid RuleReference
		{
			get { return ruleReference; }
			set	{ ruleReference = value; }
		}

		[XmlAttribute("cost", Namespace = "urn:obratia.net:soa:core")]
		public int Cost
		{
			get	{ return cost; }
			set	{ cost = value;	}
		}

		[XmlAttribute("enabled", Namespace = "urn:obratia.net:soa:core")]
		public bool Enabled
		{
			get { return enabled; }
			set	{ enabled = value; }
		}
	}


	[Serializable()]
	[XmlRoot("ExportableAction", Namespace = "urn:obratia.net:soa:core")]
	public class ExportableAction : Action
	{
		private string action;
		private Guid kind = Guid.Empty;
		private Guid facility = Guid.Empty;
		private string group;

		private List<Exportable> exports;
		private string version;
		/// <summary>
		/// Stays true unless the usetaskruledefaults attribute or a caller sets it to false.
		/// </summary>
		private bool usetaskdefaultrules = true;

		public ExportableAction()
		{
			exports = new List<Exportable>();
		}

		/// <summary>
		/// Name and Description go through the inherited setters, so each raises a change notice
		/// when it differs from the current null. The other values are written straight to fields,
		/// and Exports starts empty, as in the parameterless constructor.
		/// </summary>
		public ExportableAction(string action, Guid identifier, Guid kind, Guid facility, string name, string description, ActionBehavior behavior, string group, string version)
		{
			this.action = action;
			this.Identifier = identifier;
			this.kind = kind;
			this.facility = facility;
			this.Name = name;
			this.Description = description;
			this.Behavior = behavior;
			this.group = group;
			this.version = version;
			this.exports = new List<Exportable>();
		}
		
		/// <summary>
		/// Holds XML text, not a parsed tree. Inside this class, the name Action means this string,
		/// not the base type.
		/// </summary>
		[XmlAttribute("action", Namespace = "urn:obratia.net:soa:core")]
		public string Action
		{
			get	{ return action; }
			set	{ action = value; }
		}

		[XmlAttribute("facility", Namespace = "urn:obratia.net:soa:core")]
		public Guid Facility
		{
			get { return facility; }
			set { facility = value; }
		}

		[XmlAttribute("kind", Namespace = "urn:obratia.net:soa:core")]
		public Guid Kind
		{
			get { return kind; }
			set { kind = value; }
		}
		
		[XmlAttribute("group", Namespace = "urn:obratia.net:soa:core")]
		public string Group
		{
			get	{ return group;	}
			set	{ group = value; }
		}

		[XmlAttribute("usetaskruledefaults", Namespace = "urn:obratia.net:soa:core")]
		public bool UseTaskRuleDefaults
		{
			get	{ return usetaskdefaultrules;	}
			set	{ usetaskdefaultrules = value; }
		}

		/// <summary>
		/// Kept as a plain string in the actionversion attribute, separate from the inherited
		/// Version, which serializes as an ActionVersion element.
		/// </summary>
		[XmlAttribute("actionversion", Namespace = "urn:obratia.net:soa:core")]
		public string ExportableActionVersion
		{
			get { return version; }
			set { version = value; }
		}

        [XmlIgnore]
        public string ExportableActionTechnologyVersion
        {
            get
            {
                try
                {
                    var coreNamespace = System.Xml.Linq.XNamespace.Get("urn:obratia.net:soa:core");
                    // Action holds XML text. Its TechnologyVersion child needs both an id and a
                    // version attribute, matched by local name whatever their namespace.
                    var version = System.Xml.Linq.XElement.Parse(Action).Element(coreNamespace + "TechnologyVersion");
                    // Example: a TechnologyVersion element with id="abc" and version="2" yields
                    // "abc 2". If the element is missing, the attribute lookups throw, and First
                    // throws when either attribute is absent.
                    return version.Attributes().First(a => a.Name.LocalName == "id").Value + " " + version.Attributes().First(a => a.Name.LocalName == "version").Value;
                }
                catch (Exception)
                {
                    // Null, malformed or incomplete Action text returns null instead of throwing.
                    return null;
                }
            }
        }
		
		[XmlElement("Exports", Namespace="urn:obratia.net:soa:core")]
		public List<Exportable> Exports
		{
			get
			{
				return exports;
			}

			set 
			{
				// This only skips identical references. No change notice is raised, and null is
				// accepted.
				if (exports == value)
					return;

				exports = value;
			}
		}
	}
}
