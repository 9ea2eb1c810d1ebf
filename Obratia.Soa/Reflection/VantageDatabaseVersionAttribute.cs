/*
 * Assembly-level attribute that holds one version string, set by the constructor; the field starts
 * as an empty string, so Version is null only if null is passed in or assigned.
 */
namespace Obratia.Soa.Reflection
{
    using System;

    [AttributeUsage(AttributeTargets.Assembly)]
    public class VantageDatabaseVersionAttribute : Attribute
    {
        private string version = string.Empty;

        public VantageDatabaseVersionAttribute(string version)
        {
            this.version = version;
        }

        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }
    }
}
