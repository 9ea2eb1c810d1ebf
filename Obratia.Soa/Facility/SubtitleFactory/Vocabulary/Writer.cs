/*
 * Serializable writer component whose output target is either a Container or a Package, never
 * both: each setter clears the other field and announces both changes. A change inside the held
 * object is re-raised under the owning property's name. Upgrade carries whichever target is set
 * onto a newer writer definition.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Obratia.Soa.Vocabulary;
using Component = Obratia.Soa.Vocabulary.Component;
using Container = Obratia.Soa.Vocabulary.Container;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
	/// <remarks>
	/// Writes output
	/// </remarks>
	[Serializable(), ComponentKind("{3FE9D87D-49CA-44A6-BDEB-A9E1B8D636BF}"), XmlRootAttribute("Writer", Namespace = "urn:obratia.net:soa:subtitlefactory")]
	public class Writer : Component
	{

		private Container container;

		/// <remarks>
		/// Contains destination for output
		/// </remarks>
		[XmlElement("Container", Namespace = CoreNamespace)]
		public Container Container
		{
			get { return container; }
			set
			{
				// Null is ignored, so the target can be switched but not cleared through this
				// property; the old container's handler is detached before the swap.
				if (value == null)
					return;

				if (container == value)
					return;

				if (container != null)
					container.PropertyChanged -= new PropertyChangedEventHandler(Container_PropertyChanged);
				container = value;
				container.PropertyChanged += new PropertyChangedEventHandler(Container_PropertyChanged);
				
				// Choosing a container drops any package, detaches its handler and announces
				// Package so listeners see it gone.
				if (package != null)
				{
					package.PropertyChanged -= new PropertyChangedEventHandler(Package_PropertyChanged);
					package = null;
					OnPropertyChanged("Package");

				}
				OnPropertyChanged("Container");
			}
		}

		private Obratia.Soa.Vocabulary.Package package;

		/// <remarks>
		/// Contains destination for output
		/// </remarks>
		[XmlElement("Package", Namespace = CoreNamespace)]
		public Obratia.Soa.Vocabulary.Package Package
		{
			get { return package; }
			set
			{
				if (value == null)
					return;

				if (package == value)
					return;

				if (package != null)
					package.PropertyChanged -= new PropertyChangedEventHandler(Package_PropertyChanged);
				package = value;
				package.PropertyChanged += new PropertyChangedEventHandler(Package_PropertyChanged);

				if (container != null)
				{
					container = null;
					OnPropertyChanged("Container");

				}
				OnPropertyChanged("Package");
			}
		}

		void Package_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Package");
		}
		void Container_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Container");
		}

		public Writer Upgrade(Writer newWriter)
		{
			// Runs the base upgrade, then upgrades whichever target this writer holds into the
			// result's matching property; since the setters keep only one of the two set, at most
			// one branch runs.
			Writer component = (Writer)base.Upgrade(newWriter);
			if (Container != null)
			{
				component.Container = Container.Upgrade(component.Container);   
			}

			if (Package != null) {
				component.Package = Package.Upgrade(component.Package);
			}

			return component;
		}
	}
}
