using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using time.track.logic.Dtos;

namespace time.track.logic {
    public partial class Core {

        private readonly Logic _logic;

        public Core(Logic logic)
        {
            _logic = logic;
        }

        #region [Core Schedule]
        private int idCoreSchedulesCount = 0;


        #region [Movement]

        #region [Verify And Add Moviment]
        /// <summary>
        /// Verifies if movements already exist in the db within the configured time between movements before inserting
        /// </summary>
        public MovementDto CheckMovementToAdd(DateTime date, Guid idEmployees, Guid? movimentType = null, Guid? device = null, string photo = "", bool ignored = false,
            bool manuallyClassified = false, string justification = "", Guid? idUser = null,
            string workCode = "0", int aprovmentLevel = 1, Guid? idUserJust = null, string justificationObs = "",
            int insertType = 0, double latitude = 0, double longitude = 0, int automaticInOut = 0, bool approved = true,
            string infoString = "", Guid? idDoor = null, Guid? idMovimentsDirection = null, int doorID = -1,
            bool isTimeMoviment = true, bool isAccessMoviment = false, bool approvedBySuperior = true, int eventType = -1,
            string descriptionA = "", string descriptionB = "", string descriptionC = "", string descriptionD = "",
            string descriptionE = "", bool ignoreToBreakTime = false, string streetName = "", bool sentToEticadata = false,
            Guid? idZones = null, bool driveMovement = false, bool exported = false, Guid? idTaskManagement = null)
        {

            var movementsInServer = _logic.Datatabase.GetMovementListDto(new() { idEmployees }, date.AddMinutes(-_logic.Parameters.ParametersDto.TimeBetweenMovs) , date.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenMovs),true);
            if (movementsInServer != null && movementsInServer.Count > 0)
            {
                Shared.Log.Info((_logic.UseCloud ? _logic.ClientId + " " : "") + "already exists movements on parameter timebetweenmovs ");
                return null;
            }

            var movement = AddMovementDto(date, idEmployees, movimentType, device, photo, ignored, manuallyClassified, justification, idUser, workCode,
                aprovmentLevel, idUserJust, justificationObs, insertType, latitude, longitude, automaticInOut, approved,
                infoString, idDoor, idMovimentsDirection, doorID, isTimeMoviment, isAccessMoviment, approvedBySuperior, eventType,
                descriptionA, descriptionB, descriptionC, descriptionD, descriptionE, ignoreToBreakTime,
                streetName, sentToEticadata, idZones, driveMovement, exported, idTaskManagement);
            if (movement != null)
            {
                var schedule = GetSchedulesDictionary(idEmployees, date.Date.AddDays(-1), date.Date, false).Values.Last(x => x.StartOfDay <= date);
                CheckMovementsParametersDto(_logic.Datatabase.GetMovementListDto(new() { idEmployees }, schedule.StartOfDay, schedule.EndOfDay, false), movement, schedule);
            }
            return movement;
        }

        /// <summary>
        /// This function adds a movement if no duplicate exists for the employee at that date
        /// </summary>
        public MovementDto AddMovementDto(DateTime date, Guid idEmployees, Guid? movimentType = null, Guid? device = null, string photo = "", bool ignored = false,
            bool manuallyClassified = false, string justification = "", Guid? idUser = null,
            string workCode = "0", int aprovmentLevel = 1, Guid? idUserJust = null, string justificationObs = "",
            int insertType = 0, double latitude = 0, double longitude = 0, int automaticInOut = 0, bool approved = true,
            string infoString = "", Guid? idDoor = null, Guid? idMovimentsDirection = null, int doorID = -1, bool isTimeMoviment = true,
            bool isAccessMoviment = false, bool approvedBySuperior = true, int eventType = -1,
            string descriptionA = "", string descriptionB = "", string descriptionC = "", string descriptionD = "", string descriptionE = "",
            bool ignoreToBreakTime = false, string streetName = "", bool sentToEticadata = false,
            Guid? idZones = null, bool driveMovement = false, bool exported = false, Guid? idTaskManagement = null)
        {
            var existingMovement = _logic.Datatabase.GetDuplicatedMovementDto(idEmployees, date);
            if (existingMovement == null)
            {
                if (idTaskManagement == null && (!int.TryParse(workCode, out int i) || i > 10))
                {
                    var taskManagement = _logic.Datatabase.GetTaskManagementDtoByCode(workCode);
                    if (taskManagement != null)
                        idTaskManagement = taskManagement.IdTaskManagement;
                }

                var move = new MovementDto
                {
                    IdEmployee = idEmployees,
                    Day = date.Day,
                    Month = date.Month,
                    Year = date.Year,
                    Date = date,
                    MovimentType = movimentType ?? Oids.idMovimentsTypeEntryWork,
                    Device = device ?? Oids.idDevices,
                    Photo = photo,
                    Ignored = ignored,
                    ManualyClassified = manuallyClassified,
                    Justification = justification,
                    IdUser = idUser ?? Oids.idUsers,
                    WorkCode = workCode,
                    AprovmentLevel = aprovmentLevel,
                    IdUserJust = idUserJust,
                    JustificationObs = justificationObs,
                    InsertType = insertType,
                    Latitude = latitude,
                    Longitude = longitude,
                    AutomaticInOut = automaticInOut,
                    Approved = approved,
                    InfoString = infoString,
                    IdDoor = idDoor ?? Oids.idDoors,
                    IdMovimentsDirection = idMovimentsDirection ?? Oids.idMovimentsDirectionEntryExit,
                    DoorID = doorID,
                    IsTimeMoviment = isTimeMoviment,
                    IsAccessMoviment = isAccessMoviment,
                    ApprovedBySuperior = approvedBySuperior,
                    EventType = eventType,
                    DescriptionA = descriptionA,
                    DescriptionB = descriptionB,
                    DescriptionC = descriptionC,
                    DescriptionD = descriptionD,
                    DescriptionE = descriptionE,
                    IgnoreToBreakTime = ignoreToBreakTime,
                    StreetName = streetName,
                    SentToEticadata = sentToEticadata,
                    IdZones = idZones,
                    DriveMovement = driveMovement,
                    Exported = exported,
                    idTaskManagement = idTaskManagement ?? Guid.Empty
                };

                return _logic.Datatabase.AddMovementDto(move) ? move : null;
            }

            return null;
        }

        #endregion

        #region [Absence]
        public AbsenceDto AddAbsence(Guid idEmployees, Guid idReasons, DateTime date, DateTime startDate, DateTime endDate, TimeSpan ts,
            string comments = "", bool approved = true, bool setBySoftware = false, string justify = "", bool approvedBySuperior = true,
            string absenceJustificationPath = "")
        {
            var absenceToAdd = new AbsenceDto()
            {
                IdEmployees = idEmployees,
                DateOfProccess = date,
                StartDate = startDate,
                EndDate = endDate,
                Reason = idReasons,
                Comments = comments,
                Approved = approved,
                Hours = ts.Hours,
                Minutes = ts.Minutes,
                ApprovedBySuperior = approvedBySuperior,
                SetBySoftware = setBySoftware,
                Justify = justify
            };

            if (_logic.Datatabase.AddAbsenceDto(absenceToAdd))
            {
                _logic.DbMethods.AddEmployeesAbsences(idEmployees.ToString(), absenceToAdd.IdAbsences.ToString());

                if (absenceJustificationPath != "")
                {
                    try
                    {
                        var pathList = absenceJustificationPath.Split(';');

                        foreach (var path in pathList)
                        {
                            if (File.Exists(path))
                            {
                                FileStream fileStream = new FileStream(path, FileMode.Open);
                                var fileBytes = new byte[fileStream.Length];
                                fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                                fileStream.Close();

                                AbsencesJustificationDto absencesJustificationDto = new()
                                {
                                    IdAbsences = absenceToAdd.IdAbsences,
                                    IdEmployees = absenceToAdd.IdEmployees,
                                    JustificationName = Path.GetFileName(path),
                                    JustificationBytes = fileBytes
                                };

                                _logic.Datatabase.AddAbsencesJustificationDto(absencesJustificationDto);

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var metodo = MethodBase.GetCurrentMethod().Name;
                        var log = (_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Error on " + metodo + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
                        Shared.Log.Error(log, ex);
                    }
                }

                return absenceToAdd;
            }

            return null;
        }

        public AbsenceDto UpdateAbsence(Guid idAbsences, Guid idEmployees, Guid idReasons, DateTime date, DateTime startDate, DateTime endDate, TimeSpan ts,
            string comments = "", bool approved = true, bool setBySoftware = false, string justify = "", bool approvedBySuperior = true, string absenceJustificationPath = "")
        {
            var absenceToUpdate = _logic.Datatabase.GetAbsenceDto(idAbsences);

            if (absenceToUpdate != null)
            {
                absenceToUpdate.IdEmployees = idEmployees;
                absenceToUpdate.DateOfProccess = date;
                absenceToUpdate.StartDate = startDate;
                absenceToUpdate.EndDate = endDate;
                absenceToUpdate.Reason = idReasons;
                absenceToUpdate.Comments = comments;
                absenceToUpdate.Approved = approved;
                absenceToUpdate.Hours = ts.Hours;
                absenceToUpdate.Minutes = ts.Minutes;
                absenceToUpdate.ApprovedBySuperior = approvedBySuperior;
                absenceToUpdate.SetBySoftware = setBySoftware;
                absenceToUpdate.Justify = justify;

                if (_logic.Datatabase.UpdateAbsenceDto(absenceToUpdate))
                {
                    if (absenceJustificationPath != "")
                    {
                        try
                        {
                            var pathList = absenceJustificationPath.Split(';');

                            foreach (var path in pathList)
                            {
                                if (File.Exists(path))
                                {
                                    FileStream fileStream = new(path, FileMode.Open);
                                    var fileBytes = new byte[fileStream.Length];
                                    fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                                    fileStream.Close();

                                    AbsencesJustificationDto absencesJustificationDto = new()
                                    {
                                        IdAbsences = absenceToUpdate.IdAbsences,
                                        IdEmployees = absenceToUpdate.IdEmployees,
                                        JustificationName = Path.GetFileName(path),
                                        JustificationBytes = fileBytes
                                    };

                                    _logic.Datatabase.AddAbsencesJustificationDto(absencesJustificationDto);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            var metodo = MethodBase.GetCurrentMethod().Name;
                            var log = (_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Error on " + metodo + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
                            Shared.Log.Error(log, ex);
                        }
                    }

                    return absenceToUpdate;
                }
            }

            return null;
        }

        #endregion

        #region [Check Parameters movements]

        /// <summary>
        /// Check Parameters movements 
        /// Automatic beginning of work 
        /// Automatic close task
        /// </summary>
        public void CheckMovementsParametersDto(List<MovementDto> movementsOfDay, MovementDto movement, ScheduleDto schedule)
        {
            try
            {
                Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "CheckMovementsParametersDto");

                if (_logic.Parameters.ParametersDto.AutomaticStartAssiduity)
                {
                    if (SharedUtils.IsWorkCodeMovement(movement.WorkCode))
                    {
                        List<MovementDto> entriesWork = movementsOfDay.Where(x =>
                        {
                            if (x.idTaskManagement != Guid.Empty)
                            {
                                if (!int.TryParse(x.WorkCode, out int workCode) || workCode < 0 || workCode > 10) return false;
                            }
                            return x.Date >= schedule.StartOfDay && x.Date < movement.Date;
                        }).ToList();

                        if (entriesWork != null && entriesWork.Count == 0)
                        {
                            List<MovementDto> lastMovements = movementsOfDay.Where(x =>
                            {
                                if (int.TryParse(x.WorkCode, out int i))
                                    if (i <= 10) return false;

                                return x.Date >= schedule.StartOfDay && x.Date < movement.Date;
                            }).ToList();

                            if (lastMovements != null && lastMovements.Count == 0)
                            {
                                AddMovementDto(movement.Date.AddSeconds(-1), movement.IdEmployee, null, null, "", false, true, "Inicio de assiduidade automático",
                                    null, "0", 1, null, "", 0, movement.Latitude, movement.Longitude, 0, true, "", null, null, -1, true, false,
                                    true, -1, "", "", "", "", "", false, "", false, null, false, false, null);
                            }
                        }
                        else
                        {
                            MovementDto lastWorkMovement = entriesWork[entriesWork.Count - 1];
                            if (SharedUtils.IsExitMovement(lastWorkMovement.MovimentType))
                            {
                                var lastMovimentDate = lastWorkMovement.Date;
                                List<MovementDto> lastMovements = movementsOfDay.Where(x =>
                                {
                                    if (int.TryParse(x.WorkCode, out int i))
                                        if (i <= 10) return false;
                                    return x.Date > lastMovimentDate && x.Date < movement.Date;
                                }).ToList();

                                if (lastMovements != null && lastMovements.Count == 0)
                                {
                                    AddMovementDto(movement.Date.AddSeconds(-1), movement.IdEmployee, null, null, "", false, true, "Inicio de assiduidade automático",
                                        null, "0", 1, null, "", 0, movement.Latitude, movement.Longitude, 0, true, "", null, null, -1, true, false,
                                        true, -1, "", "", "", "", "", false, "", false, null, false, false, null);
                                }
                            }
                        }
                    }
                }

                if (_logic.Parameters.ParametersDto.AutomaticCloseTask)
                {
                    if (!SharedUtils.IsWorkCodeMovement(movement.WorkCode))
                    {
                        var deviceTimeConfig = _logic.AuxiliarTables.Devices.Where(x => x.IdDevices == movement.Device).FirstOrDefault();
                        if (deviceTimeConfig != null && deviceTimeConfig.IsTimeDevice)
                        {
                            var lastMovementOpenedTask = movementsOfDay.Where(m => m.DateAdd < movement.Date).LastOrDefault();
                            if (lastMovementOpenedTask != null)
                            {
                                if (lastMovementOpenedTask.MovimentType == Oids.idMovimentsTypeExitToExteriorWork ||
                                    lastMovementOpenedTask.MovimentType == Oids.idMovimentsTypeTaskStart)
                                {
                                    Shared.Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Last employee moviment is entry task, forgot to close task. Automatic close");

                                    AddMovementDto(movement.Date.AddSeconds(-1), movement.IdEmployee, Oids.idMovimentsTypeTaskStop, null, "", false, true, "Fecho de tarefa automático com movimento de assiduidade",
                                        null, lastMovementOpenedTask.WorkCode, 1, null, "", 0, movement.Latitude, movement.Longitude, 0, true, "", null, null, -1, true,
                                        false, true, -1, "", "", "", "", "", false, "", false, null, false, false, null);
                                }
                            }

                            var tasksOnGoingList = _logic.Datatabase.GetTaskManagementEmployeeOrMachineMovementListDtoToClose([movement.IdEmployee], schedule.StartOfDay, schedule.EndOfDay);
                            if (tasksOnGoingList != null)
                            {
                                foreach (var ct in tasksOnGoingList)
                                {
                                    ct.EndDate = movement.Date.AddSeconds(-1);
                                    ct.Done = true;
                                    ct.OnBreak = false;
                                    ct.IdEmployeesThatFinished = ct.IdEmployees;

                                    _logic.Datatabase.UpdateTaskManagementEmployeeOrMachineMovementDto(ct);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var metodo = MethodBase.GetCurrentMethod().Name;
                var log = (_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Error on " + metodo + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
                Shared.Log.Error(log, ex);
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
