using System;
using System.Collections.Generic;
using Obratia.Soa.Constants;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// Container for a list of policies governing a fallback behavior.
	/// </summary>
	[Serializable ]
    public partial class Fallback : Element
	{
		List<FallbackEntry> entries = null ;

		/// <summary>
		/// Default constructor
		/// </summary>
		public Fallback()
		{
			// Starts as an empty list so callers can add entries without a null check.
			entries = new List<FallbackEntry>();
		}

		/// <summary>
		/// Helper that gets the list
		/// </summary>
		[XmlElement ( "FallbackEntry" , Namespace=Schema.VANTAGE_URI) ]
		public List<FallbackEntry> FallbackEntries
		{
			get
			{
				return entries;
			}
			set
			{
				if ( entries == value ) return ;

				entries = value ;
				// Only replacing the list raises a notification; adding or removing items in it
				// does not.
				OnPropertyChanged("FallbackEntries");
			}
		}
	}
}
