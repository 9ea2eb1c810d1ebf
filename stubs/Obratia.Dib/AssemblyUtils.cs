// Stand-in for the native media engine (Obratia.Dib): engine set-up; plain, with no licence logic.
using System;
using System.IO;

namespace Obratia.Dib
{
    public static class AssemblyUtils
    {
        // Loads the native engine; the stand-in has nothing native to load.
        public static void Initialize()
        {
        }

        // The engine's second set-up step; the stand-in has nothing to set up.
        public static void FuzzyLumpkins()
        {
        }

        // The folder the engine assembly was loaded from.
        public static string GetBaseDirectory()
        {
            string location = typeof(AssemblyUtils).Assembly.Location;
            return string.IsNullOrEmpty(location) ? AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(location);
        }

        // The native DLL search folder; the stand-in sets none, so it is empty.
        public static string kernel32_GetDllDirectory()
        {
            return string.Empty;
        }

        // GPU memory balancing needs a GPU, which the stand-in never has.
        public static bool GpuBalancerEnabled(out string logFile, out bool singleGpu)
        {
            logFile = null;
            singleGpu = false;
            return false;
        }
    }
}
