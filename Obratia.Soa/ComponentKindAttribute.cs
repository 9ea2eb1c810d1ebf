/*
 * Attribute that tags a class with a component kind Guid; its static FromType reads that Guid back
 * from a type.
 */
namespace Obratia.Soa
{
	using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class ComponentKindAttribute : Attribute
    {
        #region Static Methods
        /// <summary>
        /// Returns Guid.Empty when the type itself does not declare the attribute. Attributes on
        /// base classes are ignored because the inherit flag is false.
        /// </summary>
        public static Guid FromType(Type type)
        {
            object[] objects = type.GetCustomAttributes(typeof(ComponentKindAttribute), false);

            if (objects.Length == 0)
                return Guid.Empty;

            return ((ComponentKindAttribute)objects[0]).Kind;
        }
        #endregion
        #region Variables
        private Guid kind = Guid.Empty;
        #endregion

        #region Construction
        public ComponentKindAttribute(string kind)
        {
            // Throws FormatException when the attribute is read through reflection if the string
            // is not in a valid Guid format.
            this.kind = new Guid(kind);
        }
        #endregion
        #region Accessors
        public Guid Kind
        {
            get { return kind; }
        }
        #endregion

    }
}
