/*
 * Assembly-level attribute that holds one boolean flag, set by the constructor and readable or
 * writable afterwards through Database.
 */
namespace Obratia.Soa.Reflection
{
	using System;

	[AttributeUsage(AttributeTargets.Assembly)]
	public class AssemblyDatabaseAttribute : Attribute
	{
		private bool database;

		public AssemblyDatabaseAttribute(bool database)
		{
			this.database = database;
		}

		public bool Database
		{
			get { return database; }
			set { database = value; }
		}
	}
}
