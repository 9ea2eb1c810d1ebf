using System.Collections.Generic;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Licence document holding the list of features it grants.
    /// </summary>
    [XmlRoot(ElementName = "License", Namespace = "urn:obratia.net:soa:core"), System.Serializable]
    public class License : Document
    {
        private List<Feature> features;

        public License()
        {
            features = new List<Feature>();
        }

        [XmlElement(ElementName = "Feature", Namespace = "urn:obratia.net:soa:core")]
        public List<Feature> Features
        {
            get { return features; }
            set { features = value; }
        }
    }

	[System.Serializable]
	public class Feature : Unique
	{
		// Constructors
		public Feature()
		{
            alternateFeatureIdentifiers = new List<System.Guid>();
		}

        public Feature(System.Guid identifier) : base(identifier)
        {
            alternateFeatureIdentifiers = new List<System.Guid>();
        }
        
        public Feature(System.Guid identifier, string name) : base(identifier)
        {
            this.name = name;
            alternateFeatureIdentifiers = new List<System.Guid>();
        }

        /// <summary>
        /// The restriction decides how this feature governs the use of other features.
        /// </summary>
        public Feature(System.Guid identifier, string name, LicenseRestriction restriction)
            :  base(identifier)
        {
            this.name = name;
            this.restriction = restriction;
            alternateFeatureIdentifiers = new List<System.Guid>();
        }
				
		// Fields
		private string name = string.Empty;
		private LicenseRestriction restriction;
		private string impairment;
        private List<System.Guid> alternateFeatureIdentifiers;
        private string versionYear;
        private string versionMonth;
        private string versionDay;

		/// <summary>
		/// Gets/sets the Name of the feature
		/// </summary>
		[XmlAttribute(AttributeName="name", Namespace = "urn:obratia.net:soa:core")]
		public string Name
		{
			get {return name;}
			set {name = value;}
		}

		/// <summary>
		/// Gets/sets the restriction that defines how the feature dictates certain feature use, if at all.
		/// </summary>
		[XmlAttribute(AttributeName="restriction", Namespace = "urn:obratia.net:soa:core")]
		public LicenseRestriction Restriction
		{
			get {return restriction;}
			set {restriction = value;}
		}

		/// <summary>
		/// Gets/sets a description that describes the impairment of the system due to this features use.
		/// </summary>
		 [XmlAttribute(AttributeName="impairment", Namespace = "urn:obratia.net:soa:core")]
		 public string ImpairmentDescription
		{
			get {return impairment;}
			set {impairment = value;}
		}

        /// <summary>
        /// Gets/sets the version of the feature expressed as a year
        /// </summary>
        [XmlAttribute("version_year", Namespace = "urn:obratia.net:soa:core")]
        public string Year
        {
            get { return versionYear; }
            set { versionYear = value; }
        }

        /// <summary>
        /// Gets/sets the version of the feature expressed as a month (1,2,3 etc)
        /// </summary>
        [XmlAttribute("version_month", Namespace = "urn:obratia.net:soa:core")]
        public string Month
        {
            get { return versionMonth; }
            set { versionMonth = value; }
        }

        /// <summary>
        /// Gets/sets the version of the feature expressed as a day
        /// </summary>
        [XmlAttribute("version_day", Namespace = "urn:obratia.net:soa:core")]
        public string Day
        {
            get { return versionDay; }
            set { versionDay = value; }
        }

        /// <summary>
        /// Sets the version of this feature using a string of the format yyyy.mmdd
        /// </summary>        
        public void SetMaintenanceVersion(string versionString)
        {
            if (!string.IsNullOrWhiteSpace(versionString))
            {
                // Accepts only the exact nine character shape yyyy.mmdd, for example "2015.0307";
                // any other length leaves the version unchanged.
                if (versionString.Length != 9)
                    return;

                string[] parts = versionString.Split('.');
                if (parts.Length == 2)
                {
                    string year = parts[0];
                    string monthday = parts[1];
                    if (monthday.Length == 4)
                    {
                        string month = monthday.Substring(0, 2);
                        string day = monthday.Substring(2, 2);

                        // All three parts must pass their range checks before anything is written,
                        // so a partly valid string changes nothing.
                        int y, m, d = 0;

                        bool validDate = true;

                        if (int.TryParse(year, out y))
                        {
                            // Year is accepted from 2000 through 2100 inclusive here, while the
                            // integer overload below excludes both 2000 and 2100.
                            if (y < 2000 || y > 2100)
                                validDate = false;
                        }
                        else
                            validDate = false;

                        if (int.TryParse(month, out m))
                        {
                            if (m < 1 || m > 12)
                                validDate = false;
                        }
                        else
                            validDate = false;

                        if (int.TryParse(day, out d))
                        {
                            // Day is only checked against 1 to 31 and not against the month, so a
                            // value such as "2015.0231" is stored and later fails in Version.
                            if (d < 1 || d > 31)
                                validDate = false;
                        }
                        else
                            validDate = false;

                        if (validDate)
                        {
                            // The stored strings keep their leading zeros, for example month "03",
                            // whereas the integer overload stores "3".
                            this.versionDay = day;
                            this.versionMonth = month;
                            this.versionYear = year;
                        }
                    }
                }
            }            
        }

        public void SetMaintenanceVersion(int year, int month, int day)
        {
            // Values outside these bounds are ignored silently and the previous version stays.
            if (year > 2000 && year < 2100 && month > 0 && month <= 12 && day > 0 && day <= 31)
            {
                this.Year = year.ToString();
                this.Month = month.ToString();
                this.Day = day.ToString();
            }
        }

        public void SetMaintenanceVersion(System.DateTime date)
        {
            SetMaintenanceVersion(date.Year, date.Month, date.Day);
        }

        /// <summary>
        /// True when all the Year, Month, and Day properties are not null, meaning
        /// that the FeatureVersion property will return a valid value.
        /// </summary>
        [XmlIgnore]
        public bool VersionValid
        {
            // Only checks that the strings are present, so an unparsable or impossible date still
            // counts as valid here.
            get {return Year != null && Month != null && Day != null;}
        }

        [XmlIgnore]
        public System.DateTime Version
        {
            get 
            {
                // Falls back to the minimum date when the parts are missing, fail to parse, or
                // make an impossible date such as February 31.
                System.DateTime date = Constants.VantageDate.VantageMinimumDateTime;
                if (VersionValid)
                {
                    int y, m, d = 0;
                    if (int.TryParse(Year, out y) &&
                       int.TryParse(Month, out m) &&
                       int.TryParse(Day, out d))
                    {
                        try
                        {
                            date = new System.DateTime(y, m, d);
                        }
                        catch (System.Exception)
                        {
                            date = Constants.VantageDate.VantageMinimumDateTime;
                        }
                    }
                }
                return date;
            }
        }

        /// <summary>
        /// Gets/sets identifers of features that can be considered an alternate to this feature.
        /// For example this feature might be the High Profile version of the Export AVC feature, and any alternate like 
        /// "Export AVC Baseline Profile" would be allowed.
        /// </summary>        
         [XmlElement("Alternate", Namespace="urn:obratia.net:soa:core")]
        public List<System.Guid> Alternates
        {
            get { return alternateFeatureIdentifiers; }
            set { alternateFeatureIdentifiers = value; }
        }
	}

    /// <summary>
    /// A context that is passed along with FeatureLedger.Check so that the feature ledger 
    /// can take additional source media attributes into account before checking source restricitions.
    /// </summary>    
    [XmlRoot("FeatureLedgerContext", Namespace = "urn:obratia.net:soa:core")]
    [System.Serializable]
    public class FeatureLedgerContext : Document
    {
        /// <summary>
        /// Extra facts about the source media that restriction checks can use.
        /// </summary>
        private System.Int64 mediaSizeInBytes;
        private System.Int64 mediaDurationInTicks;

        public FeatureLedgerContext()
        { }

        [XmlAttribute("source_duration_in_ticks", Namespace = "urn:obratia.net:soa:core")]
        public System.Int64 SourceDurationInTicks
        {
            get { return mediaDurationInTicks; }
            set { mediaDurationInTicks = value; }
        }

        [XmlAttribute("source_size_in_bytes", Namespace = "urn:obratia.net:soa:core")]
        public System.Int64 SourceSizeInBytes
        {
            get { return mediaSizeInBytes; }
            set { mediaSizeInBytes = value; }
        }
    }
}
