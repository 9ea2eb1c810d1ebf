/*
 * Converts values from the UI and service vocabulary into the media library's constants, and turns
 * failed results into user-facing messages. Parse maps a parameter's string to an enum member by
 * its XmlEnum name; the Int32 converters map channel, color-space and transfer codes, giving 0 for
 * anything unmapped. GetNexGuardKeys loads watermark keys from a filter once and caches them in a
 * static list. ErrorUtils appends one formatted line per failure to a MessageList, creating the
 * list when given null, and returns whether the result failed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Obratia.Soa.Vocabulary;
using Obratia.Dib;
using System.Reflection;
using System.Xml.Serialization;

namespace Obratia.Soa.Facility.Transcoder
{
    public static class EnumUtils
    {
        /// <summary>
        /// Returns default(T) when the parameter is null or when no field of T carries an XmlEnum
        /// attribute whose name exactly equals ValueString; only the first such attribute of each
        /// field is compared.
        /// </summary>
        public static T Parse<T>(this Parameter parameter)
        {
            if(parameter == null)
                return default(T);
                
            var valstr = parameter.ValueString;

            foreach(var fieldInfo in typeof(T).GetFields())
            {
                var attrs = fieldInfo.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
                if (attrs != null && attrs.Length > 0)
                {
                    // find the attribute with a matching value string
                    if (attrs[0].Name == valstr)
                    {
                        // The match is on the XML name, but Enum.Parse is given the field's own C#
                        // name, which may differ from it.
                        return (T)Enum.Parse(typeof(T), fieldInfo.Name);
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Map the Audio Channels
        /// </summary>
        public static Int32 ChannleTagUI2Dib(Capability.AudioChannel audioChannel)
        {
            // Channels not listed below fall through to 0.
            Int32 result = 0;
            switch (audioChannel)
            {
                case Capability.AudioChannel.Left:
                    result = CAudioProperties.Left;
                    break;

                case Capability.AudioChannel.Right:
                    result = CAudioProperties.Right;
                    break;

                case Capability.AudioChannel.Center:
                    result = CAudioProperties.Center;
                    break;

                case Capability.AudioChannel.LowFrequencyEffects:
                    result = CAudioProperties.LowFrequencyEffects;
                    break;

                case Capability.AudioChannel.LeftBack:
                    result = CAudioProperties.LeftBack;
                    break;

                case Capability.AudioChannel.RightBack:
                    result = CAudioProperties.RightBack;
                    break;

                case Capability.AudioChannel.LeftSide:
                    result = CAudioProperties.LeftSide;
                    break;

                case Capability.AudioChannel.RightSide:
                    result = CAudioProperties.RightSide;
                    break;

                case Capability.AudioChannel.LeftRearSurround:
                    result = CAudioProperties.LeftRearSurround;
                    break;

                case Capability.AudioChannel.RightRearSurround:
                    result = CAudioProperties.RightRearSurround;
                    break;

                case Capability.AudioChannel.LeftTotal:
                    result = CAudioProperties.LeftTotal;
                    break;

                case Capability.AudioChannel.RightTotal:
                    result = CAudioProperties.RightTotal;
                    break;

                case Capability.AudioChannel.Unassigned:
                    result = CAudioProperties.Unknown;
                    break;

                case Capability.AudioChannel.Mono:
                    result = CAudioProperties.Mono;
                    break;

                case Capability.AudioChannel.LeftCenter:
                    result = CAudioProperties.LeftCenter;
                    break;

                case Capability.AudioChannel.RightCenter:
                    result = CAudioProperties.RightCenter;
                    break;

                default:
                    break;
            }

            return result;
        }

        public static Int32 UI2DibColorSpace(int ui_value)
        {
            // Codes 1 and 3 both map to BT601N; any code outside 1 to 4 gives 0.
            if (ui_value == 1 || ui_value == 3) return (Int32)CVideoProperties.BT601N;
            else if (ui_value == 4) return (Int32)CVideoProperties.BT601P;
            else if (ui_value == 2) return (Int32)CVideoProperties.BT709;
            else return 0;
        }

        public static Int32 UI2VplColorSpace(int ui_value)
        {
            // Codes 1, 3 and 4 collapse to 1, while 2 and 5 pass through unchanged; everything
            // else gives 0.
            if (ui_value == 1 || ui_value == 3 || ui_value == 4) return 1;
            else if (ui_value == 2) return 2;
            else if (ui_value == 5) return 5;
            else return 0;
        }
		
        /// <summary>
        /// Codes not listed map to 0, the same as unset.
        /// </summary>
        public static Int32 UI2DibNexGuardTransferCharacteristics(int ui_value)
        {
            if(ui_value == 0) return 0; // Unset
            else if (ui_value == 1) return 9; // ST2084 BT2020
            else if (ui_value == 2) return 18; // arib-std-b67 BT2020
            else if (ui_value == 3) return 16; // ST2084 BT709
            else return 0;
        }

        /// <summary>
        /// Gets a list of NexGuard Keys.
        /// </summary>
        public static List<string> GetNexGuardKeys(bool isVideo = true)
        {
            // The list is filled only by the first call that finds keys; later calls return the
            // cached list whatever isVideo is, and a call that finds nothing leaves it empty so
            // the next call tries again.
            if ( nexGuardKeys.Count == 0)
            {
                AssemblyUtils.FuzzyLumpkins();
                CVideoConverter nexguardFilter = CVideoConverterInventory.CreateInstance(Obratia.Dib.FilterType.LegacyNexGuardVideoWatermarkConverter);

                // The license directory is looked up under the x64 folder next to the executing
                // assembly, in a subfolder named for video or audio watermarking.
                string path = CUIUtils.GetLicenseDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "x64"), "\\NexGuard " + (isVideo ? "Video" : "Audio") + " Watermarking License");
                nexguardFilter.SetProperty(CodeBookProperty.LegacyNexGuardVideoWatermarkConverter.LicensePath, path);
                // The path is set on the filter before this null check, so a null path is still
                // passed to SetProperty.
                if (path != null)
                {
                    CVariant variant;
                    nexguardFilter.GetProperty(CodeBookProperty.LegacyNexGuardVideoWatermarkConverter.Keys, out variant);
                    if (variant != null)
                    {
                        using (CVariantArray arr = variant.ToVariantArray())
                        {
                            foreach (CVariant v in arr)
                            {
                                using (CString s = v.ToString())
                                {
                                    int indice = s.GetChars().IndexOf("e : ");
                                    int indiceFim = s.GetChars().IndexOf(",");

                                    // The key is the text between the first "e : " and the first
                                    // comma: for "e : K1,x", indice is 0, indiceFim is 6, and
                                    // Substring(4, 2) gives "K1".
                                    string key = s.GetChars().Substring(indice + 4, indiceFim - indice - 4);


                                    nexGuardKeys.Add(key);
                                }
                            }
                        }
                        variant.Dispose();
                    }
                }
            }

            // Callers receive the shared cached list itself, so changes they make to it affect
            // later calls.
            return nexGuardKeys;
        }

        /// <summary>
        /// Shared by every call, for video and audio alike.
        /// </summary>
        static List<string> nexGuardKeys = new List<string>();
    }

    public static class ErrorUtils
    {
        /// <summary>
        /// Emits an operation failed message without media properties. Will return true if there was an error.
        /// </summary>
        public static bool CheckMessage(string streamName, string componentType, string verb, Result result, ref MessageList messages)
        {
            // Behaves like the overload below, with no media properties.
            return CheckMessage(streamName, componentType, verb, result, null, ref messages);
        }

        /// <summary>
        /// Emits an operation failed message. Will not consider ResultOk to be an error.
        /// </summary>
        public static bool CheckMessage(string streamName, string componentType, string verb, Result result, CMediaProperties properties, ref MessageList messages, bool useCustomMessage = true)
        {
            // Success adds nothing and returns false; only a failure creates the list when it is
            // null and appends to it.
            if (result.Succeeded())
            {
                return false;
            }
            else
            {
                if (messages == null) messages = new MessageList();

                StringBuilder msgBuilder = new StringBuilder();

                // The message reads componentType, then "associated with stream" and the name when
                // one is given, then "failed to", the verb, a colon and the result's details, for
                // example "Decoder associated with stream V1 failed to open: " followed by the
                // details.
                string prefix = string.Format("{0} ", componentType);

                if (streamName == null)
                {
                    msgBuilder.Append(prefix);
                }
                else
                {
                    msgBuilder.Append(prefix);
                    msgBuilder.Append("associated with stream ");
                    msgBuilder.Append(streamName);
                    msgBuilder.Append(" ");
                }

                msgBuilder.Append("failed to ");
                msgBuilder.Append(verb);
                msgBuilder.Append(": ");

                msgBuilder.Append(result.GetDetails());
                
                messages.Add(msgBuilder.ToString());


                return true;
            }
        }

        /// <summary>
        /// Emits an operation failed message. Will not consider ResultOk to be an error.
        /// </summary>
        public static bool CheckMessage(IEnumerable<string> streams, string componentType, string verb, Result result, ref MessageList messages, bool useCustomMessage = false)
        {
            string operationName = result.GetErrorMessage();

            if (result.Succeeded())
            {
                return false;
            }
            else
            {
                if (messages == null) messages = new MessageList();

                StringBuilder msgBuilder = new StringBuilder();

                string prefix = string.Format("{0} ", componentType);

                // Zero, one and several streams produce different lead-ins; unlike the
                // single-stream overload, this message also ends with a period.
                if (streams == null || streams.Count() == 0)
                {
                    msgBuilder.Append(prefix);
                }
                else if (streams.Count() == 1)
                {
                    msgBuilder.Append(prefix);
                    msgBuilder.Append("associated with stream ");
                    msgBuilder.Append(streams.FirstOrDefault());
                    msgBuilder.Append(" ");
                }
                else
                {
                    msgBuilder.Append(prefix);
                    msgBuilder.Append("associated with streams ");

                    string strStreams = "";

                    // Names are joined with ", " except that the last is preceded by " and ": [A,
                    // B, C] gives "A, B and C" and [A, B] gives "A and B".
                    for (int idx = 0; idx < streams.Count(); idx++)
                    {
                        if (idx == streams.Count() - 1)
                        {
                            strStreams += " and ";
                        }
                        else if (idx > 0)
                        {
                            strStreams += ", ";
                        }

                        strStreams += streams.ElementAt(idx);
                    }
                    msgBuilder.Append(strStreams);

                    msgBuilder.Append(" ");
                }

                msgBuilder.Append("failed to ");
                msgBuilder.Append(verb);
                msgBuilder.Append(": ");

                msgBuilder.Append(result.GetDetails());
                msgBuilder.Append(".");

                messages.Add(msgBuilder.ToString());


                return true;
            }
        }

        /// <summary>
        /// Throws only when result failed, and the exception carries errorMsg alone, not the
        /// result's details.
        /// </summary>
        public static void ThrowDibError(Result result, string errorMsg)
        {
            if (result.Failed())
            {
                throw new Exception(errorMsg);
            }
        }
    }
}
