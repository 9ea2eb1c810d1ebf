/*
 * Attribute that gives a class a storage kind Guid. FromType returns that Guid, or Guid.Empty when
 * the class itself does not declare it.
 */
namespace Obratia.Soa
{
	using System;

	
	[AttributeUsage( AttributeTargets.Class )]
	public class StorageKindAttribute : Attribute
	{
		public static Guid FromType( Type type )
		{
			object[] objects = type.GetCustomAttributes( typeof( StorageKindAttribute ), false );

			if ( objects.Length == 0 )
				return Guid.Empty;

			return ((StorageKindAttribute)objects[0]).Kind;
		}

		#region Variables
		private Guid kind = Guid.Empty;
		#endregion

		#region Construction
		public StorageKindAttribute( string kind )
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
}
