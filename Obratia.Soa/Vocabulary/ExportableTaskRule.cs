/*
 * Defines a serializable record that pairs a task rule name with the identifier inherited from
 * Unique and with mutable and enabled flags, all written as attributes in the soa core namespace.
 * A list type alongside it can look entries up by identifier.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable()]
    [XmlRoot("ExportableTaskRule", Namespace = "urn:obratia.net:soa:core")]
    public class ExportableTaskRule : Unique
    {
        public ExportableTaskRule()
        {

        }

        /// <summary>
        /// The identifier goes to the Unique base; the other values are assigned straight to the
        /// fields.
        /// </summary>
        public ExportableTaskRule(string taskRule, Guid identifier, bool mutable, bool enabled) : base(identifier)
        {
            taskrule = taskRule;
            this.mutable = mutable;
            this.enabled = enabled;
        }

        string taskrule;
        [XmlAttribute("TaskRule", Namespace = "urn:obratia.net:soa:core")]
        public string TaskRule
        {
            get { return taskrule; }
            set { taskrule = value; }
        }

        bool mutable;
        [XmlAttribute("mutable", Namespace = "urn:obratia.net:soa:core")]
        public bool Mutable
        {
            get { return mutable; }
            set { mutable = value; }
        }

        bool enabled;
        [XmlAttribute("enabled", Namespace = "urn:obratia.net:soa:core")]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
    }

    [Serializable()]
    public class ExportableTaskRuleList : List<ExportableTaskRule>
    {
        public ExportableTaskRuleList() : base() { }

        /// <summary>
        /// Linear scan comparing Identifier; returns true on the first match and false for an empty
        /// list.
        /// </summary>
        public bool Contains(Guid identifier)
        {
            foreach (ExportableTaskRule item in this)
            {
                if (item.Identifier == identifier)
                    return true;
            }
            return false;
        }
    }
}
