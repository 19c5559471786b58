// Stand-in for the licence maker's activation web service (IntelliLock): it always refuses.
using System;
using System.Data;

namespace time.track.IntellilockWS
{
    public class ActivationService
    {
        public string Url { get; set; }

        public int UpdateCurrentVersion(string hardwareId, string licenceVersion, string assemblyVersion)
        {
            throw new NotImplementedException("issue 11");
        }

        public byte[] GetCurrentLicenceVersionWithCompareKeys(string hardwareId, string licenceVersion, byte[] licenceFile, DataTable licenceKeys)
        {
            throw new NotImplementedException("issue 11");
        }
    }
}
