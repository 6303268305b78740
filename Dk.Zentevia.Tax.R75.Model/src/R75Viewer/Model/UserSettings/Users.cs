/*
 * Holds one process-wide current user, created empty on first read unless one was assigned.
 */
namespace R75Viewer.Model.UserSettings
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
