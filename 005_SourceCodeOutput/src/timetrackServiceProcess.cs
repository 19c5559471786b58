/*
 * Turns the stored device table into live device connections, then drives each periodic pass of
 * the service. ProcessService is the entry for every pass: it reloads parameters once per calendar
 * day and fires alarms that are due. ProcessAlarms calls LoadDevices to rebuild
 * Logic.Parameters.AllDevices, then opens relays through PlayAlarmOnDevice. ProcessService also
 * starts one thread per scheduled cloud service row and keeps at most one ExecuteTasks worker
 * alive, using m_shutdownEvent, workerThread and threadStarted as shared state. The static
 * CheckCloud and GetAccounts read the settings file and the account table to list cloud clients.
 */
using DeviceConnections;
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;
using time.track.utils.Shared;

namespace time.track
{
    partial class timetrackService
    {
        #region Check device
        /// <summary>
        /// Rebuilds Logic.Parameters.AllDevices from the device rows. Each row goes through its own
        /// try, so a row that fails to convert or build is logged and skipped while later rows
        /// still load. A row ends up in the list only when its type column matches one of the
        /// identifier branches below that creates a connection. Rows whose type has an empty
        /// branch, or is unknown, leave device null and are not added.
        /// </summary>
        public void LoadDevices()
        {
            // A null table here would throw before the per-row try blocks, so the exception leaves
            // LoadDevices itself.
            DataTable devices = Logic.Parameters.AllAuxTab.Devices;

            // The old list is emptied in place before a new one replaces it. Any code that still
            // holds the previous ArrayList reference sees it empty rather than stale.
            if (Logic.Parameters.AllDevices != null)
            {
                Logic.Parameters.AllDevices.Clear();
            }

            // A fresh list is assigned on every call, so devices from an earlier load never carry
            // over.
            Logic.Parameters.AllDevices = new ArrayList();

            // Local to this call, so InitSDK runs at most once per LoadDevices pass. It runs on
            // the first device built by a branch that checks this flag; those are the Suprema
            // BioLite, Xpass, the second BioEntry identifier, Biostation2, Firmware2 and
            // FaceStation branches.
            bool initSDK = false;

            // Iterates by index over every row; an empty table simply yields an empty AllDevices
            // list.
            for (int i = 0; i < devices.Rows.Count; i++)
            {
                try
                {
                    // Starts as null for each row, so branches that build nothing and unknown
                    // types fall through the null check at the end without adding anything.
                    DeviceConnections.DeviceConnection device = null;

                    // The id is compared as text with Oids.idDevices.ToString(), so both sides
                    // must produce the same string form (case included) for the skip below to
                    // match.
                    string idDevice = devices.Rows[i]["idDevices"].ToString();

                    // The row whose id equals time.track.logic.Oids.idDevices never gets a
                    // connection object; continue moves straight to the next row.
                    if (idDevice == time.track.logic.Oids.idDevices.ToString())
                    {
                        continue;
                    }
                    else
                    {
                        // These columns are read without a fallback. A DBNull or a non-numeric
                        // value in any Convert call throws, and the whole row drops into the outer
                        // catch, so that device is left out of AllDevices.
                        string name = devices.Rows[i]["name"].ToString();
                        bool ethernet = Convert.ToBoolean(devices.Rows[i]["ethernet"]);
                        int password = Convert.ToInt32(devices.Rows[i]["password"]);
                        string ipAddress = devices.Rows[i]["ipAddress"].ToString();
                        int port = Convert.ToInt32(devices.Rows[i]["port"]);
                        string type = devices.Rows[i]["type"].ToString();
                        int number = Convert.ToInt32(devices.Rows[i]["number"]);
                        bool enable = Convert.ToBoolean(devices.Rows[i]["enable"]);
                        string location = devices.Rows[i]["location"].ToString();
                        int gprsPort = Convert.ToInt32(devices.Rows[i]["gprsPort"]);
                        bool isGPRS = Convert.ToBoolean(devices.Rows[i]["isGPRS"]);
                        int timerInterval = Convert.ToInt32(devices.Rows[i]["timerInterval"]);
                        int portNumber = Convert.ToInt32(devices.Rows[i]["portNumber"]);
                        string serialNumber = devices.Rows[i]["serialNumber"].ToString();
                        string code = devices.Rows[i]["code"].ToString();

                        // deviceTimeZone keeps 0 when its conversion below fails. addHrs, read
                        // from valueAddInSummerTime, has no fallback and drops the row on a bad
                        // value.
                        int deviceTimeZone = 0;
                        int addHrs = Convert.ToInt32(devices.Rows[i]["valueAddInSummerTime"]);

                        string communicationLogin = devices.Rows[i]["communicationLogin"].ToString();
                        string communicationPassword = devices.Rows[i]["communicationPassword"].ToString();

                        // A bad deviceTimeZone is logged but does not skip the device; it loads
                        // with timezone 0.
                        try
                        {
                            deviceTimeZone = Convert.ToInt32(devices.Rows[i]["deviceTimeZone"]);
                        }
                        catch (Exception exc)
                        {
                            // Every log line in this file is prefixed with ClientId when UseCloud
                            // is set, and with nothing otherwise.
                            Log.Error((this.UseCloud ? ClientId : "") + " LoadDevices: Error convert timezone to device ", exc);
                        }

                        //anviz mode normal or pc connected
                        int anvizMode = 0;
                        // Each optional column below has its own empty catch. A missing column or
                        // an unconvertible value silently keeps the default set on the line above:
                        // 0 for the modes and counts, true for isTimeDevice and isAccessDevice,
                        // and false for the other flags.
                        try
                        {
                            anvizMode = Convert.ToInt32(devices.Rows[i]["anvizMode"]);
                        }
                        catch { }
                        //suprema mode normal or with server
                        int supremaMode = 0;
                        try
                        {
                            supremaMode = Convert.ToInt32(devices.Rows[i]["supremaMode"]);
                        }
                        catch { }

                        // Defaults to true, unlike the other flags, so a device without this
                        // column still counts as a time device.
                        bool isTimeDevice = true;
                        try
                        {
                            isTimeDevice = Convert.ToBoolean(devices.Rows[i]["isTimeDevice"]);
                        }
                        catch { }
                        // Also defaults to true when the column is absent or unreadable.
                        bool isAccessDevice = true;
                        try
                        {
                            isAccessDevice = Convert.ToBoolean(devices.Rows[i]["isAccessDevice"]);
                        }
                        catch { }
                        bool isAdms = false;
                        try
                        {
                            isAdms = Convert.ToBoolean(devices.Rows[i]["isAdms"]);
                        }
                        catch { }

                        bool deleteMovimentsAfterImport = false;
                        try
                        {
                            deleteMovimentsAfterImport = Convert.ToBoolean(devices.Rows[i]["deleteMovimentsAfterImport"]);
                        }
                        catch { }


                        bool isIntegrated = false;
                        try
                        {
                            isIntegrated = Convert.ToBoolean(devices.Rows[i]["isIntegrated"]);
                        }
                        catch { }

                        bool needCardConversion = false;
                        try
                        {
                            needCardConversion = Convert.ToBoolean(devices.Rows[i]["needCardConversion"]);
                        }
                        catch { }
                        bool needSentTwoCards = false;
                        try
                        {
                            needSentTwoCards = Convert.ToBoolean(devices.Rows[i]["needSentTwoCards"]);
                        }
                        catch { }
                        // Read as an int with fallback 0, and passed to every factory next to
                        // needSentTwoCards.
                        int numberToAddTwoCards = 0;
                        try
                        {
                            numberToAddTwoCards = Convert.ToInt32(devices.Rows[i]["numberToAddTwoCards"]);
                        }
                        catch { }

                        bool useGroups = false;
                        try
                        {
                            useGroups = Convert.ToBoolean(devices.Rows[i]["useGroups"]);
                        }
                        catch { }

                        // Falls back to 0 hours when the column is absent or invalid.
                        int addHoursInDaylightSavings = 0;
                        try
                        {
                            addHoursInDaylightSavings = Convert.ToInt32(devices.Rows[i]["addHoursInDaylightSavings"]);
                        }
                        catch { }

                        // These two flags have no try block, so a missing or null column makes the
                        // row throw and the device is skipped.
                        bool timeAndAccessMovementDefinedInDevice = Convert.ToBoolean(devices.Rows[i]["timeAndAccessMovementDefinedInDevice"]);

                        bool exclusiveTaskDevice = Convert.ToBoolean(devices.Rows[i]["exclusiveTaskDevice"]);

                        // The type column is matched by exact, case-sensitive string equality
                        // against fixed identifiers. Each branch calls a SuportedDevices factory
                        // with the subset of row fields that connector takes.
                        if (type == "2c15c7ac-8fbc-4f47-8f47-c18269bfcf03")
                        {
                            // Each ZK-family branch passes null in the same argument slot after
                            // isAdms.
                            device = SuportedDevices.ZkRfidDevice(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            // Every branch sets Enable from the row after construction. This
                            // includes factories that take no enable argument, such as
                            // PCConnector, MobileConnector and the Suprema connectors.
                            device.Enable = enable;
                        }
                        else if (type == "bf77c7a5-301c-41d2-bd5f-1ffae2229e33")
                        {
                            // This identifier and the next one both build ZkBioDevice with
                            // identical arguments, so the two type values load the same kind of
                            // connection.
                            device = SuportedDevices.ZkBioDevice(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "1425918c-d245-47c5-be23-9cae40e31862")
                        {
                            device = SuportedDevices.ZkBioDevice(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "00df803b-453f-489a-a052-68c4a76d2991")
                        {
                            // This identifier and the one in the next branch differ only in the
                            // final character, and they map to different factories: ZkIClockDevice
                            // and ZkIClockWorkCodeDevice.
                            device = SuportedDevices.ZkIClockDevice(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "00df803b-453f-489a-a052-68c4a76d2992")
                        {
                            device = SuportedDevices.ZkIClockWorkCodeDevice(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "6ad93fd3-90c9-4534-a679-41b10616f713")
                        {
                            // Unlike the network ZK branches, this factory takes no isAdms, null
                            // or serialNumber arguments.
                            device = SuportedDevices.ZkUSBBioDevice(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "f6af72fb-4bc6-4e94-a056-e1c89efebdfd")
                        {
                            // The serial number is parsed with Convert.ToInt32, so a non-numeric
                            // or out-of-range serial throws and drops the row. This connector gets
                            // the server address from ParametersDto.IpServer and uses portNumber
                            // rather than port.
                            device = SuportedDevices.AnvizConnector(idDevice, name, location, password, ipAddress,
                            Logic.Parameters.ParametersDto.IpServer, portNumber, Convert.ToInt32(serialNumber), timerInterval, anvizMode, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;

                            // The serial-to-device map is created on first need and is never
                            // cleared by LoadDevices, so entries persist across reloads.
                            if (Logic.Parameters.AnvizSerialRelations == null)
                            {
                                Logic.Parameters.AnvizSerialRelations = new Dictionary<string, string>();
                            }
                            // Only the first device id seen for a given serial is kept. A later
                            // row with the same serial does not overwrite it, and neither does a
                            // reload after the id changes.
                            if (!Logic.Parameters.AnvizSerialRelations.ContainsKey(serialNumber.ToString()))
                            {
                                Logic.Parameters.AnvizSerialRelations.Add(serialNumber.ToString(), idDevice);
                            }
                        }
                        else if (type == "60124f46-0695-47be-a207-6082c344fb71")
                        {
                            // The T50 variant passes the numeric number column in the position
                            // where the other Anviz branch passes the parsed serial, and it does
                            // not update AnvizSerialRelations.
                            device = SuportedDevices.AnvizConnectorT50(idDevice, name, location, password, ipAddress,
                            Logic.Parameters.ParametersDto.IpServer, portNumber, number, timerInterval, anvizMode, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "b78dd4f5-d508-4f75-ab6d-3b21553ca296")
                        {
                            // The USB Suprema connector takes no address, port or serial, only the
                            // name, location and the shared behaviour flags.
                            device = SuportedDevices.SupremaUSBConnector(idDevice, name, location, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "0e0d5693-15e4-41fe-8d58-5fce70077ef5")
                        {
                            // Suprema-family connectors parse the serial with Convert.ToUInt32, so
                            // an empty, negative or non-numeric serial throws and skips the row.
                            // Each device gets its own new SupremaServer instance.
                            device = SuportedDevices.SupremaConnector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "4691422f-76b5-423b-a221-bfbc28aa8830")
                        {
                            device = SuportedDevices.SupremaBioLiteConnector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;

                            //I know this is a horrible way, but I have no other option right now.
                            if (!initSDK)
                            {
                                // Only the first device built by a branch that checks initSDK
                                // triggers this call. Later such devices in the same pass rely on
                                // it having run already.
                                device.InitSDK();
                                initSDK = true;
                            }
                        }
                        else if (type == "0c4a8184-6382-4108-90f6-b7b542dd563d")
                        {
                            // The PC connector is identified by the code column and an address; it
                            // takes no password, port or serial.
                            device = SuportedDevices.PCConnector(idDevice, name, location, ipAddress, code, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "d43e88a2-0717-401e-a640-96aa4d337ab8")
                        {
                            // Built with the same argument list as the other network ZK factories,
                            // including the serialNumber string.
                            device = SuportedDevices.ZkNewDevice(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "ff856601-7068-4aaf-b59e-fefa5654e9d3")
                        {
                            // FKT58TConnector takes password, port, enable and number but no
                            // isAdms or serial arguments.
                            device = SuportedDevices.FKT58TConnector(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "7d2495a1-fa23-40a0-a1f2-5f387ebd768b")
                        {
                            // ZKiFaceConnector receives the full ZK argument set, including isAdms
                            // and serialNumber.
                            device = SuportedDevices.ZKiFaceConnector(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "f34daccb-5441-495d-a9e5-67ad7234d0d5")
                        {
                            // For this identifier the BioEntry connector gets literal true, true
                            // instead of the row's isTimeDevice and isAccessDevice. The row values
                            // are ignored here, and this branch does not call InitSDK.
                            device = SuportedDevices.SupremaBioEntryConnector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), true, true,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "ea4d23bd-b9a6-46c1-ad5e-083a0860bb6a")
                        {
                            device = SuportedDevices.SupremaXpassConnector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                            if (!initSDK)
                            {
                                device.InitSDK();
                                initSDK = true;
                            }
                        }
                        else if (type == "dfb2ae7d-5e68-4949-80b5-27b790528e3f")
                        {
                            // ZkUSB_v10_Connector has the same shape as ZkUSBBioDevice, with no
                            // isAdms or serial arguments.
                            device = SuportedDevices.ZkUSB_v10_Connector(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "424325e1-33d0-4f6c-b9fb-830f97f8743a")
                        {
                            // MobileConnector, like PCConnector, takes the address and the code
                            // column instead of password and port.
                            device = SuportedDevices.MobileConnector(idDevice, name, location, ipAddress, code, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "c0598826-2bcd-49a3-84e3-e143a55d1c3b")
                        {
                            // This second BioEntry identifier does pass the row's time and access
                            // flags and takes part in the one-time InitSDK.
                            device = SuportedDevices.SupremaBioEntryConnector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                            if (!initSDK)
                            {
                                device.InitSDK();
                                initSDK = true;
                            }
                        }
                        else if (type == "4ce6cb71-bf6e-4301-b08b-95d424592084")
                        {
                            // A second identifier for the Xpass connector, built the same way as
                            // the earlier Xpass branch and also able to trigger InitSDK.
                            device = SuportedDevices.SupremaXpassConnector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                            if (!initSDK)
                            {
                                device.InitSDK();
                                initSDK = true;
                            }
                        }
                        else if (type == "8ee29a9c-3c15-434b-a35b-41405b338530")
                        {
                            device = SuportedDevices.SupremaBiostation2Connector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                            if (!initSDK)
                            {
                                device.InitSDK();
                                initSDK = true;
                            }
                        }
                        else if (type == "57da021f-b2a9-4104-93c2-f4a38d73524b")
                        {
                            // ZKInBioConnector is given fixed values ("", false and 0) in
                            // positions the other ZK factories fill from the row. It also takes no
                            // serialNumber.
                            device = SuportedDevices.ZKInBioConnector(idDevice, name, location, password, ipAddress, port, enable, number, "", false, isTimeDevice, isAccessDevice,
                            isAdms, null, deleteMovimentsAfterImport, 0, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "5d317201-bb42-4227-a37d-781d55cb125f")
                        {
                            // KMTronicConector authenticates with the communicationLogin and
                            // communicationPassword columns instead of a numeric password.
                            device = SuportedDevices.KMTronicConector(idDevice, name, location, ipAddress, port, enable, communicationLogin, communicationPassword,
                            isTimeDevice, isAccessDevice, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "784a4bb1-4c4b-43e6-8207-e575c8643e46")
                        {
                            // The Firmware2 connector takes an extra literal false before the time
                            // and access flags.
                            device = SuportedDevices.SupremaFirmware2Connector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), false, isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                            if (!initSDK)
                            {
                                device.InitSDK();
                                initSDK = true;
                            }
                        }
                        else if (type == "784a4bb1-4c4b-43e6-8207-e575c8643e49")
                        {
                            // Built with the full network ZK argument list, like ZkNewDevice and
                            // ZKiFaceConnector.
                            device = SuportedDevices.ZkUniversalConnector(idDevice, name, location, password, ipAddress, port, enable, number, isTimeDevice, isAccessDevice,
                            isAdms, null, serialNumber, deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                        }
                        else if (type == "8413ca58-45f0-411b-b85b-19c57ab09faf")
                        {
                            // The FaceStation connector follows the Suprema pattern: a UInt32
                            // serial, its own SupremaServer and a possible one-time InitSDK.
                            device = SuportedDevices.SupremaFaceStationConnector(idDevice, name, location, Convert.ToUInt32(serialNumber), ipAddress, port,
                            timerInterval, supremaMode, new SupremaServer.SupremaServer(), isTimeDevice, isAccessDevice,
                            deleteMovimentsAfterImport, isIntegrated, needCardConversion, needSentTwoCards, numberToAddTwoCards,
                            useGroups, addHoursInDaylightSavings, deviceTimeZone, addHrs, timeAndAccessMovementDefinedInDevice, exclusiveTaskDevice);
                            device.Enable = enable;
                            if (!initSDK)
                            {
                                device.InitSDK();
                                initSDK = true;
                            }
                        }
                        else if (type == "ef7d0dac-8a14-409a-9ea6-55cbafc80aa2" ||
                             type == "304014cd-fdd7-4996-ad41-fdcd0e1455f0" ||
                            type == "874a4bb1-4c4b-43e6-8207-e575c8643e44")
                        {
                        }
                        else if (type == SapWsDeviceType)
                        {
                        }
                        else
                        {
                            // Only reached for a type that matches neither a factory branch nor
                            // one of the recognised identifiers with empty branches (including
                            // SapWsDeviceType). Those recognised types are skipped silently, while
                            // anything else is logged as unidentified.
                            Log.Error((this.UseCloud ? ClientId : "") + " Parameters LoadDevices -> Unable to identify device type! deviceType : " + type);
                        }

                        // A null device comes from an empty branch or an unknown type, and it is
                        // never added to the list.
                        if (device != null)//Add device to array
                            Logic.Parameters.AllDevices.Add(device);
                    }


                }
                catch (Exception exc)
                {
                    // Catches any conversion or factory failure for this row, so the loop
                    // continues with the next device.
                    Log.Error((this.UseCloud ? ClientId : "") + " DEVICE - ERROR on parameters! ", exc);
                }
            }
        }
        #endregion

        #region CheckChanges
        /// <summary>
        /// Process Service if alarms should be execute by sound and door
        /// </summary>
        public void ProcessService()
        {
            // runningDate holds the date of the last parameter load. The first pass on a new
            // calendar day reloads parameters before anything else runs.
            if (runningDate != DateTime.Now.Date)
            {
                LoadParameters();
                runningDate = DateTime.Now.Date;
            }
            Log.Debug("CheckChanges begin at " + (this.UseCloud ? ClientId : ""));

            // Alarms sit in their own try, so an alarm failure is logged and service scheduling
            // below still runs.
            try
            {
                if (NeedToProcessPlayAlarm)
                {
                    ProcessAlarms();
                }
            }
            catch (Exception exc)
            {
                Log.Error((this.UseCloud ? ClientId : "") + " Error processing alarm: " + exc.Message, exc);
            }

            try
            {
                Log.Debug((this.UseCloud ? ClientId : "") + " Check services");

                // Each returned service row is either given its first nextRun or started on its
                // own background thread.
                DataTable services = Logic.DbMethods.GetServicesToRun();
                foreach (DataRow serviceRow in services.Rows)
                {
                    string idCloudService = serviceRow["idCloudService"].ToString();
                    // RunningServices holds the ids of services whose thread has not finished yet.
                    // A service still running from an earlier pass is not started a second time.
                    if (RunningServices.Contains(idCloudService))
                    {
                        continue;
                    }

                    // A row with no nextRun is not executed on this pass. Only its next run date
                    // is computed from the schedule columns and stored, with oneTimePerMonth
                    // defaulting to false and dayOfMonth to 1.
                    if (string.IsNullOrEmpty(serviceRow["nextRun"].ToString()))
                    {
                        Logic.DbMethods.UpdateServiceNextRun(idCloudService, SharedUtils.GetNextRunDate(time.track.logic.Utils.GetBoolFromString(serviceRow["repeat"].ToString()),
                                                    Convert.ToDateTime(serviceRow["date"]),
                                                    serviceRow["daysToRepeat"].ToString(),
                                                    serviceRow["time"].ToString(),
                                                    time.track.logic.Utils.GetBoolFromString(serviceRow["repeatTime"].ToString()),
                                                    serviceRow["timeToRepeat"].ToString(),
                                                    serviceRow["repeatDuration"].ToString(),
                                                    SharedUtils.GetBool(serviceRow["oneTimePerMonth"], false),
                                                    SharedUtils.GetInt(serviceRow["dayOfMonth"], 1)));
                    }
                    else
                    {
                        // The thread marks the service as running, stamps the last run time,
                        // executes the task, then stores the next run date and clears the running
                        // mark, in that order. The next date is computed only after
                        // ExecuteServiceTask returns.
                        Thread thread = new Thread(() =>
                        {
                            RunningServices.Add(idCloudService);
                            Logic.DbMethods.UpdateServiceLastRun(idCloudService, DateTime.Now);
                            ExecuteServiceTask(serviceRow);
                            Logic.DbMethods.UpdateServiceNextRun(idCloudService, SharedUtils.GetNextRunDate(time.track.logic.Utils.GetBoolFromString(serviceRow["repeat"].ToString()),
                                                        Convert.ToDateTime(serviceRow["date"]),
                                                        serviceRow["daysToRepeat"].ToString(),
                                                        serviceRow["time"].ToString(),
                                                        time.track.logic.Utils.GetBoolFromString(serviceRow["repeatTime"].ToString()),
                                                        serviceRow["timeToRepeat"].ToString(),
                                                        serviceRow["repeatDuration"].ToString(),
                                                        SharedUtils.GetBool(serviceRow["oneTimePerMonth"], false),
                                                        SharedUtils.GetInt(serviceRow["dayOfMonth"], 1)));
                            RunningServices.Remove(idCloudService);
                        });
                        // Background threads do not keep the process alive when the service stops.
                        thread.IsBackground = true;
                        thread.Start();
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error((this.UseCloud ? ClientId : "") + " Error processing if task need to run: " + exc.Message, exc);
            }

            // A non-null event that is still unset means the previous ExecuteTasks worker has not
            // finished, because the worker sets it only at the end. WaitOne with TimeSpan.Zero
            // polls without blocking.
            if (m_shutdownEvent != null && !m_shutdownEvent.WaitOne(TimeSpan.Zero, true))
            {
                // Year > 2010 excludes a threadStarted that was never assigned, and a
                // TimeToKillThread of 0 or less turns the limit off. For example, with a start at
                // 10:00 and a limit of 30, the first pass after 10:30 takes this branch.
                if (threadStarted.Year > 2010 && TimeToKillThread > 0 && threadStarted.AddMinutes(TimeToKillThread) < DateTime.Now)
                {
                    Log.Debug((this.UseCloud ? ClientId : "") + " the thread has been running for a long time, forcing thread to terminate");

                    // Setting the event makes the next pass see the slot as free and start a new
                    // worker. Join waits at most one second, and Abort is attempted only when
                    // ForceAbort is set.
                    m_shutdownEvent.Set();
                    workerThread.Join(1000);
                    if (ForceAbort)
                        workerThread.Abort();
                }
                else
                {
                    Log.Info((this.UseCloud ? ClientId : "") + " Another thread is running, not check if are task to execute");
                }
            }
            else
            {
                // The event is copied to a local before the thread is created, so the worker
                // signals the event it was started with even after m_shutdownEvent is replaced by
                // a later pass.
                ManualResetEvent shutdownEvent = m_shutdownEvent = new ManualResetEvent(false);
                workerThread = new Thread(() =>
                {
                    ExecuteTasks(shutdownEvent);
                });
                workerThread.IsBackground = true;
                workerThread.Start();
                // The start time feeds the timeout check above on later passes.
                threadStarted = DateTime.Now;
            }
        }

        /// <summary>
        /// Runs the periodic checks one after another in this fixed order on the worker thread. The
        /// shutdown event is set only after the last check returns, and that is what lets
        /// ProcessService start the next worker.
        /// </summary>
        private void ExecuteTasks(ManualResetEvent shutdownEvent)
        {
            CheckFolderSAP();

            CheckAlerts();

            CheckEmails();

            CheckSMS();

            //check employees deleted only when connect
            CheckEmployeesDeleted();

            CheckNotTratedMovements();

            CheckRensanexExcel();

            CheckAutomaticInsOuts();
            //run if exists devices sapws defined
            CheckSapWS();

            CheckNotTratedTaskMovements();

            CheckAutomaticalyAppovedTaskMovements();

            CheckImportEticadata();

            CheckExportTaksSGM();

            // Marks this worker as finished for the running check in ProcessService.
            shutdownEvent.Set();
            Log.Debug((this.UseCloud ? ClientId : "") + " End running thread: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        #endregion

        /// <summary>
        /// Reads AppSettings.txt from the entry assembly's folder, decodes it with Globals.Decode
        /// and splits it on '|'. Field index 2 is the connection string and index 3 the cloud flag.
        /// When the flag is true, one "Account_id|ModuleService" string per account is added to
        /// clients. Any exception logs and returns false, and clients may then hold entries added
        /// before the failure.
        /// </summary>
        public static bool CheckCloud(out List<string> clients)
        {
            clients = new List<string>();
            bool isCloud = false;

            try
            {
                // The settings file is looked up next to the entry assembly, not in the current
                // working directory.
                string exePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                string connectionString = "";
                if (File.Exists(Path.Combine(exePath, "AppSettings.txt")))
                {
                    string txtFile = File.ReadAllText(Path.Combine(exePath, "AppSettings.txt"));
                    // The decoded text needs at least four '|'-separated fields for cloud mode.
                    // With fewer, the connection string or flag stays at its default.
                    string[] settings = time.track.logic.Globals.Decode(txtFile, exePath).Split('|');

                    connectionString = settings.Length > 2 ? settings[2] : "";
                    // Convert.ToBoolean accepts only "True" or "False" in any case. Any other text
                    // throws and is handled by the catch, which returns false.
                    isCloud = settings.Length > 3 && Convert.ToBoolean(settings[3]);
                }

                if (isCloud)
                {
                    DataTable accounts = GetAccounts(connectionString);
                    for (int i = 0; i < accounts.Rows.Count; i++)
                    {
                        // An account with id 42 and ModuleService M becomes the entry "42|M".
                        clients.Add(accounts.Rows[i]["Account_id"].ToString() + "|" + accounts.Rows[i]["ModuleService"].ToString());
                    }
                }
            }
            catch (Exception exc)
            {
                isCloud = false;
                Log.Error("", exc);
            }

            return isCloud;
        }

        /// <summary>
        /// Get All Accounts
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAccounts(string connectionString)
        {

            DataTable result = new DataTable();
            // @expirationDate is bound to today at midnight, so an account whose ExpirationDate is
            // today is still returned.
            string query = "select * from Accounts where state > 0 AND AccountType_id = 'TIMETRACK_CLOUD' AND ExpirationDate >= @expirationDate ";
            try
            {
                if (connectionString != "")
                {
                    try
                    {
                        DataSet ds;

                        // The using block disposes the connection once the dataset has been
                        // filled; the DataSet keeps its rows after that.
                        using (SqlConnection connection = new SqlConnection(connectionString))
                        {
                            ds = SqlHelper.ExecuteDataset(connection, CommandType.Text, query, new SqlParameter("@expirationDate", DateTime.Now.Date));
                        }
                        // The empty default table is replaced only when the first result table has
                        // at least one row.
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            result = ds.Tables[0];
                        }
                    }
                    catch (Exception exc)
                    {
                        Log.Error("", exc);
                    }
                }

            }
            catch (Exception exc)
            {
                Log.Error("GetAccounts: " + exc.Message, exc);
            }
            return result;
        }

        #region Alarm

        /// <summary>
        /// Process all alarm and execute open door by config from table alarms
        /// </summary>
        private void ProcessAlarms()
        {
            try
            {
                DataTable dt = Logic.DbMethods.getAllAlarms(false);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }

                foreach (DataRow row in dt.Rows)
                {
                    if (Convert.ToBoolean(row["active"]))
                    {
                        if (ShouldStartAlarm(row))
                        {
                            StartAlarm(row);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error((this.UseCloud ? ClientId : "") + " timerStartAlarm_Tick error", exc);
            }
        }

        /// <summary>
        /// Check if row from dt alarm should execute open door by sound
        /// </summary>
        /// <param name="row">row from dt alarm</param>
        /// <returns></returns>
        private bool ShouldStartAlarm(DataRow row)
        {
            bool shouldStart = false;
            bool repeat = Convert.ToBoolean(row["repeat"]);

            if (repeat)
            {
                string dayToRepeat = row["daysToRepeat"].ToString();
                // DayOfWeek runs from Sunday = 0, so adding 1 numbers the days 1 (Sunday) to 7
                // (Saturday). On a Monday today is "2", which matches a daysToRepeat of "2,4,6"
                // through the substring test.
                string today = ((int)DateTime.Now.DayOfWeek + 1).ToString();

                if (dayToRepeat.Contains(today))
                {
                    shouldStart = true;
                }
            }
            else
            {
                DateTime dt = Convert.ToDateTime(row["date"]);
                DateTime today = DateTime.Now;
                if (dt.Date == today.Date)
                {
                    shouldStart = true;
                }
            }

            return shouldStart;
        }

        /// <summary>
        /// Execute process for this row alarm
        /// </summary>
        /// <param name="row">row alarm from dt alarm</param>
        private void StartAlarm(DataRow row)
        {
            string timeToPlay = row["time"].ToString();
            int delay = GetDelay(row);
            int relay = Convert.ToInt32(row["relay"]);
            bool allDevices = Convert.ToBoolean(row["allDevices"]);
            string devicesIds = row["devicesIds"].ToString().ToLower();

            DateTime now = DateTime.Now;
            string[] t = timeToPlay.Split(':');
            // The time column is split on ':' and needs at least hours and minutes. Seconds are
            // fixed at 0, and a value without ':' throws inside ProcessAlarms' try.
            DateTime alarm = new DateTime(now.Year, now.Month, now.Day, Convert.ToInt32(t[0]), Convert.ToInt32(t[1]), 0);

            if (alarm.Hour == now.Hour && alarm.Minute == now.Minute)
            {
                // The device list is rebuilt from the table right before playing, so the alarm
                // uses current device settings.
                LoadDevices();
                Log.Debug((this.UseCloud ? ClientId : "") + " Play Alarm at " + (this.UseCloud ? ClientId : "") + ": " + alarm.ToString("HH:mm:ss"));
                foreach (DeviceConnections.DeviceConnection dev in Logic.Parameters.AllDevices)
                {
                    // devicesIds and each IdDevice are lowercased and matched by substring, so the
                    // id list can be in any case and any separator format.
                    if (allDevices || devicesIds.Contains(dev.IdDevice.ToLower()))
                    {
                        PlayAlarmOnDevice(dev, delay, relay);
                    }
                }
            }
        }

        /// <summary>
        /// Get the delay in seconds of the row
        /// </summary>
        /// <param name="row">row alarm from dt alarm</param>
        /// <returns></returns>
        private int GetDelay(DataRow row)
        {
            try
            {
                return Convert.ToInt32(row["secondsToPlay"]);
            }
            catch
            {
                return 10;
            }
        }

        /// <summary>
        /// Turn on alarm from specific device
        /// </summary>
        /// <param name="dev">device connection</param>
        /// <param name="delay">secounds of delay</param>
        /// <param name="relayToPlay">relay to turn on</param>
        private void PlayAlarmOnDevice(DeviceConnections.DeviceConnection dev, int delay, int relayToPlay)
        {
            try
            {
                Log.Debug((this.UseCloud ? ClientId : "") + " TimeTrackDeviceType: " + dev.TimeTrackDeviceType.ToString());
                if (IsSupportedDevice(dev))
                {
                    if (!dev.Connected)
                    {
                        dev.ConnectEthernet();
                    }

                    // The outcome is only logged. A failed unlock does not throw and does not stop
                    // the remaining devices.
                    bool success = UnlockDeviceDoor(dev, delay, relayToPlay);
                    Log.Debug((this.UseCloud ? ClientId : "") + (success ? " Open relay success" : " Open relay failed"));

                    if (IsZkDevice(dev))
                    {
                        dev.Disconnect();
                    }
                }
                else
                {
                    Log.Debug((this.UseCloud ? ClientId : "") + " device not KMTronic!");
                }
            }
            catch (Exception exc)
            {
                Log.Error((this.UseCloud ? ClientId : "") + " Error playing alarm on device: " + exc.Message, exc);
            }
        }

        /// <summary>
        /// Check if device supports relay
        /// </summary>
        /// <param name="dev">device connection</param>
        /// <returns></returns>
        private bool IsSupportedDevice(DeviceConnections.DeviceConnection dev)
        {
            return dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.KMTronic ||
                   IsZkDevice(dev);
        }

        /// <summary>
        /// Check if this device it's a zk
        /// </summary>
        /// <param name="dev">device connection</param>
        /// <returns></returns>
        private bool IsZkDevice(DeviceConnections.DeviceConnection dev)
        {
            return dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZkDevice1000 ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZkiClockDevice ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZKNewDevice1600 ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZkDevice3000 ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZkiFace ||
                   dev.TimeTrackDeviceType == DeviceConnection.TimeTrackDevicesType.ZkiClockWorkCodeDevice;
        }

        /// <summary>
        /// Play at specific relay from device in secounds
        /// </summary>
        /// <param name="dev">device connection</param>
        /// <param name="delay">secounds to unlock door</param>
        /// <param name="relayToPlay">relay to unlock door</param>
        private bool UnlockDeviceDoor(DeviceConnections.DeviceConnection dev, int delay, int relayToPlay)
        {
            if (relayToPlay == 1 || relayToPlay == 2)
            {
                return dev.UnlockDoor(delay, relayToPlay);
            }
            else
            {
                return dev.UnlockDoor(delay, 1) && dev.UnlockDoor(delay, 2);
            }
        }
        #endregion

        #region Service

        /// <summary>
        /// Check if the row is mark as task toExecute
        /// </summary>
        /// <param name="serviceRow"></param>
        /// <returns></returns>
        private bool ShouldExecuteService(DataRow serviceRow)
        {
            bool shouldStart = false;

            DateTime dateRow = Convert.ToDateTime(serviceRow["date"]);
            // Uses the same weekday numbering as ShouldStartAlarm: Sunday is "1" through Saturday
            // "7", matched by substring in daysToRepeat.
            if ((!Convert.ToBoolean(serviceRow["repeat"])
                && dateRow.Date == DateTime.Now.Date)
                || (Convert.ToBoolean(serviceRow["repeat"])
                && serviceRow["daysToRepeat"].ToString().Contains(((int)DateTime.Now.DayOfWeek + 1).ToString())))
            {
                string timeToExecute = serviceRow["time"].ToString();
                bool repeatTime = Convert.ToBoolean(serviceRow["repeatTime"]);
                string timeToRepeat = serviceRow["timeToRepeat"].ToString();
                string repeatDuration = serviceRow["repeatDuration"].ToString();

                DateTime now = DateTime.Now;
                TimeSpan tsNow = SharedUtils.GetTimeSpanFromString(timeToExecute);
                // A direct match on hour and minute of the configured time starts the service
                // without looking at the repeat settings.
                if (tsNow.Hours == now.Hour && tsNow.Minutes == now.Minute)
                {
                    shouldStart = true;
                }
                else if (repeatTime)
                {
                    // When the start time has not been reached yet today, the window is anchored
                    // to yesterday's start. This lets a window that began before midnight still
                    // produce matches after it.
                    DateTime dtTimeToExec = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " " + timeToExecute);
                    if (dtTimeToExec > DateTime.Now)
                    {
                        dtTimeToExec = dtTimeToExec.AddDays(-1);
                    }
                    DateTime dtTimeToRepeat = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " " + timeToRepeat);
                    // timeToRepeat and repeatDuration are stored as clock times and used only for
                    // their hour, minute and second, as an interval and a window length.
                    DateTime dtTimeRepeatDuration = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " " + repeatDuration);

                    // Worked case: start 08:00, interval 02:00 and duration 06:00 give a first
                    // repeat at 10:00 and an end at 14:00. At 12:00 the loop checks 10:00, then
                    // 12:00, and returns true.
                    DateTime nextRunByTimeToRepeat = dtTimeToExec.AddHours(dtTimeToRepeat.Hour).AddMinutes(dtTimeToRepeat.Minute).AddSeconds(dtTimeToRepeat.Second);
                    DateTime endRepeatTime = dtTimeToExec.AddHours(dtTimeRepeatDuration.Hour).AddMinutes(dtTimeRepeatDuration.Minute).AddSeconds(dtTimeRepeatDuration.Second);

                    // A 00:00 interval is raised to one hour for the loop step. The first repeat
                    // point was already computed with the zero interval, so it equals the start
                    // time, and without this change the loop would never advance.
                    if (dtTimeToRepeat.Hour == 0 && dtTimeToRepeat.Minute == 0)
                    {
                        dtTimeToRepeat = new DateTime(dtTimeToRepeat.Year, dtTimeToRepeat.Month, dtTimeToRepeat.Day, 1, 0, 0);
                    }
                    // The end is inclusive, so a repeat point that lands exactly on the end of the
                    // window still counts.
                    while (nextRunByTimeToRepeat <= endRepeatTime)
                    {
                        if (nextRunByTimeToRepeat.Hour == now.Hour && nextRunByTimeToRepeat.Minute == now.Minute)
                        {
                            shouldStart = true;
                            break;
                        }
                        nextRunByTimeToRepeat = nextRunByTimeToRepeat.AddHours(dtTimeToRepeat.Hour).AddMinutes(dtTimeToRepeat.Minute).AddSeconds(dtTimeToRepeat.Second);
                    }
                }
            }

            return shouldStart;
        }
        #endregion
    }
}
