/*
 * Passes Reader, Transcoder and Writer components from a list to an injected enumerator, loading
 * each one under its exact type.
 */
using System;
using System.Collections.Generic;


namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    using Vocabulary = Obratia.Soa.Vocabulary;

    public class SubtitleCapability
    {
        IComponentEnumerator enumerator;
        private readonly string SubtitleComponentVersion = VantageVersion.CurrentVantageVersion();

        public SubtitleCapability(IComponentEnumerator enumerator)
        {
            this.enumerator = enumerator;
        }

        public void Enumerate(List<Vocabulary.Component> components)
        {
            // The enumerator is checked on each call rather than in the constructor, so a null
            // enumerator throws ApplicationException even when the list is null or empty.
            if (enumerator == null)
            {
                throw new ApplicationException("SubtitleFactory::Capability::Enumerate: the provided enumerator is not defined.");
            }

            if (components != null)
            {
                foreach (Vocabulary.Component component in components)
                {
                    // The type comparison is exact, so subclasses of Reader, Transcoder or Writer
                    // are skipped, as is every other component type. The three checks are
                    // independent, but at most one of them can match a given component.
                    if (component.GetType() == typeof(Reader))
                    {
                        enumerator.Load(typeof(Reader), component);
                    }
                    if (component.GetType() == typeof(Transcoder))
                    {
                        enumerator.Load(typeof(Transcoder), component);
                    }
                    if (component.GetType() == typeof(Writer))
                    {
                        enumerator.Load(typeof(Writer), component);
                    }
                }
            }
        }
    }
}
