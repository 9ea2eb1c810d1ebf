/*
 * Gives conditions their own collection type, a serializable collection data contract that knows
 * the Condition type.
 */
using System;
using System.Runtime.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [CollectionDataContract]
    [KnownType(typeof(Condition))]
    [KnownType(typeof(UniqueList<Condition>))]
    public class ConditionList : UniqueList<Condition>
    {
        public ConditionList()
            : base()
        {
        }
    }
}
