/*
 * Holds one static current User, created on first read when none is set and replaceable through
 * the setter.
 */
namespace Dk.Zentevia.Tax.R75.Model.UserSettings
{
    public class Users
    {
        private static User _currentUser;
        
        public static User CurrentUser
        {
            get { return _currentUser ?? (_currentUser = new User()); }
            set { _currentUser = value; }
        }
    }
}
