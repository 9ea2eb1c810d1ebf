using System;

namespace Obratia.Soa.Vocabulary
{
	[System.Runtime.Serialization.CollectionDataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [System.Runtime.Serialization.KnownType(typeof(Manifest))]
    public class ManifestList : UniqueList<Manifest>
    {
		/// <summary>ctor</summary>
		public ManifestList() : base() { }

        /// <summary>
        /// Returns the Summary member of the collection, or null if there is none.
        /// </summary>
        /// 
        /// <returns>A Summary or null</returns>
        public Summary GetSummary()
        {
            // Returns the first Summary in list order, including a subclass of Summary.
            foreach (Manifest m in this)
            {
                if (m is Summary)
                {
                    return (Summary)m;
                }
            }

            return null;
        }

        /// <summary>
        /// Tests for a specific manifest-type in a collection.
        /// </summary>
        /// <param name="manifestType"></param>
        /// <returns>returns Manifest or null if manifest with the passed in type is not found.</returns>
        public Manifest Contains(Type manifestType)
        {
            // Matches the exact runtime type only, so subclasses of manifestType are not found.
            // Note that this overload returns a Manifest, not a bool.
            foreach (Manifest m in this)
            {
                if (m.GetType() == manifestType)
                {
                    return m;
                }
            }

            return null;
        }
    }
}
