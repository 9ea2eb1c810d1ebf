using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// This message email object is used to send a message with an optional transformation and attachment to an email address.
	/// </summary>
	[SerializableAttribute]
	[XmlRootAttribute("Email", Namespace = Namespaces.Core)]
	[ComponentKind("{4BD0EB4F-46AD-4f39-9F2C-18F772EBBA61}")]
	public class Email : Dialog
	{
		/// <summary>
		/// Default ctor. Do not use anonymously.
		/// </summary>
		public Email()
		{
			// The constructor goes through the property setters so each collection is hooked for
			// change notification from the start; assigning the fields directly would leave them
			// unhooked.
			MetadataItems = new ObservableCollection<SelectableItem>();
			Attachments = new ItemList();
			Medias = new ItemList();
		}

		/// <summary>
		/// Null only if a caller assigns null to MetadataItems; the constructor always starts it as
		/// an empty collection.
		/// </summary>
		private ObservableCollection<SelectableItem> selectedItemList;

		private bool htmlBody;
		private bool applyStyleSheet;
		private Transformation styleSheet;

		private bool attachMediaVersion;
		private bool attachMetadata;
		private bool attachAttachments;

		private ItemList attachments;
		private Media versionToAttach;
		private ItemList medias;

		/// <summary>
		/// True if the message body is html.
		/// </summary>
		[XmlAttributeAttribute("htmlbody", Namespace = Namespaces.Core)]
		public bool HtmlBody
		{
			get { return htmlBody; }
			set
			{
				// Setting the same value again raises no PropertyChanged, so listeners see only
				// real changes.
				if (htmlBody == value)
				{
					return;
				}

				htmlBody = value;
				OnPropertyChanged("HtmlBody");
			}
		}

		/// <summary>
		/// True if the the message should be transformed using a stylesheet.
		/// </summary>
		[XmlAttributeAttribute("applytransformation", Namespace = Namespaces.Core)]
		public bool ApplyTransformation
		{
			get { return applyStyleSheet; }
			set
			{
				if (applyStyleSheet == value)
				{
					return;
				}

				applyStyleSheet = value;
				OnPropertyChanged("ApplyTransformation");
			}
		}

		/// <summary>
		/// The stylesheet to use for transforming the message.
		/// </summary>
		[XmlElementAttribute("StyleSheet", typeof(Transformation), Namespace = Namespaces.Core)]
		public Transformation Transformation
		{
			get { return styleSheet; }
			set
			{
				if (styleSheet == value)
				{
					return;
				}

				// The handler on a replaced stylesheet is never removed, so an old stylesheet
				// still raises Transformation changes on this email.
				styleSheet = value;
				OnPropertyChanged("Transformation");

				// Null clears the stylesheet with one notification and nothing to subscribe to.
				if (styleSheet == null)
					return;

				styleSheet.PropertyChanged += new PropertyChangedEventHandler(transformation_PropertyChanged);
			}
		}

		/// <summary>
		/// Any change inside the stylesheet is reported as a change of the whole Transformation
		/// property.
		/// </summary>
		private void transformation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Transformation");
		}

		/// <summary>
		/// True if the version should be attached to the message.
		/// </summary>
		[XmlAttributeAttribute("attachmediaversion", Namespace = Namespaces.Core)]
		public bool AttachMediaVersion
		{
			get { return attachMediaVersion; }
			set
			{
				if (attachMediaVersion == value)
				{
					return;
				}

				attachMediaVersion = value;
				OnPropertyChanged("AttachMediaVersion");
			}
		}

		/// <summary>
		/// True if the version metadata should be attached to the message.
		/// </summary>
		[XmlAttributeAttribute("attachmetadata", Namespace = Namespaces.Core)]
		public bool AttachMetadata
		{
			get { return attachMetadata; }
			set
			{
				if (attachMetadata == value)
				{
					return;
				}

				attachMetadata = value;
				OnPropertyChanged("AttachMetadata");
			}
		}

		/// <summary>
		/// True if any version attachments should be attached to the message.
		/// </summary>
		[XmlAttributeAttribute("attachattachments", Namespace = Namespaces.Core)]
		public bool AttachAttachments
		{
			get { return attachAttachments; }
			set
			{
				if (attachAttachments == value)
				{
					return;
				}

				attachAttachments = value;
				OnPropertyChanged("AttachAttachments");
			}
		}

		/// <summary>
		/// List of attachments to include with message.
		/// </summary>
		[XmlElementAttribute("Attachment", Namespace = Namespaces.Core)]
		public ItemList Attachments
		{
			get
			{
				return attachments;
			}
			set
			{
				if (attachments == value)
				{
					return;
				}

				// The old list keeps its CollectionChanged handler, so edits to a replaced list
				// still raise Attachments on this email.
				attachments = value;
				OnPropertyChanged("Attachments");

				if (attachments == null)
					return;

				attachments.CollectionChanged += new global::System.Collections.Specialized.NotifyCollectionChangedEventHandler(AttachmentsCollectionChanged);
			}
		}

		/// <summary>
		/// Called when the attachments collection has changed.
		/// </summary>
		/// <param name="sender">The caller</param>
		/// <param name="e">The event arguments</param>
		protected void AttachmentsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("Attachments");
		}

		/// <summary>
		/// Media version object.
		/// </summary>
		[XmlElementAttribute("Media", Namespace = Namespaces.Core)]
		public Media Media
		{
			get { return versionToAttach; }
			set
			{
				if (versionToAttach == value)
				{
					return;
				}

				versionToAttach = value;
				OnPropertyChanged("Media");

				if (versionToAttach == null)
					return;

				// Changes inside the media object surface as a change of Media.
				versionToAttach.PropertyChanged += new PropertyChangedEventHandler(media_PropertyChanged);
			}
		}

		private void media_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Media");
		}

		/// <summary>
		/// Media attachments.
		/// </summary>
		[XmlElementAttribute("MediaAttachment", Namespace = Namespaces.Core)]
		public ItemList Medias
		{
			get
			{
				return medias;
			}
			set
			{
				if (medias == value)
				{
					return;
				}

				medias = value;
				OnPropertyChanged("Medias");

				if (medias == null)
					return;

				medias.CollectionChanged += new global::System.Collections.Specialized.NotifyCollectionChangedEventHandler(MediasCollectionChanged);
			}
		}

		/// <summary>
		/// Called when the medias collection has changed.
		/// </summary>
		/// <param name="sender">The caller</param>
		/// <param name="e">The event arguments</param>
		protected void MediasCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("Medias");
		}

		/// <summary>
		/// Items to export in addition to the main version metadata.
		/// </summary>
		[XmlElementAttribute("Items", Namespace = Namespaces.Core)]
		public ObservableCollection<SelectableItem> MetadataItems
		{
			get
			{
				return selectedItemList;
			}
			set
			{
				if (selectedItemList == value)
				{
					return;
				}

				selectedItemList = value;
				OnPropertyChanged("MetadataItems");

				if (selectedItemList == null)
					return;

				// Items already in an assigned collection are not hooked; only items added
				// afterwards report their property changes.
				selectedItemList.CollectionChanged += new global::System.Collections.Specialized.NotifyCollectionChangedEventHandler(selectedItemsCollectionChanged);
			}
		}

		private void selectedItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("MetadataItems");

			// Removed items keep their handler, so a removed item that changes still raises
			// MetadataItems.
			if (e.NewItems != null)
			{
				// register for property change notification
				foreach (SelectableItem item in e.NewItems)
				{
					item.PropertyChanged += new PropertyChangedEventHandler(SelectedItemPropertyChanged);
				}
			}
		}

		private void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("MetadataItems");
		}
	}
}
