namespace Obratia.Soa.Vocabulary
	{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	using Obratia.Soa.Constants;

	/// <summary>
	/// Defines a service archive.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "ServiceArchive", Namespace = Schema.SoaCoreNamespace)]
	public class ServiceArchive : Document
		{
		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceArchive"/> class.
		/// </summary>
		public ServiceArchive() : base()
			{
			}

		/// <summary>
		/// Gets or sets the services found within the archive.
		/// </summary>
		/// <value>The services.</value>
		[XmlElement(ElementName = "ServiceDefinition", Namespace = Schema.SoaCoreNamespace)]
		public List<Service> Services
			{
			get
				{
				return	this.services;
				}

			set
				{
				this.services	= value;
				}
			}

		/// <summary>
		/// Determines whether the archive contains the given service
		/// </summary>
		/// <param name="serviceId">The service id.</param>
		/// <returns>
		/// 	<c>true</c> if the archive contains the service; otherwise, <c>false</c>.
		/// </returns>
		public bool ContainsService(Guid serviceId)
			{
			// Matches on Identifier alone; Services must not be null here.
			foreach (Service service in this.Services)
				{
				if (service.Identifier == serviceId)
					{
					return true;
					}
				}

			return false;
			}

		/// <summary>
		/// Adds the service.
		/// </summary>
		/// <param name="service">The service.</param>
		public void AddService(Service service)
			{
			// Adding a service whose identifier is already present does nothing, so the first copy
			// is kept.
			if (!this.ContainsService(service.Identifier))
				{
				this.Services.Add(service);
				}
			}

		#region Private members

		/// <summary>
		/// Initialized so ContainsService and AddService work before any list is assigned.
		/// </summary>
		List<Service>		services	= new List<Service>();

		#endregion

		}
	}
