/*
 * Keeps a small persistent key-value store of settings through SerializeUtils. Every Save or Get
 * deserializes the whole AppDictionary, and Save writes it back after setting one entry. Failures
 * are swallowed: Save returns false and Get returns null, so a caller cannot tell a missing value
 * from a read error.
 */
using System;
using W.Client.Models;

namespace W.Client.Utils
{
    public class ConstantCache
    {
        /// <summary>
        /// Reads the whole stored dictionary, sets one entry and writes it all back.
        /// </summary>
        public static bool Save(string key, object value)
        {
            try
            {
                var appDictionary = SerializeUtils.Deserialize<AppDictionary>();
                if (appDictionary == null)
                {
                    // Starts an empty store when none has been saved yet, so the first Save
                    // creates it.
                    appDictionary = new AppDictionary();
                }
                appDictionary.Setting[key] = value;
                SerializeUtils.Serialize(appDictionary);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static object Get(string key)
        {
            try
            {
                var appDictionary = SerializeUtils.Deserialize<AppDictionary>();
                if (appDictionary == null)
                {
                    // With no stored dictionary there is no value for any key.
                    return null;
                }
                return appDictionary.Setting?[key];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
