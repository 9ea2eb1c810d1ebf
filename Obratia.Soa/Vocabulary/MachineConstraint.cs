/*
 * Pairs a method GUID with a machine name, both kept as XML attributes in the Vantage namespace.
 * The setters only store values and raise no change notifications. The GUID defaults to Guid.Empty
 * and the name to an empty string.
 */
using System;
using System.Xml.Serialization;
using Obratia.Soa.Constants;

namespace Obratia.Soa.Vocabulary
{
	[Serializable]
    public partial class MachineConstraint : Element
	{
		private Guid  methodIdentifier = Guid.Empty ;
		private String  machineName = String.Empty ;

		public MachineConstraint()
		{
		}

		/// <summary>
		/// Sets both fields directly, bypassing the properties.
		/// </summary>
		public MachineConstraint ( Guid method , String machineName )
		{
			methodIdentifier = method;
			this.machineName = machineName;
		}

		[XmlAttribute ("methodidentifier" , Namespace=Schema.VANTAGE_URI)]
		public Guid MethodIdentifier
		{
			get
			{
				return methodIdentifier;
			}
			set
			{
				methodIdentifier = value ;
			}
		}

		[XmlAttribute ("machinename" , Namespace=Schema.VANTAGE_URI)]
		public String MachineName
		{
			get
			{
				return machineName;
			}
			set
			{
				machineName = value ;
			}
		}
	}
}
