namespace Obratia.Soa.Vocabulary
{
    using System;

    /// <summary>
    /// Maps Guidf to Guid
    /// </summary>
    [Serializable]
    public class RenameInfo : Element
    {
        // Fields
        private Guid original;
        private Guid rename;

        /// <summary>
        /// Initializes a new instance of the RenameInfo.
        /// </summary>
        public RenameInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RenameInfo.
        /// </summary>
        public RenameInfo(Guid original, Guid rename)
        {
            // The constructor goes through the setters, so each value other than Guid.Empty raises
            // a change notification.
            Original = original;
            Rename = rename;
        }

        // Properties
        public Guid Original
        {
            get { return this.original; }
            set
            {
                // Setting the value it already has does nothing and raises no notification.
                if (value == original)
                {
                    return;
                }

                this.original = value;
                this.OnPropertyChanged("Original");
            }
        }

        public Guid Rename
        {
            get { return this.rename; }
            set
            {
                // Same rule as Original: assigning the current value raises no notification.
                if (value == rename)
                {
                    return;
                }

                this.rename = value;
                this.OnPropertyChanged("Rename");
            }
        }
    }
}
