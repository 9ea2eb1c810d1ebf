// Stand-in for the native media engine (Obratia.Dib): inventories that create the filters.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obratia.Dib
{
    // The filter types an inventory may create: all, until RestrictAccess names some.
    internal class Inventory
    {
        private CFourList allowed;

        public void Restrict(CFourList list)
        {
            allowed = list;
        }

        public bool Allows(uint filterType)
        {
            return filterType != 0 && (allowed == null || allowed.Has(filterType));
        }

        // The FilterType constants whose names end with the given word.
        public IEnumerable<uint> TypesEndingWith(string word)
        {
            return typeof(FilterType).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral && f.Name.EndsWith(word))
                .Select(f => (uint)f.GetRawConstantValue())
                .Where(Allows);
        }
    }

    public static class CVideoCompressorInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CVideoCompressor CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CVideoCompressor(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CVideoConverterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CVideoConverter CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CVideoConverter(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CVideoDecompressorInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CVideoDecompressor CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CVideoDecompressor(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CVideoFanOutCompressorInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CVideoFanOutCompressor CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CVideoFanOutCompressor(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CAudioCompressorInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CAudioCompressor CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CAudioCompressor(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CAudioConverterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CAudioConverter CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CAudioConverter(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CAudioFanInConverterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CAudioFanInConverter CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CAudioFanInConverter(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CMetadataConverterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CMetadataConverter CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CMetadataConverter(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CMetadataAnalyzerInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CMetadataAnalyzer CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CMetadataAnalyzer(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CSubtitleConverterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CSubtitleConverter CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CSubtitleConverter(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CMediaFilterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CMediaFilter CreateInstance(uint filterType)
        {
            return inventory.Allows(filterType) ? new CMediaFilter(filterType) : null;
        }

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CVideoFanInConverterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CVideoAnalyzerInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CAudioDecompressorInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CAudioFanOutConverterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    public static class CAudioAnalyzerInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static void RestrictAccess(CFourList list)
        {
            inventory.Restrict(list);
        }
    }

    // Every allowed decompressor takes the properties' format and passes its samples through.
    public static class CVideoDecompressorFilterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CVideoDecompressorList GetValidComponents(CVideoProperties properties)
        {
            List<CVideoDecompressor> list = new List<CVideoDecompressor>();
            if (properties != null && properties.GetFormat() != 0)
            {
                foreach (uint filterType in inventory.TypesEndingWith("Decompressor"))
                {
                    CVideoDecompressor decompressor = new CVideoDecompressor(filterType);
                    decompressor.SetInputProperties(properties);
                    list.Add(decompressor);
                }
            }
            return new CVideoDecompressorList(list);
        }
    }

    public static class CAudioDecompressorFilterInventory
    {
        private static readonly Inventory inventory = new Inventory();

        public static CAudioDecompressorList GetValidComponents(CAudioProperties properties)
        {
            List<CAudioDecompressor> list = new List<CAudioDecompressor>();
            if (properties != null && properties.GetFormat() != 0)
            {
                foreach (uint filterType in inventory.TypesEndingWith("Decompressor"))
                {
                    CAudioDecompressor decompressor = new CAudioDecompressor(filterType);
                    decompressor.SetInputProperties(properties);
                    list.Add(decompressor);
                }
            }
            return new CAudioDecompressorList(list);
        }
    }

    public static class CContainerReaderInventory
    {
        public static CContainerReader Create(CMemoryStream stream)
        {
            return CContainerReader.Create(stream);
        }
    }
}
