/*
 * Extends Action with a MultiPass parameter collection whose changes, including replacement of the
 * collection itself, are reported as a change of MultiPass. The constructor seeds it with a
 * bindable integer pass count that defaults to 1 and ranges from 1 to 16.
 */
namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Xml.Serialization;
	using System.ServiceModel;
	using System.Xml;
	using System.ComponentModel;

	[Serializable()]
	public abstract class MultiPassAction : Action
	{
	    public static Guid PassParameter = new Guid("{E7568980-E8EE-4CF4-AE27-C93DAF4201D9}");
	    public static Guid PreserveMultiPassDependenciesParameter = new Guid("{B6D688D9-40E3-47CF-8D0D-861EC4642554}");
		
		private Collection multiPass;

		public MultiPassAction()
		{
			// Must run before CreateDefaultParameters, which dereferences multiPass. Going through
			// the setter also attaches the forwarding handler.
			MultiPass = new Collection();
			CreateDefaultParameters();
		}

		[XmlElement("MultiPass", Namespace = "urn:obratia.net:soa:core")]
		public Collection MultiPass
		{
			get { return multiPass; }
			set 
			{ 
				if (multiPass == value)
					return;
				
				// Detaching from the old collection stops its changes from still being forwarded
				// after it is replaced.
				if (multiPass != null)
					multiPass.PropertyChanged -= MultiPass_PropertyChanged;

				multiPass = value;

				if (multiPass != null)
					multiPass.PropertyChanged += MultiPass_PropertyChanged;

				OnPropertyChanged("MultiPass");
			}
		}

		private void MultiPass_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("MultiPass");
		}

		private void CreateDefaultParameters()
		{
		    var passParameter = new Parameter(PassParameter, typeof (int), false)
		    {
		        Name = "Required passes",
		        Description = "The number of passes this action is required to make.",
		        Value = 1,
		        DefaultValue = 1,
		        MinimumValue = 1,
		        MaximumValue = 16,
                Bindable = true
		    };

		    multiPass.Parameters.Add(passParameter);
		}

	}
}
