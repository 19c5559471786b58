-- time.track database: the tables and columns that the product uses, and the rows that it assumes.

CREATE TABLE Parameters (idParameters UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), value NVARCHAR(MAX), deletedAt DATETIME);

CREATE TABLE Department (idDepartment UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), idFather UNIQUEIDENTIFIER, css NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE Employees (idEmployees UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, number INT, name NVARCHAR(100), idDepartment UNIQUEIDENTIFIER, idCostCenter UNIQUEIDENTIFIER, fixedCostCenter BIT NOT NULL DEFAULT 0,
    enable BIT NOT NULL DEFAULT 1, typeOfApproval INT NOT NULL DEFAULT 0, joinDate NVARCHAR(100), publicFunctionJoinDate NVARCHAR(100),
    hoursPackage BIT NOT NULL DEFAULT 0, hoursPackageAutomaticallyApproved BIT NOT NULL DEFAULT 0, hoursPackageNegativeValues BIT NOT NULL DEFAULT 0, hoursPackagePercent INT NOT NULL DEFAULT 0,
    hourPackageDayToUse NVARCHAR(20) NOT NULL DEFAULT '', hourPackageDayToUseNegative NVARCHAR(20) NOT NULL DEFAULT '',
    hourPackageDaysToUseNumberOfMinutesToAccumulateForEachExtraHours NVARCHAR(20) NOT NULL DEFAULT '', hourPackageNumberOfMinutesToAccumulateForEachExtraHours INT NOT NULL DEFAULT 0,
    hourPackageFirstHourPercentage INT NOT NULL DEFAULT 0, hourPackageSecondHourPercentage INT NOT NULL DEFAULT 0, hourPackageThirdHourPercentage INT NOT NULL DEFAULT 0,
    hourPackageFirstToExtraHours INT NOT NULL DEFAULT 0, hourPackageFirstToPackageHours INT NOT NULL DEFAULT 0, hourPackageFullDayHoliday BIT NOT NULL DEFAULT 0,
    hourPackageHolidayFixedValue INT NOT NULL DEFAULT 0, hourPackageHolidayMinTimeToUseFixedValue FLOAT NOT NULL DEFAULT 0, hourPackageHolidayPercentage INT NOT NULL DEFAULT 0,
    hourPackageSaturdayPercentage INT NOT NULL DEFAULT 0, hourPackageSundayPercentage INT NOT NULL DEFAULT 0, hourPackageMaxDayMinutes INT NOT NULL DEFAULT 0,
    hourPackageMaxDayMinutesNegative INT NOT NULL DEFAULT 0, hourPackageMaxMonthMinutes INT NOT NULL DEFAULT 0, hourPackageMaxMonthMinutesNegative INT NOT NULL DEFAULT 0,
    hourPackageMaxMonthPass BIT NOT NULL DEFAULT 0, hourPackageMaxQuarterPass BIT NOT NULL DEFAULT 0, hourPackageMinDayMinutes INT NOT NULL DEFAULT 0,
    hourPackageNeedEmployeeJustification BIT NOT NULL DEFAULT 0, hourPackageNotCountNightWork BIT NOT NULL DEFAULT 0, hourPackageOnlyUnroundedTimeOfExtraHoursCounts BIT NOT NULL DEFAULT 0,
    hourPackagePermitDiscountEffectiveWorkLessThanExpectedWork BIT NOT NULL DEFAULT 0, hourPackagePermitDiscountFullDayOfAbsence BIT NOT NULL DEFAULT 0,
    hourPackageUseAutomaticallyAbsences BIT NOT NULL DEFAULT 0, hourPackageUseAutomaticallyDelays BIT NOT NULL DEFAULT 0, deletedFromDevices BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE Users (idUsers UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, username NVARCHAR(100), usernameAD NVARCHAR(100), password NVARCHAR(100),
    adminApproval INT NOT NULL DEFAULT -1, allReasonsAvailable BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE Roles (idRoles UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), description NVARCHAR(200), onlyIsData INT NOT NULL DEFAULT -1,
    desktopAccess INT NOT NULL DEFAULT -1, portalAccess INT NOT NULL DEFAULT -1, appAccess INT NOT NULL DEFAULT -1, deletedAt DATETIME);
CREATE TABLE UsersRoles (idUsersRoles UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idUsers UNIQUEIDENTIFIER, idRoles UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE Functions (idFunctions UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(200), deletedAt DATETIME);
CREATE TABLE FunctionsRoles (idFunctionsRoles UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idFunctions UNIQUEIDENTIFIER, idRoles UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE AuditLog (idAuditLog UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, actionDate DATETIME, action NVARCHAR(50), tableName NVARCHAR(100), recordId NVARCHAR(100),
    idEmployees UNIQUEIDENTIFIER, ipAddress NVARCHAR(50), app NVARCHAR(100), browserInfo NVARCHAR(200), deviceInfo NVARCHAR(200));
CREATE TABLE SystemAudit (idSystemAudit UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, date DATETIME, action NVARCHAR(50), descriptionPt NVARCHAR(MAX), descriptionEn NVARCHAR(MAX),
    descriptionEs NVARCHAR(MAX), descriptionBr NVARCHAR(MAX), module NVARCHAR(100), application NVARCHAR(100), ipAddress NVARCHAR(50));
CREATE TABLE AppsVersion (idAppsVersion UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, app NVARCHAR(100), version NVARCHAR(50), hardwareId NVARCHAR(100), ipAddress NVARCHAR(50), updatedAt DATETIME);

CREATE TABLE Schedules (idSchedules UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), isento BIT NOT NULL DEFAULT 0, monthIsento BIT NOT NULL DEFAULT 0, weekSchedule BIT NOT NULL DEFAULT 0,
    startPreviousDay BIT NOT NULL DEFAULT 0, hourToChangeDay DATETIME, entryHour DATETIME, startEntryHour DATETIME, stopEntryHour DATETIME, exitHour DATETIME, startExitHour DATETIME, stopExitHour DATETIME,
    fixed1 BIT NOT NULL DEFAULT 0, fixedStart1 DATETIME, fixedStop1 DATETIME, fixed2 BIT NOT NULL DEFAULT 0, fixedStart2 DATETIME, fixedStop2 DATETIME,
    minWorkHours DATETIME, isentoBreakTime DATETIME, notDiscountBreakIfWorkLessThan DATETIME, deletedAt DATETIME);
CREATE TABLE Breaks (idBreaks UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idSchedules UNIQUEIDENTIFIER, proccessTimeAndMovs BIT NOT NULL DEFAULT 0, exitHour DATETIME, startExitHour DATETIME, stopExitHour DATETIME,
    entryHour DATETIME, startEntryHour DATETIME, stopEntryHour DATETIME, duration DATETIME, deletedAt DATETIME);
CREATE TABLE Profile (idProfile UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE EmployeeProfile (idEmployeeProfile UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, idProfile UNIQUEIDENTIFIER, dataInit DATETIME, dataEnd DATETIME, deletedAt DATETIME);
CREATE TABLE MonthSchedules (idMonthSchedules UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    day1 UNIQUEIDENTIFIER, day2 UNIQUEIDENTIFIER, day3 UNIQUEIDENTIFIER, day4 UNIQUEIDENTIFIER, day5 UNIQUEIDENTIFIER, day6 UNIQUEIDENTIFIER, day7 UNIQUEIDENTIFIER, day8 UNIQUEIDENTIFIER,
    day9 UNIQUEIDENTIFIER, day10 UNIQUEIDENTIFIER, day11 UNIQUEIDENTIFIER, day12 UNIQUEIDENTIFIER, day13 UNIQUEIDENTIFIER, day14 UNIQUEIDENTIFIER, day15 UNIQUEIDENTIFIER, day16 UNIQUEIDENTIFIER,
    day17 UNIQUEIDENTIFIER, day18 UNIQUEIDENTIFIER, day19 UNIQUEIDENTIFIER, day20 UNIQUEIDENTIFIER, day21 UNIQUEIDENTIFIER, day22 UNIQUEIDENTIFIER, day23 UNIQUEIDENTIFIER, day24 UNIQUEIDENTIFIER,
    day25 UNIQUEIDENTIFIER, day26 UNIQUEIDENTIFIER, day27 UNIQUEIDENTIFIER, day28 UNIQUEIDENTIFIER, day29 UNIQUEIDENTIFIER, day30 UNIQUEIDENTIFIER, day31 UNIQUEIDENTIFIER);
CREATE TABLE ProfileMonthSchedules (idProfileMonthSchedules UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idProfile UNIQUEIDENTIFIER, idMonthSchedules UNIQUEIDENTIFIER, year INT, month INT, deletedAt DATETIME);
CREATE TABLE SchedulesChanges (idSchedulesChanges UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, date DATETIME, idScheduleBefore UNIQUEIDENTIFIER, idScheduleAfter UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE Scale (idScale UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, date DATETIME, idSchedules UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE Holidays (idHolidays UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), day INT, month INT, year INT, fixed BIT NOT NULL DEFAULT 0, idCity UNIQUEIDENTIFIER, deletedAt DATETIME);

CREATE TABLE MovimentType (idMovimentType UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE Devices (idDevices UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), type UNIQUEIDENTIFIER, code NVARCHAR(50), number INT NOT NULL DEFAULT 1, location NVARCHAR(100),
    enable BIT NOT NULL DEFAULT 1, ethernet BIT NOT NULL DEFAULT 1, ipAddress NVARCHAR(200), port INT NOT NULL DEFAULT 4370, password INT NOT NULL DEFAULT 0, gprsPort INT NOT NULL DEFAULT 0,
    isGPRS BIT NOT NULL DEFAULT 0, timerInterval INT NOT NULL DEFAULT 60, portNumber INT NOT NULL DEFAULT 0, serialNumber NVARCHAR(50) NOT NULL DEFAULT '0', valueAddInSummerTime INT NOT NULL DEFAULT 0,
    communicationLogin NVARCHAR(100), communicationPassword NVARCHAR(100), deviceTimeZone INT NOT NULL DEFAULT 0, anvizMode INT NOT NULL DEFAULT 0, supremaMode INT NOT NULL DEFAULT 0,
    isTimeDevice BIT NOT NULL DEFAULT 1, isAccessDevice BIT NOT NULL DEFAULT 0, isAdms BIT NOT NULL DEFAULT 0, deleteMovimentsAfterImport BIT NOT NULL DEFAULT 0, isIntegrated BIT NOT NULL DEFAULT 0,
    needCardConversion BIT NOT NULL DEFAULT 0, needSentTwoCards BIT NOT NULL DEFAULT 0, numberToAddTwoCards INT NOT NULL DEFAULT 0, useGroups BIT NOT NULL DEFAULT 0,
    addHoursInDaylightSavings INT NOT NULL DEFAULT 0, timeAndAccessMovementDefinedInDevice BIT NOT NULL DEFAULT 0, exclusiveTaskDevice BIT NOT NULL DEFAULT 0,
    idCostCenterAffectation UNIQUEIDENTIFIER, brand NVARCHAR(100), model NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE Alarms (idAlarms UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), active BIT NOT NULL DEFAULT 1, repeat BIT NOT NULL DEFAULT 0, daysToRepeat NVARCHAR(20),
    date DATETIME, time NVARCHAR(8), secondsToPlay INT NOT NULL DEFAULT 10, relay INT NOT NULL DEFAULT 1, allDevices BIT NOT NULL DEFAULT 0, devicesIds NVARCHAR(MAX), deletedAt DATETIME);
CREATE TABLE CloudServices (idCloudService UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), task NVARCHAR(50), active BIT NOT NULL DEFAULT 1, date DATETIME, time NVARCHAR(8),
    repeat BIT NOT NULL DEFAULT 0, daysToRepeat NVARCHAR(20), repeatTime BIT NOT NULL DEFAULT 0, timeToRepeat NVARCHAR(8), repeatDuration NVARCHAR(8), oneTimePerMonth BIT NOT NULL DEFAULT 0,
    dayOfMonth INT NOT NULL DEFAULT 1, lastRun DATETIME, nextRun DATETIME, deletedAt DATETIME);
CREATE TABLE Doors (idDoors UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE Moviments (idMoviments UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, date DATETIME, dateAdd DATETIME, day INT, month INT, year INT,
    movimentType UNIQUEIDENTIFIER, device UNIQUEIDENTIFIER, photo NVARCHAR(MAX), ignored BIT NOT NULL DEFAULT 0, manualyClassified BIT NOT NULL DEFAULT 0, justification NVARCHAR(MAX),
    idUser UNIQUEIDENTIFIER, workCode NVARCHAR(50), aprovmentLevel INT, idUserJust UNIQUEIDENTIFIER, justificationObs NVARCHAR(MAX), insertType INT, latitude FLOAT, longitude FLOAT,
    automaticInOut INT, approved BIT, infoString NVARCHAR(MAX), idDoor UNIQUEIDENTIFIER, idMovimentsDirection UNIQUEIDENTIFIER, doorID INT, isTimeMoviment BIT, isAccessMoviment BIT,
    approvedBySuperior BIT NOT NULL DEFAULT 1, eventType INT, descriptionA NVARCHAR(200), descriptionB NVARCHAR(200), descriptionC NVARCHAR(200), descriptionD NVARCHAR(200), descriptionE NVARCHAR(200),
    ignoreToBreakTime BIT NOT NULL DEFAULT 0, streetName NVARCHAR(200), sentToEticadata BIT NOT NULL DEFAULT 0, idZones UNIQUEIDENTIFIER, driveMovement BIT NOT NULL DEFAULT 0,
    exported BIT NOT NULL DEFAULT 0, idTaskManagement UNIQUEIDENTIFIER, taskTreated BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE Exceptions (idExceptions UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, date DATETIME, ignored BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE TaskManagement (idTaskManagement UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, code NVARCHAR(50), name NVARCHAR(200), idCostCenter UNIQUEIDENTIFIER,
    idTaskManagementProfile UNIQUEIDENTIFIER, done BIT NOT NULL DEFAULT 0, closedOnSgm BIT NOT NULL DEFAULT 0, automaticApproval BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE TaskManagementEmployeesOrMachinesMovements (idTaskManagementEmployeesOrMachinesMovements UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idTaskManagement UNIQUEIDENTIFIER,
    idEmployees UNIQUEIDENTIFIER, idEmployeesThatStarted UNIQUEIDENTIFIER, idEmployeesThatFinished UNIQUEIDENTIFIER, startDate DATETIME, endDate DATETIME,
    done BIT NOT NULL DEFAULT 0, onBreak BIT NOT NULL DEFAULT 0, approved BIT NOT NULL DEFAULT 0, deletedAt DATETIME);

CREATE TABLE Reasons (idReasons UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), countToEffectiveHours BIT NOT NULL DEFAULT 0, needContingent INT NOT NULL DEFAULT 0,
    discountFromPackageHours BIT NOT NULL DEFAULT 0, addToEffectiveHours BIT NOT NULL DEFAULT 0, discountVacationsNextYear BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE UsersReasons (idUsersReasons UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idUsers UNIQUEIDENTIFIER, idReasons UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE Absences (idAbsences UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, dateOfProccess DATETIME, startDate DATETIME, endDate DATETIME, reason UNIQUEIDENTIFIER,
    comments NVARCHAR(MAX), approved BIT NOT NULL DEFAULT 1, approvedBySuperior BIT NOT NULL DEFAULT 1, hours INT, minutes INT, setBySoftware BIT NOT NULL DEFAULT 0, justify NVARCHAR(MAX), deletedAt DATETIME);
CREATE TABLE EmployeesAbsences (idEmployeesAbsences UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, idAbsences UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE AbsencesJustification (idAbsencesJustification UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idAbsences UNIQUEIDENTIFIER, idEmployees UNIQUEIDENTIFIER,
    justificationName NVARCHAR(200), justificationBytes VARBINARY(MAX), deletedAt DATETIME);
CREATE TABLE Vacations (idVacations UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, startDate DATETIME, endDate DATETIME, dateOfProccess DATETIME,
    approved BIT NOT NULL DEFAULT 1, approvedBySuperior BIT NOT NULL DEFAULT 1, deletedAt DATETIME);
CREATE TABLE VacationsResume (idVacationsResume UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, year INT, total FLOAT, used FLOAT, older FLOAT,
    olderApproved BIT NOT NULL DEFAULT 0, manualyClassified BIT NOT NULL DEFAULT 0, code NVARCHAR(50), notes NVARCHAR(MAX), deletedAt DATETIME);
CREATE TABLE VacationsConfiguration (idVacationsConfiguration UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, firstYear INT, lastYear INT, numberDaysToAdd INT NOT NULL DEFAULT 0,
    twoDayForEachMonthOfWork BIT NOT NULL DEFAULT 0, oneDayForEachMonthOfWork BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE ExtraHours (idExtraHours UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, date DATETIME, dateOfProccess DATETIME, deletedAt DATETIME);
CREATE TABLE WorkResume (idWorkResume UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, date DATETIME, efectiveWorkHours DATETIME, fullEfectiveWorkHours DATETIME,
    minWorkHours DATETIME, extraHours DATETIME, extraNight DATETIME, lateTime DATETIME, extraHoursToDisplay NVARCHAR(10), extraHoursAproved BIT NOT NULL DEFAULT 0,
    isHoliday BIT NOT NULL DEFAULT 0, isOnVacancies BIT NOT NULL DEFAULT 0, late BIT NOT NULL DEFAULT 0, removeBreakHour BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE WorkResumeExtraHours (idWorkResumeExtraHours UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idWorkResume UNIQUEIDENTIFIER, extraStart DATETIME, extraEnd DATETIME,
    extraTime DATETIME, aproved BIT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE HoursPackageResume (idHoursPackageResume UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, date DATETIME, minutes INT,
    approved BIT NOT NULL DEFAULT 0, justificationByEmployee BIT NOT NULL DEFAULT 0, locked BIT NOT NULL DEFAULT 0, idReason UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE HoursPackage (idHoursPackage UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, year INT, month INT, minutes INT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE HoursPackageReasonsConfigurations (idHoursPackageReasonsConfigurations UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idReasons UNIQUEIDENTIFIER, numberMinutes INT NOT NULL DEFAULT 0, deletedAt DATETIME);

CREATE TABLE Contingent (idContingent UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), code NVARCHAR(50), description NVARCHAR(200), fixedValue FLOAT NOT NULL DEFAULT 0,
    calcValues INT NOT NULL DEFAULT 0, daysOrHours INT NOT NULL DEFAULT 0, period INT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE ReasonsContingent (idReasonsContingent UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idReasons UNIQUEIDENTIFIER, idContingent UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE EmployeesContingent (idEmployeesContingent UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, idContingent UNIQUEIDENTIFIER, startDate DATETIME, endDate DATETIME,
    calcValues INT NOT NULL DEFAULT 0, fixedValue FLOAT NOT NULL DEFAULT 0, period INT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE EmployeesContingentValues (idEmployeesContingentValues UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployeesContingent UNIQUEIDENTIFIER, idEmployees UNIQUEIDENTIFIER,
    idContingent UNIQUEIDENTIFIER, startDate DATETIME, endDate DATETIME, balanceDays FLOAT NOT NULL DEFAULT 0, balanceHours FLOAT NOT NULL DEFAULT 0,
    usedDays FLOAT NOT NULL DEFAULT 0, usedHours FLOAT NOT NULL DEFAULT 0, deletedAt DATETIME);
CREATE TABLE EmployeesAutomaticInsOuts (idEmployeesAutomaticInsOuts UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, active BIT NOT NULL DEFAULT 1,
    beginDate DATETIME, endDate DATETIME, lastRun DATETIME, daysToRepeat NVARCHAR(20), accordingToSchedule INT NOT NULL DEFAULT 0, addEntryExitMovements BIT NOT NULL DEFAULT 0,
    addBreakMovements BIT NOT NULL DEFAULT 0, onlyAddIfHaveMovements BIT NOT NULL DEFAULT 0, randomTime INT NOT NULL DEFAULT 0, time NVARCHAR(10), movimentType UNIQUEIDENTIFIER, deletedAt DATETIME);

CREATE TABLE Statistics (idStatistics UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, date DATETIME, employeesIN NVARCHAR(MAX), employeesLATE NVARCHAR(MAX), employeesLATEOUT NVARCHAR(MAX),
    employeesONBREAK NVARCHAR(MAX), employeesFAULTS NVARCHAR(MAX), employeesVACANCIES NVARCHAR(MAX), employeesABCENSES NVARCHAR(MAX), employeesEXTRAHOURS NVARCHAR(MAX),
    connectedDevices NVARCHAR(MAX), employeesOthers NVARCHAR(MAX));
CREATE TABLE Alerts (idAlerts UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), active BIT NOT NULL DEFAULT 1, email NVARCHAR(200), phone NVARCHAR(50), lastRun DATETIME, deletedAt DATETIME);
CREATE TABLE EmailsToSend (idEmailsToSend UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, toAddress NVARCHAR(200), subject NVARCHAR(200), body NVARCHAR(MAX), sent BIT NOT NULL DEFAULT 0, sentDate DATETIME);
CREATE TABLE SmsToSend (idSmsToSend UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, phone NVARCHAR(50), text NVARCHAR(MAX), sent BIT NOT NULL DEFAULT 0, sentDate DATETIME);
CREATE TABLE NotTreatedMoviments (idNotTreatedMoviments UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, employeeNumber INT, date DATETIME, idDevice UNIQUEIDENTIFIER,
    treated BIT NOT NULL DEFAULT 0, error NVARCHAR(200));
CREATE TABLE CostCenter (idCostCenter UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, code NVARCHAR(50), name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE EmployeesCostCenter (idEmployeesCostCenter UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, idCostCenter UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE Contracts (idContract UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE EmployeeContract (idEmployeeContract UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployee UNIQUEIDENTIFIER, idContract UNIQUEIDENTIFIER, startDate DATETIME, endDate DATETIME, deletedAt DATETIME);
CREATE TABLE City (idCity UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE EmployeeWorkCity (idEmployeeWorkCity UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, idCity UNIQUEIDENTIFIER, deletedAt DATETIME);
CREATE TABLE TypeExtraHours (idTypeExtraHours UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, code NVARCHAR(50), name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE EmployeesTypeExtraHours (idEmployeesTypeExtraHours UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idEmployees UNIQUEIDENTIFIER, idTypeExtraHours UNIQUEIDENTIFIER,
    code NVARCHAR(50), name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE TypeExtraHoursByCountry (idTypeExtraHoursByCountry UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, idCountry UNIQUEIDENTIFIER, code NVARCHAR(50), name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE Country (idCountry UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE Nationality (idNationality UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE AcademicDegree (idAcademicDegree UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), description NVARCHAR(200), deletedAt DATETIME);
CREATE TABLE AptitudeExam (idAptitudeExam UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE BreakType (idBreakType UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE CareerFunction (idCareerFunction UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, code NVARCHAR(50), name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE MovimentReason (idMovimentReason UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE OperationalRequirements (idOperationalRequirements UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE Skills (idSkill UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);
CREATE TABLE TaskManagementProfile (idTaskManagementProfile UNIQUEIDENTIFIER NOT NULL PRIMARY KEY, name NVARCHAR(100), deletedAt DATETIME);

INSERT INTO Parameters (idParameters, name, value) VALUES
('bd28aa3d-70e1-496e-8404-077a760fbb53', 'AddFullDayAbsenceOnMaxLate', 'False'),
('7791c0df-d1c6-43b1-925d-5c5f46f4654a', 'AddMonthlyAbsence', 'False'),
('74dfc422-bf6c-4dbc-b7fe-458c94d12ef0', 'ApprovalExtraHoursRequired', 'False'),
('decd5b55-5231-46a2-b322-5716aa3e8eb5', 'ApprovalOlderVacationsRequired', 'False'),
('6199f19f-11ac-45d8-90a7-f2d5424810ac', 'AutomaticApproveSystemFaults', 'True'),
('11084d97-8fac-4ba8-9e93-0f01c52263ad', 'AutomaticCloseTask', 'False'),
('0976683e-96c2-43e4-8cc9-73946056a569', 'AutomaticOutOnDayEnd', 'False'),
('a0887118-ad1e-41c5-b1d3-048e3e95439b', 'AutomaticRecalcData', 'False'),
('a9924931-f7e9-4fc7-a4c0-01841f0f9a35', 'AutomaticStartAssiduity', 'False'),
('8763d3d5-feef-41be-8db5-efcda96f5d26', 'ExtraHoursDiscountTolerancePeriod', 'False'),
('b0b837c0-b359-46dd-bd59-948a947dcdf3', 'FaultInCaseOfLateEntryOrEarlyExit', 'True'),
('55802274-aca3-40f5-9b6c-cef5084a8c95', 'FaultInCaseOfLateEntryOrEarlyExitBreaks', 'False'),
('d2c0da17-df92-4fdf-a050-0682b18ba8b6', 'FaultInCaseOfMissingFixedSchedule', 'False'),
('891baa64-c9eb-4c0b-8bf0-90cc98946d85', 'FullEffectiveHours', 'False'),
('102ec78d-74ed-4fd7-8203-27c9c54ba791', 'HolidayAsNormalDayIfEmployeeHasSchedule', 'False'),
('edf5df5b-2a25-4357-87c6-f4da5e08ec53', 'HourPackageDifferentValueSunday', 'False'),
('155c2c26-4e74-43e7-9e6f-3ce9270f0b98', 'HourPackageFixedValueSunday', 'False'),
('5abda384-846d-4072-bd50-8684a99b6a17', 'HourPackageFixedValueSundayMinutes', '0'),
('8cb41dc6-088b-4f84-a4ca-68b70118f2e2', 'HourPackageFullDaySunday', 'False'),
('e8f7324e-3dc9-421c-98ce-95a4dd7c57e6', 'HourPackageHalfDaySunday', 'False'),
('4077e254-2924-4d05-b00e-f1a5d16b32d5', 'HourPackageRoundHigher', 'False'),
('09af9122-6e6c-45cf-9d5c-84cdcb73831c', 'HourPackageRoundLower', 'False'),
('ffe90370-22ff-4f13-9a15-06cbe546c55f', 'HourPackageRoundUp', 'False'),
('7d6bcc0f-7130-47b8-8b76-15ecddd6b1f9', 'HourPackageRoundValues', 'False'),
('8a584fdf-2e9f-41d1-9c2f-9dc3717ab403', 'HourPackageRoundValuesBlock', '15'),
('e81e0649-635e-4ccd-a5b3-41b609b5f124', 'IgnoreSecondsOfMovements', 'True'),
('571ce85d-81e7-4018-af9f-f0fb4dc34432', 'IpServer', '127.0.0.1'),
('70199411-6691-45ed-a30c-12bf332176da', 'MaxAbsencesWorkDays', '0'),
('b887e70f-12fb-4f9f-a3de-885364317426', 'MaxLateMonth', '0'),
('f5065ff0-e76f-473d-84e9-57b317e8fe10', 'MinTimeForExtraHours', '15'),
('98d67cbe-121d-4724-96c1-426570dcb866', 'NeedApprovedBySuperior', 'False'),
('b5b6e9a0-7c08-40c8-8f10-e5752f46bb8c', 'RemoveToleranceTimeFromExtraHours', 'False'),
('6c74a259-d745-4dcb-b5e2-f83a90cd7f5e', 'RoundExtraHours', 'False'),
('63d454db-46cd-40b1-b26a-33c1a76d6e6d', 'ShowActiveDirectoryLoginPage', 'False'),
('2d02a914-3857-4dd8-ab4d-eb5742577957', 'TimeBetweenMovs', '1'),
('8b5f2473-f1bb-4d27-9e62-62a43b3826a8', 'ToleranceCountToEarlyExit', 'False'),
('b4a03677-71b2-4cff-85d2-646b5abf80cf', 'ToleranceCountToLateEntry', 'False'),
('6289bb1b-5b4d-428b-a6ef-326d02c12401', 'UseHourPackage', 'False'),
('dbe46b1e-f1fc-4150-95a6-8c7db5cd92e0', 'VacationsDays', '22'),
('c83cd401-a6a8-4a37-bbb9-a2153b945cbd', 'Language', 'pt_PT');

INSERT INTO Department (idDepartment, name, idFather, css) VALUES ('623e6c22-5f51-469d-851e-818b95d5bf33', 'Empresa', NULL, '');
INSERT INTO Employees (idEmployees, number, name, idDepartment) VALUES ('3e05d63d-df4e-4eec-989e-a181378a0239', 0, 'Administrador', '623e6c22-5f51-469d-851e-818b95d5bf33');
INSERT INTO Users (idUsers, idEmployees, username, password, allReasonsAvailable) VALUES ('15645233-1200-4890-af99-a7ddac85de42', '3e05d63d-df4e-4eec-989e-a181378a0239', 'admin', '21232f297a57a5a743894a0e4a801fc3', 1);
INSERT INTO Roles (idRoles, name) VALUES ('dfc16919-3a12-4104-b5f4-ab7a52edd0ee', 'Administrador'), ('1eeecb80-adba-434c-8ac9-027c02991156', 'Funcionário'),
    ('7dc5c9ba-1c1e-43cc-ab2c-ed176dce9048', 'Funcionário Marketing');
INSERT INTO UsersRoles (idUsersRoles, idUsers, idRoles) VALUES ('cd84a5ba-b3d0-4b7d-a08b-7d4852e72705', '15645233-1200-4890-af99-a7ddac85de42', 'dfc16919-3a12-4104-b5f4-ab7a52edd0ee');
INSERT INTO Functions (idFunctions, name) VALUES
('2ffadb3c-0845-45dc-a4fb-c8136cc7f584', 'timetrack.portal.Dashboard'),
('502c1d34-97e9-4162-b905-e257e4cc6c58', 'timetrack.portal.MovimentsRead'),
('a4d66341-88ad-4cc7-9cc4-b1264c56539c', 'timetrack.portal.MovimentsUpdate'),
('7ab5979e-6bff-49cf-88c8-beb831ab25c3', 'timetrack.portal.DayResume'),
('b0e19859-bbb3-44c7-8d69-b40b25ec0664', 'timetrack.portal.MonthResume'),
('ffabbbbf-899a-48d2-92c1-d1d83951b5ed', 'timetrack.portal.TrackingRequests'),
('f6097f47-bd4c-4d0a-a95b-fd4f2e357839', 'timetrack.portal.AbsencesRead'),
('229980ea-2d02-4bff-9c3f-b11479d593c8', 'timetrack.portal.VacationsRead'),
('3c6deeae-1fd9-48ad-856c-7252183cad86', 'timetrack.portal.ConfigurationsChangePassword'),
('42c27643-91f4-464d-a871-e69be7eaef0c', 'timetrack.portal.MaterialRequisition'),
('4c3f4c57-f27a-4497-b545-5a77719b6861', 'timetrack.portal.ConfigurationsAuxiliaryTablesSkills'),
('17265397-c774-424e-8f19-0fd36170f061', 'timetrack.portal.ConfigurationsAuxiliaryTablesSkillsCreate'),
('584c4946-421a-4b15-97c7-a24c7d9948e9', 'timetrack.portal.ConfigurationsAuxiliaryTablesSkillsUpdate'),
('2023457e-3f7f-4593-a189-f485dab310b3', 'timetrack.portal.ConfigurationsAuxiliaryTablesSkillsDelete'),
('b38147a7-427f-489c-a057-6e23f4e33841', 'timetrack.portal.ConfigurationsAuxiliaryTablesQualifications'),
('aadad354-3d8e-401f-a397-a63307923033', 'timetrack.portal.ConfigurationsAuxiliaryTablesQualificationsCreate'),
('ee2c79c7-1759-42cf-adb1-5eca283b2811', 'timetrack.portal.ConfigurationsAuxiliaryTablesQualificationsUpdate'),
('e3392a1c-d4a6-4cef-918f-2507917cf7c9', 'timetrack.portal.ConfigurationsAuxiliaryTablesQualificationsDelete'),
('cf486ef3-8878-48a7-be54-05a8efeaa1f4', 'timetrack.portal.ConfigurationsAuxiliaryTablesProfessionalCategory'),
('74f51bcd-51ec-4d8d-8770-d906ad4e889c', 'timetrack.portal.ConfigurationsAuxiliaryTablesProfessionalCategoryCreate'),
('0750e7ee-25ce-4cc8-aa14-fd67b7204fbe', 'timetrack.portal.ConfigurationsAuxiliaryTablesProfessionalCategoryUpdate'),
('9dffdae2-5619-4c9b-a9d8-192c2923c571', 'timetrack.portal.ConfigurationsAuxiliaryTablesProfessionalCategoryDelete'),
('3db412a4-a533-490d-866a-a2e095978e26', 'timetrack.portal.ConfigurationsAuxiliaryTablesOperationalRequirements'),
('67fcd93b-65a2-4f7a-82de-618d1886d3bd', 'timetrack.portal.ConfigurationsAuxiliaryTablesOperationalRequirementsCreate'),
('671b21a6-eebe-45a0-b2aa-a912cf60ccf7', 'timetrack.portal.ConfigurationsAuxiliaryTablesOperationalRequirementsUpdate'),
('f614d651-9e38-47f7-8d27-eadd103ce7ad', 'timetrack.portal.ConfigurationsAuxiliaryTablesOperationalRequirementsDelete'),
('e9f14511-256b-43ce-a4e8-f034ac611769', 'timetrack.portal.ConfigurationsAuxiliaryTablesCities'),
('ce5dc821-b396-4555-8072-6e885129e942', 'timetrack.portal.ConfigurationsAuxiliaryTablesCitiesCreate'),
('9553f1be-f673-4d26-88ab-0bf27de1ad09', 'timetrack.portal.ConfigurationsAuxiliaryTablesCitiesUpdate'),
('791b66da-9220-44a4-a08f-e53b27f6ed0e', 'timetrack.portal.ConfigurationsAuxiliaryTablesCitiesDelete'),
('212e49d0-57c4-4fef-a011-740a081f2ddf', 'timetrack.portal.ConfigurationsAuxiliaryTablesContingents'),
('572ba86c-0108-42ce-b806-99134636b004', 'timetrack.portal.ConfigurationsAuxiliaryTablesContingentsCreate'),
('0680a84f-5400-499b-8b6a-f44df0d9a9fb', 'timetrack.portal.ConfigurationsAuxiliaryTablesContingentsUpdate'),
('aed06ff3-8ae7-42eb-bb9d-0ff968b87736', 'timetrack.portal.ConfigurationsAuxiliaryTablesContingentsDelete'),
('80e93a96-e6a4-4842-a16f-6f9f33866a3b', 'timetrack.portal.ConfigurationsAuxiliaryTablesContracts'),
('e6c4db8a-e276-469c-81aa-f418ff18289a', 'timetrack.portal.ConfigurationsAuxiliaryTablesContractsCreate'),
('740766f2-2634-47cd-8364-46881f2ef9fe', 'timetrack.portal.ConfigurationsAuxiliaryTablesContractsUpdate'),
('ebde3211-64cd-47a7-9ce4-b03ade42c2a8', 'timetrack.portal.ConfigurationsAuxiliaryTablesContractsDelete');

INSERT INTO Schedules (idSchedules, name, hourToChangeDay, entryHour, startEntryHour, stopEntryHour, exitHour, startExitHour, stopExitHour, minWorkHours, isentoBreakTime, notDiscountBreakIfWorkLessThan)
    VALUES ('0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af', 'MD Sem Horário', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00',
    '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00', '1900-01-01 00:00:00');
INSERT INTO MovimentType (idMovimentType, name) VALUES ('47dbbf47-5a16-4c7b-85eb-f85f88e83cce', 'Entrada'), ('15fdeb65-f005-4af2-bce3-b65007b2044a', 'Saída'),
    ('0570cc01-35b1-4060-a64b-dc047fcb5276', 'Saída para pausa'), ('e1129b5a-e175-4e50-8a4c-01a4f89d5a53', 'Entrada de pausa'),
    ('efbee471-0088-4938-b963-2d3ef7b63a55', 'Entrada horas extra'), ('537680e4-965b-4464-a75d-9571fca36bb5', 'Saída horas extra'),
    ('cb510854-54bf-48b0-b406-f67efcfb4243', 'Saída para serviço externo'), ('84d060d0-e5a8-45f9-b867-5f3553d9418c', 'Início de tarefa'),
    ('c7d29c98-20a2-4316-8604-1270242acd99', 'Fim de tarefa');
INSERT INTO Devices (idDevices, name, type) VALUES ('1b427d1e-48e0-43b4-b960-30020af78eaa', 'Software', NULL);
INSERT INTO Doors (idDoors, name) VALUES ('1fe88d71-2e73-4b37-a992-d3e954dc214e', 'Porta');
INSERT INTO Reasons (idReasons, name) VALUES ('64696ecc-4ffd-4e76-b646-67b947444cbb', 'Falta'), ('de0032ab-357b-42e9-9188-d61592dbe2c5', 'Atraso'), ('64696ecc-4ffd-4e76-b646-67b947444cbe', 'Saída antecipada'),
    ('5550d629-5eb2-4fd6-8a2e-590f7653289c', 'Falta mensal'), ('ecc9338f-64ed-4ce0-84df-4be195cd4757', 'Bolsa de horas'),
    ('28e78659-e182-484f-9a16-3db0aaffd012', 'Horas extra para a bolsa de horas');
INSERT INTO City (idCity, name) VALUES ('459b245b-cbfc-4dda-85a0-88709565884e', 'Sem cidade');
INSERT INTO AcademicDegree (idAcademicDegree, name, description) VALUES ('b6076a1f-f6ae-45d4-bf3d-9f5077c37a2d', 'Sem habilitações', '');
INSERT INTO TaskManagementProfile (idTaskManagementProfile, name) VALUES ('4a4ba34f-3395-4544-843c-db227dd9c1fb', 'SGM');
