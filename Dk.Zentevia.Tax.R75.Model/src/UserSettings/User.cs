namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
    public class User
    {
        public User()
        {
            UserData = new UserData();
        }

        /// <summary>
        /// This is created once per User and never replaced. Callers change its properties instead.
        /// </summary>
        public UserData UserData { get; }

        /// <summary>
        /// is true if user has license to R75Viewer.
        /// </summary>
        public bool UseLicense
        {
            get {  return UserData.AnvendLicens; }
        }

        /// <summary>
        /// Derived only from LicensType equal to "V".
        /// </summary>
        public bool HasLicenseToVaerdiPapir
        {
            get
            {
                return UserData.LicensType == UserData.VaerdipapirLicensTypeText;
            }
        }
    }
}
