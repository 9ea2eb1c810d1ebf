using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;
using System.Linq;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// Collection of generate variables.
	/// </summary>
	[SerializableAttribute]
	public class GenerateList : UniqueList<Generate>
	{
		public GenerateList() {}

        /// <summary>
        /// A generate list is a reflection of a collection.
        /// Since generates are used on the fly, we localize this for speedy access.
        /// </summary>
        /// <param name="collection">A Vantage Collection object to be represented as generates</param>
        /// <returns>A generate list that can be used to automatically set properties and conditions based on 
        /// the parameters and items in a given collection </returns>
		public static GenerateList FromCollection(Collection collection)
		{
            // A null collection throws here.
            GenerateList generates = FromParameters(collection.Parameters, collection.Categories);
            if (collection is Label)
            {
                // For labels, only generates without a category are collected; if at least one has
                // a category, the rest go into a shared Misc group.
                List<Generate> genList = generates.Where(g=>g.Category==null).ToList();
                if (genList.Count() < generates.Count())
                {
                    // One Misc instance is shared by all uncategorized generates, so they group
                    // together below.
                    Category category = new Category(System.Guid.Empty) { Name = "Misc" };
                    genList.ForEach(g => g.Category = category);

                    // Groups are numbered 0, 1, 2 in the order they first appear; for example,
                    // categories A, Misc, A give A order 0 and Misc order 1.
                    int order = 0;
                    (from g in generates
                     group g by g.Category.Identifier into gp select gp).ToList().ForEach(gp=>
                     {
                         gp.ToList().ForEach(g => g.Category.Order = order);
                         order++;
                     });
                }
            }

            return generates;
		}

        /// <summary>
        /// A generate list is a reflection of a collection.
        /// Since generates are used on the fly, we localize this for speedy access.
        /// </summary>
        /// <param name="parameters">A collection of parameters</param>
        /// <returns>A generate list that can be used to automatically set properties and conditions based on 
        /// the parameters and items in a given collection </returns>
		public static GenerateList FromParameters(IEnumerable<Parameter> parameters, IEnumerable<Category> categories=null)
		{
			GenerateList list = new GenerateList();
			
			foreach (Parameter parameter in parameters)
			{
                // Password parameters are never turned into generates, so they cannot be filled
                // from a source.
                if (!parameter.IsPassword)
                {
                    Generate generate = new Generate()
                    {
                        Identifier = parameter.Identifier,
                        Name = parameter.Name,
                        Description = parameter.Description,
                        TypeCode = parameter.TypeCode,
                        Category = categories!=null ? categories.FirstOrDefault(cat => cat.Identifier == parameter.Category) : null
                    };
                    list.Add(generate);
                }
			}

			return list;
		}

        /// <summary>
        /// The number of values that are going to be generated when this generate list is used as the map
        /// of a business object.
        /// </summary>
        /// <returns></returns>
        public int GetVariablesGeneratedCount()
        {
            // Counts only generates that are enabled and have a condition; an empty list gives
            // zero.
            return this.Count(g => g.Enabled && g.Condition!=null);
        }
	}
}
