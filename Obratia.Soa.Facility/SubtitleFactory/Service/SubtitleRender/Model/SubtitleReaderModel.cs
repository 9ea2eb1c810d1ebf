/*
 * Turns a subtitle factory input description into a ReaderModel by mapping its reader identifier
 * GUID to a Dib container format. Most known identifiers map to a fixed format. The auto
 * identifier passes UInt32.MaxValue instead, and the video identifier opens the first media file
 * with CContainerReader to read its actual format. Missing media, reader, container or file
 * location, a failed probe, or an unrecognised identifier each end with null and a message.
 * Otherwise ReaderModel.Create builds the model for the subtitle transcoder type.
 */
using System;
using System.Linq;
using Obratia.Dib;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Vocabulary;
using Stream = Obratia.Soa.Vocabulary.Stream;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
    using SubtitleFactory = Obratia.Soa.Facility.SubtitleFactory.Vocabulary.SubtitleFactory;

    class SubtitleReaderModel : ReaderModel
    {
        /// <summary>
        /// Every failure here returns null with exactly one message, while on success both the
        /// returned model and the messages come from ReaderModel.Create.
        /// </summary>
        public static ReaderModel Create(Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Input input, out MessageList messages)
        {
            messages = new MessageList();

            // All three are needed later: Media and Container go to ReaderModel.Create, and Reader
            // supplies the identifier compared below.
            if (input.Media == null || input.Reader == null || input.Reader.Container == null)
            {
                messages.Add("Input missing media, reader or container");
                return null;
            }

            // Parse the identifier back into an actual container format
            UInt32 Format;
            // The identifier is compared against each known GUID in order, and the first equal one
            // decides the format.
            Guid identifier = input.Reader.Identifier;

            if (identifier == SubtitleFactory.AutoContainerReaderIdentifier)
            {
                // No specific container is chosen for the auto identifier; UInt32.MaxValue is
                // handed on unchanged as the format.
                Format = System.UInt32.MaxValue;
            }
            else if (identifier == SubtitleFactory.VideoContainerReaderIdentifier)
            {
                // The video identifier probes the first media file to learn its real type. A
                // message is reported when Files is empty or the first file has no location.
                var firstFile = input.Media.Files == null ? null : input.Media.Files.FirstOrDefault();
                if (firstFile == null || firstFile.Location == null || firstFile.Location.Value == null)
                {
                    messages.Add("Input media has no file location");
                    return null;
                }

                // The probe opens the file through the LocalPath of the location Uri, so it reads
                // from a file system path.
                CContainerReader reader = CContainerReader.Create(firstFile.Location.Value.LocalPath);

                if (reader != null)
                {
                    // Here the format comes from the file itself rather than from the identifier.
                    Format = reader.GetCObjectType();
                    // The reader is used only to learn the type and is disposed right away, before
                    // ReaderModel.Create runs.
                    reader.Dispose();
                }
                else
                {
                    // A null reader from the probe ends the call, because there is no format to
                    // pass on.
                    messages.Add("Could not create reader.");
                    return null;
                }
            }
            else if (identifier == SubtitleFactory.Mpeg4ContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MPEG4;
            }
            else if (identifier == SubtitleFactory.MovContainerReaderIdentifier)
            {
                // MOV input shares the MPEG4 format with the MPEG-4 identifier, so
                // ReaderModel.Create receives the same value for both.
                Format = Obratia.Dib.ContainerFormat.MPEG4;
            }
            else if (identifier == SubtitleFactory.Mpeg2ProgramContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MPEG2_PS;
            }
            else if (identifier == SubtitleFactory.Mpeg2TransportContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MPEG2_TS;
            }
            else if (identifier == SubtitleFactory.MxfOp1aContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MXF_OP1A;
            }
            else if (identifier == SubtitleFactory.TifoContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.TIFO;
            }
            else if (identifier == SubtitleFactory.AviContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.AVI;
            }
            else if (identifier == SubtitleFactory.Y4mContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.Y4M;
            }
            else if (identifier == SubtitleFactory.MxfAs02ContainerReaderIdentifier)
            {
                // The AS-02 identifier maps to the extended OP1b MXF format rather than to a value
                // of its own.
                Format = Obratia.Dib.ContainerFormat.MXF_OP1B_EXT;
            }
            else if (identifier == SubtitleFactory.GxfContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.GXF;
            }
            else if (identifier == SubtitleFactory.LxfContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.LXF;
            }
            else if (identifier == SubtitleFactory.MxfOpAtomContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MXF_OPATOM;
            }
            else if (identifier == SubtitleFactory.DirectShowContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.DirectShow;
            }
            else if (identifier == SubtitleFactory.Ac3ContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.AC3;
            }
            else if (identifier == SubtitleFactory.WaveContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.WAV;
            }
            else if (identifier == SubtitleFactory.DvContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.DV;
            }
            else if (identifier == SubtitleFactory.Mpeg2ElementaryContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MPEG2_VIDEO;
            }
            else if (identifier == SubtitleFactory.PacContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.PAC;
            }
            else if (identifier == SubtitleFactory.SccContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.SCC;
            }
            else if (identifier == SubtitleFactory.SrtContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.SRT;
            }
            else if (identifier == SubtitleFactory.StlContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.STL;
            }
            else if (identifier == SubtitleFactory.TtmlContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.TTML;
            }
            else if (identifier == SubtitleFactory.WebVttContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.VTT;
            }
            else if (identifier == SubtitleFactory.MCCContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MCC;
            }
            else if (identifier == SubtitleFactory.LambdaCapContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.LambdaCAP;
            }
            else if (identifier == SubtitleFactory.C890ContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.C890;
            }
            else if (identifier == LocalGuids.DcpContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.DCP_SUBTITLE;
            }
            else if (identifier == LocalGuids.DvbContainerReaderIdentifier)
            {
                // DVB and DVB teletext both resolve to the MPEG-2 transport stream format, the
                // same as the transport stream identifier; only the identifier tells them apart,
                // and it is not passed on.
                Format = Obratia.Dib.ContainerFormat.MPEG2_TS;
            }
            else if (identifier == LocalGuids.DvbTeletextContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MPEG2_TS;
            }
            else if (identifier == LocalGuids.SpruceContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.SSF;
            }
            else if (identifier == LocalGuids.ImfContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.MXF_IMF;
            }
            else if (identifier == LocalGuids.CheetahContainerReaderIdentifier)
            {
                Format = Obratia.Dib.ContainerFormat.CHEETAH;
            }
            else
            {
                // Any GUID not matched above, including an empty one, ends here.
                messages.Add("Input has unknown container");
                return null;
            }

            // Every branch above either sets Format or returns, and no message is added on the way
            // here, so replacing messages with the list from ReaderModel.Create loses nothing.
            return ReaderModel.Create(Format, input.Media, input.Reader.Container, TranscoderType.Subtitle, out messages);
        }
    }
}
