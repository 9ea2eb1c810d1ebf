using System;
using System.Reflection;

namespace Obratia.Soa.Reflection
{
    /// <summary>
    /// Provides type and assembly information parsed from a fully qualified name.
    /// Name omits application of policy, so that while the name suggests a specific
    /// assembly, that is not guaranteed by this type.
    /// </summary>
    public class TypeName
    {
        private string full;
        private AssemblyName assembly;

        /// <summary>
        /// Creates new instance, the name is parsed to retreive the assembly name and the full typename name.
        /// </summary>
        /// <param name="name">Fully qualified assembly name as would be passed to Type.GetType/TypeName constructor, or to Activator.CreateInstance.</param>
        public TypeName(string name)
        {
            SetAssemblyQualifiedName(name);
        }

        /// <summary>
        /// Creates new name instance, the supplied type is converted to TypeName information.  Note that version information will not be applied.
        /// </summary>
        /// <param name="type">Type for which type name information is to be created, should be loaded from assembly</param>
        public TypeName(Type type)
        {
            SetAssemblyQualifiedName(type.AssemblyQualifiedName);
        }

        /// <summary>
        /// Gets the fully qualified name of the type, including namespace.
        /// </summary>
        public string FullName
        {
            get
            {
                return full;
            }
        }

        /// <summary>
        /// Gets the assembly name as it would be provided in a fully qualified assembly name.
        /// </summary>
        public AssemblyName AssemblyName
        {
            get
            {
                return assembly;
            }
        }

        /// <summary>
        /// Gets the version number portion of Assembly Qualified type name.  Note that on creation of a TypeName instance, 
        /// a binding is not required.  That said if TypeName is created from a loaded type, the version number will 
        /// indicate the version of the owning assembly.
        /// </summary>
        public Version Version
        {
            get
            {
                return assembly == null ? null : assembly.Version;
            }
        }

        /// <summary>
        /// Gets the version string supplied in Assembly Qualified name.
        /// </summary>
        public string VersionString
        {
            get
            {
                return Version == null ? null : Version.ToString();
            }
        }

        /// <summary>
        /// Last piece of FullName, or entire FullName if no '.' is present.
        /// </summary>
        public string Name
        {
            get
            {
                // A generic or nested name that contains dots inside its type arguments is split
                // on those dots as well.
                string[] parts = full.Split('.');
                return parts[parts.Length - 1];
            }
        }

        /// <summary>
        /// Gets the original assembly qualified name supplied in the constructor.  If no assembly qualified name was supplied this returns the type name.
        /// </summary>
        public string AssemblyQualifiedName
        {
            get
            {
                if (full == null)
                    return null;
                if (assembly == null)
                    return full;
                return full + ", " + assembly.FullName;
            }
        }

        /// <summary>
        /// This is an internal method, it assumes a valid assembly qualified type name is supplied.
        /// The supplied name is parsed into a fully qualified type name and an assembly name.
        /// </summary>
        /// <param name="name">Assembly qualified type name</param>
        protected void SetAssemblyQualifiedName(string name)
        {
            // Splits at the first comma after the type part's last ']', so the bracketed
            // arguments of a generic name stay in the type part. With no comma, or a leading
            // comma, assembly stays null and so does Version.
            int index = name.IndexOf(',', name.LastIndexOf(']') + 1);
            if (index > 0)
            {
                full = name.Substring(0, index).Trim();
                // The assembly part is kept as given. AssemblyQualifiedName rebuilds it from
                // AssemblyName.FullName, which can differ in form from the original text.
                assembly = new AssemblyName(name.Substring(index + 1));
            }
            else
            {
                full = name.Trim();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current System.Reflection.TypeName instance
        /// is equal to another object. TypeName does not enforce deployment policy. Therefore 
        /// TypeName equality is defined to be the fully qualified type name.  Assembly information is 
        /// not compared.
        /// </summary>
        /// <param name="other">object to be compared, may be a TypeName or a type name string</param>
        /// <returns>indicator of the results of comparison, true means the supplied object is equal to this instance.</returns>
        public bool EqualsIgnoringAssembly(object other)
        {
            if (other is string)
            {
                string s = other as string;
                return FullName.Equals(s);
            }
            else if (other is TypeName)
            {
                TypeName tn = other as TypeName;
                return FullName.Equals(tn.FullName);
            }
            // For any other object this falls back to reference equality.
            return base.Equals(other);
        }

        /// <summary>
        /// Gets a value indicating whether the current System.Reflection.TypeName instance
        /// is equal to another object. TypeName does not enforce deployment policy, as a
        /// result, TypeName equality is determined on the basis of type name and assembly 
        /// information, but deployment details and policy are not taken into consideration.
        /// </summary>
        /// <param name="other">object to be compared, may be a TypeName or a Type</param>
        /// <returns>indicator of the results of comparison, true means the supplied object is equal to this instance.</returns>
        public override bool Equals(object other)
        {
            if (other is TypeName)
            {
                TypeName tn = other as TypeName;
                // Comparing the rebuilt names means a TypeName with no assembly part never equals
                // one that has an assembly part; a null full name throws here.
                return AssemblyQualifiedName.Equals(tn.AssemblyQualifiedName);
            }
            else if (other is Type)
            {
                Type t = other as Type;
                return AssemblyQualifiedName.Equals(t.AssemblyQualifiedName);
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Gets the hash code for the type AssemblyQualifiedName string.
        /// </summary>
        /// <returns>The hash code for the type AssemblyQualifiedName, or zero if the value is null.</returns>
        public override int GetHashCode()
        {
            string qualifiedName = AssemblyQualifiedName;
            return qualifiedName == null ? 0 : qualifiedName.GetHashCode();
        }

        /// <summary>
        /// Gets the AssemblyQualifiedName
        /// </summary>
        /// <returns>The assembly-qualified name of the current System.Reflection.TypeName object, including the name of the assembly from which it was loaded.</returns>
        public override string ToString()
        {
            return AssemblyQualifiedName;
        }
    }
}
