using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Xml.Serialization;
using Obratia.Soa.Constants;


namespace Obratia.Soa.Vocabulary
{
	[Serializable ]
	[XmlRoot ( "ProcedureCategory", Namespace = Schema.VANTAGE_URI )]
    public partial class ProcedureCategory : Unique
	{
		private string name = null ;
		private ObservableCollection<Guid> users = null ;
        /// <summary>
        /// A new category is open to all users until AllUsers is cleared.
        /// </summary>
        private bool allUsers = true;

		public ProcedureCategory()
		{
			Users = new ObservableCollection<Guid>();
		}


		/// <summary>
		/// Name of this category
		/// </summary>
		[XmlAttribute ( "name" , Namespace=Schema.VANTAGE_URI )]
		public string Name
		{
			get
			{
				return name ;
			}
			set
			{
				//-- November 2010, because we want to consider '&' and '&amp ;' as the same, and becuse Concero might give us
				//-- "name ", which is a valid, but unpleasant-to-type, XML attribute name,...
				if ( String.Compare( name, value ) == 0) return ;

				name = value ;
				OnPropertyChanged("Name");

			}
		}

        /// <summary>
        /// Whether all users have access to this category
        /// </summary>
        [XmlAttribute("allusers", Namespace = Schema.VANTAGE_URI)]
        public bool AllUsers
        {
            get
            {
                return allUsers;
            }
            set
            {
                if (allUsers == value) return;

                allUsers = value;
                OnPropertyChanged("AllUsers");

            }
        }


		/// <summary>
		/// List of user identifiers that access to this category
		/// </summary>
		[ XmlElement ( "Users" , Namespace = Schema.VANTAGE_URI ) ]
		public ObservableCollection<Guid> Users
		{
			get
			{
				return users;
			}
			set
			{
				if ( users == value ) return ;

				users = value ;
				OnPropertyChanged("Users");

				if ( null == users ) return ;

				// The handler is never detached from a replaced collection, so old collections can
				// still raise Users changes.
				users.CollectionChanged += new NotifyCollectionChangedEventHandler( users_CollectionChanged );
			}

		}

		private void users_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("Users");
		}
	}
}
