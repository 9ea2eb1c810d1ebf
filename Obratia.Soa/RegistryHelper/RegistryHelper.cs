/*
 * Reads and writes string values under the SOA key of HKEY_LOCAL_MACHINE and converts them to and
 * from typed values with the TypeDescriptor converter of the requested type, using the invariant
 * culture. Each method opens its own key through GetSoaSubKey, read-only for the GetSetting
 * overloads and writable for WriteSetting, and closes it in a finally block. Any read failure
 * returns the caller's default, whether the key or value is missing, the value is not a string, or
 * conversion fails; write failures are swallowed.
 */
namespace Obratia.Soa.RegistryHelper
{
    using System;
    using System.ComponentModel;
	using System.Globalization;
	using System.Runtime.InteropServices;
	using Microsoft.Win32;

    public sealed class RegistryHelper
	{
		/// <summary>
		/// Picks the path by pointer size: an 8-byte IntPtr means a 64-bit process and opens the
		/// Wow6432Node branch, while a 4-byte one opens the plain SOFTWARE branch. OpenSubKey
		/// returns null when the key does not exist, and callers turn that into their default.
		/// </summary>
		public static RegistryKey GetSoaSubKey(bool writeable = false)
		{
			if (Marshal.SizeOf(IntPtr.Zero) == 8)
			{
				return Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\" + @"Obratia\SOA\", writeable);
			}
			else
			{
				return Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + @"Obratia\SOA\", writeable);
			}
		}

        // returns the value from the registry, or the default, using the type-converter to convert the string to the type
        public static T GetSetting<T>(string settingName, T defaultValue)
        {
            RegistryKey settingKey = GetSoaSubKey();

            T returnVal = defaultValue;
            Type destType = typeof(T);

            try
            {
                string strVal = (string)settingKey.GetValue(settingName);
                if (strVal != null)
                {
                    // The invariant culture makes parsing independent of the machine locale, so a
                    // stored "1.5" reads as the double 1.5 everywhere.
                    returnVal = (T)TypeDescriptor.GetConverter(destType).ConvertFromString(null, CultureInfo.InvariantCulture, strVal);
                }
                else
                {
                    returnVal = defaultValue;
                }
            }
            catch (Exception)
            {
                returnVal = defaultValue;
            }
            finally
            {
                if (settingKey != null)
                {
                    settingKey.Close();
                    settingKey = null;
                }
            }
            return returnVal;
        }

        // returns the value from the registry, or the default, using the type-converter to convert the string to the type
        public static T GetSetting<T>(string settingName, T minimum, T maximum, T defaultValue) where T : IComparable
        {
            RegistryKey settingKey = GetSoaSubKey();

            T returnVal = defaultValue;
            Type destType = typeof(T);

            try
            {
                string strVal = (string)settingKey.GetValue(settingName);
                if (strVal != null)
                {
                    returnVal = (T)TypeDescriptor.GetConverter(destType).ConvertFromString(null, CultureInfo.InvariantCulture, strVal);
                    // A value outside the range is replaced by the default, not clamped: with
                    // minimum 1, maximum 10 and default 5, a stored "20" yields 5, not 10.
                    if (returnVal.CompareTo(minimum) < 0)
                    {
                        returnVal = defaultValue;
                    }

                    if (returnVal.CompareTo(maximum) > 0)
                    {
                        returnVal = defaultValue;
                    }
                }
                else
                {
                    returnVal = defaultValue;
                }
            }
            catch (Exception)
            {
                returnVal = defaultValue;
            }
            finally
            {
                if (settingKey != null)
                {
                    settingKey.Close();
                    settingKey = null;
                }
            }
            return returnVal;
        }

        // writes a registry value
        public static void WriteSetting<T>(string name, T value, string subkey = null)
        {
            RegistryKey settingsKey = GetSoaSubKey(true);

            try
            {
                if (!string.IsNullOrWhiteSpace(subkey))
                {
                    // Opens or creates the named child below the SOA key, and the value is then
                    // written into that child instead of the SOA key itself.
                    settingsKey = settingsKey.CreateSubKey(subkey, true);
                }
                // The string comes from the same invariant-culture converter that GetSetting uses,
                // so a value written without a subkey reads back through GetSetting of the same
                // type.
                settingsKey.SetValue(name, TypeDescriptor.GetConverter(typeof(T)).ConvertToString(null, CultureInfo.InvariantCulture, value));
            }
            catch { }
            finally
            {
                if (settingsKey != null)
                {
                    settingsKey.Close();
                    settingsKey = null;
                }
            }
        }
    }
}
