// Stand-in for the attendance terminals' SDK (DeviceConnections): a connection to one terminal.
using System;

namespace DeviceConnections
{
    public class DeviceConnection
    {
        public enum TimeTrackDevicesType
        {
            KMTronic,
            ZkDevice1000,
            ZkiClockDevice,
            ZKNewDevice1600,
            ZkDevice3000,
            ZkiFace,
            ZkiClockWorkCodeDevice
        }

        public string IdDevice { get; set; }
        public TimeTrackDevicesType TimeTrackDeviceType { get; set; }
        public bool Enable { get; set; }
        public bool Connected { get; set; }

        public void InitSDK()
        {
            throw new NotImplementedException("issue 9");
        }

        public void ConnectEthernet()
        {
            throw new NotImplementedException("issue 9");
        }

        public bool UnlockDoor(int delay, int relay)
        {
            throw new NotImplementedException("issue 9");
        }

        public void Disconnect()
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
