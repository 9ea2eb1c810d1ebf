/*
 * Keeps the GUIDs of transactions spawned from one job. They serialize as repeated Job elements
 * for XML and as a data member for data contracts. AddEntry appends only GUIDs not yet present.
 * AddDescendant merges another instance's list through the same check.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Obratia.Soa.Constants;


namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [ KnownType ( typeof( List<Guid> ))]
    [ XmlRoot ( "Descendants" , Namespace=Schema.VANTAGE_URI)]
    public partial class TransactionDescendant : Document
    {
        List<Guid> spawnedTransactions = null;

        public TransactionDescendant()
        {
            spawnedTransactions = new List<Guid>();
        }

        [ DataMember ]
        [ XmlElement ( "Job" , Namespace=Schema.VANTAGE_URI)]
        public List<Guid> Descendants
        {
            get
            {
                return spawnedTransactions;
            }
            set
            {
                spawnedTransactions = value;
            }
        }

        public void AddEntry ( Guid newTransaction )
        {
            // Contains is a linear scan, so adding n entries one by one costs O(n²), but
            // first-seen order is kept and no duplicates are added.
            if ( spawnedTransactions.Contains ( newTransaction ) == false )
                spawnedTransactions.Add ( newTransaction );
        }

        public void AddDescendant(TransactionDescendant otherDescendant)
        {
            // A null argument is ignored.
            if (otherDescendant != null)
                foreach (Guid id in otherDescendant.Descendants)
                    AddEntry(id);
        }
    }
}
