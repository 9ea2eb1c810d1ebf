using System.Collections.Generic;
using System.Reflection;

namespace Obratia.Soa.Reflection
{
    /// <summary>
    /// Called for each bindable value that the resolver meets while it walks an action.
    /// </summary>
    public delegate void ActionVisitorType(PropertyInfo property, object target, object theObject, object[] indexArgs, object key, List<ParameterLookupResult> result);
}
