/*
 * Decides whether a serialized action can run in the cloud and, if not, why. ValidateCloud first
 * tries to read the text as an Assemble and hands it to the font check. Failing that, it tries a
 * Composition, which passes without checks. If neither attempt produces an object, it returns
 * false with a fixed message. The font check walks outputs, then writer container selections, then
 * collection parameters, and uses CheckFont to test each named font against a fixed allow list.
 */
using System;
using System.Linq;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Common.VantageInterfaces;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    public class SubtitleValidationRules : IRenderValidationRules
    {
        public SubtitleValidationRules()
        {
        }

        /// <summary>
        /// Returns true with no condition or state consulted.
        /// </summary>
        public bool AdditionalValidationRulesPresent()
        {
            return true;
        }

        /// <summary>
        /// Returns false with a message at the first font that fails CheckFont. Returns true if
        /// none fails, including when no output has a matching writer.
        /// </summary>
        private bool ValidateCloud_TTFlip(Assemble assemble, out string errorMessage)
        {
            errorMessage = string.Empty;

            foreach (Output output in assemble.Outputs)
            {
                // Matches writer identifiers, not container identifiers, so an output whose Writer
                // is null or is any other writer is skipped entirely.
                if ((null != output.Writer) && ((output.Writer.Identifier == SubtitleFactory.MovContainerWriterIdentifier) ||
                    (output.Writer.Identifier == SubtitleFactory.DvbSubContainerWriterIdentifier)))
                {
                    if ((null != output.Writer.Container) && (null != output.Writer.Container.Selections))
                    {
                        foreach (Selection selection in output.Writer.Container.Selections)
                        {
                            Collection selectedCollection = selection.SelectedCollection;
                            // Only a selection whose collection has this fixed identifier is
                            // inspected; a null collection is skipped.
                            if ((null != selectedCollection) && (selectedCollection.Identifier == new Guid("{1A7B9DCA-EDC6-4576-A24F-F76D06BD3138}")))
                            {
                                foreach (Parameter parameter in selectedCollection.Parameters)
                                {
                                    // Either of these two parameter identifiers carries a font
                                    // name in ValueString.
                                    if (parameter.Identifier == new Guid("{A1A3CD8B-1C8C-4BA1-8F4A-6209443E486C}") ||
                                        parameter.Identifier == new Guid("{4C914800-810F-4EF8-A89A-556A875355D6}"))
                                    {
                                        var fontName = parameter.ValueString;
                                        // Null or empty font names pass without a lookup. For
                                        // example, ValueString "Verdana" passes, while "Verdana
                                        // Bold" fails and ends the whole walk.
                                        if (fontName != null && fontName != "" && CheckFont(fontName) == false)
                                        {
                                            errorMessage = "Specified font \"" + fontName + "\" is not available in the cloud.";
                                            return false;
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// A Composition passes without inspection, leaving errorMessage empty.
        /// </summary>
        private bool ValidateCloud_TTConform(Composition composition, out string errorMessage)
        {
            errorMessage = string.Empty;

            return true;
        }

        public bool ValidateCloud(string serializedAction, out string errorMessage)
        {
            errorMessage = string.Empty;

            // Any exception is swallowed here, whether it comes from deserializing or from the
            // font walk itself, and control moves on to the Composition attempt. A null result
            // from the cast does the same.
            try
            {
                // Deserialize is told the target type, and the as cast yields null rather than
                // throwing if the result is some other type.
                Assemble assemble = Document.Deserialize(typeof(Assemble), serializedAction) as Assemble;

                if (assemble != null)
                {
                    return ValidateCloud_TTFlip(assemble, out errorMessage);
                }
            }
            catch (Exception) { }

            try
            {
                Composition composition = Document.Deserialize(typeof(Composition), serializedAction) as Composition;

                if (composition != null)
                {
                    return ValidateCloud_TTConform(composition, out errorMessage);
                }
            }
            catch (Exception) { }

            // Reached only when neither type could be read, so the caller receives false with this
            // message instead of an exception.
            errorMessage = "Timed Text Service: Error : Unable to locate the cloud rules component for the provided action definition.";
            return false;
        }

        public bool CheckFont(string font)
        {

            // This is an exact, case-sensitive match, checked before the list. "(Default)" with a
            // capital letter falls through to the list lookup and fails.
            if (font == "(default)")
                return true;

            // Each entry of the comma-separated list is matched whole, trimmed and ignoring case.
            if ("Noto Sans Gurmukhi, Noto Sans Arabic, Noto Serif Bengali, Noto Sans Bengali, Noto Sans Hebrew, Noto Sans Lepcha, Noto Serif Devanagari, Noto Sans Ogham, Noto Sans Buginese, Noto Sans Tai Le, Noto Sans Anatolian Hieroglyphs,Noto Sans AnatoHiero, Noto Naskh Arabic, Noto Serif, Noto Sans Kayah Li, Noto Sans Tai Tham, Noto Sans Tifinagh, Noto Serif Malayalam, Noto Sans Thaana, Andale Mono, Noto Sans Mongolian, Trebuchet MS, Noto Sans Balinese, Noto Sans Sinhala, Noto Sans Old South Arabian,Noto Sans OldSouArab, Noto Sans Brahmi, Noto Sans Bengali UI, Noto Sans Adlam, Noto Sans Chakma, Webdings, Noto Sans Display,Noto Sans Disp, Noto Sans Cherokee, Noto Sans Javanese, Noto Serif Thai, Noto Sans Lao UI, Noto Serif Lao, Noto Sans Myanmar UI, DejaVu Sans Mono, Arial Black, Noto Sans Shavian, Noto Sans Oriya UI, Noto Sans Mandaic, Verdana, Noto Sans Kharoshthi, Noto Sans Old Persian, Noto Sans Tamil UI, Noto Sans Cham, Noto Sans Arabic UI, Noto Sans Thai UI, Noto Sans Deseret, Noto Sans Runic, Noto Serif Kannada, Noto Sans Gurmukhi UI, Noto Sans Buhid, Noto Sans Devanagari UI, Noto Sans Malayalam UI, Noto Sans Tai Viet, Noto Sans Inscriptional Parthian,Noto Sans InsParthi, Ubuntu, Times New Roman, Noto Sans Syriac Eastern, Noto Sans Telugu UI, Noto Sans Tagalog, Ubuntu Condensed, Noto Sans Osage, Noto Sans Batak, Noto Sans Glagolitic, Noto Sans Malayalam, Noto Sans Oriya, Noto Sans Georgian, Noto Serif Display,Noto Serif Disp, DejaVu Sans, Noto Sans Telugu, Noto Sans Linear B, Noto Sans Gothic, Noto Sans Lydian, Noto Serif Gujarati, Noto Sans Tibetan, Noto Sans Ol Chiki, Noto Sans Mono, Noto Sans Meetei Mayek, Noto Sans Gujarati UI, Noto Sans Cypriot, Comic Sans MS, Noto Sans Ugaritic, Noto Sans Lao, Liberation Sans Narrow, Liberation Mono, Noto Sans Imperial Aramaic,Noto Sans ImpAramaic, Noto Sans Khmer UI, Noto Sans Adlam Unjoined, Noto Sans Gujarati, Noto Sans Egyptian Hieroglyphs,Noto Sans EgyptHiero, Noto Serif Hebrew, Noto Sans, Noto Sans Armenian, Noto Serif Myanmar, Noto Sans Old Italic, Noto Sans Lisu, Noto Sans Thai, Noto Sans Khmer, Noto Sans Kaithi, Noto Naskh Arabic UI, Noto Sans Tagbanwa, Noto Sans Myanmar, Noto Sans Vai, Liberation Serif, Noto Sans NKo,Noto Sans N'Ko, Noto Sans New Tai Lue, Noto Serif Georgian, Noto Sans Syloti Nagri, Noto Sans Syriac Western, Noto Sans Sinhala UI, Noto Sans Symbols, Ubuntu,Ubuntu Light, Noto Sans Samaritan, Noto Serif Telugu, Noto Sans Carian, Liberation Sans, Noto Sans Bamum, Noto Sans Avestan, Noto Sans Cuneiform, Noto Sans Kannada, Noto Sans Canadian Aboriginal, Noto Sans Old Turkic, Georgia, Noto Sans Limbu, Noto Mono, Noto Sans Tamil, Noto Sans Osmanya, Noto Sans Lycian, Noto Sans Yi, Noto Kufi Arabic, Arial, Noto Sans Kannada UI, Noto Sans Saurashtra, Noto Serif Armenian, Courier New, Noto Serif Sinhala, Noto Serif Ethiopic, Noto Sans Coptic, DejaVu Serif, Noto Sans Rejang, Noto Sans Devanagari, Noto Sans Symbols2, Noto Serif Khmer, Noto Serif Tamil, Noto Nastaliq Urdu, Noto Sans Ethiopic, Noto Sans Phags Pa, Impact, Ubuntu Mono, Noto Sans Syriac Estrangela, Noto Sans Hanunoo, Noto Sans Inscriptional Pahlavi,Noto Sans InsPahlavi, Noto Sans Phoenician, Noto Sans Sundanese, ".Split(',')
                .Any(entry => string.Equals(entry.Trim(), font, StringComparison.InvariantCultureIgnoreCase)))
                return true;

            // Reached when no entry matches. "arial" matches the entry " Arial" once that entry is
            // trimmed, but the font argument itself is not trimmed, so " Arial" with a leading
            // space returns false here.
            return false;
        }
    }
}
