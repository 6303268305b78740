/*
 * Static entry point that forwards every call to one ICustomerStateManager instance. Until
 * LoadSettingsFrom is called, calls go to an EmptyCustomerStateManager. Each call to
 * LoadSettingsFrom replaces it with a new XmlCustomerStateManager over the file system and loads
 * the given file.
 */
using Dk.Zentevia.Tax.Common.Io;

namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
    public static class CustomerStateManager
    {
        private static ICustomerStateManager _customerStateManager = new EmptyCustomerStateManager();

        public static void LoadSettingsFrom(string filePath)
        {
            // The instance is replaced before loading, so if the load throws, the new XML manager
            // stays in place.
            _customerStateManager = new XmlCustomerStateManager(new FileSystem());
            _customerStateManager.LoadSettingsFrom(filePath);
        }

        public static void Save(SekvensState state)
        {
            _customerStateManager.Save(state);
        }

        public static SekvensState Load(string id)
        {
            return _customerStateManager.Load(id);
        }

        public static void SaveGroup(string group, bool deactivated)
        {
            _customerStateManager.SaveGroup(group, deactivated);
        }

        public static bool LoadGroup(string group)
        {
            return _customerStateManager.LoadGroup(group);
        }

        public static void SaveSettings()
        {
            _customerStateManager.SaveSettings();
        }

    }
}
