/*
 * Stores SekvensState by id and a deactivated flag by group name. Settings are loaded from a file
 * path and saved.
 */
namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
    internal interface ICustomerStateManager
    {
        void LoadSettingsFrom( string filePath );

        void Save( SekvensState state );

        SekvensState Load( string id );

        void SaveGroup( string group, bool deactivated );

        bool LoadGroup( string group );

        void SaveSettings();
    }
}
