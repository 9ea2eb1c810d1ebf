/*
 * Walks an object graph by reflection and acts on each bindable value it reaches, as one of three
 * jobs: binding values to conditions from a repository, extracting or setting parameter values, or
 * collecting bound condition identifiers. Each public entry point starts one of three
 * InnerResolve/EnumerateProperties pairs, which call each other recursively. InnerResolve skips
 * null and disabled objects, and EnumerateProperties hands bindable values to a processor
 * (ProcessObject, a visitor delegate, or GetBoundConditionId) and recurses into lists and other
 * child objects. ParameterLookupResult carries an identifier, a text value and the found Parameter
 * between callers and the visitors. A static success flag is reset at the start of the locked
 * entry points and cleared by failures during the walk, and only Resolve reads it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Mail;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.XPath;
using Obratia.Soa.Security.Cryptography;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Vocabulary.Tokens;
using TypeCode = Obratia.Soa.Vocabulary.TypeCode;

namespace Obratia.Soa.Reflection
{
    /// <summary>
    /// Encapsulates data to be used by resolver to perform its work
    /// </summary>
    public class ParameterLookupResult
    {
        /// <summary>
        /// trivial constructor
        /// </summary>
        public ParameterLookupResult()
        { }


        /// <summary>
        /// Creates a new ParameterLookupResult by initializing the identifier
        /// </summary>
        /// <param name="id">GUID of the parameter</param>
        public ParameterLookupResult(Guid id)
        {
            // Leaves the text value at its empty-string default and Parameter null.
            this.identifier = id;
        }

        /// <summary>
        /// Creates a new ParameterLookupResult by initializing the identifier and value
        /// </summary>
        /// <param name="id">GUID of the parameter</param>
        /// <param name="value">ParameterValue</param>
        public ParameterLookupResult(Guid id, string value)
        {
            // ExtractParameterValue uses this for each matching parameter whose text value is
            // non-blank; Parameter is attached separately afterwards, and only for lookups by
            // Guid.
            this.identifier = id;
            this.parameterTextValue = value;
        }

        /// <summary>
        /// Gets the GUID used to reference the parameter.
        /// </summary>
        public Guid Identifier
        {
            // There is no setter, so the identifier is fixed at construction; the parameterless
            // constructor leaves it as Guid.Empty.
            get
            {
                return this.identifier;
            }
        }

        /// <summary>
        /// Gets or sets the value of a given parameter
        /// </summary>
        public string ParameterValue
        {
            // SetParameterValue passes this text to Value.SetValue for every parameter with the
            // same identifier; for extracted results it holds the parameter's ValueString as read
            // during the walk.
            get
            {
                return this.parameterTextValue;
            }
            set
            {
                this.parameterTextValue = value;
            }
        }

        /// <summary>
        /// Property to hold the discovered parameter from the Actions graph
        /// </summary>
        public Parameter Parameter
        {
            // Set only for results found by identifier in ExtractParameterValue; results found by
            // type code leave it null. ExtractParameter returns it when exactly one match exists.
            get { return this.parameter; }
            set { this.parameter = value; }
        }

        #region Private data members

        private Parameter parameter;
        /// <summary>
        /// Guid.Empty until a constructor supplies an identifier.
        /// </summary>
        private Guid identifier = Guid.Empty;
        /// <summary>
        /// Starts as an empty string rather than null, so a result built from an identifier alone
        /// still has a non-null text value.
        /// </summary>
        private string parameterTextValue = string.Empty;

        #endregion
    }

    /// <summary>
    /// Exposes static methods used to resolve bindable values (such as parameters and variables) within an object graph given the graph, its type, and a valid set of parameter bindings.
    /// </summary>
    public static class Resolver
    {
        /// <summary>
        /// Resolves bindable values (such as parameters and variables) within an object graph given the graph, its type, and a valid set of parameter bindings.
        /// </summary>
        /// <param name="target">Target of the resolution operation.  All properties visible via public accessors are enumerated.</param>
        /// <param name="targetType">Type of the target</param>
        /// <param name="repository">Repository of condition values used to resolve the target</param>
        public static void ResolveElement(Object target, Type targetType, IConditionRepository repository)
        {
            // ResolveSuccessful is a shared static flag; every entry point that resets it takes
            // syncObj so concurrent calls cannot overwrite each other's outcome.
            lock (syncObj)
            {
                // Reset before each walk so that the flag reflects only failures from this call;
                // processor failures during InnerResolve clear it, though this overload does not
                // report it back.
                ResolveSuccessful = true;
                InnerResolve(target, targetType, repository);
            }
        }

        /// <summary>
        /// Obtains the collection of parameters of the given type
        /// </summary>
        /// <param name="target">Action being traversed</param>
        /// <param name="targetType">Type of the action</param>
        /// <param name="type">Type of parameters to extract</param>
        public static System.Collections.Generic.List<ParameterLookupResult> ExtractParameters(Object target, Type targetType, TypeCode type)
        {
            // The visitor appends a result for each enabled, attribute-marked parameter whose
            // TypeCode equals type and whose ValueString is non-blank; these results carry no
            // Parameter reference.
            List<ParameterLookupResult> guidList = new List<ParameterLookupResult>();
            // The visitor decides what happens to each bindable value found, while InnerResolve
            // and EnumerateProperties only walk the graph.
            ActionVisitorType visitor = ExtractParameterValue;
            lock (syncObj)
            {
                ResolveSuccessful = true;
                // The TypeCode travels through the untyped key argument, and ExtractParameterValue
                // picks its branch from the runtime type of that key.
                InnerResolve(target, targetType, type, guidList, visitor);
            }
            return guidList;
        }

        /// <summary>
        /// Collects the condition Guid of each reachable bindable value that has one, in traversal
        /// order and keeping duplicates; values without a bound condition yield Guid.Empty and are
        /// skipped. This path neither resets nor reads the success flag.
        /// </summary>
        public static Guid[] ExtractConditionGuids(Vocabulary.Action target, Type targetType)
        {
            List<Guid> guidList = new List<Guid>();
            InnerResolve(target, targetType, ref guidList);
            return guidList.ToArray();
        }

        /// <summary>
        /// Return the parameter value with the matching Guid
        /// </summary>
        /// <param name="target">Action being traversed</param>
        /// <param name="targetType">Type of the action</param>
        /// <param name="identifier">Guid of parameter to extract</param>
        public static Parameter ExtractParameter(Object target, Type targetType, Guid identifier)
        {
            List<ParameterLookupResult> guidList = new List<ParameterLookupResult>();
            ActionVisitorType visitor = ExtractParameterValue;
            lock (syncObj)
            {
                ResolveSuccessful = true;
                // Passing the Guid as the key makes ExtractParameterValue match by identifier and
                // attach the Parameter object to each hit.
                InnerResolve(target, targetType, identifier, guidList, visitor);
            }
            // The parameter is returned only for exactly one match. Finding none, or finding the
            // same identifier reachable from two places in the graph, both yield null; a parameter
            // with a blank ValueString is never matched, so an unset parameter also yields null.
            if (guidList.Count == 1)
                return guidList[0].Parameter;

            return null;
        }

        /// <summary>
        /// Pushes text values into parameters: for each enabled, attribute-marked parameter
        /// reached, every entry of data with the same identifier is applied through Value.SetValue,
        /// so with duplicate entries the last one in the list wins. SetParameterValue casts the key
        /// to TypeCode and matches entries to parameters by identifier.
        /// </summary>
        public static void SetParameters(Object target, Type targetType, TypeCode type, List<ParameterLookupResult> data)
        {
            ActionVisitorType visitor = SetParameterValue;
            lock (syncObj)
            {
                ResolveSuccessful = true;
                InnerResolve(target, targetType, type, data, visitor);
            }
        }

        #region Public Methods
        /// <summary>
        /// Resolves bindable values (such as parameters and variables) within an object graph given the graph, its type, and a valid set of parameter bindings.
        /// </summary>
        /// <param name="target">Target of the resolution operation.  All properties visible via public accessors are enumerated.</param>
        /// <param name="targetType">Type of the target</param>
        /// <param name="repository">Repository of condition values used to resolve the target</param>
        /// <param name="resolveSuccessful">Indicates the success of the resolution process</param>
        /// <returns>A resolved instance of the target</returns>
        public static Vocabulary.Action Resolve(Vocabulary.Action target, Type targetType, IConditionRepository repository, ref bool resolveSuccessful)
        {
            lock (syncObj)
            {
                ResolveSuccessful = true;
                InnerResolve(target, targetType, repository);
                // The flag is copied out while still inside the lock, so another caller cannot
                // reset it between the walk and this read.
                resolveSuccessful = ResolveSuccessful;
            }
            // Returns the same instance that was passed in, modified in place.
            return target;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Extracts parameter values from the action
        /// </summary>
        /// <param name="target">Action being traversed</param>
        /// <param name="targetType">Type of the action</param>
        /// <param name="result">Resulting list of parameter name/value pairs</param>
        private static void InnerResolve(object target,
                                        Type targetType,
                                        object key,
                                        List<ParameterLookupResult> result,
                                        ActionVisitorType visitor)
        {
            // A null target ends this branch of the walk without touching the flag.
            if (target == null)
            {
                return;
            }

            IEnableable enableable = target as IEnableable;
            // Objects that do not implement IEnableable are always walked. An enableable object
            // that is disabled is skipped together with everything beneath it, so its parameters
            // are neither extracted nor set.
            if (enableable == null || (enableable != null && enableable.Enabled))
            {
                // Properties come from targetType rather than the runtime type; at the top this is
                // the caller's type, while recursive calls pass each child's runtime type.
                PropertyInfo[] targetProperties = targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                if (targetProperties.Length != 0)
                {
                    EnumerateProperties(target, targetProperties, key, result, visitor);
                }
            }
        }

        private static void InnerResolve(object target, Type targetType, IConditionRepository repository)
        {
            if (target == null)
            {
                return;
            }

            IEnableable enableable = target as IEnableable;
            // Same gate as the visitor overload: the bindable values of a disabled subtree are
            // never bound and keep their current values.
            if (enableable == null || (enableable != null && enableable.Enabled))
            {
                PropertyInfo[] targetProperties = targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                if (targetProperties.Length != 0)
                {
                    EnumerateProperties(target, targetProperties, repository);
                }
            }
        }

        private static void InnerResolve(object target, Type targetType, ref List<Guid> guidList)
        {
            if (target == null)
            {
                return;
            }

            IEnableable enableable = target as IEnableable;
            // A disabled subtree contributes no condition identifiers.
            if (enableable == null || (enableable != null && enableable.Enabled))
            {
                PropertyInfo[] targetProperties = targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                if (targetProperties.Length != 0)
                {
                    EnumerateProperties(target, targetProperties, ref guidList);
                }
            }
        }

        /// <summary>
        /// Visitor for SetParameters. It acts only when theObject is both a Value and a Parameter,
        /// and applies, in list order, each entry of valueCollection whose Identifier equals the
        /// parameter's. Unlike ProcessObject, it does not write theObject back through prp.
        /// </summary>
        private static void SetParameterValue(PropertyInfo prp, object target, object theObject, object[] indexArgs, object key, List<ParameterLookupResult> valueCollection)
        {
            TypeCode tc = (TypeCode)key;

            try
            {
                if (theObject is Value && theObject is Parameter)
                {
                    Parameter parameter = theObject as Parameter;
                    foreach (ParameterLookupResult result in valueCollection)
                    {
                        if (parameter.Identifier == result.Identifier)
                        {
                            ((Value)theObject).SetValue(result.ParameterValue);
                        }
                    }
                }
            }
            catch (System.Exception excp)
            {
                // Failures here are only written to the console; this visitor leaves the success
                // flag as it is.
                Console.WriteLine("Exception = " + excp.Message);
            }
        }

        /// <summary>
        /// Visitor for both extraction entry points; the runtime type of key picks the rule. A Guid
        /// matches one identifier and also records the Parameter object, while a TypeCode matches
        /// by type code and records only the identifier and text. Parameters whose ValueString is
        /// null, empty or whitespace are never reported.
        /// </summary>
        private static void ExtractParameterValue(PropertyInfo prp, object target, object theObject, object[] indexArgs, object key, List<ParameterLookupResult> result)
        {
            if (key is Guid)
            {
                Guid gid = (Guid)key;

                try
                {
                    if (theObject is Value && theObject is Parameter)
                    {
                        Parameter parameter = theObject as Parameter;
                        if (parameter.Identifier == gid && !string.IsNullOrWhiteSpace(parameter.ValueString))
                        {
                            ParameterLookupResult plr = new ParameterLookupResult(parameter.Identifier, parameter.ValueString);
                            plr.Parameter = parameter;

                            result.Add(plr);
                        }
                    }
                }
                catch (System.Exception excp)
                {
                    Console.WriteLine("Exception = " + excp.Message);
                    // A failure while reading the parameter clears the shared flag, and the walk
                    // continues with the next property.
                    ResolveSuccessful = false;
                }
            }

            if (key is TypeCode)
            {
                TypeCode tc = (TypeCode)key;

                try
                {
                    if (theObject is Value && theObject is Parameter)
                    {
                        Parameter parameter = theObject as Parameter;
                        if (parameter.TypeCode == tc && !string.IsNullOrWhiteSpace(parameter.ValueString))
                            result.Add(new ParameterLookupResult(parameter.Identifier, parameter.ValueString));
                    }
                }
                catch (System.Exception excp)
                {
                    Console.WriteLine("Exception = " + excp.Message);
                    ResolveSuccessful = false;
                }
            }
        }



        /// <summary>
        /// Binds one bindable value to its condition: the value's Condition Guid is looked up in
        /// the repository, and the condition's value, or its default when the value is null, is
        /// written into theObject. For Value instances, the object is then stored back through prp
        /// at indexArgs. Objects with no Condition are left untouched, and a Guid missing from the
        /// repository clears the success flag.
        /// </summary>
        private static void ProcessObject(PropertyInfo prp, object target, object theObject, object[] indexArgs, IConditionRepository repository)
        {
            IBindableValue bv = theObject as IBindableValue;
            if (bv != null)
            {
                GuidField conditionID = bv.Condition;
                if (conditionID != null)
                {
                    // The lookup runs outside the try block, so an exception from the repository
                    // propagates to the caller; in the indexer loops of EnumerateProperties such
                    // an exception ends the loop.
                    Condition condition = repository.Lookup(conditionID.Value);
                    if (condition != null)
                    {
                        try
                        {
                            if (theObject is Value)
                            {
                                Value storedValue = theObject as Value;

                                // A string-typed slot fed by a non-string condition takes the
                                // condition's text form. When the types match, or the slot is not
                                // a string, the raw Value object is used in the else branch below.
                                if (storedValue.ValueType == typeof(string) && condition.ValueType != typeof(string))
                                {
                                    if (condition.Value == null)
                                    {
                                        storedValue.SetValue(condition.DefaultValueString);
                                    }
                                    else
                                    {
                                        bool done = false;
                                        if (theObject is Parameter)
                                        {
                                            Parameter p = theObject as Parameter;
                                            // An exclusive, non-Complex parameter bound to an
                                            // Int32 condition treats the number as a position in
                                            // Options. With three options, a ValueString of "1"
                                            // stores Options[1].ValueString; "3" or "-1" is out of
                                            // range, and "1" with blank option text also falls
                                            // through, so the digits themselves are stored.
                                            if (p.IsExclusive && p.TypeCode != TypeCode.Complex && condition.TypeCode == TypeCode.Int32)
                                            {
                                                int listIndex = 0;
                                                if (int.TryParse(condition.ValueString, out listIndex))
                                                {
                                                    if (p.Options.Length > 0 && listIndex >= 0 && listIndex < p.Options.Length)
                                                    {
                                                        string optionValue = p.Options[listIndex].ValueString;
                                                        if (!string.IsNullOrWhiteSpace(optionValue))
                                                        {
                                                            storedValue.SetValue(optionValue);
                                                            done = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Reached when the option lookup did not apply, the text
                                        // failed to parse, the index was out of range, or the
                                        // option text was blank.
                                        if (!done)
                                            storedValue.SetValue(condition.ValueString);
                                    }
                                }
                                else
                                {
                                    if (condition.Value == null)
                                    {
                                        // A null condition value falls back to the condition's
                                        // default, here in object form and in the branch above in
                                        // string form.
                                        storedValue.SetValue(condition.DefaultValue);
                                    }
                                    else
                                    {
                                        bool encrypted = false;
                                        if (theObject is Parameter)
                                        {
                                            Parameter param = theObject as Parameter;
                                            // A password parameter receives the encrypted form of
                                            // the condition value, assigned through
                                            // Parameter.Value instead of SetValue. The cast
                                            // requires a string; any other type throws into the
                                            // catch below, which clears the flag.
                                            if (param.IsPassword)
                                            {
                                                param.Value = Obratia.Soa.Security.Cryptography.Encryption.Encrypt((string)condition.Value);
                                                encrypted = true;
                                            }
                                        }

                                        if(!encrypted)
                                          storedValue.SetValue(condition.Value);
                                    }
                                }
                                // Writes the updated object back through the owning property, or
                                // through IList's indexer at the list position when the call is
                                // for a list element. Variable instances are only changed in
                                // place.
                                prp.SetValue(target, theObject, indexArgs);
                            }
                            else if (theObject is Variable)
                            {
                                Variable variable = theObject as Variable;
                                // Variables always receive text: either the condition's string
                                // value or its default string.
                                if (condition.Value == null)
                                {
                                    variable.Value = condition.DefaultValueString;
                                }
                                else
                                {
                                    variable.Value = condition.ValueString;
                                }
                            }
                        }
                        catch (System.Exception excp)
                        {
                            Console.WriteLine("Exception = " + excp.Message);
                            // This line is logged only when the TraceResolve switch is at Error
                            // level or above. Clearing the flag makes Resolve report the failure,
                            // while the walk itself goes on.
                            Trace.WriteLineIf(TraceResolve.TraceError, "Unable to bind condition:  " + condition.Identifier.ToString() + " to object:  " + theObject.ToString());
                            ResolveSuccessful = false;
                        }
                    }
                    else
                    {
                        ResolveSuccessful = false;
                        // A condition Guid with no entry in the repository marks the whole
                        // resolution as failed but leaves the value as it was.
                        Trace.WriteLineIf(TraceResolve.TraceError, "Condition:  " + conditionID.Value.ToString() + " is not present in the supplied context; resultion failed.");
                    }
                }
            }
        }

        /// <summary>
        /// Returns Guid.Empty for objects that are not bindable or have no Condition field, and the
        /// collecting walk skips Empty.
        /// </summary>
        private static Guid GetBoundConditionId(object theObject)
        {
            IBindableValue bv = theObject as IBindableValue;
            Guid result = Guid.Empty;
            if (bv != null)
            {
                GuidField conditionID = bv.Condition;
                if (conditionID != null)
                {
                    result = conditionID.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether the given type exposes any public instance properties
        /// </summary>
        private static bool ContainsValidChildren(Type targetType)
        {
            // Types with no public instance properties are treated as leaves and are never
            // recursed into.
            return targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Length != 0;
        }

        /// <summary>
        /// Determines whether a property carries one of the serialization attributes that make it part of the graph
        /// </summary>
        private static bool CheckSupportedAttributes(PropertyInfo propertyInfo)
        {
            // XmlIgnore takes precedence: a property carrying it is skipped even when it also has
            // one of the four accepted attributes. A property with none of those four is skipped
            // as well.
            if (propertyInfo.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length != 0)
                return false;

            return propertyInfo.GetCustomAttributes(typeof(XmlElementAttribute), true).Length != 0
                || propertyInfo.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length != 0
                || propertyInfo.GetCustomAttributes(typeof(XmlArrayItemAttribute), true).Length != 0
                || propertyInfo.GetCustomAttributes(typeof(SoaVocabularyObjectAttribute), true).Length != 0;
        }

        /// <summary>
        /// Dispatches each marked property in one of four ways. A bindable-typed property with a
        /// public setter goes to the visitor, an indexer named Item is probed from index 0 upward,
        /// a list-typed property has its elements visited or recursed into, and any other property
        /// whose type has public instance properties is recursed into using its runtime type.
        /// Bindable properties without a public setter are skipped entirely.
        /// </summary>
        private static void EnumerateProperties(object target, PropertyInfo[] properties, object key, List<ParameterLookupResult> result, ActionVisitorType visitor)
        {
            foreach (PropertyInfo property in properties)
            {
                if (!CheckSupportedAttributes(property))
                    continue;

                if (BindableValueCriteria.IsAssignableFrom(property.PropertyType))
                {
                    if (property.GetSetMethod() != null)
                    {
                        // A property named Item is treated as an indexer taking one int; all other
                        // properties are read without index arguments.
                        if (!property.Name.Equals("Item", StringComparison.CurrentCultureIgnoreCase))
                        {
                            object value = property.GetValue(target, null);
                            visitor(property, target, value, null, key, result);
                        }
                        else
                        {
                            object[] index = new object[] { 0 };
                            bool more = true;
                            // The indexer is read at 0, 1, 2 and so on until an exception stops
                            // the loop, normally from reading past the end; an exception from the
                            // visitor ends it too. For three items, indexes 0 to 2 are visited,
                            // then the read at 3 throws and the loop stops.
                            while (more)
                            {
                                try
                                {
                                    object value = property.GetValue(target, index);
                                    visitor(property, target, value, index, key, result);
                                }
                                catch (Exception)
                                {
                                    more = false;
                                }
                                index[0] = (int)index[0] + 1;
                            }
                        }
                    }
                }
                else if (ContainsValidChildren(property.PropertyType))
                {
                    // Lists are walked element by element. Elements whose runtime type is bindable
                    // are visited with IList's Item property as prp and the list as target, and
                    // all other elements are recursed into.
                    if (ListInterfaceCriteria.IsAssignableFrom(property.PropertyType))
                    {
                        IList list = property.GetValue(target, null) as IList;
                        if (list != null)
                        {
                            object[] index = new object[] { 0 };
                            PropertyInfo itemProperty = typeof(IList).GetProperty("Item");
                            for (int i = 0; i < list.Count; i++)
                            {
                                object item = list[i];
                                if (BindableValueCriteria.IsAssignableFrom(item.GetType()))
                                {
                                    visitor(itemProperty, list, item, index, key, result);
                                    index[0] = (int)index[0] + 1;
                                }
                                else
                                {
                                    InnerResolve(item, item.GetType(), key, result, visitor);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-list children are recursed into using their runtime type, so
                        // properties declared on a subclass are found too.
                        object child = property.GetValue(target, null);
                        if (child != null)
                        {
                            InnerResolve(child, child.GetType(), key, result, visitor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same dispatch as the visitor overload, with ProcessObject handling each bindable value
        /// so that it can be bound and written back.
        /// </summary>
        private static void EnumerateProperties(object target, PropertyInfo[] properties, IConditionRepository repository)
        {
            foreach (PropertyInfo property in properties)
            {
                if (!CheckSupportedAttributes(property))
                    continue;

                if (BindableValueCriteria.IsAssignableFrom(property.PropertyType))
                {
                    if (property.GetSetMethod() != null)
                    {
                        if (!property.Name.Equals("Item", StringComparison.CurrentCultureIgnoreCase))
                        {
                            object value = property.GetValue(target, null);
                            ProcessObject(property, target, value, null, repository);
                        }
                        else
                        {
                            object[] index = new object[] { 0 };
                            bool more = true;
                            while (more)
                            {
                                try
                                {
                                    object value = property.GetValue(target, index);
                                    ProcessObject(property, target, value, index, repository);
                                }
                                catch (Exception)
                                {
                                    more = false;
                                }
                                index[0] = (int)index[0] + 1;
                            }
                        }
                    }
                }
                else if (ContainsValidChildren(property.PropertyType))
                {
                    if (ListInterfaceCriteria.IsAssignableFrom(property.PropertyType))
                    {
                        IList list = property.GetValue(target, null) as IList;
                        if (list != null)
                        {
                            object[] index = new object[] { 0 };
                            PropertyInfo itemProperty = typeof(IList).GetProperty("Item");
                            for (int i = 0; i < list.Count; i++)
                            {
                                object item = list[i];
                                if (BindableValueCriteria.IsAssignableFrom(item.GetType()))
                                {
                                    // The element's list position is passed as the index, so
                                    // ProcessObject's write-back through IList's indexer replaces
                                    // that same element. For a list [x, y] where only y is
                                    // bindable, y is written back at index 1.
                                    index[0] = i;
                                    ProcessObject(itemProperty, list, item, index, repository);
                                }
                                else
                                {
                                    InnerResolve(item, item.GetType(), repository);
                                }
                            }
                        }
                    }
                    else
                    {
                        object child = property.GetValue(target, null);
                        if (child != null)
                        {
                            InnerResolve(child, child.GetType(), repository);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same dispatch again, but bindable values are only read: each non-empty bound condition
        /// Guid is appended to guidList, and nothing in the graph is changed.
        /// </summary>
        private static void EnumerateProperties(object target, PropertyInfo[] properties, ref List<Guid> guidList)
        {
            foreach (PropertyInfo property in properties)
            {
                if (!CheckSupportedAttributes(property))
                    continue;

                if (BindableValueCriteria.IsAssignableFrom(property.PropertyType))
                {
                    if (property.GetSetMethod() != null)
                    {
                        if (!property.Name.Equals("Item", StringComparison.CurrentCultureIgnoreCase))
                        {
                            Guid conditionId = GetBoundConditionId(property.GetValue(target, null));
                            if (!conditionId.Equals(Guid.Empty))
                            {
                                guidList.Add(conditionId);
                            }
                        }
                        else
                        {
                            object[] index = new object[] { 0 };
                            bool more = true;
                            while (more)
                            {
                                try
                                {
                                    Guid conditionId = GetBoundConditionId(property.GetValue(target, index));
                                    if (!conditionId.Equals(Guid.Empty))
                                    {
                                        guidList.Add(conditionId);
                                    }
                                }
                                catch (Exception)
                                {
                                    more = false;
                                }
                                index[0] = (int)index[0] + 1;
                            }
                        }
                    }
                }
                else if (ContainsValidChildren(property.PropertyType))
                {
                    if (ListInterfaceCriteria.IsAssignableFrom(property.PropertyType))
                    {
                        IList list = property.GetValue(target, null) as IList;
                        if (list != null)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                object item = list[i];
                                if (BindableValueCriteria.IsAssignableFrom(item.GetType()))
                                {
                                    Guid conditionId = GetBoundConditionId(item);
                                    if (!conditionId.Equals(Guid.Empty))
                                    {
                                        guidList.Add(conditionId);
                                    }
                                }
                                else
                                {
                                    InnerResolve(item, item.GetType(), ref guidList);
                                }
                            }
                        }
                    }
                    else
                    {
                        object child = property.GetValue(target, null);
                        if (child != null)
                        {
                            InnerResolve(child, child.GetType(), ref guidList);
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Data and Constants
        /// <summary>
        /// Properties whose type can be assigned to IList are walked as lists.
        /// </summary>
        private static readonly Type ListInterfaceCriteria = typeof(IList);
        /// <summary>
        /// A type assignable to IBindableValue marks values that are handed to a processor rather
        /// than recursed into.
        /// </summary>
        private static readonly Type BindableValueCriteria = typeof(IBindableValue);
        /// <summary>
        /// Shared by all calls: the locked entry points reset it to true under syncObj, and
        /// failures in ProcessObject and ExtractParameterValue set it to false.
        /// </summary>
        private static bool ResolveSuccessful = true;
        /// <summary>
        /// Serializes the locked entry points, so that one walk's flag updates do not mix with
        /// another's.
        /// </summary>
        private static object syncObj = new object();
        /// <summary>
        /// ProcessObject's trace messages appear only when this switch, configured under the name
        /// TraceResolve, is at Error level or higher.
        /// </summary>
        private static TraceSwitch TraceResolve = new TraceSwitch("TraceResolve", "Condition resolution trace switch");
        #endregion
    }
}
