using System;
using System.IO;
using time.track.logic;

namespace time.track.tests
{
    /// <summary>
    ///     A fresh database file, built by the product's own CheckDatabaseVersion through the Logic constructor.
    /// </summary>
    public static class TestDatabase
    {
        public static Logic NewLogic()
        {
            string file = Path.Combine(Path.GetTempPath(), "timetrack-" + Guid.NewGuid() + ".db");
            var logic = new Logic("", "", "Data Source=" + file, false, "", "pt_PT", "1.0");
            logic.LoadParameters("");
            return logic;
        }
    }
}
