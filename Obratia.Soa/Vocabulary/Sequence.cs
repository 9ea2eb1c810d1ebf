/*
 * Links a previous and a next item by GUID, stored as XML attributes. Both default to Guid.Empty,
 * and the virtual properties raise no change notifications.
 */
using System;
using System.Xml.Serialization;
using Obratia.Soa.Constants;

namespace Obratia.Soa.Vocabulary
{
	[Serializable ]
    public partial class Sequence : Element
	{
		private Guid previous = Guid.Empty ;
		private Guid next = Guid.Empty ;

		public Sequence()
		{
		}

		public Sequence ( Guid previous , Guid next )
		{
			this.previous = previous ;
			this.next = next ;
		}

		[XmlAttribute ( "previous" , Namespace=Schema.VANTAGE_URI )]
		public virtual Guid Previous
		{
			get
			{
				return previous;
			}
			set
			{
				previous = value ;
			}
		}

		[XmlAttribute ( "next" , Namespace=Schema.VANTAGE_URI )]
		public virtual Guid Next
		{
			get
			{
				return next;
			}
			set
			{
				next = value ;
			}
		}
    }
}
