using System;
using System.Collections.Generic;

using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleConform
{
    /// <summary>
    /// The components a conform composition is built from: the three writers Conform knows and
    /// the render configuration. The writers carry the render's retiming selection, whose starting
    /// timecode Conform reads.
    /// </summary>
    class ConformCapability : RenderCapability
    {
        readonly string SubtitleComponentVersion = VantageVersion.CurrentVantageVersion();

        public ConformCapability() : base() { }

        /// <summary>
        /// Returns the serialized descriptions of every conform component of the requested kind;
        /// any other kind yields an empty list.
        /// </summary>
        public new List<string> Enumerate(Guid kind)
        {
            var list = new List<string>();

            if (kind == Component.GetKind(typeof(Writer)))
            {
                list.Add(ConformWriter("SCC", "Scenarist Closed Captions",
                    SubtitleFactory.Vocabulary.SubtitleFactory.ConformSccContainerWriterIdentifier,
                    SubtitleFactory.Vocabulary.SubtitleFactory.SccContainerIdentifier).Serialize());
                list.Add(ConformWriter("MCC", "MacCaption Closed Captions",
                    SubtitleFactory.Vocabulary.SubtitleFactory.ConformMccContainerWriterIdentifier,
                    SubtitleFactory.Vocabulary.SubtitleFactory.MCCContainerIdentifier).Serialize());
                list.Add(ConformWriter("IMSC", "IMSC1 Timed Text",
                    SubtitleFactory.Vocabulary.SubtitleFactory.ConformImscContainerWriterIdentifier,
                    SubtitleFactory.Vocabulary.SubtitleFactory.TtmlContainerIdentifier).Serialize());
            }
            if (kind == Component.GetKind(typeof(Configuration)))
            {
                list.AddRange(base.Enumerate(kind));
            }
            return list;
        }

        private Writer ConformWriter(string name, string description, Guid identifier, Guid containerIdentifier)
        {
            var writer = new Writer()
            {
                Name = name,
                Description = description,
                Identifier = identifier,
                Version = new ComponentVersion() { Version = SubtitleComponentVersion }
            };

            var container = new Container()
            {
                Name = name,
                Identifier = containerIdentifier,
            };

            int order = 0;
            container.Selections.Add(CreateClosedCaptionRetimingSelection(ref order));

            writer.Container = container;
            return writer;
        }
    }
}
