namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Xml.Serialization;
    using Obratia.Soa.Constants;

    /// <summary>
    /// Reference for data and object dependency resolution
    /// </summary>
    [Serializable]
    public class WorkflowDependencyObject : Element
    {
        // Fields
        Guid objectReference = Guid.Empty;
        /// <summary>
        /// Mode and Reference setters raise no change notification.
        /// </summary>
        VantageWorkflowMode mode;

        // Constructor
        /// <summary>
        /// Initializes a new instance of the WorkflowDependencyObject class.
        /// </summary>
        public WorkflowDependencyObject()
        {
        }
        /// <summary>
        /// Gets or sets Mode
        /// </summary>
        [XmlAttributeAttribute("mode", Namespace = Schema.Core)]
        public VantageWorkflowMode Mode 
        {
            get { return this.mode; }
            set { this.mode = value; }
        }

        /// <summary>
        /// Element identifer of object or variable depending on how it is uses
        /// </summary>
        [XmlAttributeAttribute("reference", Namespace = Schema.Core)]
        public Guid Reference
        {
            get { return this.objectReference; }
            set { this.objectReference = value; }
        }
    }
}
