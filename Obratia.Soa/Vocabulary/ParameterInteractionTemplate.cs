using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// A plugin-extension mechanism for creating user interfaces around the settings within a task preset. The Obratia SOA system
    /// provides a set of common task presets unique to the components available within the vantage installation. 
    /// 
    /// With the Parameter Interaction System, users can establish user interactions and support for any task function using a semantic manner
    /// for non-obvious settings. Each task function may have a semantic role assigned to it. If the semantic role is represented within
    /// a collection, the role value becomes a reference to the corresponding collection. If the semantic role matches a particular setting
    /// within a task preset, the role value becomes a reference to the expected task preset setting.
    /// 
    /// Extension authors may choose which settings to support for user interaction in the user interface. The unique Guid identifier for 
    /// the Parameter Interaction System instance only needs to be specified as a parameter in the call to create the interaction and TPD
    /// otherwise ignores whatever the editor might do to support the semi-generic task primitive. This provides back-end support
    /// for generalized PresetEditors for the task primitives.
    /// </summary>
    [Serializable]
    [XmlRoot("ParameterInteractionTemplate", Namespace = "urn:obratia.net:soa:core")]
    public class ParameterInteractionTemplate : Unique
    {
        /// <summary>
        /// Assigning through the property rather than the field hooks the collection-changed
        /// handler from the start.
        /// </summary>
        public ParameterInteractionTemplate() 
        {
            this.ParameterRoles = new ObservableCollection<ParameterRole>();
        }

        /// <summary>
        /// Builds a new controller on every call and initializes it with the given collection and
        /// this template; the reference to any earlier controller is replaced.
        /// </summary>
        public void CreateController(Collection collection)
        {
            controller = CreateController();
            controller.Initialize(collection, this);
        }

        /// <summary>
        /// Does nothing when no controller was created; the controller reference is kept after
        /// Cleanup.
        /// </summary>
        public void CleanupController()
        {
            if(controller != null)
            {
                controller.Cleanup();
            }
        }

        /// <summary>
        /// Looks only at assemblies already loaded in the current AppDomain and prefers one whose
        /// simple or full name equals AssemblyName; otherwise it takes the first whose full name
        /// contains AssemblyName as a substring.
        /// </summary>
        private IParameterInteractionController CreateController()
        {
            Assembly assembly = null;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; ++i)
            {
                if (String.Compare(assemblies[i].GetName().Name, this.AssemblyName, StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(assemblies[i].FullName, this.AssemblyName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    assembly = assemblies[i];
                    break;
                }
                if (assembly == null && assemblies[i].FullName.Contains(this.AssemblyName))
                {
                    assembly = assemblies[i];
                }
            }

            // An assembly that is not yet loaded is never loaded here; this throws instead.
            if (assembly == null)
            {
                throw new ApplicationException("Unable to locate the assembly: " + this.AssemblyName);
            }

            // Type.GetType returns null for an unknown ClassName, which makes Activator throw. A
            // type that does not implement IParameterInteractionController yields null because of
            // the "as" cast.
            return Activator.CreateInstance(assembly.GetType(this.ClassName)) as IParameterInteractionController;
        }

        public IParameterInteractionController Controller
        {
            get { return controller; }
        }

        [DataMember]
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                if (String.Compare(name, value) == 0)
                {
                    return;
                }
                name = value;
                OnPropertyChanged("Name");
            }
        }

        [DataMember]
        [XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
        public string Description
        {
            get { return description; }
            set
            {
                if (String.Compare(description, value) == 0)
                {
                    return;
                }
                description = value;
                OnPropertyChanged("Description");
            }
        }

        [DataMember]
        [XmlAttribute("type", Namespace = "urn:obratia.net:soa:core")]
        public Guid Type 
        {
            get { return type;  }
            set 
            {
                if (type == value)
                {
                    return;
                }
                type  = value; 
                OnPropertyChanged("Type");
            }
        }

        [DataMember]
        [XmlAttribute("collection", Namespace = "urn:obratia.net:soa:core")]
        public Guid Collection 
        {
            get { return collection; }
            set 
            {
                if (collection == value)
                {
                    return;
                }
                collection = value; 
                OnPropertyChanged("Collection");
            }
        }

        [DataMember]
        [XmlElement("ParameterRoles", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<ParameterRole> ParameterRoles
        {
            get { return parameterRoles; }
            set
            {
                // Compares by reference, so an equal but distinct collection is still taken and
                // hooked.
                if (parameterRoles == value)
                {
                    return;
                }
                parameterRoles = value;
                OnPropertyChanged("ParameterRoles");
                if (parameterRoles == null)
                {
                    return;
                }
                // The handler is attached only to the newly assigned collection. Only items added
                // after assignment get their PropertyChanged forwarded, through the
                // CollectionChanged handler.
                parameterRoles.CollectionChanged += new NotifyCollectionChangedEventHandler(parameterRoles_CollectionChanged);
            }
        }

        /// <summary>
        /// Adding, removing or moving roles is reported as a change of the ParameterRoles property.
        /// </summary>
        void parameterRoles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ParameterRoles");
            //
            // be sure to hook the property changed events as well...
            //
            if (e.NewItems != null)
            {
                foreach (ParameterRole parameterRole in e.NewItems)
                {
                    parameterRole.PropertyChanged += new PropertyChangedEventHandler(parameterRole_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// A change inside any hooked role is also reported as a ParameterRoles change, so one
        /// listener covers both cases.
        /// </summary>
        void parameterRole_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ParameterRoles");
        }

        [DataMember]
        [XmlAttribute("assemblyname", Namespace = "urn:obratia.net:soa:core")]
        public string AssemblyName
        {
            get { return assemblyName; }
            set
            {
                if (String.Compare(assemblyName, value) == 0)
                {
                    return;
                }
                assemblyName = value;
                OnPropertyChanged("AssemblyName");
            }
        }

        [DataMember]
        [XmlAttribute("classname", Namespace = "urn:obratia.net:soa:core")]
        public string ClassName
        {
            get { return className; }
            set
            {
                if (String.Compare(className, value) == 0)
                {
                    return;
                }
                className = value;
                OnPropertyChanged("ClassName");
            }
        }

        [DataMember]
        [XmlAttribute("methodname", Namespace = "urn:obratia.net:soa:core")]
        public string MethodName
        {
            get { return methodName; }
            set
            {
                if (String.Compare(methodName, value) == 0)
                {
                    return;
                }
                methodName = value;
                OnPropertyChanged("MethodName");
            }
        }

        /// <summary>
        /// Name string used to identify the user-editable settings.
        /// </summary>
        private string name;

        /// <summary>
        /// Description of the user-editable settings.
        /// </summary>
        private string description;

        /// <summary>
        /// Global ID reference that points to the task primitive Guid
        /// </summary>
        private Guid type;

        /// <summary>
        /// Global ID associated with a particular SOA Collection. SOA Collections are a construct that
        /// allow for repeating/multiple task functions to be grouped within a single preset. For task functions
        /// in which the collection is not applicable, the Guid.Empty reference is used.  
        /// </summary>
        private Guid collection;

        /// <summary>
        /// The Parameter Role Mappings for this interaction.
        /// </summary>
        private ObservableCollection<ParameterRole> parameterRoles;

        /// <summary>
        /// The .NET assembly containing this class
        /// </summary>
        private string assemblyName;

        /// <summary>
        /// The .NET class name containing the method that will populate the user interface with element bindings.
        /// </summary>
        private string className;

        /// <summary>
        /// The method on the class that will get used to create the user interface. 
        /// </summary>
        private string methodName;

        /// <summary>
        /// Interface for the IParameterInteractionController class that actually will create/populate the
        /// GUI element for the parameter interactions.
        /// </summary>
        private IParameterInteractionController controller;
    }
}
