/*
 * Persists a list of RegistryCollectionItem objects as XML text in one registry value and loads it
 * back. Writing serializes the list with XmlSerializer, removes the whole subkey tree, then
 * recreates the subkey and stores the text. Loading checks that the subkey exists, reads the value
 * and deserializes it. The helper methods catch and log their own exceptions and report failure as
 * false or as an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WeltaBex.Models.Objects;
using GalaSoft.MvvmLight;
using Microsoft.Win32;
using NLog;

namespace WeltaBex.ViewModels
{
    /// <summary>
    /// Keeps the settings list as one XML string in the current user's hive, under
    /// SOFTWARE\WeltaBex, value "Values".
    /// </summary>
    public class RegistryViewModel : ViewModelBase
    {
        private readonly Logger _logger;
        private readonly string _valueName = "Values";
        private readonly string _subKey = "SOFTWARE\\WeltaBex";

        public RegistryViewModel()
        {
            _logger = LogManager.GetLogger("RegistryViewModel");
            _logger.Info("RegistryViewModel started");
        }

        /// <summary>
        /// Returns null when the subkey is absent. When the subkey exists but the value is missing
        /// or cannot be read, ReadSubkeyValue yields an empty string, and exceptions from
        /// Deserialize are not caught here, so they reach the caller.
        /// </summary>
        public List<RegistryCollectionItem> LoadRegValue()
        {
            if (SubKeyExists(_subKey))
            {
                var xmlObject = ReadSubkeyValue(_subKey, _valueName);
                using (var sr = new StringReader(xmlObject))
                {
                    var xs = new System.Xml.Serialization.XmlSerializer(typeof(List<RegistryCollectionItem>));
                    return (List<RegistryCollectionItem>)xs.Deserialize(sr);
                }
            }

            return null;
        }

        public bool WriteListToRegistry(List<RegistryCollectionItem> siteList)
        {
            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    // A null siteList throws at GetType; the catch logs it and the method returns
                    // false.
                    var xmlSerializer = new
                        System.Xml.Serialization.XmlSerializer(siteList.GetType());

                    xmlSerializer.Serialize(memoryStream, siteList);
                    var xmlObject = System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
                    // The subkey tree is removed before writing, so any other values under it are
                    // lost, and if the write below fails nothing remains stored. A missing subkey
                    // only logs a warning and the write still goes ahead.
                    DeleteRegistryKey(_subKey);
                    return WriteStringToRegistry(xmlObject);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }

            return false;
        }

        private bool WriteStringToRegistry(string xmlObject)
        {
            try
            {
                // Null, empty or whitespace-only text is not written and yields false.
                if (!string.IsNullOrWhiteSpace(xmlObject))
                {
                    // CreateSubKey opens the key for writing and creates it if absent, which is
                    // needed because the key was just deleted.
                    var writeKey = Registry.CurrentUser.CreateSubKey(_subKey);
                    // Stored as a plain String, so reading it back leaves any %NAME% text in the XML
                    // as it is.
                    writeKey.SetValue(_valueName, xmlObject, RegistryValueKind.String);
                    writeKey.Close();
                    _logger.Info("Values were successfully written to registry.");
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }

            return false;
        }

        private string ReadSubkeyValue(string sbKey, string valueName)
        {
            try
            {
                // The key is opened read-only and is closed before the value is converted to a
                // string.
                var key = Registry.CurrentUser.OpenSubKey(sbKey);
                if (key != null)
                {
                    var subKeyValue = key.GetValue(valueName);
                    key.Close();

                    if (subKeyValue != null)
                    {
                        return subKeyValue.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }

            return string.Empty;
        }

        public bool DeleteRegistryKey(string subKey)
        {
            try
            {
                if (SubKeyExists(subKey))
                {
                    // Removes the key together with all of its subkeys and values.
                    Registry.CurrentUser.DeleteSubKeyTree(subKey);
                    return true;
                }

                _logger.Warn("Subkey does not exist!");
                return false;
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }

            return false;
        }

        public bool SubKeyExists(string subKey)
        {
            try
            {
                // Existence is tested by opening the key; an exception while opening, such as a
                // permissions error, is logged and reported as not existing.
                var key = Registry.CurrentUser.OpenSubKey(subKey);
                if (key == null)
                {
                    return false;
                }

                key.Close();
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }

            return false;
        }
    }
}
