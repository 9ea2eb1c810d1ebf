/*
 * Defines attributes that attach a resource identifier, kind, name and description to an assembly
 * or a class. The identifier and kind strings are parsed into Guids when the attribute is created.
 * The name and description strings are stored exactly as given.
 */
namespace Obratia.Soa
{
	using System;

	[AttributeUsage( AttributeTargets.Assembly | AttributeTargets.Class )]
	public class ResourceIdentifierAttribute : Attribute
	{
		#region Variables
		private Guid identifier = Guid.Empty;
		#endregion

		#region Construction
		public ResourceIdentifierAttribute( string identifier )
		{
			// Throws FormatException, when the attribute is read through reflection, if the string
			// is not a valid Guid.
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
	public class ResourceKindAttribute : Attribute
	{
		#region Variables
		private Guid kind = Guid.Empty;
		#endregion

		#region Construction
		public ResourceKindAttribute( string kind )
		{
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
	public class ResourceNameAttribute : Attribute
	{
		#region Variables
		private string name = string.Empty;
		#endregion

		#region Construction
		public ResourceNameAttribute( string name )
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
	public class ResourceDescriptionAttribute : Attribute
	{
		#region Variables
		private string description = string.Empty;
		#endregion

		#region Construction
		public ResourceDescriptionAttribute( string description )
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
}
