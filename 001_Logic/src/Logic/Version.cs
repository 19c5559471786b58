namespace time.track.logic
{
    public class Version
    {
        public enum VersionType
        {
            FREE,
            LIMITED
        }

        #region Properties

        public string VersionName { get; }
        public int DevicesLimit { get; }
        public int UsersLimit { get; }
        public string AppName { get; }
        public VersionType AppVersionType { get; set; }

        #endregion

        public Version(string versionName, int devicesLimit, int usersLimit, string appName)
        {
            VersionName = versionName;
            DevicesLimit = devicesLimit;
            UsersLimit = usersLimit;
            AppName = appName;
        }
    }
}
