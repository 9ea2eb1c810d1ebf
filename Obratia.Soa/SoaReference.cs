/*
 * Holds a reference to an item, given either by Guid or by name, together with a reference type
 * and an optional facility Guid.
 */
namespace Obratia.Soa
{
	using System;	
	
	public class SoaReference
	{
		#region Variables
		private Guid		referenceIdentifier;
		private string		referenceName;
		private SoaReferenceType referenceType;
		private Guid		referenceFacility = Guid.Empty;
		#endregion

		#region Construction
		/// <summary>
		/// Sets only the identifier. NameReference stays null, and ReferenceFacility stays
		/// Guid.Empty.
		/// </summary>
		public SoaReference( Guid identifier, SoaReferenceType reference ) 
		{
			referenceIdentifier = identifier;
			referenceType		= reference;
		}

		/// <summary>
		/// Sets only the name. Reference stays Guid.Empty, so callers must know which form they
		/// were given.
		/// </summary>
		public SoaReference( string name, SoaReferenceType reference )
		{
			referenceName		= name;
			referenceType		= reference;
		}


		/// <summary>
		/// Chains to the Guid constructor, then records the facility.
		/// </summary>
		public SoaReference( Guid identifier, Guid facility, SoaReferenceType reference )
			: this( identifier, reference )
		{
			referenceFacility	= facility;			
		}
		#endregion

		#region Accessors
		public Guid Reference 
		{
			get {return referenceIdentifier; }
		}

		public string NameReference
		{
			get {return referenceName; }
		}

		public SoaReferenceType ReferenceType
		{
			get { return referenceType; }
		}

		public Guid ReferenceFacility
		{
			get { return referenceFacility; }
		}

		#endregion	
	}
}
