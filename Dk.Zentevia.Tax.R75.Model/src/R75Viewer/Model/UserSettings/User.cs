/*
 * Describes the current user; the license flags are read from the attached UserData, which the
 * constructor always creates.
 */
namespace R75Viewer.Model.UserSettings
{
    public class User
    {
        private bool _isUnResolved;

        public User()
        {
            HasLicenseToVaerdiPapir = false;
            _isUnResolved = true;
            UserData = new UserData();
        }

        /// <summary>
        /// is true if user has license to R75Viewer.
        /// </summary>
        public bool UseLicense
        {
            get {  return UserData.AnvendLicens; }
        }

        public bool HasLicenseToVaerdiPapir
        {
            get
            {
                // True only when LicensType is exactly "V"; a null or any other type gives false.
                return UserData.LicensType == UserData.VaerdipapirLicensTypeText;
            }
            set { } 
        }

        public UserData UserData { get; private set; }
    }
}
