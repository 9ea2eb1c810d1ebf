/*
 * A serializable subclass of Exportable that adds no members of its own.
 */
using System;

namespace Obratia.Soa.Vocabulary
{
    [Serializable()]
    public class ExportableSyndicationTemplate : Exportable
    {
    }
}
