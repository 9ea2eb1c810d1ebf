/*
 * Models a configurable parameter: a typed value plus display metadata, editing constraints
 * (default, minimum, maximum, increment, option list) and layout hints, mapped to XML attributes
 * and elements and to data-contract members. Several flags are stored as bools but written to XML
 * through string companions that emit nothing for the usual state and fall back to it on bad
 * input. The nested TypeConverter and PropertyDescriptor expose one parameter to
 * System.ComponentModel property grids, letting the Options list supply standard values. Helpers
 * build option lists from enums or action states, carry state into a newer parameter definition
 * and test required values.
 */
using System;
using System.Reflection;
using System.Xml;

namespace Obratia.Soa.Vocabulary
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Xml.Serialization;
	using System.Runtime.Serialization;
	using Obratia.Soa.Xml.Serialization;

	[Serializable]
	[DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
	[KnownType(typeof(ItemParameter))]
	[XmlInclude(typeof(ItemParameter))]
	[KnownType(typeof(ConditionParameter))]
	[XmlInclude(typeof(ConditionParameter))]
	public class Parameter : Property, ISoaBindablePropertyMap, IRequired, ICloneable
	{
		/// <summary>
		/// Builds a Complex-typed parameter offering action-state choices, each a Complex named
		/// after its state and holding one int Property with the ActionState number. Options are
		/// added in the order success, failure, ignore. With includeSuccessOption true there are
		/// three options and success is the current value; with false only failure and ignore are
		/// offered and failure becomes the value. No Default is set, so the descriptor's ResetValue
		/// leaves the value alone.
		/// </summary>
		public static Parameter CreateStateSelectionParameter(Guid identifier, string name, string description, bool includeSuccessOption = true)
		{
			var parameter = new Parameter(name, identifier, typeof(Complex));
			parameter.Description = description;

			Complex successComplex;
			if (includeSuccessOption)
			{
				successComplex = new Complex();
				successComplex.Name = Constants.ActionStateNames.Success;
				var successProperty = new Property(new Guid("{DC0DE581-80C5-4d0d-B8DF-2DA8356637C0}"), typeof(int));
				successProperty.Value = (int)ActionState.Success;
				successComplex.Properties.Add(successProperty);
				parameter.Value = successComplex;
				parameter.AddOptionalValue(successComplex);
			}

			var failureComplex = new Complex();
			failureComplex.Name = Constants.ActionStateNames.Failure;
			var failureProperty = new Property(new Guid("{EC4A53FF-20C9-4a4d-95D0-DC7352941D4D}"), typeof(int));
			failureProperty.Value = (int)ActionState.Failure;
			failureComplex.Properties.Add(failureProperty);
			parameter.AddOptionalValue(failureComplex);

			if (includeSuccessOption == false)
			{
				parameter.Value = failureComplex;
			}

			var ignoreComplex = new Complex();
			ignoreComplex.Name = Constants.ActionStateNames.Ignore;
			var ignoreProperty = new Property(new Guid("{A6A8EEC8-47A0-4de5-81C4-4DF48EBA415A}"), typeof(int));
			ignoreProperty.Value = (int)ActionState.Ignore;
			ignoreComplex.Properties.Add(ignoreProperty);
			parameter.AddOptionalValue(ignoreComplex);

			return parameter;
		}

		/// <summary>
		/// Wraps another converter: conversion and sub-property calls pass straight through, while
		/// standard-value queries consult the parameter's Options first. A non-empty Options array
		/// switches standard values on, supplies them in array order and makes exclusivity follow
		/// IsExclusive; a null or empty array leaves every decision to the wrapped converter.
		/// </summary>
		public class TypeConverter : System.ComponentModel.TypeConverter
		{
			private Parameter parameter;
			private System.ComponentModel.TypeConverter converter;

			public TypeConverter(Parameter parameter, System.ComponentModel.TypeConverter converter)
			{
				this.parameter = parameter;
				this.converter = converter;
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
			{
				return converter.CanConvertFrom(context, type);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				return converter.ConvertFrom(context, culture, value);
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				return converter.CanConvertTo(context, type);
			}

			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
			{
				return converter.ConvertTo(context, culture, value, type);
			}

			public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
			{
				return converter.GetCreateInstanceSupported(context);
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				Constraint[] options = parameter.Options;
				return (options != null && options.Length > 0) || converter.GetStandardValuesSupported(context);
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				Constraint[] options = parameter.Options;
				if (options == null || options.Length == 0)
					return converter.GetStandardValuesExclusive(context);
				else
					return parameter.IsExclusive;
			}

			/// <summary>
			/// Example: options holding "Low" and "High" give a collection of exactly those two
			/// values, in that order.
			/// </summary>
			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				Constraint[] options = parameter.Options;
				if (options == null || options.Length == 0)
					return converter.GetStandardValues(context);
				
				List<object> values = new List<object>();
				for (int i = 0; i < options.Length; i++)
				{
					object value = options[i].Value;
					values.Add(value);
				}
				return new TypeConverter.StandardValuesCollection(values);
			}

			/// <summary>
			/// With options present this returns true for any value without comparing it to them;
			/// OptionsContainsValue is the membership test.
			/// </summary>
			public override bool IsValid(ITypeDescriptorContext context, object value)
			{
				Constraint[] options = parameter.Options;
				return (options != null && options.Length > 0) || converter.IsValid(context, value);
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return converter.GetPropertiesSupported(context);
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				return converter.GetProperties(context, value, attributes);
			}
		}

		/// <summary>
		/// Presents one Parameter as a component property: reads and writes go to parameter.Value
		/// whatever component is passed, and the value type and read-only state come from the
		/// parameter. Reset copies Default.Value into Value and is offered only while Default
		/// exists.
		/// </summary>
		public class PropertyDescriptor : System.ComponentModel.PropertyDescriptor
		{
			private Parameter parameter;
			private System.ComponentModel.TypeConverter converter;

			public PropertyDescriptor(Parameter parameter, Attribute[] attributes)
				: base(parameter.Name ?? "temp", attributes)
			{
				this.parameter = parameter;
			}

			public Parameter Parameter { get { return parameter; } }

			public override Type ComponentType { get { return typeof(Component); } }
			public override Type PropertyType { get { return parameter.ValueType; } }

			/// <summary>
			/// Created on first access and cached, wrapping the base converter for ValueType so
			/// Options can take over its standard values.
			/// </summary>
			public override System.ComponentModel.TypeConverter Converter
			{
				get
				{
					if (converter != null)
						return converter;
					converter = new Parameter.TypeConverter(parameter, base.Converter);
					return converter;
				}
			}

			public override bool IsReadOnly { get { return parameter.IsReadOnly; } }

			public override object GetEditor(Type editorBaseType)
			{
				return base.GetEditor(editorBaseType);
			}

			public override object GetValue(object component)
			{
				return parameter.Value;
			}

			public override void SetValue(object component, object value)
			{
				parameter.Value = value;
			}

			public override bool CanResetValue(object component)
			{
				return parameter.Default != null;
			}

			public override void ResetValue(object component)
			{
				if (parameter.Default == null)
					return;
				parameter.Value = parameter.Default.Value;
			}

			/// <summary>
			/// Returning false means designer serialization never persists the value through this
			/// descriptor.
			/// </summary>
			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}

			public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] attributes)
			{
				return base.GetChildProperties(instance, attributes);
			}
		}

		private PropertyDescriptor descriptor;
		private string name;
		private string description;
		private string unit;
		private Guid category;
		private EditorType editor;
		private string editorDetail;
		private string tag;
		private string invalidChars;
		private bool readonly_ = false;
		private bool exclusive = false;
		private bool password = false;
		private bool required = false;
		private bool disableable = false;
		private Constraint default_ = null;
		private Constraint minimum = null;
		private Constraint maximum = null;
		private Constraint step = null;
		private Constraint[] options = null;
		private bool optionsEditable = false;
		private string map = null;
		private int maxLines = -1;
		private int row = -1;
		private int column = -1;
		private int columnSpan = 1;

		public Parameter() { }
		public Parameter(Guid identifier, Type type) : base(identifier, type) { }
		public Parameter(string name, Guid identifier, Type type) : base(identifier, type) { this.name = name; }
		public Parameter(Guid identifier, Type type, bool bindable) : base(identifier, type, bindable) { }

		[XmlIgnore]
		public PropertyDescriptor Descriptor
		{
			get
			{
				// Built once and cached; the attributes it was given reflect read-only, browsable,
				// password, description and default as they were at that moment.
				if (null == descriptor)
					descriptor = GetPropertyDescriptor();
				return descriptor;
			}
		}

		[DataMember]
		[XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
		public string Name
		{
			get { return name; }
			set
			{
				// Compare is culture- and case-sensitive and accepts nulls, so a change of letter
				// case notifies, while assigning null over null does not.
				if (0 == string.Compare(name, value, false))
					return;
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
				if (0 == string.Compare(description, value, false))
					return;
				description = value;
				OnPropertyChanged("Description");
			}
		}

		[DataMember]
		[XmlAttribute("unit", Namespace = "urn:obratia.net:soa:core")]
		public string Unit
		{
			get { return unit; }
			set
			{
				if (0 == string.Compare(unit, value, false))
					return;
				unit = value;
				OnPropertyChanged("Unit");
			}
		}

		[XmlIgnore]
		public Guid Category
		{
			get { return category; }
			set
			{
				if (category == value)
					return;
				category = value;
				OnPropertyChanged("Category");
			}
		}

		[DataMember]
		[XmlAttribute("category", Namespace = "urn:obratia.net:soa:core")]
		public string CategoryValue
		{
			get
			{
				// Guid.Empty is left out of XML by returning null; any other GUID is written in
				// XmlConvert's text form.
				if (Guid.Empty == category)
					return null;
				return XmlConvert.ToString(category);
			}
			set
			{
				// Null, empty or unparsable text all become Guid.Empty. The field is written
				// directly, so loading from XML raises no Category notification.
				try
				{
					if (string.IsNullOrEmpty(value))
						category = Guid.Empty;
					else
						category = XmlConvert.ToGuid(value);
				}
				catch (Exception)
				{
					category = Guid.Empty;
				}
			}
		}

		[XmlIgnore]
		public EditorType Editor
		{
			get { return editor; }
			set
			{
				if (editor == value)
					return;
				editor = value;
				OnPropertyChanged("Editor");
			}
		}

		[XmlAttribute("editor", Namespace = "urn:obratia.net:soa:core")]
		[DataMember]
		public string EditorValue
		{
			get
			{
				// The Default editor is left out of XML; others are written by XmlEnumConverter,
				// and null or unknown text reads back as Default.
				if (EditorType.Default == editor)
					return null;
				return XmlEnumConverter.ToString(typeof(EditorType), editor);
			}
			set
			{
				try
				{
					if (null == value)
						editor = EditorType.Default;
					else
						editor = (EditorType)XmlEnumConverter.Parse(typeof(EditorType), value);
				}
				catch (Exception)
				{
					editor = EditorType.Default;
				}
			}
		}

		[XmlAttribute("editordetail", Namespace = "urn:obratia.net:soa:core")]
		[DataMember]
		public string EditorDetail
		{
			get { return editorDetail; }
			set
			{
				if (0 == string.Compare(editorDetail, value, false))
					return;
				editorDetail = value;
				OnPropertyChanged("EditorDetail");
			}
		}

		[DataMember]
		[XmlAttribute("tag", Namespace = "urn:obratia.net:soa:core")]
		public string Tag
		{
			get { return tag; }
			set
			{
				if (0 == string.Compare(tag, value, false))
					return;
				tag = value;
				OnPropertyChanged("Tag");
			}
		}

		[DataMember]
		[XmlAttribute("invalidchars", Namespace = "urn:obratia.net:soa:core")]
		public string InvalidChars
		{
			get { return invalidChars; }
			set
			{
				if (0 == string.Compare(invalidChars, value, false))
					return;
				invalidChars = value;
				OnPropertyChanged("InvalidChars");
			}
		}

		[XmlIgnore]
		[DataMember]
		public bool IsReadOnly
		{
			get { return readonly_; }
			set
			{
				if (readonly_ == value)
					return;
				readonly_ = value;
				OnPropertyChanged("IsReadOnly");
			}
		}

		/// <summary>
		/// XML form of IsReadOnly, which itself is XmlIgnore: false is omitted and true is written
		/// as "true"; null or invalid text reads back as false.
		/// </summary>
		[XmlAttribute("readonly", Namespace = "urn:obratia.net:soa:core")]
		public string IsReadOnlyValue
		{
			get
			{
				if (false == readonly_)
					return null;
				return XmlConvert.ToString(readonly_);
			}
			set
			{
				try
				{
					if (null == value)
						readonly_ = false;
					else
						readonly_ = XmlConvert.ToBoolean(value);
				}
				catch (Exception)
				{
					readonly_ = false;
				}
			}
		}

		[XmlIgnore]
		[DataMember]
		public bool IsExclusive
		{
			get { return exclusive; }
			set
			{
				if (exclusive == value)
					return;
				exclusive = value;
				OnPropertyChanged("IsExclusive");
			}
		}

		[XmlAttribute("exclusive", Namespace = "urn:obratia.net:soa:core")]
		public string IsExclusiveValue
		{
			get
			{
				if (false == exclusive)
					return null;
				return XmlConvert.ToString(exclusive);
			}
			set
			{
				// Null needs no special case here: XmlConvert.ToBoolean throws on it and the catch
				// turns it into false.
				try { exclusive = XmlConvert.ToBoolean(value); }
				catch (Exception) { exclusive = false; }
			}
		}

		private bool browsable = true;
		[XmlIgnore]
		[DataMember]
		public bool IsBrowsable
		{
			get { return browsable; }
			set
			{
				if (browsable == value)
					return;
				browsable = value;
				OnPropertyChanged("IsBrowsable");
			}
		}

		private bool enabled = true;
		[DataMember]
		[XmlAttribute("enabled", Namespace = "urn:obratia.net:soa:core")]
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled == value)
				{
					return;
				}

				enabled = value;
				OnPropertyChanged("Enabled");
			}
		}

		private bool enabledInVariants = true;
		[XmlAttribute("enabledinvariants", Namespace = "urn:obratia.net:soa:core")]
		public bool EnabledInVariants
		{
			get { return enabledInVariants; }
			set
			{
				if (enabledInVariants == value)
				{
					return;
				}
				enabledInVariants = value;
				OnPropertyChanged("EnabledInVariants");
			}
		}

		[XmlAttribute("disableable", Namespace = "urn:obratia.net:soa:core")]
		[DataMember]
		public bool IsDisableable
		{
			get { return disableable; }
			set
			{
				if (disableable == value)
					return;
				disableable = value;
				OnPropertyChanged("Disableable");
			}
		}

		[XmlAttribute("browsable", Namespace = "urn:obratia.net:soa:core")]
		public string IsBrowsableValue
		{
			// Always written, even for the usual true, unlike the other flag attributes; null or
			// invalid text restores true.
			get { return XmlConvert.ToString(browsable); }
			set
			{
				try
				{
					if (null == value)
						browsable = true;
					else
						browsable = XmlConvert.ToBoolean(value);
				}
				catch (Exception)
				{
					browsable = true;
				}
			}
		}

		[XmlIgnore]
		[DataMember]
		public bool IsPassword
		{
			get { return password; }
			set
			{
				if (password == value)
					return;
				password = value;
				OnPropertyChanged("IsPassword");
			}
		}

		[XmlAttribute("password", Namespace = "urn:obratia.net:soa:core")]
		public string IsPasswordValue
		{
			get
			{
				if (false == password)
					return null;
				return XmlConvert.ToString(password);
			}
			set
			{
				try
				{
					if (null == value)
						password = false;
					else
						password = XmlConvert.ToBoolean(value);
				}
				catch (Exception)
				{
					password = false;
				}
			}
		}

		[XmlElement("Default", Namespace = "urn:obratia.net:soa:core")]
		[DataMember]
		public Constraint Default
		{
			get { return default_; }
			set
			{
				if (default_ == value)
					return;
				default_ = value;
				// A new constraint is given this parameter as Parent; assigning null clears the
				// field and leaves the old constraint's Parent unchanged.
				if (default_ != null)
					default_.Parent = this;
				OnPropertyChanged("Default");
			}
		}

		[XmlIgnore]
		public object DefaultValue
		{
			// Reading with no Default gives null. Writing creates the constraint on demand,
			// passing this parameter to its constructor, and assigns the field directly, so only
			// DefaultValue is announced, not Default.
			get
			{
				if (null == default_)
					return null;
				return default_.Value;
			}
			set
			{
				if (null == default_)
					default_ = new Constraint(this);
				default_.Value = value;
				OnPropertyChanged("DefaultValue");
			}
		}

		[XmlElement("Minimum", Namespace = "urn:obratia.net:soa:core")]
		[DataMember]
		public Constraint Minimum
		{
			get { return minimum; }
			set
			{
				if (minimum == value)
					return;
				minimum = value;
				if (minimum != null)
					minimum.Parent = this;
				OnPropertyChanged("Minimum");
			}
		}

		[XmlIgnore]
		public object MinimumValue
		{
			// Same pattern as DefaultValue: null when absent, created on demand when written.
			get
			{
				if (null == minimum)
					return null;
				return minimum.Value;
			}
			set
			{
				if (null == minimum)
					minimum = new Constraint(this);
				minimum.Value = value;
				OnPropertyChanged("MinimumValue");
			}
		}

		[XmlElement("Maximum", Namespace = "urn:obratia.net:soa:core")]
		[DataMember]
		public Constraint Maximum
		{
			get { return maximum; }
			set
			{
				if (maximum == value)
					return;
				maximum = value;
				if (maximum != null)
					maximum.Parent = this;
				OnPropertyChanged("Maximum");
			}
		}

		[XmlIgnore]
		public object MaximumValue
		{
			get
			{
				if (null == maximum)
					return null;
				return maximum.Value;
			}
			set
			{
				if (null == maximum)
					maximum = new Constraint(this);
				maximum.Value = value;
				OnPropertyChanged("MaximumValue");
			}
		}

		[XmlIgnore]
		public int MaximumValueStringAsInt
		{
			// Reading parses the maximum's text: "12" gives 12, while a missing maximum or text
			// like "abc" gives 0. Writing stores the number as a string, so Maximum.Value becomes
			// "12" rather than the int 12, and nothing is written when the current text already
			// matches.
			get
			{
				int i;
				if (MaximumValue != null && int.TryParse(MaximumValue.ToString(), out i))
					return i;

				return 0;
			}
			set
			{
				if (maximum != null && maximum.Value.ToString() == value.ToString())
					return;

				this.MaximumValue = value.ToString();

			}
		}

		[XmlElement("Increment", Namespace = "urn:obratia.net:soa:core")]
		[DataMember]
		public Constraint Increment
		{
			get { return step; }
			set
			{
				if (step == value)
					return;
				step = value;
				if (step != null)
					step.Parent = this;
				OnPropertyChanged("Increment");
			}
		}

		[XmlIgnore]
		public object IncrementValue
		{
			get
			{
				if (null == step)
					return null;
				return step.Value;
			}
			set
			{
				if (null == step)
					step = new Constraint(this);
				step.Value = value;
				OnPropertyChanged("IncrementValue");
			}
		}

		[XmlElement("Option", Namespace = "urn:obratia.net:soa:core")]
		[DataMember]
		public Constraint[] Options
		{
			get { return options; }
			set
			{
				// Every constraint in the new array gets this parameter as Parent. A null array
				// clears the options and returns early, so no Options notification follows.
				options = value;
				if (null == options)
					return;
				foreach (Constraint constraint in options)
					constraint.Parent = this;
				OnPropertyChanged("Options");
			}
		}

		[DataMember]
		[XmlAttribute("optionseditable", Namespace = "urn:obratia.net:soa:core")]
		public bool OptionsEditable
		{
			get
			{
				return this.optionsEditable;
			}
			set
			{
				// Plain setter with no change check and no notification, like Row, Column and
				// ColumnSpan.
				this.optionsEditable = value;
			}
		}

		[DataMember]
		[XmlAttribute("row", Namespace = "urn:obratia.net:soa:core")]
		public int Row
		{
			get { return row; }
			set
			{
				row = value;
			}
		}
		[DataMember]
		[XmlAttribute("column", Namespace = "urn:obratia.net:soa:core")]
		public int Column
		{
			get { return column; }
			set
			{
				column = value;
			}
		}

		[DataMember]
		[XmlAttribute("columnspan", Namespace = "urn:obratia.net:soa:core")]
		public int ColumnSpan
		{
			get { return columnSpan; }
			set
			{
				columnSpan = value;
			}
		}

		/// <summary>
		/// Linear scan using each stored value's Equals, so boxed numbers must match in type: an
		/// option holding int 5 does not match long 5. Null Options gives false.
		/// </summary>
		public bool OptionsContainsValue(object value)
		{
			if (Options != null)
			{
				foreach (var constraint in Options)
				{
					if (constraint.Value.Equals(value))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Carries runtime state from this parameter into newParameter, which is changed in place
		/// and returned. It copies the value, or newValue when one is given, then Enabled, and a
		/// non-empty Condition rebuilt as a new GuidField. Between two item parameters the source
		/// type and item carry over; turning a plain Uri-typed parameter into an item parameter
		/// selects SpecifyPath. Because null newValue means keep the old value, this call cannot
		/// set the value to null.
		/// </summary>
		public Parameter Upgrade(Parameter newParameter, object newValue = null)
		{
			var upgradedParameter = newParameter;

			if (newValue == null)
			{
				upgradedParameter.Value = this.Value;
			}
			else
			{
				upgradedParameter.Value = newValue;
			}

			upgradedParameter.Enabled = Enabled;

			if (Condition != null && Condition.Value != Guid.Empty)
				upgradedParameter.Condition = new GuidField(Condition.Value);

			if (upgradedParameter is ItemParameter)
			{
				if (this is ItemParameter)
				{
					(upgradedParameter as ItemParameter).ItemSourceType = (this as ItemParameter).ItemSourceType;
					(upgradedParameter as ItemParameter).Item = (this as ItemParameter).Item;
				}
				else
				{
					if (TypeCode == TypeCode.Uri)
						(upgradedParameter as ItemParameter).ItemSourceType = ItemSourceType.SpecifyPath;
				}
			}

			return upgradedParameter;
		}

		/// <summary>
		/// Copies the existing options into a new array one longer instead of altering the old one,
		/// so an array handed out earlier keeps its contents. The field is written directly and the
		/// new constraint is built with this parameter passed in, so the Options setter's Parent
		/// loop is not needed.
		/// </summary>
		public Constraint AddOptionalValue(object value)
		{
			List<Constraint> list = new List<Constraint>();

			if (null != options)
				list.AddRange(options);
			Constraint constraint = new Constraint(this);
			constraint.Value = value;
			list.Add(constraint);
			options = list.ToArray();
			OnPropertyChanged("Options");
			return constraint;
		}

		/// <summary>
		/// Turns an enum into exclusive options built from its members' XmlEnum names, appended
		/// after any options already present. Members without XmlEnumAttribute are skipped. The
		/// member whose name matches value becomes both current value and default. Example: A
		/// [XmlEnum("alpha")], B with no attribute, C [XmlEnum("gamma")], value C and exceptions
		/// {A} give the single option "gamma", which is also the value and default.
		/// </summary>
		public void AddEnumOptionalValues<T>(T value, bool sort = false, object[] exceptions = null)
		{
			var enumType   = typeof(T);

			// set exclusive and not bindable
			this.IsExclusive = true;
			this.Bindable    = false;

			// add human-friendly name via XmlEnumAttribute to Options if present
			// Get the list of names of enum fields 
			List<string> fieldNames = Enum.GetNames(enumType).ToList();
			if (exceptions != null)
				// remove any exceptions from the list
				exceptions.ToList().ForEach((exception) => fieldNames.Remove(Enum.GetName(enumType, exception)));

			List<string> optionsList = new List<string>();

			// For each enum member name find its field, get the attributes for the field
			// and if XmlEnum attributes exist add its human-friendly name to the Options;
			// the member matching value becomes the current and default value.
			for (int i = 0; i < fieldNames.Count; i++)
			{
				object[] attrs = enumType.GetField(fieldNames[i]).GetCustomAttributes(typeof(XmlEnumAttribute), false);
				if (attrs.Length == 0)
					continue;

				XmlEnumAttribute attr = (XmlEnumAttribute)attrs[0];

				if (fieldNames[i].Equals(Enum.GetName(enumType, value)))
				{
					this.SetValue(attr.Name);
					this.DefaultValue = attr.Name;
				}
				optionsList.Add(attr.Name);
			}

			// Sorting applies only to the names added here, with the default string comparer;
			// earlier options keep their places.
			if (sort)
				optionsList.Sort();

			optionsList.ForEach((n) => this.AddOptionalValue(n));
		}

		/// <summary>
		/// Returns the XmlEnum name of value's member and throws ArgumentException when that member
		/// has none. A value naming no member makes Enum.GetName return null, and GetField then
		/// throws ArgumentNullException.
		/// </summary>
		public string GetXmlEnumName<T>(T value)
		{
			var enumType = typeof(T);

			string fieldName = Enum.GetName(enumType, value);
			object[] attrs = enumType.GetField(fieldName).GetCustomAttributes(typeof(XmlEnumAttribute), false);
			if (attrs.Length == 0)
				throw new ArgumentException();

			XmlEnumAttribute attr = (XmlEnumAttribute)attrs[0];

			return attr.Name;
		}

		public void AddEnumOptionalValues<T>(T value, bool sort, T[] exceptions)
		{
			// Boxes the typed exceptions so the object[] overload does the work; null passes
			// through as null.
			object[] ex = exceptions == null ? null : exceptions.Cast<object>().ToArray();
			AddEnumOptionalValues<T>(value, sort, ex);
		}

		/// <summary>
		/// Reverse of the XmlEnum mapping: finds the public field whose XmlEnum name equals
		/// ValueString and parses that field's name. With no match it returns default(T), the zero
		/// value, which cannot be told apart from a real member whose value is zero.
		/// </summary>
		public T GetValueAsEnum<T>()
		{
			var valueString = ValueString;
			FieldInfo[] fi = typeof(T).GetFields();
			for (int i = 0; i < fi.Length; i++)
			{
				XmlEnumAttribute[] ea = fi[i].GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
				if (ea != null && ea.Length > 0 && ea[0].Name == valueString)
				{
					return (T)Enum.Parse(typeof(T), fi[i].Name);
				}
			}

			return default(T);
		}

		protected PropertyDescriptor GetPropertyDescriptor()
		{
			// Turns the current flags into ComponentModel attributes; DescriptionAttribute and
			// DefaultValueAttribute are added only when a description or default exists.
			List<Attribute> attributes = new List<Attribute>();
			attributes.Add(new ReadOnlyAttribute(readonly_));
			attributes.Add(new BrowsableAttribute(browsable));
			attributes.Add(new PasswordPropertyTextAttribute(password));

			if (description != null)
				attributes.Add(new DescriptionAttribute(description));

			if (default_ != null)
				attributes.Add(new DefaultValueAttribute(default_.Value));

			return new PropertyDescriptor(this, attributes.ToArray());
		}

		[XmlAttribute("map", Namespace = "urn:obratia.net:soa:core")]
		public string Map
		{
			get { return map; }
			set
			{
				// Skips equal values but, unlike the other string properties, raises no
				// notification on change.
				if (0 == string.Compare(map, value, false))
					return;
				map = value;
			}
		}

		[XmlAttribute("maxlines", Namespace = "urn:obratia.net:soa:core")]
		public int MaxLines
		{
			get { return maxLines; }
			set
			{
				if (maxLines == value)
					return;
				maxLines = value;
				OnPropertyChanged("MaxLines");
			}
		}

		[DataMember]
		public bool IsRequired
		{
			get { return required; }
			set
			{
				if (required == value)
					return;
				required = value;
				OnPropertyChanged("IsRequired");
			}
		}

		/// <summary>
		/// An item parameter in Item mode with an Item set passes whatever its Value is. Every
		/// other case needs a non-null value whose ValueString is non-empty. IsRequired is not read
		/// here, so optional parameters get the same answer.
		/// </summary>
		public bool RequirementSatisfied
		{
			get
			{
				if (this is ItemParameter)
				{
					ItemParameter itemparam = this as ItemParameter;
					if (itemparam.ItemSourceType == ItemSourceType.Item && itemparam.Item != null)
					{
						return true;
					}
				}

				// The null check runs first, so ValueString is read only when a value exists.
				if (null == this.Value || 0 == this.ValueString.Length)
				{
					return false;
				}
				return true;
			}
		}
		
		/// <summary>
		/// Matches parameters by identifier; its Equals takes a Parameter and is a separate
		/// overload, not an override of object.Equals.
		/// </summary>
		public class Predicate
		{
			private Guid identifier;
			public Predicate(Guid identifier)
			{
				this.identifier = identifier;
			}

			public bool Equals(Parameter parameter)
			{
				return (parameter.identifier == identifier);
			}
		}

		public virtual object Clone()
		{
			//only care about this parameter and basic info, so no need for complex copying
			Label label = new Label();
			label.Parameters.Add(this);

			// The copy comes from cloning a temporary Label holding this parameter and taking its
			// first parameter, so the result depends on what Label.Clone does with its parameters.
			return (label.Clone() as Label).Parameters[0];
		}
	}          
}
