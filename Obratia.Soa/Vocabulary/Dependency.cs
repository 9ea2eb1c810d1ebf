namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Obratia.Soa.Constants;

    /// <summary>
    /// Maps Source To Target
    /// </summary>
    [Serializable]
    [XmlRoot("Dependency", Namespace = Schema.Core)]
    public class Dependency : Document
    {
        // Fields
        List<Guid> variableReferences;
        List<WorkflowDependencyObject> itemReferences;
        /// <summary>
        /// Consumer and producer start as Guid.Empty, meaning none is set.
        /// </summary>
        Guid consumer = Guid.Empty;
        Guid producer = Guid.Empty;

        // Constructor
        /// <summary>
        /// Initializes a new instance of the Dependency class.
        /// </summary>
        public Dependency()
        {
            // Both lists start empty; the setters accept null and raise no notifications.
            this.variableReferences = new List<Guid>(); //List of variable references
            this.itemReferences = new List<WorkflowDependencyObject>(); //List of item references
        }

        /// <summary>
        /// Gets or sets VariableReferences
        /// </summary>
        [XmlElement("Variable", Namespace = Schema.Core)]
        public List<Guid> VariableReferences
        {
            get { return this.variableReferences; }
            set
            {
                if (this.variableReferences == value)
                {
                    return;
                }
                this.variableReferences = value;
            }
        }

        [XmlElement("DependencyObject", Namespace = Schema.Core)]
        public List<WorkflowDependencyObject> Items
        {
            get { return this.itemReferences; }
            set
            {
                if (this.itemReferences == value)
                {
                    return;
                }
                this.itemReferences = value;
            }
        }

        /// <summary>
        /// Gets or sets Producer
        /// </summary>
        [XmlAttributeAttribute("producer", Namespace = Schema.Core)]
        public Guid Producer
        {
            get { return this.producer; }
            set { this.producer = value; }
        }

        /// <summary>
        /// Gets or sets Consumer
        /// </summary>
        [XmlAttributeAttribute("consumer", Namespace = Schema.Core)]
        public Guid Consumer
        {
            get { return this.consumer; }
            set { this.consumer = value; }
        }
    }
}
