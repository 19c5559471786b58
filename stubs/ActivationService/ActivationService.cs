// Stand-in for the licence maker's activation web service (IntelliLock): it always refuses.
using System.Data;

namespace time.track.IntellilockWS
{
    public class ActivationService
    {
        public string Url { get; set; } = "";

        /// <summary>
        ///     Refused: no version is recorded.
        /// </summary>
        public int UpdateCurrentVersion(string hardwareId, string licenceVersion, string assemblyVersion)
        {
            return 0;
        }

        /// <summary>
        ///     Refused: no licence is sent.
        /// </summary>
        public byte[] GetCurrentLicenceVersionWithCompareKeys(string hardwareId, string licenceVersion, byte[] licenceFile, DataTable licenceKeys)
        {
            return new byte[0];
        }
    }
}
