/*
 * Reads dump settings from an XML configuration file and writes video or elementary-stream data to
 * disk for inspection, and reads raw frame dumps back into video samples. Each config class loads
 * the file, looks for a root element named Configuration, then one child element, and reads its
 * attributes; on any failure ParseXml returns false and bEnabled stays false. DumpRawVideoSample
 * writes an optional versioned header followed by the sample's locked bytes, and CRawFile.ReadFile
 * parses a header in the same field order, with later fields gated by version, before rebuilding a
 * CVideoSample and CVideoProperties. GetPixelBufferDataRef and GetStride supply the row stride
 * that both DumpRawVideoSample and DumpAlphaChannel need.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Concurrent;
using Obratia.Dib;

/// <exclude/>
namespace Obratia.Soa.Facility.Transcoder
{
    public class CDumpUtils
    {
        /// <summary>
        /// Appends raw sample bytes to one output stream. ParseXml must succeed before
        /// DumpMediaSample is called, because fileStream is only opened there.
        /// </summary>
        public class CDumpESConfig
        {
            /// <summary>
            /// Default name, replaced by the BaseFileName attribute when ParseXml finds one.
            /// </summary>
            public string filePath = "dump.es";
            private string configXmlPath;
            public bool bEnabled = false;
            FileStream fileStream;
            public bool ParseXml(
                string configXmlPath,
                string parentNode)
            {
                // Reset first so that a failed parse leaves the dump disabled even if an earlier
                // call had enabled it.
                bEnabled = false;
                this.configXmlPath = configXmlPath;
                try
                {
                    // First throws when no element or attribute matches, and that exception is
                    // caught below. For example, <Configuration><X
                    // BaseFileName="out.es"/></Configuration> with parentNode "X" yields "out.es".
                    XAttribute attr =
                    (from configuration in XDocument.Load(this.configXmlPath).Elements()
                     where configuration.Name.LocalName == "Configuration"
                     from el in configuration.Elements()
                     where el.Name.LocalName == parentNode
                     from attribute in el.Attributes()
                     where attribute.Name.LocalName == "BaseFileName"
                     select attribute).First();
                    filePath = attr.Value;
                    // FileMode.Create truncates an existing file, so each successful parse starts
                    // an empty dump.
                    fileStream = new FileStream(filePath, FileMode.Create);
                }
                catch
                {
                    // Reached on a missing or malformed XML file, no matching attribute, or a
                    // failure to open the output file.
                    return false;
                }
                bEnabled = true;
                return true;
            }

            /// <summary>
            /// Copies the locked unmanaged data into a managed array and then appends it, so the
            /// samples appear in the file in call order. A sample that returns no locked reference
            /// is skipped without any error.
            /// </summary>
            public void DumpMediaSample(CMediaSample mediaSample)
            {
                CLockedDataReference lockedDataRef = mediaSample.GetLockedDataReference(CDataReference.ReadOnly);
                if (lockedDataRef != null)
                {
                    byte[] tempBuffer = new byte[lockedDataRef.GetLength()];
                    System.Runtime.InteropServices.Marshal.Copy(lockedDataRef.GetData(), tempBuffer, 0, tempBuffer.Length);
                    fileStream.Write(tempBuffer, 0, tempBuffer.Length);
                    lockedDataRef.Dispose();
                }
            }

            /// <summary>
            /// No other member closes the stream, so it is closed only when the object is
            /// finalized.
            /// </summary>
            ~CDumpESConfig()
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        /// <summary>
        /// Settings for per-frame dumps. BaseFileName is required, while EnableHeader, StartFrame
        /// and EndFrame are optional and keep their field defaults when absent.
        /// </summary>
        public class CDumpConfig
        {
            private string configXmlPath;
            public string baseFilepath = "frame_";
            public bool bEnabled = false;
            public bool bEnableHeader = true;
            public int startFrame = 0;
            public int endFrame = Int32.MaxValue;
            public bool ParseXml(
                string configXmlPath,
                string parentNode)
            {
                bEnabled = false;
                this.configXmlPath = configXmlPath;
                try
                {
                    XElement parentElement = (from configuration in XDocument.Load(this.configXmlPath).Elements()
                                              where configuration.Name.LocalName == "Configuration"
                                              from el in configuration.Elements()
                                              where el.Name.LocalName == parentNode
                                              select el).First();

                    XAttribute attr = (from attribute in parentElement.Attributes()
                       where attribute.Name.LocalName == "BaseFileName"
                       select attribute).First();
                       baseFilepath = attr.Value;
                    XAttribute headerAttr = (from attribute in parentElement.Attributes()
                        where attribute.Name.LocalName == "EnableHeader"
                        select attribute).FirstOrDefault();
                       // The comparison ignores case, so "TRUE" gives true and any other text,
                       // such as "yes", gives false.
                       if (headerAttr != null) bEnableHeader = ((headerAttr.Value.ToLower() == "true") ? true : false);

                    XAttribute startAttr = (from attribute in parentElement.Attributes()
                        where attribute.Name.LocalName == "StartFrame"
                        select attribute).FirstOrDefault();
                       // Convert.ToInt32 throws on text that is not numeric. The catch then
                       // returns false, but fields already assigned above, such as baseFilepath,
                       // keep their new values.
                       if (startAttr != null) startFrame = Convert.ToInt32(startAttr.Value);

                       XAttribute endAttr = (from attribute in parentElement.Attributes()
                        where attribute.Name.LocalName == "EndFrame"
                        select attribute).FirstOrDefault();
                       if (endAttr != null) endFrame = Convert.ToInt32(endAttr.Value);
                }
                catch
                {
                    return false;
                }
                bEnabled = true;
                return true;
            }
        }

        /// <summary>
        /// Reads only the FilePath attribute of a fixed element named DumpActionXml under
        /// Configuration.
        /// </summary>
        public class CDumpActionConfig
        {
            private string configXmlPath;
            public bool bEnabled = false;
            public string filePath;
            public bool ParseXml(string configXmlPath)
            {
                bEnabled = false;
                this.configXmlPath = configXmlPath;
                try
                {
                    XAttribute attr =
                    (from configuration in XDocument.Load(this.configXmlPath).Elements()
                     where configuration.Name.LocalName == "Configuration"
                     from el in configuration.Elements()
                     where el.Name.LocalName == "DumpActionXml"
                     from attribute in el.Attributes()
                     where attribute.Name.LocalName == "FilePath"
                     select attribute).First();
                     filePath = attr.Value;
                }
                catch
                {
                    return false;
                }
                bEnabled = true;
                return true;
            }
        }
        /// <summary>
        /// Fields appear in the order ReadFile reads them. The colour fields are filled only for
        /// version 1 or higher and the buffer size only for version 2 or higher; otherwise they
        /// stay 0.
        /// </summary>
        public class CRawFileHeader
        {
            public int m_Version;
            public uint m_Format;
            public int m_Width;
            public int m_Height;
            public int m_Stride;
            public byte m_ColorPrimaries;
            public byte m_TrasferFunc;
            public byte m_ColorMatrix;
            public int m_VideoRange;
            public int m_BufferWidth;
            public int m_BufferHeight;
            public uint m_ConverterToUse;
        }

        public class CRawFile
        {
            public CRawFileHeader m_Header = new CRawFileHeader();
            public byte[] m_Frame;

            /// <summary>
            /// A version 0 header is five Int32 values, 20 bytes. Version 1 adds three bytes and an
            /// Int32 for 27 bytes, and version 2 or higher adds two more Int32 values for 35 bytes.
            /// Every byte after the header becomes m_Frame, so a 1,000,035-byte version 2 file
            /// gives a 1,000,000-byte frame. FileMode.Open throws if the file does not exist.
            /// </summary>
            public void ReadFile(string fileName)
            {
                BinaryReader br = new BinaryReader(File.Open(fileName, FileMode.Open));

                m_Header.m_Version = br.ReadInt32();
                m_Header.m_Format = br.ReadUInt32();
                m_Header.m_Width = br.ReadInt32();
                m_Header.m_Height = br.ReadInt32();
                m_Header.m_Stride = br.ReadInt32();
                
                if (m_Header.m_Version > 0)
                {
                    m_Header.m_ColorPrimaries = br.ReadByte();
                    m_Header.m_TrasferFunc = br.ReadByte();
                    m_Header.m_ColorMatrix = br.ReadByte();
                    m_Header.m_VideoRange = br.ReadInt32();
                }

                if (m_Header.m_Version > 1)
                {
                    m_Header.m_BufferWidth = br.ReadInt32();
                    m_Header.m_BufferHeight = br.ReadInt32();
                }

                //NOTE: ONLY SUPPORTS 64-bit YUVA

                m_Frame = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));
                br.Close();
            }
            /// <summary>
            /// A stride of 0 means the header carried no pixel-buffer layout, so the bytes are
            /// attached as a plain buffer. Otherwise a pixel-buffer reference is built, preferring
            /// the buffer size when both dimensions are nonzero; a version 1 file always falls back
            /// to width and height.
            /// </summary>
            public CVideoSample CreateVideoSample()
            {
                CVideoSample videoSample = new CVideoSample(CVideoSample.I, 1, 0);
                if (m_Header.m_Stride == 0)
                {
                    CDibUtils.SetBufferDataReference(videoSample, m_Frame);
                }
                else
                {
                    CByteArray bytes;
                    CByteArray.FromByteArray(m_Frame, m_Frame.Length, out bytes);
                    CPixelBufferDataReference pixelBufferDataRef = null;
                    if (m_Header.m_BufferWidth != 0 && m_Header.m_BufferHeight != 0)
                    {
                        pixelBufferDataRef = new CPixelBufferDataReference(bytes, m_Header.m_BufferWidth, m_Header.m_BufferHeight, m_Header.m_Stride);
                    }
                    else
                    {
                        pixelBufferDataRef = new CPixelBufferDataReference(bytes, m_Header.m_Width, m_Header.m_Height, m_Header.m_Stride);
                    }
                    videoSample.SetDataReference(pixelBufferDataRef);
                }
                return videoSample;
            }

            /// <summary>
            /// Only width, height and format come from the header, and timing comes from the
            /// caller. The colour fields read by ReadFile are not applied, and the pixel aspect
            /// ratio and field order are fixed at 1:1 and progressive.
            /// </summary>
            public CVideoProperties CreateVideoProperties(long timeScale, long frameDuration)
            {
                CVideoProperties vidProps = new CVideoProperties();
                vidProps.SetWidth(m_Header.m_Width);
                vidProps.SetHeight(m_Header.m_Height);
                vidProps.SetFormat(m_Header.m_Format);
                vidProps.SetFrameDuration(frameDuration);
                vidProps.SetTimeScale(timeScale);
                vidProps.SetPixelAspectRatio(new Rational32(1, 1));
                vidProps.SetFieldOrder(CVideoProperties.Progressive);
                
                return vidProps;
            }
        }
        /// <summary>
        /// Extracts 2 alpha bytes from each 8-byte pixel at alphaOffset and advances one stride per
        /// row. For PackedRGBA_64 with width 4, height 2 and stride 32, row 0 copies bytes 6-7,
        /// 14-15, 22-23 and 30-31, and row 1 starts at byte 32, giving 16 output bytes. For any
        /// other format the method returns without creating a file.
        /// </summary>
        public static void DumpAlphaChannel(CVideoSample videoSample, CVideoProperties videoProps, string fileName)
        {
            int alphaOffset = 0;
            int alphaPixelSize = 2; //16-bits, 2 bytes
            int pixelSize = 8; //Assumes 64-bit alpha
            int yOffset = 0;
            int stride = GetStride(videoSample);

            if (videoProps.GetFormat() == VideoFormat.Packed444AYUV_16)
            {
                alphaOffset = 0;
            }
            else if (videoProps.GetFormat() == VideoFormat.PackedRGBA_64)
            {
                alphaOffset = 6;
            }
            else
            {
                return;
            }

            // Output is tightly packed at width × height × 2 bytes, with no row padding.
            byte[] alphaPixels = new byte[videoProps.GetWidth() * videoProps.GetHeight() * alphaPixelSize];

            int alphaPos = 0;

             CLockedDataReference dataRef = videoSample.GetLockedDataReference(CDataReference.ReadOnly);
            byte[] pixels = new byte[dataRef.GetLength()];

            System.Runtime.InteropServices.Marshal.Copy(dataRef.GetData(), pixels, 0, pixels.Length);
            dataRef.Dispose();

            for (int y = 0; y < videoProps.GetHeight(); y++)
            {
                for (int x = 0; x < videoProps.GetWidth() * pixelSize; x += pixelSize)
                {
                    for (int i = 0; i < alphaPixelSize; i++)
                    {
                        alphaPixels[alphaPos++] = pixels[yOffset + x + alphaOffset + i];
                    }
                }
                yOffset += stride;
            }

            BinaryWriter wr = new BinaryWriter(File.Open(fileName, FileMode.Create));
            wr.Write(alphaPixels);

            dataRef.Dispose();
            wr.Close();
            wr.Dispose();
        }

        /// <summary>
        /// Returns the sample's data reference as a pixel-buffer reference, or null when there is
        /// none or it has another type. The generic reference is disposed here, and the caller
        /// disposes the returned one, as GetStride and DumpRawVideoSample do.
        /// </summary>
        public static Obratia.Dib.CPixelBufferDataReference GetPixelBufferDataRef(Obratia.Dib.CVideoSample videoSample)
        {
            Obratia.Dib.CDataReference dataRef = videoSample.GetDataReference();
            Obratia.Dib.CPixelBufferDataReference pixelBufferDataRef = null;

            if (dataRef != null)
            {
                if (dataRef.GetCObjectType() == CPixelBufferDataReference.Type)
                {
                    pixelBufferDataRef = CPixelBufferDataReference.Upcast(dataRef);
                }
            }
            if (dataRef != null)
                dataRef.Dispose();

            return pixelBufferDataRef;
        }
        
        /// <summary>
        /// Returns 0 when the sample has no pixel-buffer reference.
        /// </summary>
        public static int GetStride(Obratia.Dib.CVideoSample videoSample)
        {

            int stride = 0;
            Obratia.Dib.CPixelBufferDataReference pixelBufferDataRef = GetPixelBufferDataRef(videoSample);

            if (pixelBufferDataRef != null)
            {
                stride = pixelBufferDataRef.GetStride();
                pixelBufferDataRef.Dispose();
            }

            return stride;
        }

        /// <summary>
        /// Stride and buffer area stay 0 when the sample is not a pixel buffer. Any exception is
        /// caught and discarded, so the caller gets no signal and the file may hold only part of
        /// the data.
        /// </summary>
        public static void DumpRawVideoSample(CVideoSample videoSample, CVideoProperties videoProps, string fileName, bool bWriteHeader)
        {
            try
            {
                BinaryWriter wr = new BinaryWriter(File.Open(fileName, FileMode.Create));

                int stride = 0;
                Area32 bufferArea = new Area32(0, 0);
                CPixelBufferDataReference pixelBufferDataRef = GetPixelBufferDataRef(videoSample);
                if (pixelBufferDataRef != null)
                {
                    stride = pixelBufferDataRef.GetStride();
                    bufferArea = pixelBufferDataRef.GetArea();
                    pixelBufferDataRef.Dispose();
                }

                if (bWriteHeader == true)
                {

                    // The version written here must match ReadFile's gates: a version above 0
                    // reads the colour block, and a version above 1 also reads the buffer width
                    // and height.
                    wr.Write(2);
                    wr.Write((int)videoProps.GetFormat());
                    wr.Write(videoProps.GetWidth());
                    wr.Write(videoProps.GetHeight());
                    wr.Write(stride);
                    

                    wr.Write(videoProps.GetColorPrimaries());
                    wr.Write(videoProps.GetTransferCharacteristics());
                    wr.Write(videoProps.GetMatrixCoefficients());
                    wr.Write(videoProps.GetVideoRange());
                    //Version 2
                    wr.Write(bufferArea.width);
                    wr.Write(bufferArea.height);
                }

                // The whole locked buffer, including any row padding, follows the header, which is
                // why ReadFile treats all remaining bytes as the frame.
                CLockedDataReference dataRef = videoSample.GetLockedDataReference(CDataReference.ReadOnly);

                byte[] tempBuffer = new byte[dataRef.GetLength()];

                System.Runtime.InteropServices.Marshal.Copy(dataRef.GetData(), tempBuffer, 0, tempBuffer.Length);

                wr.Write(tempBuffer);

                dataRef.Dispose();

                wr.Close();
                wr.Dispose();
            
            }
            catch (Exception)
            {

            }
        }
    }
}
