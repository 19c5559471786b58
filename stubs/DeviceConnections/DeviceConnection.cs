// Stand-in for the attendance terminals' SDK (DeviceConnections): a connection to one terminal. It records what it is
// asked (connect, unlock a relay, delete a user, disconnect) in Requests and on the console, and reports success.
using System;
using System.Collections.Generic;

namespace DeviceConnections
{
    public class DeviceConnection
    {
        public enum TimeTrackDevicesType
        {
            Other,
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
        public List<string> Requests { get; } = new List<string>();

        public DeviceConnection(string idDevice, TimeTrackDevicesType type)
        {
            IdDevice = idDevice;
            TimeTrackDeviceType = type;
        }

        private void Record(string request)
        {
            Requests.Add(request);
            Console.WriteLine("device " + IdDevice + ": " + request);
        }

        public void InitSDK()
        {
            Record("init SDK");
        }

        public void ConnectEthernet()
        {
            Record("connect");
            Connected = true;
        }

        public bool UnlockDoor(int delay, int relay)
        {
            Record("unlock relay " + relay + " for " + delay + " s");
            return true;
        }

        public bool DeleteUser(int number)
        {
            Record("delete user " + number);
            return true;
        }

        public void Disconnect()
        {
            Record("disconnect");
            Connected = false;
        }
    }
}
