namespace Obratia.Soa.Reflection
{
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Xml.Serialization;


using Obratia.Soa.Vocabulary;
 
/// <summary>
/// Walks an object graph by reflection and collects the Feature of every enabled ILicensable it
/// reaches. All public calls share featureList, so each one clears and refills it under lock(this).
/// </summary>
public class LicenseResolver : IComponentSigner
{
	private static Type LicensableCriteria = typeof(ILicensable);
	private static Type ListInterfaceCriteria = typeof(System.Collections.IList);
    /// <summary>
    /// ctor
    /// </summary>
    public LicenseResolver()
    {
		featureList = new List<Feature>();        
    }

    /// <summary>
    /// Resolves the license for a given action.  It does not check to see
    /// if the property set is complete.
    /// </summary>
    /// <param name="actionToResolve">The action for which the license is to be resolved</param>
    /// <param name="actionType">The type of the action.  This is to separate typing from
    /// instance level evaluation</param>
    /// <returns>A list of features needed for the given action</returns>
    public List<Feature> ResolveLicense(Obratia.Soa.Vocabulary.Action actionToResolve, Type actionType)
    {
		// The lock covers the clear, walk and copy as one unit. The caller gets a copy, so a later
		// call's Clear never empties a list already returned.
		lock (this)
		{
			featureList.Clear();

			InnerResolve(actionToResolve, actionType);

			// InnerResolve only looks at properties and never processes its own target. The root
			// is therefore checked here, and its feature is listed after those of its children.
			if (LicensableCriteria.IsAssignableFrom(actionType))
			{
				this.ProcessObject(actionToResolve);
			}
            return new List<Feature>(featureList);
		}
    }

	/// <summary>
	/// Resolve the license required for a component.
	/// </summary>
	/// <param name="componentToResolve">The component object instance</param>
	/// <param name="componentType">The type of the component.  This is separate from instance level evaluation</param>
	/// <returns>A list of features needed for the given component</returns>
	/// <remarks>Necessary for the nodes (Watch, Batch, etc.) who do not have component actions.</remarks>
	public List<Feature> ResolveLicense(Component component, Type componentType)
	{
		lock (this)
		{
			featureList.Clear();

			InnerResolve(component, componentType);

			// Same rule as the action overload: the root's own feature is added last, and only
			// when the declared type is ILicensable.
			if (LicensableCriteria.IsAssignableFrom(componentType))
			{
				this.ProcessObject(component);
			}
			return new List<Feature>(featureList);
		}
	}

    /// <summary>
    /// XORs the identifiers of all discovered features into one Guid, starting at byte (type name
    /// length % 16). For example, a 9-letter name starts at byte 9 and wraps after byte 15. With no
    /// features the result is Guid.Empty. Order does not matter, and a feature found twice cancels
    /// itself out.
    /// </summary>
    public Guid SignComponent(Document componentToResolve, Type componentType)
    {
        Guid compositeSig = Guid.Empty;
        Byte[] compositeBytes = compositeSig.ToByteArray();
        int offset = 0;
        if(componentType.Name != null)
            offset = componentType.Name.Length % 16;

        lock (this)
        {
            featureList.Clear();

            InnerResolve(componentToResolve, componentType);
            // Unlike ResolveLicense, the root is processed without a type check. A root that is
            // not ILicensable simply adds nothing.
            ProcessObject(componentToResolve);

            // Each feature advances t by exactly 16, so every feature starts again at the same
            // offset.
            int t = offset;
            foreach (Feature feat in featureList)
            {
                Guid currGuid = feat.Identifier;
                Byte[] currBytes = currGuid.ToByteArray();
                for(int i = 0; i < compositeBytes.Length; i++)
                {
                    compositeBytes[t] = (Byte)(compositeBytes[t] ^ currBytes[i]);
                    t = (t + 1) % 16;
                }

            }
            compositeSig = new Guid(compositeBytes);
        }
        return compositeSig;  
    }

	#region Implementation
	// This function simply iterates through all the properties of the selected type
	// of the target.
	private void InnerResolve(object target, Type targetType)
	{
		// A null target contributes nothing and ends this branch of the walk.
		if (target == null)
		{
			return;
		}

		PropertyInfo[] properties = null;

		// A disabled IEnableable prunes its whole subtree, so no nested feature below it is
		// collected.
		if (target is IEnableable && ! ((IEnableable)target).Enabled)
		{
			return;
		}

		// Only public instance properties are visited. Static and non-public ones are never
		// walked.
		properties = targetType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
		if (properties.Length != 0)
		{
			EnumerateProperties(target, properties);
		}
	}

	/// <summary>
	/// This function checks to see if a property has an xml accessible attribute
	/// </summary>
	/// <returns>bool true if property is an element or an attribute</returns>
	private bool CheckSupportedAttributes(PropertyInfo propertyInfo)
	{
        // The checks run in order and the first match wins. SoaSelectionAccessor beats even
        // XmlIgnore, and XmlIgnore or SoaExclusiveCollection beat the XML element and attribute
        // markers. A property with none of these attributes, such as one with only XmlArrayItem,
        // is skipped.
        if (propertyInfo.GetCustomAttributes(typeof(SoaSelectionAccessorAttribute), true).Length > 0)
        {
            return true;
        }
		if (propertyInfo.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length > 0)
		{
			return false;
		}
		if (propertyInfo.GetCustomAttributes(typeof(SoaExclusiveCollectionAttribute), true).Length > 0)
		{
			return false;
		}
		if (propertyInfo.GetCustomAttributes(typeof(XmlElementAttribute), true).Length > 0)
		{
			return true;
		}
		if (propertyInfo.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// this processes an object to see if it is ILicensable.  If it is, and a valid feature
	/// then it adds it to the list.
	/// </summary>
	/// <param name="theObject">The object to add</param>
	private void ProcessObject(object theObject)
	{
		ILicensable licensable = theObject as ILicensable;
		IEnableable enableable = theObject as IEnableable;
		Feature feature = null;
		if (licensable != null)  // if i'm a feature
		{
			feature = licensable.Feature;
			if (feature != (Feature)null)
			{
				// Objects that are not IEnableable count as enabled.
				if (enableable == null || enableable.Enabled)
				{
					// Duplicates are not filtered. A feature reached along two paths is listed
					// twice.
					featureList.Add(feature);
					System.Diagnostics.Trace.WriteLineIf(Namespace.TraceInfo, "Feature Discovered:  ID = " + feature.Identifier.ToString() + " Name = " + feature.Name + " restriction = " + feature.Restriction.ToString());
				}
			}
		}
	}

	/// <summary>
	/// Checks to see if a type contains any references to other types
	/// </summary>
	/// <param name="targetType">The type to check</param>
	/// <returns>Whether or not it contains any rerferences</returns>
	private bool ContainsValidChildren(Type targetType)
	{
		// Any public instance property counts, so almost every class type qualifies, including
		// string.
		if (targetType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Length != 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// This function iterates through the properties.
	/// </summary>
	/// <param name="target">The target object</param>
	/// <param name="properties">The properties of the target</param>
	void EnumerateProperties(object target, PropertyInfo[] properties)
	{
		foreach (PropertyInfo prop in properties)
		{
			// if I am a property I need to recurse down it.  I start with the easy wayout and check
            // if property value implements ILicensable.  I take the value and process that.
			if (this.CheckSupportedAttributes(prop))
			{
                // A licensable value is processed right here. The recursion below only covers its
                // properties.
                if (LicensableCriteria.IsAssignableFrom(prop.PropertyType))
                {
                    {
                        object propObject = null;
                        propObject = prop.GetValue(target, null);
                        ProcessObject(propObject);
                    }
                }
				if (ContainsValidChildren(prop.PropertyType))		// if it has children
				{
					// Each list element is processed and then walked, because InnerResolve never
					// processes its own target.
					if (ListInterfaceCriteria.IsAssignableFrom(prop.PropertyType))		// if I'm a list
					{
						IList theList = prop.GetValue(target, null) as IList;
						if (theList != null)
						{
							foreach (object element in theList)
							{
								Object o = element;
								// The runtime type is tested, so licensable elements count even
								// when the list's declared item type is not ILicensable.
								if (LicensableCriteria.IsAssignableFrom(o.GetType()))
								{
									this.ProcessObject(o);
								}
								this.InnerResolve(o, o.GetType());
							}
						}
					}
					else		// I'm not a list
					{
						// In the non-list branch the value is only walked, not processed. Its own
						// feature counts only when the declared property type is ILicensable, as
						// checked above.
						Object o = prop.GetValue(target, null);

						if (o != null)
						{
							InnerResolve(o, o.GetType());
						}
					}
				}
            }
		}
	}


	#endregion

	#region Data Members
	/// <summary>
	/// Shared scratch list. It is only touched under lock(this).
	/// </summary>
	List<Feature> featureList;
	#endregion
}
}
