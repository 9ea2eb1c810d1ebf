using System;
using System.IO;

#region Documentation
/****************************************************************************
'*      Summary: Implementaiton for GuidConverter
'*
'*  Class Name   : GuidConvert 
'
*      
'*  Function Name: ReplaceByte
'*		Prototype:  Guid ReplaceByte(ref Guid inGuid, int pos, byte value)
'
*      
'*  Description: Legacy code looks for a code hard coded at byte x04 of the GUID. To stay
'*  compatible with it, the 5th byte of the inGuid is replaced with the value of the value
'*  parameter. This constitutes a backwards compatibility shim that is non-ideal.
'
****************************************************************************/
#endregion Documentation

namespace Obratia.Soa.Facility.Transcoder
{
    public class GuidConvert
    {   
        public static Guid ReplaceByte(ref Guid inGuid, int pos, byte value)
        {
            byte[] guidBytes = inGuid.ToByteArray();
            // Always overwrites byte 4 and ignores pos. Guid.ToByteArray keeps the first three
            // fields in little-endian order.
            guidBytes[4] = value;
            return new Guid(guidBytes);
        }
    }

    public class CGlobalErrorReporter
    {
        static IReportError errorReporter;
     
        public static void SetReporter(IReportError inReporter)
        {
            errorReporter = inReporter;
        }

        public static IReportError GetReporter()
        {
            return errorReporter;
        }

        /// <summary>
        /// Returns false when no reporter is set, so errors are silently dropped until SetReporter
        /// is called.
        /// </summary>
        public static bool ReportError(string errorMessage)
        {
            if (errorReporter != null)
            {
                return errorReporter.ReportError(errorMessage);
            }

            return false;
        }
    }


    public static class CTranscoderGlobalConfig
    {
        public static Soa.Facility.Transcoder.Model.TranscoderType transcoderType = Soa.Facility.Transcoder.Model.TranscoderType.Undefined;
    }

    public class COutputFolder
    {
        static string outputFolder;

        public static void Set(string outputFolder)
        {
            COutputFolder.outputFolder = outputFolder;
            // A trailing slash is added so file names can be appended directly. A null folder
            // makes EndsWith throw.
            if (!COutputFolder.outputFolder.EndsWith("\\") && !COutputFolder.outputFolder.EndsWith("/"))
            {
                COutputFolder.outputFolder += "/";
            }
        }

        public static string Get()
        {
            return outputFolder;
        }
    }

    class CStaticLocalLog
    {
        public static void Log(string str, string fileName)
        {
            // Logging does nothing until an output folder has been set.
            if (COutputFolder.Get() != null)
            {
                File.AppendAllText(COutputFolder.Get() + fileName, str);
            }
        }
    }
}
