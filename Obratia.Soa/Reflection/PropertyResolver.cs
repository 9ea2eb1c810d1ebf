using System.Reflection;

namespace Obratia.Soa.Reflection
{
    /// <summary>
    /// Utility class to support resolution of object property values
    /// </summary>
    public class PropertyResolver
    {
        /// <summary>
        /// Gets the value associated with a (potentially compound) named property
        /// </summary>
        /// <param name="source">Object to obtain property values from</param>
        /// <param name="propertyName">Property name, possibly comprised of multiple names separated by '.'</param>
        /// <returns>Value associated with the named property, is null if the property does not exist</returns>
        public static object GetValue(object source, string propertyName)
        {
            // A null or empty propertyName fails here; "a..b" yields an empty segment that matches
            // no property, so the result is null.
            string[] names = propertyName.Split('.');
            object target = source;
            for (int i = 0; i < names.Length; i++)
            {
                string part = names[i];
                // A null intermediate value is not guarded, so a path such as "A.B" where A is
                // null throws from GetType rather than returning null.
                PropertyInfo property = GetInnerValue(target, part);
                if (property == null)
                {
                    return null;
                }
                target = property.GetValue(target, null);
            }
            return target;
        }

        #region Private Methods
        /// <summary>
        /// The given object's type is introspected to see if it responds to a property which
        /// has a name equivalent to that supplied in the name parameter.  If so, that property
        /// is returned, otherwise null is returned.
        /// </summary>
        /// <param name="source">Object to test for named property</param>
        /// <param name="name">Named property</param>
        /// <returns>The named property, or null if object does not respond to the named property</returns>
        private static PropertyInfo GetInnerValue(object source, string name)
        {
            foreach (PropertyInfo property in source.GetType().GetProperties())
            {
                // Matching ignores case under the current culture, so the first declared property
                // whose name matches wins when names differ only by case.
                if (property.Name.Equals(name, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    return property;
                }
            }
            return null;
        }
        #endregion        
    }
}
