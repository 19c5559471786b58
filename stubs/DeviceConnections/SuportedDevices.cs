// Stand-in for the attendance terminals' SDK (DeviceConnections): a factory for each device type that the service loads.

namespace DeviceConnections
{
    public static class SuportedDevices
    {
        public static DeviceConnection ZkRfidDevice(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object communicationKey, string serialNumber, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.ZkDevice1000);
        }

        public static DeviceConnection ZkBioDevice(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object communicationKey, string serialNumber, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.ZkDevice3000);
        }

        public static DeviceConnection ZkIClockDevice(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object communicationKey, string serialNumber, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.ZkiClockDevice);
        }

        public static DeviceConnection ZkIClockWorkCodeDevice(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object communicationKey, string serialNumber, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.ZkiClockWorkCodeDevice);
        }

        public static DeviceConnection ZkUSBBioDevice(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection AnvizConnector(string idDevice, string name, string location, int password, string ipAddress, string ipServer, int portNumber, int serialNumber, int timerInterval, int anvizMode, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection AnvizConnectorT50(string idDevice, string name, string location, int password, string ipAddress, string ipServer, int portNumber, int number, int timerInterval, int anvizMode, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection SupremaUSBConnector(string idDevice, string name, string location, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection SupremaConnector(string idDevice, string name, string location, uint serialNumber, string ipAddress, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer supremaServer, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection SupremaBioLiteConnector(string idDevice, string name, string location, uint serialNumber, string ipAddress, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer supremaServer, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection PCConnector(string idDevice, string name, string location, string ipAddress, string code, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection ZkNewDevice(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object communicationKey, string serialNumber, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.ZKNewDevice1600);
        }

        public static DeviceConnection FKT58TConnector(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection ZKiFaceConnector(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object communicationKey, string serialNumber, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.ZkiFace);
        }

        public static DeviceConnection SupremaBioEntryConnector(string idDevice, string name, string location, uint serialNumber, string ipAddress, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer supremaServer, bool option9, bool option10, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection SupremaXpassConnector(string idDevice, string name, string location, uint serialNumber, string ipAddress, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer supremaServer, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection ZkUSB_v10_Connector(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection MobileConnector(string idDevice, string name, string location, string ipAddress, string code, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection SupremaBiostation2Connector(string idDevice, string name, string location, uint serialNumber, string ipAddress, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer supremaServer, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection ZKInBioConnector(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, string option8, bool option9, bool isTimeDevice, bool isAccessDevice, bool isAdms, object communicationKey, bool deleteMovimentsAfterImport, int option15, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection KMTronicConector(string idDevice, string name, string location, string ipAddress, int port, bool enable, string communicationLogin, string communicationPassword, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.KMTronic);
        }

        public static DeviceConnection SupremaFirmware2Connector(string idDevice, string name, string location, uint serialNumber, string ipAddress, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer supremaServer, bool option9, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection ZkUniversalConnector(string idDevice, string name, string location, int password, string ipAddress, int port, bool enable, int number, bool isTimeDevice, bool isAccessDevice, bool isAdms, object communicationKey, string serialNumber, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }

        public static DeviceConnection SupremaFaceStationConnector(string idDevice, string name, string location, uint serialNumber, string ipAddress, int port, int timerInterval, int supremaMode, SupremaServer.SupremaServer supremaServer, bool isTimeDevice, bool isAccessDevice, bool deleteMovimentsAfterImport, bool isIntegrated, bool needCardConversion, bool needSentTwoCards, int numberToAddTwoCards, bool useGroups, int addHoursInDaylightSavings, int deviceTimeZone, int addHrs, bool timeAndAccessMovementDefinedInDevice, bool exclusiveTaskDevice)
        {
            return new DeviceConnection(idDevice, DeviceConnection.TimeTrackDevicesType.Other);
        }
    }
}
