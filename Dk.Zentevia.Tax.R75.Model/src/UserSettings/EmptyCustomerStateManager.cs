namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
    /// <summary>
    /// Used before a customer state file is loaded: holds nothing, finds no state, saves nowhere.
    /// </summary>
    internal class EmptyCustomerStateManager : ICustomerStateManager
    {
        public void LoadSettingsFrom(string filePath)
        {
        }

        public void Save(SekvensState state)
        {
        }

        public SekvensState Load(string id)
        {
            return null;
        }

        public void SaveGroup(string group, bool deactivated)
        {
        }

        public bool LoadGroup(string group)
        {
            return false;
        }

        public void SaveSettings()
        {
        }
    }
}
