/*
 * Describes a named output package together with its list of features. AddFeature skips any
 * feature whose Identifier is already in the list, while Features returns the live list itself.
 */
namespace Obratia.Soa
{
	using System.Collections.Generic;

	public class CloudCostPackaging
	{
		private string name = string.Empty;
		private List<Obratia.Soa.Vocabulary.Feature> outputFeatures = new List<Obratia.Soa.Vocabulary.Feature>();

		public CloudCostPackaging(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public List<Obratia.Soa.Vocabulary.Feature> Features
		{
			get { return outputFeatures; }
		}


		public void AddFeature(Obratia.Soa.Vocabulary.Feature feature)
		{
			foreach (Obratia.Soa.Vocabulary.Feature f in outputFeatures)
			{
				if (f.Identifier == feature.Identifier)
					return; /// don't add it to the list if it already exists
			}

			outputFeatures.Add(feature);
		}
	}
}
