/*
 * Extends Parameter with item-store state: the Item itself, where the value comes from
 * (ItemSourceType), accepted item kind identifiers, an input flag and an item-only flag.
 * Constructors forward to the matching Parameter constructors, and setters notify only on real
 * change. CopyValueTo moves the value-related part of that state onto another instance.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// Something a bit more aware of what is happening with itemstore things
	/// </summary>
	[Serializable]
	[XmlRoot("ItemParameter", Namespace = "urn:obratia.net:soa:core")]
	public class ItemParameter : Parameter
	{
		private Item item = null;
		private ItemSourceType itemSourceType;
		private Guid[] itemKinds = null;
		private bool itemOnlyMode = false;
		/// <summary>
		/// Starts true, so a new instance counts as an input until told otherwise.
		/// </summary>
		private bool isInput = true;

		public ItemParameter()
		{
		}

		public ItemParameter(Guid identifier, Type type)
			: base(identifier, type)
		{
		}

        public ItemParameter(string name, Guid identifier, Type type)
            : base(name, identifier, type)
        {
        }

        public ItemParameter(Guid identifier, Type type, bool bindable)
			: base(identifier, type, bindable)
		{
		}

		[XmlAttribute("itemsourcetype", Namespace = "urn:obratia.net:soa:core")]
		public ItemSourceType ItemSourceType
		{
			get { return itemSourceType; }
			set
			{
				if (itemSourceType == value)
					return;
				itemSourceType = value;
				OnPropertyChanged("ItemSourceType");
			}
		}

		[XmlAttribute("isinput", Namespace = "urn:obratia.net:soa:core")]
		public bool IsInput
		{
			get { return isInput; }
			set
			{
				if (isInput == value)
					return;
				isInput = value;
				OnPropertyChanged("IsInput");
			}
		}

		[XmlElement("Item", Namespace = "urn:obratia.net:soa:core")]
		public Item Item
		{
			get { return item; }
			set
			{
				if (item == value)
					return;
				item = value;
				OnPropertyChanged("Item");
			}
		}

		[XmlAttribute("itemkinds", Namespace = "urn:obratia.net:soa:core")]
		public Guid[] ItemKinds
		{
			get { return itemKinds; }
			set
			{
				if (itemKinds == value)
					return;
				itemKinds = value;
				OnPropertyChanged("ItemKinds");
			}
		}

		[XmlAttribute("itemonlymode", Namespace = "urn:obratia.net:soa:core")]
		public bool ItemOnlyMode
		{
			get { return itemOnlyMode; }
			set
			{
				if (itemOnlyMode == value)
					return;
				itemOnlyMode = value;
				OnPropertyChanged("ItemOnlyMode");
				// Switching item-only mode either way also forces the source type to Item, after
				// the ItemOnlyMode notification; that setter raises its own notification only if
				// the source type was different.
				ItemSourceType = ItemSourceType.Item;
			}
		}

		public void CopyValueTo(ItemParameter destination)
		{
			// Copies just the value, source type and item; ItemKinds, IsInput and ItemOnlyMode on
			// the destination are left as they were. A null destination throws
			// NullReferenceException.
			destination.Value = Value;
			destination.ItemSourceType = ItemSourceType;
			destination.Item = Item;
		}
	}
}
