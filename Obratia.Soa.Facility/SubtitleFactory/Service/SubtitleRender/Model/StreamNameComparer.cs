/*
 * Treats two streams as equal when their Name values are equal, and hashes on Name so that hashing
 * agrees with that equality.
 */
using System;
using System.Collections.Generic;
using Obratia.Soa.Vocabulary;
using Stream = Obratia.Soa.Vocabulary.Stream;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
    class StreamNameComparer : IEqualityComparer<Stream>
    {
        public bool Equals(Stream x, Stream y)
        {
            return x.Name.Equals(y.Name);
        }

        public int GetHashCode(Stream obj)
        {
            return obj.Name.GetHashCode();
        }
    }
}
