/*
 * Defines attributes that place identity and descriptive metadata on an assembly or a class: an
 * identifier, a kind, a version, a name, a description and a service name. Each one takes a single
 * string in its constructor and exposes it through a read-only property. The identifier and kind
 * attributes parse their string into a Guid, and the version attribute parses its string into a
 * System.Version. That parsing happens when the attribute object is created, so a malformed
 * argument throws when the attribute is read through reflection. AllowMultiple is not set, so at
 * most one instance of each attribute can appear on a given target.
 */
namespace Obratia.Soa
{
	using System;

	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class )]
	public class FacilityIdentifierAttribute : Attribute
	{
		#region Variables
		private Guid identifier = Guid.Empty;
		#endregion

		#region Construction
		public FacilityIdentifierAttribute( string identifier )
		{
			// The string must be in a Guid format, or a FormatException is raised when the
			// attribute is read.
			this.identifier = new Guid( identifier );
		}
		#endregion
		#region Accessors
		public Guid Identifier
		{
			get { return identifier; }
		}
		#endregion	
	}

	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class )]
	public class FacilityKindAttribute : Attribute
	{
		#region Variables
		private Guid kind = Guid.Empty;
		#endregion

		#region Construction
		public FacilityKindAttribute( string kind )
		{
			// Parsed in the same way as the identifier, into a Guid.
			this.kind = new Guid( kind );
		}
		#endregion
		#region Accessors
		public Guid Kind
		{
			get { return kind; }
		}
		#endregion	
	}

	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class )]
	public class FacilityVersionAttribute : Attribute
	{
		#region Variables
		private Version version;
		#endregion

		#region Construction
		public FacilityVersionAttribute( string version )
		{
			this.version = new Version( version );
		}
		#endregion	
		#region Accessors
		public Version Version
		{
			get { return version; }
		}
		#endregion	
	}

	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class )]
	public class FacilityNameAttribute : Attribute
	{
		#region Variables
		private string name = string.Empty;
		#endregion

		#region Construction
		public FacilityNameAttribute( string name )
		{
			this.name = name;
		}
		#endregion	
		#region Accessors
		public string Name
		{
			get { return name; }
		}
		#endregion	
	}

	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class )]
	public class FacilityDescriptionAttribute : Attribute
	{
		#region Variables
		private string description = string.Empty;
		#endregion

		#region Construction
		public FacilityDescriptionAttribute( string description )
		{
			this.description = description;
		}
		#endregion	
		#region Accessors
		public string Description
		{
			get { return description; }
		}
		#endregion	
	}

	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class )]
	public class VantageServiceNameAttribute : Attribute
	{
		#region Variables
		private string name = string.Empty;
		#endregion

		#region Construction
		public VantageServiceNameAttribute( string name )
		{
			this.name = name;
		}
		#endregion
		#region Accessors
		public string Name
		{
			get { return name; }
		}
		#endregion
	}	
	
}
