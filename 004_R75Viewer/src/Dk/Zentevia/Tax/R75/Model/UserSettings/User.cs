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
    }
}
