/*
 * Routes string settings that are addressed by a path of node names through a replaceable factory,
 * and separately wraps the executable's appSettings. Configuration asks ConfigurationFactory for a
 * store on every call, and by default that is the XML-backed one. ConfigurationMaster opens the
 * app config once in its static constructor and edits that copy.
 */
using System.Linq;

namespace TorriMex.Basic
{
    public static class Configuration
    {
        public static void setValue(string value, params string[] items)
        {
            ConfigurationFactory.CreateConfigure().setValue(value, items);
        }

        public static string getValue(params string[] items)
        {
            return ConfigurationFactory.CreateConfigure().getValue(items);
        }
    }

    public static class ConfigurationFactory
    {
        static IConfigurationFactory _factory = new XmlFactory();
        static bool _isAssigned = false;
        /// <summary>
        /// Assign allows one replacement of the default factory. Passing the factory already held
        /// is ignored, while a second, different factory throws InvalidOperationException. Calls
        /// made before Assign go to the XML store.
        /// </summary>
        public static void Assign(IConfigurationFactory factory)
        {
            if (factory == _factory) return;
            if (_isAssigned) throw new System.InvalidOperationException("A factory has already been assigned.");
            _isAssigned = true;
            _factory = factory;
        }

        public static IConguration CreateConfigure()
        {
            return _factory.CreateConfigure();
        }
    }

    public static class ConfigurationMaster
    {
        private static System.Configuration.Configuration config;
        private const string sectionName = "appSettings";
        private static System.Configuration.AppSettingsSection appSettingSection;
        static ConfigurationMaster()
        {
            config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            appSettingSection = (System.Configuration.AppSettingsSection)config.GetSection(sectionName);
        }

        public static bool ContainsKey(string key)
        {
            return appSettingSection.Settings.AllKeys.Contains(key);
        }

        public static string Get(string key)
        {
            // For a missing key the indexer yields null and this line throws, so callers should
            // check ContainsKey first.
            return appSettingSection.Settings[key].Value;
        }

        public static void Set(string key, string value)
        {
            // Removing first leaves only the new value under the key. RefreshSection afterwards
            // makes later ConfigurationManager reads pick up the saved value instead of a cached
            // one.
            appSettingSection.Settings.Remove(key);
            appSettingSection.Settings.Add(key, value);
            config.Save(System.Configuration.ConfigurationSaveMode.Modified);
            System.Configuration.ConfigurationManager.RefreshSection(sectionName);
        }
    }
}
