/*
 * Builds a set of feature flags on top of the Version base, which receives the version name,
 * device and user limits and app name. The constructor parses one string per flag through its own
 * loader. Each loader sets its field to true only when the string converts to true, so a false,
 * null or unparsable value leaves the flag false. Conversion errors are logged, not thrown.
 */
using System;
using time.track.utils.Shared;

namespace time.track.logic
{
    public class AppPermitions : Version
    {
        #region Declarations

        /// <summary>
        /// All three flags start false and are raised only by the loaders during construction; the
        /// class exposes no setters.
        /// </summary>
        private bool _reportGO;
        private bool _allRolesAccess;
        private bool _elroro;

        #endregion

        #region Properties

        public bool IsElroro
        {
            get { return _elroro; }
        }
        public bool IsReportGO
        {
            get { return _reportGO; }
        }

        public bool HasAllRolesAccess
        {
            get { return _allRolesAccess; }
        }

        #endregion


        public AppPermitions(string versionName, string elroro, string reportGO, string allRolesAccess, int devicesLimit, int usersLimit, string appName) : base(versionName, devicesLimit, usersLimit, appName)
        {
            LoadElroroPermitions(elroro);
            LoadReportGOPermitions(reportGO);
            LoadAllRolesAccessPermitions(allRolesAccess);
        }

        private void LoadElroroPermitions(string elroro)
        {
            try
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case with surrounding
                // spaces, and returns false for null. A value such as "1" or "yes" throws
                // FormatException, which the general catch below handles.
                if (Convert.ToBoolean(elroro))
                    _elroro = true;
            }
            catch (InvalidCastException e)
            {
                _elroro = false;
                Log.Error("Error AppPermitions (LoadElroroConfigurations)!", e);
            }
            catch (Exception ex)
            {
                _elroro = false;
                Log.Error("Error AppPermitions (LoadElroroConfigurations)!", ex);
            }
        }
        private void LoadReportGOPermitions(string reportGO)
        {
            try
            {
                if (Convert.ToBoolean(reportGO))
                    _reportGO = true;
            }
            catch (InvalidCastException e)
            {
                _reportGO = false;
                Log.Error("Error AppPermitions (LoadReportGOConfigurations)!", e);
            }
            catch (Exception ex)
            {
                _reportGO = false;
                Log.Error("Error AppPermitions (LoadReportGOConfigurations)!", ex);
            }
        }

        private void LoadAllRolesAccessPermitions(string reportAllRoles)
        {
            try
            {
                if (Convert.ToBoolean(reportAllRoles))
                    _allRolesAccess = true;
            }
            catch (InvalidCastException e)
            {
                _allRolesAccess = false;
                Log.Error("Error AppPermitions (AllRolesAccessConfigurations)!", e);
            }
            catch (Exception ex)
            {
                _allRolesAccess = false;
                Log.Error("Error AppPermitions (AllRolesAccessConfigurations)!", ex);
            }
        }
    }
}
