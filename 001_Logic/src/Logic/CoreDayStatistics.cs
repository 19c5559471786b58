/*
 * Builds and classifies one day's attendance picture for the Core class. LoadDateSchedulesInfo
 * turns the schedule and profile rows of a date into CoreSchedules entries. Each entry holds the
 * employees expected on that schedule and, for schedules not flagged isento, six timed
 * CoreOperations marking the entry and exit moments and their tolerance windows. Employees whose
 * schedule changes from that date are moved under their idScheduleBefore schedule.
 * LoadEmployeesInfoBasedOnTheLastMovs then reads each employee's latest movement to sort ids into
 * caller-owned lists, and addStatisticsToDB writes those lists as the statistics row for the
 * current day. The absence, expected-hours and break-discounted duration helpers query the
 * database through _logic.DbMethods, and entry ids come from the shared idCoreSchedulesCount
 * counter.
 */
using System;
using System.Collections;
using System.Data;
using time.track.utils.Shared;

namespace time.track.logic
{
    /// <summary>
    ///     This class represents the aplication core.
    ///     The purpos of this class is to manage all employee movments and calculate the application statistics.
    /// </summary>
    public partial class Core
    {
        /// <summary>
        ///     This method adds a given dates Schedules info to an existing DaysInformation value.
        /// </summary>
        /// <param name="dateSchedulesProfiles"></param>
        /// <param name="res">Days information to wich we want to append the new info.</param>
        /// <param name="data">Date of that day.</param>
        /// <returns>A new DaysInformation value that contains the new date added info.</returns>
        public DaysInformation LoadDateSchedulesInfo(DataTable dateSchedulesProfiles, DaysInformation res, DateTime data)
        {
            // Maps an idScheduleBefore value, as a string key, to an ArrayList of employee ids
            // whose schedule changes from res.Date. These employees are pulled out of the schedule
            // being processed and attached only after every row has been handled, so the target
            // can be an entry created later in the loop or one already present in res.
            Hashtable employeesToReassignSchedule = new Hashtable();
            //Loop all the schedules of that day
            for (int j = 0; j < dateSchedulesProfiles.Rows.Count; j++)
            {
                // Each row pairs a schedule with a profile; the same schedule can appear on
                // several rows, and each qualifying row yields its own CoreSchedules entry in this
                // first loop.
                string idSchedule = dateSchedulesProfiles.Rows[j]["idSchedule"].ToString();

                // Rows pointing at Oids.idSchedules produce no entry at all, so that profile's
                // employees are not added to res through this row.
                if(idSchedule == Oids.idSchedules.ToString())
                    continue; //Se o horário é o default, então nao tem de se carregar a info

                // Defaults to false and stays false when the column is missing or can't be
                // converted, because the exception is swallowed. The value only changes how
                // absences are looked up for this profile's employees.
                bool isento = false;
                try
                {
                    isento = Convert.ToBoolean(dateSchedulesProfiles.Rows[j]["isento"]);
                }
                catch
                {
                    //Provavelmente as configurações não estão actualizadas com esse campo. então, nao fazer nada...
                }

                // Profile employees are fetched for the logged-in user and for the date passed as
                // data, while every other lookup below uses res.Date; the two differ only if the
                // caller passes different days.
                string idProfile = dateSchedulesProfiles.Rows[j]["idProfile"].ToString();
                //Get the employees that have that profile
                DataTable employees = _logic.DbMethods.GetAllProfileEmployees(idProfile, _logic.EmployeeDetails.User.IdUsers.ToString(), data);

                // A null table skips the row entirely; an empty one yields an empty list below and
                // therefore no entry.
                if (employees != null)
                {
                    //Se um funcionário estiver ausente então não aparece a aviso de tardio e faltoso
                    ArrayList employeesWithoutAbsences = RemoveEmployeesOnAbsencesOrOnVacations(employees, res.Date, isento);
                    // The loop walks the copy while removing from the original, since the original
                    // is the list that ends up in the CoreSchedules entry; removing from an
                    // ArrayList while indexing it forward would skip the element after each
                    // removal.
                    ArrayList employeesWithoutAbsencesClone = (ArrayList) employeesWithoutAbsences.Clone(); //nao pode ser enumerado e alterado
                    for(int c = 0; c < employeesWithoutAbsencesClone.Count; c++)
                    {
                        // Any returned row means the employee's schedule changes from res.Date;
                        // only the first row's idScheduleBefore is used, even when several rows
                        // come back.
                        DataTable scheduleNextDayEmployee = _logic.DbMethods.GetEmployeeScheduleChangeFromDate(employeesWithoutAbsencesClone[c].ToString(), res.Date);
                        if(scheduleNextDayEmployee != null && scheduleNextDayEmployee.Rows.Count > 0)
                        {
                            //o horário do funcionário mudou já não pertence a este horário, guardar para prox dia
                            employeesWithoutAbsences.Remove(employeesWithoutAbsencesClone[c]);
                            string idScheduleSwitchNextDay = scheduleNextDayEmployee.Rows[0]["idScheduleBefore"].ToString();
                            // A missing key reads as null from a Hashtable, so the first employee
                            // for a schedule creates its list and later ones append to it; storing
                            // the same list object back on the else branch leaves the table
                            // unchanged.
                            if(employeesToReassignSchedule[idScheduleSwitchNextDay] == null)
                            {
                                ArrayList la = new() { employeesWithoutAbsencesClone[c].ToString() };
                                employeesToReassignSchedule.Add(idScheduleSwitchNextDay, la);
                            }
                            else
                            {
                                ArrayList la = (ArrayList)employeesToReassignSchedule[idScheduleSwitchNextDay];
                                la.Add(employeesWithoutAbsencesClone[c].ToString());
                                employeesToReassignSchedule[idScheduleSwitchNextDay] = la;
                            }
                        }
                    }

                    // If every employee was absent, on vacation or moved to another schedule, no
                    // CoreSchedules is created and the counter is not advanced.
                    if (employeesWithoutAbsences.Count > 0)
                    {
                        // Incremented before use, so the new entry's id is one more than the
                        // counter's previous value, and every operation built below carries that
                        // same id.
                        idCoreSchedulesCount++;
                        // The entry is created before the schedule details are known and is added
                        // to res at the end of this block even when they can't be loaded, in which
                        // case Schedule, Breaks and Operations are left as the constructor sets
                        // them.
                        CoreSchedules cs = new CoreSchedules(idCoreSchedulesCount, res.Date, idSchedule, employeesWithoutAbsences);

                        //Load schedule info
                        DataTable s = _logic.DbMethods.GetSchedule(idSchedule);
                        // Null means the lookup failed and zero rows means the schedule no longer
                        // exists; both cases are only logged.
                        if(s != null)
                        {
                            if(s.Rows.Count > 0)
                            {
                                cs.Schedule = s;
                                // Breaks are loaded even for isento schedules; only Operations
                                // depends on that flag.
                                cs.Breaks = _logic.DbMethods.getSchedulesBreaks(idSchedule);
                                ArrayList operations = new ArrayList();
                                // A schedule flagged isento gets an empty Operations list: no
                                // entry or exit moments and no tolerance windows are generated for
                                // it.
                                if (!Convert.ToBoolean(s.Rows[0]["isento"]))
                                {
                                    //Entrada
                                    DateTime exitEntrance = Convert.ToDateTime(s.Rows[0]["entryHour"]);
                                    // Only the time of day is taken from entryHour; the calendar
                                    // date comes from res.Date, so the operation lands on the day
                                    // being loaded.
                                    DateTime exitEntrance_ = new(res.Date.Year, res.Date.Month, res.Date.Day, exitEntrance.Hour, exitEntrance.Minute, exitEntrance.Second);
                                    CoreOperations exit_e = new(exitEntrance_, 0, idCoreSchedulesCount)
                                    {
                                        Alarm = true //Tem de disparar alarme no momento de entrada
                                    };
                                    operations.Add(exit_e);

                                    DateTime startEntranceLowerLimit = Convert.ToDateTime(s.Rows[0]["startEntryHour"]);
                                    DateTime startEntranceLowerLimit_ = exitEntrance_;
                                    // startEntryHour is used as a duration, not a clock time: its
                                    // hours, minutes and seconds are subtracted from the entry
                                    // moment. With entryHour 09:00 and startEntryHour 00:30 the
                                    // window opens at 08:30; with entryHour 00:10 the same offset
                                    // gives 23:40 on the previous day.
                                    startEntranceLowerLimit_ = startEntranceLowerLimit_.AddHours(-startEntranceLowerLimit.Hour);
                                    startEntranceLowerLimit_ = startEntranceLowerLimit_.AddMinutes(-startEntranceLowerLimit.Minute);
                                    startEntranceLowerLimit_ = startEntranceLowerLimit_.AddSeconds(-startEntranceLowerLimit.Second);
                                    CoreOperations startIn = new(startEntranceLowerLimit_, Operation.OpOut, idCoreSchedulesCount);
                                    operations.Add(startIn);

                                    DateTime stopEntranceUpperLimit = Convert.ToDateTime(s.Rows[0]["stopEntryHour"]);
                                    DateTime stopEntranceUpperLimit_ = exitEntrance_;
                                    // stopEntryHour is likewise added as an offset: entryHour
                                    // 09:00 with stopEntryHour 00:15 closes the entry window at
                                    // 09:15. An offset of a day or more can't be expressed,
                                    // because a DateTime time of day stays below 24 hours.
                                    stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddHours(stopEntranceUpperLimit.Hour);
                                    stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddMinutes(stopEntranceUpperLimit.Minute);
                                    stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddSeconds(stopEntranceUpperLimit.Second);
                                    // Of the six operations, only this one at the end of the entry
                                    // window carries the employee list.
                                    CoreOperations stopIn = new(stopEntranceUpperLimit_, 1, idCoreSchedulesCount)
                                    {
                                        Employees = employeesWithoutAbsences // se é saida os beneficiários são todos
                                    };
                                    operations.Add(stopIn);

                                    //Saida
                                    DateTime exitExit = Convert.ToDateTime(s.Rows[0]["exitHour"]);
                                    // Built like the entry moment, from exitHour on res.Date; an
                                    // exitHour earlier than entryHour still lands on the same
                                    // date, not the next one.
                                    DateTime exitExit_ = new(res.Date.Year, res.Date.Month, res.Date.Day, exitExit.Hour, exitExit.Minute, exitExit.Second);
                                    CoreOperations exit_o = new(exitExit_, 0, idCoreSchedulesCount) //Tem de disparar alarme no momento de saida
                                    {
                                        Alarm = true
                                    };
                                    operations.Add(exit_o);

                                    DateTime startExitLowerLimit = Convert.ToDateTime(s.Rows[0]["startExitHour"]);
                                    DateTime startExitLowerLimit_ = exitExit_;
                                    // startExitHour is subtracted from the exit moment: exitHour
                                    // 18:00 with 01:00 opens the exit window at 17:00.
                                    startExitLowerLimit_ = startExitLowerLimit_.AddHours(-startExitLowerLimit.Hour);
                                    startExitLowerLimit_ = startExitLowerLimit_.AddMinutes(-startExitLowerLimit.Minute);
                                    startExitLowerLimit_ = startExitLowerLimit_.AddSeconds(-startExitLowerLimit.Second);
                                    CoreOperations startExit = new(startExitLowerLimit_, 0, idCoreSchedulesCount);
                                    operations.Add(startExit);

                                    DateTime stopExitUpperLimit = Convert.ToDateTime(s.Rows[0]["stopExitHour"]);
                                    DateTime stopExitUpperLimit_ = exitExit_;
                                    // stopExitHour is added to the exit moment: exitHour 18:00
                                    // with 00:30 closes the exit window at 18:30.
                                    stopExitUpperLimit_ = stopExitUpperLimit_.AddHours(stopExitUpperLimit.Hour);
                                    stopExitUpperLimit_ = stopExitUpperLimit_.AddMinutes(stopExitUpperLimit.Minute);
                                    stopExitUpperLimit_ = stopExitUpperLimit_.AddSeconds(stopExitUpperLimit.Second);
                                    CoreOperations stopExit = new(stopExitUpperLimit_, Operation.OpAb, idCoreSchedulesCount);
                                    operations.Add(stopExit);
                                }
                                // Order within the list is entry moment, entry-window start,
                                // entry-window end, then the same three for the exit.
                                cs.Operations = operations;
                            }
                            else
                            {
                                Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "ApplicationCore - schedule(" + idSchedule + ") details are removed.");
                            }
                        }
                        else
                        {
                            Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "ApplicationCore - Error finding schedule(" + idSchedule + ") details.");
                        }

                        res.CoreSchedules.Add(cs);
                    }
                }
            }

            // Runs once after all rows, so moved employees can join an entry created earlier in
            // this call or one already present in res from a previous call.
            if (employeesToReassignSchedule.Keys.Count > 0)
            {
                foreach(object idScheduleObj in employeesToReassignSchedule.Keys)
                {
                    bool processed = false;
                    string idSchedule = idScheduleObj.ToString();
                    ArrayList empls = (ArrayList)employeesToReassignSchedule[idScheduleObj];
                    // Only the first entry with a matching IdSchedule receives the moved
                    // employees; if several entries share that schedule, the others are untouched.
                    foreach(CoreSchedules scheduleCore in res.CoreSchedules)
                    {
                        if (scheduleCore.IdSchedule == idSchedule)
                        {
                            processed = true;
                            // Ids are appended without a duplicate check, so an employee already
                            // listed on that entry would appear twice.
                            scheduleCore.Employees.AddRange(empls);
                            break;
                        }
                    }

                    // With no matching entry, a new CoreSchedules is built for the previous
                    // schedule through the same steps as in the first loop, using the moved
                    // employees as its list.
                    if (!processed)
                    {
                        idCoreSchedulesCount++;
                        CoreSchedules cs = new CoreSchedules(idCoreSchedulesCount, res.Date, idSchedule, empls);

                        //Load schedule info
                        DataTable s = _logic.DbMethods.GetSchedule(idSchedule);
                        if (s != null)
                        {
                            if (s.Rows.Count > 0)
                            {
                                cs.Schedule = s;
                                cs.Breaks = _logic.DbMethods.getSchedulesBreaks(idSchedule);
                                ArrayList operations = new ArrayList();
                                if (!Convert.ToBoolean(s.Rows[0]["isento"]))
                                {
                                    //Entrada
                                    DateTime exitEntrance = Convert.ToDateTime(s.Rows[0]["entryHour"]);
                                    DateTime exitEntrance_ = new(res.Date.Year, res.Date.Month, res.Date.Day, exitEntrance.Hour, exitEntrance.Minute, exitEntrance.Second);
                                    CoreOperations exit_e = new(exitEntrance_, 0, idCoreSchedulesCount)
                                    {
                                        Alarm = true //Tem de disparar alarme no momento de entrada
                                    };
                                    operations.Add(exit_e);

                                    DateTime startEntranceLowerLimit = Convert.ToDateTime(s.Rows[0]["startEntryHour"]);
                                    DateTime startEntranceLowerLimit_ = exitEntrance_;
                                    startEntranceLowerLimit_ = startEntranceLowerLimit_.AddHours(-startEntranceLowerLimit.Hour);
                                    startEntranceLowerLimit_ = startEntranceLowerLimit_.AddMinutes(-startEntranceLowerLimit.Minute);
                                    startEntranceLowerLimit_ = startEntranceLowerLimit_.AddSeconds(-startEntranceLowerLimit.Second);
                                    CoreOperations startIn = new(startEntranceLowerLimit_, 0, idCoreSchedulesCount);
                                    operations.Add(startIn);

                                    DateTime stopEntranceUpperLimit = Convert.ToDateTime(s.Rows[0]["stopEntryHour"]);
                                    DateTime stopEntranceUpperLimit_ = exitEntrance_;
                                    stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddHours(stopEntranceUpperLimit.Hour);
                                    stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddMinutes(stopEntranceUpperLimit.Minute);
                                    stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddSeconds(stopEntranceUpperLimit.Second);
                                    // Here the end-of-entry-window operation carries only the
                                    // moved employees.
                                    CoreOperations stopIn = new(stopEntranceUpperLimit_, 1, idCoreSchedulesCount)
                                    {
                                        Employees = empls // se é saida os beneficiários são todos
                                    };
                                    operations.Add(stopIn);

                                    //Saida
                                    DateTime exitExit = Convert.ToDateTime(s.Rows[0]["exitHour"]);
                                    DateTime exitExit_ = new(res.Date.Year, res.Date.Month, res.Date.Day, exitExit.Hour, exitExit.Minute, exitExit.Second);
                                    CoreOperations exit_o = new(exitExit_, 0, idCoreSchedulesCount) //Tem de disparar alarme no momento de saida
                                    {
                                        Alarm = true
                                    };
                                    operations.Add(exit_o);

                                    DateTime startExitLowerLimit = Convert.ToDateTime(s.Rows[0]["startExitHour"]);
                                    DateTime startExitLowerLimit_ = exitExit_;
                                    startExitLowerLimit_ = startExitLowerLimit_.AddHours(-startExitLowerLimit.Hour);
                                    startExitLowerLimit_ = startExitLowerLimit_.AddMinutes(-startExitLowerLimit.Minute);
                                    startExitLowerLimit_ = startExitLowerLimit_.AddSeconds(-startExitLowerLimit.Second);
                                    CoreOperations startExit = new(startExitLowerLimit_, 0, idCoreSchedulesCount);
                                    operations.Add(startExit);

                                    DateTime stopExitUpperLimit = Convert.ToDateTime(s.Rows[0]["stopExitHour"]);
                                    DateTime stopExitUpperLimit_ = exitExit_;
                                    stopExitUpperLimit_ = stopExitUpperLimit_.AddHours(stopExitUpperLimit.Hour);
                                    stopExitUpperLimit_ = stopExitUpperLimit_.AddMinutes(stopExitUpperLimit.Minute);
                                    stopExitUpperLimit_ = stopExitUpperLimit_.AddSeconds(stopExitUpperLimit.Second);
                                    CoreOperations stopExit = new(stopExitUpperLimit_, Operation.OpAb, idCoreSchedulesCount);
                                    operations.Add(stopExit);
                                }
                                cs.Operations = operations;
                            }
                            else
                            {
                                Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "ApplicationCore - schedule(" + idSchedule + ") details are removed.");
                            }
                        }
                        else
                        {
                            Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "ApplicationCore - Error finding schedule(" + idSchedule + ") details.");
                        }
                        // As in the first loop, the entry is added even when its schedule details
                        // couldn't be loaded.
                        res.CoreSchedules.Add(cs);
                    }
                }
            }
            // Returns res after its CoreSchedules list has been extended by both phases.
            return res;
        }

        /// <summary>
        ///     This method adds the daily statistcs to the database.
        /// </summary>
        /// <param name="EmployeesIN"></param>
        /// <param name="EmployeesLATE"></param>
        /// <param name="EmployeesLATEOUT"></param>
        /// <param name="EmployeesFAULTS"></param>
        /// <param name="EmployeesONBREAK"></param>
        /// <param name="EmployeesVACANCIES"></param>
        /// <param name="EmployeesABCENSES"></param>
        /// <param name="EmployeesEXTRAHOURS"></param>
        /// <param name="strConnectedDevices"></param>
        /// <param name="EmployeesOthers"></param>
        public void addStatisticsToDB(ArrayList EmployeesIN, ArrayList EmployeesLATE, ArrayList EmployeesLATEOUT,
            ArrayList EmployeesFAULTS, ArrayList EmployeesONBREAK, ArrayList EmployeesVACANCIES,
            ArrayList EmployeesABCENSES, ArrayList EmployeesEXTRAHOURS, string strConnectedDevices, ArrayList EmployeesOthers)
        {
            //Converter em strings
            string strEmployeesIN = Utils.putIdEmployessOnString(EmployeesIN);
            // Each list is flattened into one string by Utils.putIdEmployessOnString, the form the
            // statistics columns take; the connected-devices value arrives as a string and is
            // passed through unchanged.
            string strEmployeesLATE = Utils.putIdEmployessOnString(EmployeesLATE);
            string strEmployeesLATEOUT = Utils.putIdEmployessOnString(EmployeesLATEOUT);
            string strEmployeesFAULTS = Utils.putIdEmployessOnString(EmployeesFAULTS);
            string strEmployeesONBREAK = Utils.putIdEmployessOnString(EmployeesONBREAK);
            string strEmployeesVACANCIES = Utils.putIdEmployessOnString(EmployeesVACANCIES);
            string strEmployeesABCENSES = Utils.putIdEmployessOnString(EmployeesABCENSES);
            string strEmployeesEXTRAHOURS = Utils.putIdEmployessOnString(EmployeesEXTRAHOURS);
            string strEmployeesOthers = Utils.putIdEmployessOnString(EmployeesOthers);

            //obter se já existe um estatistica para hoje
            DataTable statisticsDataTable = _logic.DbMethods.GetStatisticsFromDate(DateTime.Now);

            // A null result from a failed lookup and an empty result are treated alike, so both
            // lead to an insert. Otherwise only the first returned row is updated. DateTime.Now is
            // read separately for the lookup and for the write.
            if (statisticsDataTable == null || statisticsDataTable.Rows.Count == 0)
            {
                // addStatistic and changeStatistics take the on-break string before the faults
                // string, the reverse of this method's parameter order.
                _logic.DbMethods.addStatistic(DateTime.Now, strEmployeesIN, strEmployeesLATE, strEmployeesLATEOUT,
                            strEmployeesONBREAK, strEmployeesFAULTS, strEmployeesVACANCIES,
                            strEmployeesABCENSES, strEmployeesEXTRAHOURS, strConnectedDevices, strEmployeesOthers);
            }
            else //Já existe no dia de hoje, então, alterar
            {
                string idStatistics = statisticsDataTable.Rows[0]["idStatistics"].ToString();
                _logic.DbMethods.changeStatistics(idStatistics, DateTime.Now, strEmployeesIN, strEmployeesLATE, strEmployeesLATEOUT,
                    strEmployeesONBREAK, strEmployeesFAULTS, strEmployeesVACANCIES,
                    strEmployeesABCENSES, strEmployeesEXTRAHOURS, strConnectedDevices, strEmployeesOthers);
            }
        }

        /// <summary>
        ///     This method loads all the employee related information based on the presented variables.
        /// </summary>
        /// <param name="schedulesUnfinished"></param>
        /// <param name="notStartedSchedulesCoreId"></param>
        /// <param name="dateToday"></param>
        /// <param name="employeesIN"></param>
        /// <param name="employeesLATE"></param>
        /// <param name="employeesLATEOUT"></param>
        /// <param name="employeesONBREAK"></param>
        /// <param name="employeesFAULTS"></param>
        /// <param name="employeesVACANCIES"></param>
        /// <param name="employeesABCENSES"></param>
        /// <param name="employeesEXTRAHOURS"></param>
        /// <param name="employeesOthers"></param>
        public void LoadEmployeesInfoBasedOnTheLastMovs(ArrayList schedulesUnfinished, ArrayList notStartedSchedulesCoreId,
            DateTime dateToday, ref ArrayList employeesIN, ref ArrayList employeesLATE, ref ArrayList employeesLATEOUT,
            ref ArrayList employeesONBREAK, ref ArrayList employeesFAULTS, ref ArrayList employeesVACANCIES,
            ref ArrayList employeesABCENSES, ref ArrayList employeesEXTRAHOURS, ref ArrayList employeesOthers)
        {
            // The full employee table is cached on _logic.Parameters.AllAuxTab the first time it
            // is needed and reused on later calls; it is loaded for the current user, and this
            // method never refreshes it once set.
            if (_logic.Parameters.AllAuxTab.Employees == null)
            {
                _logic.Parameters.AllAuxTab.Employees =
                        _logic.DbMethods.getAllEmployeesDetails(_logic.EmployeeDetails.User.IdUsers.ToString(), false, false);
            }
            
            // Ids are read from the id column as strings and compared with the string ids held in
            // the caller's lists and in each entry's Employees.
            DataTable allEmployees = _logic.Parameters.AllAuxTab.Employees;
            // Working set of ids still to classify; every classification step removes an id first,
            // so each employee is handled in at most one pass, and whatever remains goes to the
            // final loop.
            ArrayList employeesToAdd = new ArrayList();

            //Remover todos os funcionários de férias
            for(int e = 0; e < allEmployees.Rows.Count; e++)
            {
                string idEmployee = allEmployees.Rows[e]["id"].ToString();
                // Vacation ids are excluded up front, so those employees stay only in
                // employeesVACANCIES and are never placed in another list by this method.
                if (!employeesVACANCIES.Contains(idEmployee))
                {
                    employeesToAdd.Add(idEmployee);
                }
            }

            // A copy is iterated because schedulesUnfinished is modified inside the loop, and
            // removing from a list during its own foreach would throw. The removal changes the
            // caller's list, not a local one.
            ArrayList schedulesToCheck = new ArrayList();
            schedulesToCheck.AddRange(schedulesUnfinished);
            foreach (CoreSchedules cs in schedulesToCheck)
            {
                // Entries whose core id appears in notStartedSchedulesCoreId are dropped, so their
                // employees fall through to the final loop instead.
                foreach (int SIdCore in notStartedSchedulesCoreId)
                {
                    if (cs.Id == SIdCore)
                    {
                        schedulesUnfinished.Remove(cs);
                        break;
                    }
                }
            }

            //Verificar a hora que muda de dia
            foreach (CoreSchedules cs in schedulesUnfinished)
            {
                // Entries with an empty schedule table are skipped, and their employees also go to
                // the final loop.
                if (cs.Schedule.Rows.Count > 0)
                {
                    // Midnight of the schedule's day is the fallback when hourToChangeDay is
                    // missing or can't be read.
                    DateTime hourToChangeOfDay = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, 0, 0, 0);
                    try
                    {
                        hourToChangeOfDay = Convert.ToDateTime(cs.Schedule.Rows[0]["hourToChangeDay"]);
                    }
                    catch (Exception ex1)
                    {
                        Log.Error((_logic.UseCloud ? _logic.ClientId : "") + "Error: hourToChangeDay not defined. Use default (00:00)", ex1);
                    }
                    // Only the time of day of hourToChangeDay is kept and placed on the schedule's
                    // date; with 04:00, movements are read from 04:00 on cs.Date, the start of
                    // every movement lookup in this loop.
                    hourToChangeOfDay = new DateTime(cs.Date.Year, cs.Date.Month, cs.Date.Day, hourToChangeOfDay.Hour, hourToChangeOfDay.Minute, hourToChangeOfDay.Second);

                    // Schedules flagged isento have no entry window, so their employees are only
                    // split between present and others and are never reported late.
                    if (Convert.ToBoolean(cs.Schedule.Rows[0]["isento"])) //Caso em que o horário é isento
                    {
                        // When one employee belongs to several schedules, the first schedule in
                        // list order decides, because the id is removed from employeesToAdd on
                        // first use.
                        foreach (string idEmployee in cs.Employees)
                        {
                            //Se a lista de funcionários está vazia então já não há nada a ser feito...
                            if (employeesToAdd.Contains(idEmployee))
                            {
                                employeesToAdd.Remove(idEmployee); //Remove da lista actual para não aparecer na lista outros
                                // processed stays true unless the employee is found present, and
                                // true sends the id to employeesOthers.
                                bool processed = true;
                                //Está em falta?
                                DataTable movs = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, hourToChangeOfDay, DateTime.Now, false);
                                if (movs != null && movs.Rows.Count != 0)
                                {
                                    // The last row is treated as the most recent movement and
                                    // decides the employee's current state.
                                    string movTypeLast = movs.Rows[movs.Rows.Count - 1]["movimentType"].ToString();
                                    //tem de carregar activamente parta caso faça uma saida só no dia seguinte, não pôr isto como ausente inadverticamente
                                    var dateOfLastMovLoadActive = Convert.ToDateTime(movs.Rows[movs.Rows.Count - 1]["date"]);

                                    // Only an entry to work or an entry after a break counts as
                                    // present here; a break or extra-hours movement leaves the
                                    // employee in others.
                                    if (movTypeLast == Oids.idMovimentsTypeEntryWork.ToString() || movTypeLast == Oids.idMovimentsTypeEntryAfterBreak.ToString())
                                    {
                                        // The entry must fall on dateToday's calendar day; an
                                        // entry left open from an earlier day counts as absent and
                                        // the id lands in others.
                                        if (dateOfLastMovLoadActive.Date == dateToday.Date)
                                        {
                                            //está presente
                                            employeesIN.Add(idEmployee);
                                            processed = false;
                                        }
                                    }
                                    //logo está ausente, fica em beneficiarios outros
                                }
                                //Se chegou aqui então está em falta
                                if (processed)
                                {
                                    employeesOthers.Add(idEmployee);
                                }
                            }
                        }
                    }
                    else
                    {
                        //Entrada
                        DateTime exitEntrance = Convert.ToDateTime(cs.Schedule.Rows[0]["entryHour"]);
                        DateTime exitEntrance_ = new(cs.Date.Year, cs.Date.Month, cs.Date.Day, exitEntrance.Hour, exitEntrance.Minute, exitEntrance.Second);

                        // The entry and exit windows are rebuilt with the same offset rules as in
                        // LoadDateSchedulesInfo, here on cs.Date.
                        DateTime startEntranceLowerLimit = Convert.ToDateTime(cs.Schedule.Rows[0]["startEntryHour"]);
                        DateTime startEntranceLowerLimit_ = exitEntrance_;
                        startEntranceLowerLimit_ = startEntranceLowerLimit_.AddHours(-startEntranceLowerLimit.Hour);
                        startEntranceLowerLimit_ = startEntranceLowerLimit_.AddMinutes(-startEntranceLowerLimit.Minute);
                        startEntranceLowerLimit_ = startEntranceLowerLimit_.AddSeconds(-startEntranceLowerLimit.Second);

                        DateTime stopEntranceUpperLimit = Convert.ToDateTime(cs.Schedule.Rows[0]["stopEntryHour"]);
                        DateTime stopEntranceUpperLimit_ = exitEntrance_;
                        stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddHours(stopEntranceUpperLimit.Hour);
                        stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddMinutes(stopEntranceUpperLimit.Minute);
                        stopEntranceUpperLimit_ = stopEntranceUpperLimit_.AddSeconds(stopEntranceUpperLimit.Second);

                        //Saida
                        DateTime exitExit = Convert.ToDateTime(cs.Schedule.Rows[0]["exitHour"]);
                        DateTime exitExit_ = new(cs.Date.Year, cs.Date.Month, cs.Date.Day, exitExit.Hour, exitExit.Minute, exitExit.Second);

                        DateTime startExitLowerLimit = Convert.ToDateTime(cs.Schedule.Rows[0]["startExitHour"]);
                        DateTime startExitLowerLimit_ = exitExit_;
                        startExitLowerLimit_ = startExitLowerLimit_.AddHours(-startExitLowerLimit.Hour);
                        startExitLowerLimit_ = startExitLowerLimit_.AddMinutes(-startExitLowerLimit.Minute);
                        startExitLowerLimit_ = startExitLowerLimit_.AddSeconds(-startExitLowerLimit.Second);

                        DateTime stopExitUpperLimit = Convert.ToDateTime(cs.Schedule.Rows[0]["stopExitHour"]);
                        DateTime stopExitUpperLimit_ = exitExit_;
                        stopExitUpperLimit_ = stopExitUpperLimit_.AddHours(stopExitUpperLimit.Hour);
                        stopExitUpperLimit_ = stopExitUpperLimit_.AddMinutes(stopExitUpperLimit.Minute);
                        stopExitUpperLimit_ = stopExitUpperLimit_.AddSeconds(stopExitUpperLimit.Second);

                        // Nothing is classified until the entry window has opened; before
                        // startEntranceLowerLimit_, the schedule's employees stay in
                        // employeesToAdd and are handled by the final loop. With a window opening
                        // at 08:30 and dateToday at 08:00, this block is skipped.
                        if (startEntranceLowerLimit_ < dateToday)
                        {
                            foreach (string idEmployee in cs.Employees)
                            {
                                //Se a lista de funcionários está vazia então já não há nada a ser feito...
                                if (employeesToAdd.Contains(idEmployee))
                                {
                                    employeesToAdd.Remove(idEmployee); //Remove da lista actual para não aparecer na lista outros
                                    //Está lista de presenças? ou de avisos?
                                    DataTable movs = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, hourToChangeOfDay, DateTime.Now, false);
                                    // tardio marks a present or on-break employee who may still
                                    // have been late, extraHours and inverifications prevent the
                                    // missing-at-entry case, and toIgnore keeps the id out of
                                    // employeesOthers.
                                    bool inverifications = false, tardio = false, extraHours = false, toIgnore = false;

                                    if (movs != null && movs.Rows.Count != 0)
                                    {
                                        string movTypeLast = movs.Rows[movs.Rows.Count - 1]["movimentType"].ToString();
                                        //tem de carregar activamente parta caso faça uma saida só no dia seguinte, não pôr isto como ausente inadverticamente
                                        var dateOfLastMovLoadActive = Convert.ToDateTime(movs.Rows[movs.Rows.Count - 1]["date"]);

                                        // A last movement older than yesterday's midnight is
                                        // treated as stale: the employee is skipped when already
                                        // in absences or faults, and otherwise continues with
                                        // every flag false, which leads to LATEOUT once the entry
                                        // window has closed, or to others before that.
                                        if (dateOfLastMovLoadActive < (new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0)).AddDays(-1))
                                        {
                                            if (employeesABCENSES.Contains(idEmployee) || employeesFAULTS.Contains(idEmployee))
                                            {
                                                // Moves to the next employee without adding this one
                                                // to any list; the id was already removed from
                                                // employeesToAdd, so the final loop won't see it
                                                // either.
                                                continue; //para nao baixar no resto do código...
                                            }
                                        }
                                        else
                                        {
                                            // Being present, on break or on extra hours removes
                                            // the id from employeesFAULTS; this method never adds
                                            // to that list, it only removes ids the caller
                                            // supplied.
                                            if (movTypeLast == Oids.idMovimentsTypeEntryWork.ToString() || movTypeLast == Oids.idMovimentsTypeEntryAfterBreak.ToString())
                                            {
                                                employeesIN.Add(idEmployee);
                                                tardio = true;
                                                toIgnore = true;

                                                if (employeesFAULTS.Contains(idEmployee))
                                                {
                                                    employeesFAULTS.Remove(idEmployee);
                                                }
                                            }
                                            else if (movTypeLast == Oids.idMovimentsTypeExitForBreak.ToString())
                                            {
                                                employeesONBREAK.Add(idEmployee);
                                                tardio = true;
                                                toIgnore = true;
                                                if (employeesFAULTS.Contains(idEmployee))
                                                {
                                                    employeesFAULTS.Remove(idEmployee);
                                                }
                                            }
                                            else if (movTypeLast == Oids.idMovimentsTypeEntryExtraHours.ToString())
                                            {
                                                extraHours = true;
                                                employeesEXTRAHOURS.Add(idEmployee);
                                                toIgnore = true;
                                                if (employeesFAULTS.Contains(idEmployee))
                                                {
                                                    employeesFAULTS.Remove(idEmployee);
                                                }
                                            }
                                            else if (movTypeLast == Oids.idMovimentsTypeExitWork.ToString() || movTypeLast == Oids.idMovimentsTypeExitExtraHours.ToString())
                                            {
                                                // A closing exit means the employee came and left;
                                                // inverifications keeps them out of LATEOUT but not
                                                // out of others.
                                                inverifications = true;
                                            }
                                        }
                                    }

                                    //Se o valor actual é maior que o limite superior então está em falta...
                                    if (stopEntranceUpperLimit_ < dateToday)
                                    {
                                        // Late checks happen only after the entry window closes.
                                        // Example: window ends 09:15, dateToday is 10:00, last
                                        // movement an entry at 09:40: the employee is in
                                        // employeesIN, and the lookup from the change-of-day hour
                                        // to 09:15 returns nothing, so they are also added to
                                        // employeesLATE.
                                        if (tardio)
                                        {
                                            //se nao tive um mov in dentro da janela de entrada então tem um aviso
                                            DataTable movsIn = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, hourToChangeOfDay, stopEntranceUpperLimit_, false);
                                            if (movsIn == null || movsIn.Rows.Count == 0)
                                            {
                                                // The id stays in employeesIN or employeesONBREAK as
                                                // well, so one employee can sit in two lists.
                                                employeesLATE.Add(idEmployee);
                                                toIgnore = true;
                                            }
                                        }
                                        else if (!extraHours && !inverifications)
                                        {
                                            //Está em falta?
                                            employeesLATEOUT.Add(idEmployee);
                                            // employeesLATEOUT receives employees with no movement
                                            // in range, a stale last movement, or a last movement
                                            // of a type not matched above; someone present or on
                                            // break never gets there.
                                            toIgnore = true;
                                        }
                                    }

                                    // Reached by employees inside the open window with no deciding
                                    // movement yet, and by those whose last movement was an exit.
                                    if (!toIgnore)
                                    {
                                        employeesOthers.Add(idEmployee);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Limpeza
            foreach (string idEmployee in employeesToAdd)
            {
                // Remaining ids belong to employees on no processed schedule, on a schedule whose
                // window hasn't opened, or on a skipped entry; their movements are read from
                // today's midnight, not from a change-of-day hour.
                DataTable movs = _logic.DbMethods.GetLastEmployeeMovimentsWithoutWorkCodeFrominterval(idEmployee, DateTime.Now.Date, DateTime.Now, false);
                // A null result leaves the employee in no list at all; an empty one puts them in
                // others.
                if (movs != null)
                {
                    if (movs.Rows.Count != 0)
                    {
                        string movTypeLast = movs.Rows[movs.Rows.Count - 1]["movimentType"].ToString();

                        var dateOfLastMovLoadActive = Convert.ToDateTime(movs.Rows[movs.Rows.Count - 1]["date"]);
                        // Same staleness cutoff as in the schedule loop, but here a stale last
                        // movement goes straight to others.
                        if (dateOfLastMovLoadActive < (new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0)).AddDays(-1))
                        {
                            employeesOthers.Add(idEmployee);
                        }
                        else if (movTypeLast == Oids.idMovimentsTypeEntryWork.ToString() || movTypeLast == Oids.idMovimentsTypeEntryAfterBreak.ToString())
                        {
                            employeesIN.Add(idEmployee);
                            if (employeesFAULTS.Contains(idEmployee))
                            {
                                employeesFAULTS.Remove(idEmployee);
                            }
                        }
                        else if (movTypeLast == Oids.idMovimentsTypeExitForBreak.ToString())
                        {
                            // Unlike the entry and extra-hours cases, going on break does not
                            // remove the id from employeesFAULTS here.
                            employeesONBREAK.Add(idEmployee);
                        }
                        else if (movTypeLast == Oids.idMovimentsTypeEntryExtraHours.ToString())
                        {
                            employeesEXTRAHOURS.Add(idEmployee);
                            if (employeesFAULTS.Contains(idEmployee))
                            {
                                employeesFAULTS.Remove(idEmployee);
                            }
                        }
                        else
                        {
                            // Any other last movement type, exits included, puts the employee in
                            // others.
                            employeesOthers.Add(idEmployee);
                        }
                    }
                    else
                    {
                        employeesOthers.Add(idEmployee);
                    }
                }
            }
        }

        /// <summary>
        ///     This method gets the employees list with the IDs from employees with a schedule that is not on absence or on vacations for a given date.
        /// </summary>
        /// <param name="employees">List of employees.</param>
        /// <param name="date">Date for wich we want to subhold this method.</param>
        /// <param name="isento">Boolean that represents if its an isento schedule.</param>
        /// <returns>An ArrayList of available employees.</returns>
        private ArrayList RemoveEmployeesOnAbsencesOrOnVacations(DataTable employees, DateTime date, bool isento)
        {
            // Keeps only employees with neither an absence on that day nor vacation; the vacation
            // check runs only when the absence check returns false, because && short-circuits.
            ArrayList res = new ArrayList();
            for (int j = 0; j < employees.Rows.Count; j++)
            {
                // The id column here is idEmployees, not the id column of the cached employee
                // table.
                string idEmployee = employees.Rows[j]["idEmployees"].ToString();

                // The absence query covers the full calendar day of date, 00:00:00 to 23:59:59;
                // the absence length and the vacation out value are discarded.
                if (!isEmployeeOnAbcence(idEmployee, date, out TimeSpan _, new DateTime(date.Year, date.Month, date.Day, 0, 0, 0), new DateTime(date.Year, date.Month, date.Day, 23, 59, 59), isento) &&
                    !IsEmployeeOnVacations(idEmployee, date, out int _))
                {
                    res.Add(idEmployee);
                }
            }
            return res;
        }

        /// <summary>
        ///     This method checks whether an employee is on an absence for a given date.
        /// </summary>
        /// <param name="idEmployee"></param>
        /// <returns>A boolean wether the employee is on an absence for a given date.</returns>
        public bool isEmployeeOnAbcence(string idEmployee, DateTime date, out TimeSpan timeOfAbsenceBlock, DateTime start, DateTime stop, bool isento)
        {
            //Avaliar se o funcionário está ausente, tem de contar falta...
            DateTime startDateTime_ = start;
            DateTime stopDateTime_ = stop;
            // Stays zero on every path except a matched absence row.
            timeOfAbsenceBlock = new TimeSpan(0, 0, 0);

            // A null table is a failed query: it is logged and reported as not absent, the same
            // answer as an empty table.
            DataTable absenceProfilesForThatDay = _logic.DbMethods.GetEmployeeAbsencesFromDate(idEmployee, startDateTime_, stopDateTime_, date, isento);
            if (absenceProfilesForThatDay != null)
            {
                if (absenceProfilesForThatDay.Rows.Count == 0)
                {
                    // An empty result returns before the loop with timeOfAbsenceBlock still zero.
                    return false;
                }
                bool resFinal = false;

                for (int c = 0; c < absenceProfilesForThatDay.Rows.Count; c++)
                {
                    // Rows whose reason SharedUtils.IsSystemFault accepts are skipped, so those
                    // absences never count here.
                    if (SharedUtils.IsSystemFault(absenceProfilesForThatDay.Rows[c]["idReason"].ToString(), false))
                        continue;

                    DataRow dataA = absenceProfilesForThatDay.Rows[c];

                    startDateTime_ = Convert.ToDateTime(dataA["startDate"]);
                    stopDateTime_ = Convert.ToDateTime(dataA["endDate"]);
                    // Bounds are inclusive and compared with the full DateTime of date, time
                    // included. When several rows match, the last matching row's length wins.
                    // Example: startDate 08:00, endDate 12:00 and date at 10:00 give true and a
                    // block of 4 hours.
                    if (date >= startDateTime_ && date <= stopDateTime_)
                    {
                        timeOfAbsenceBlock = stopDateTime_.Subtract(startDateTime_);
                        resFinal = true;
                    }
                }
                // true only when at least one row that isn't a system fault covers date.
                return resFinal;
            }
            Log.Error((_logic.UseCloud ? _logic.ClientId : "") + " Error quering database for the absences of the employee: " + idEmployee + " for " + date.ToString() + "!");
            return false;
        }

        /// <summary>
        ///     This method obtains the expected work duration of an employee for a given date.
        /// </summary>
        /// <param name="idEmployee"></param>
        /// <param name="date"></param>
        /// <returns>The number of hours or minutes expected to work.</returns>
        public TimeSpan GetExpectedWorkHours(string idEmployee, DateTime date)
        {
            try
            {
                // The result is zero for any employee without a schedule on date;
                // HasEmployeeSchedule's two flag outputs are ignored.
                string idSchedule = "0";
                if(HasEmployeeSchedule(idEmployee, date, out DataTable schedule, out bool _, out bool _))
                {
                    // Only the first schedule row is used, and its id column is idSchedules.
                    idSchedule = schedule.Rows[0]["idSchedules"].ToString();
                    DateTime entryHour = Convert.ToDateTime(schedule.Rows[0]["entryHour"]);
                    DateTime exitHour = Convert.ToDateTime(schedule.Rows[0]["exitHour"]);
                    
                    // Exit goes first and entry second. When breaks can't be loaded the result is
                    // TimeSpan.MinValue, and that value is passed back unchanged.
                    return CalculateScheduleWorkDuration(exitHour, entryHour, idSchedule);
                }
                
                return new TimeSpan(0, 0, 0);
            }
            catch(Exception ex1) 
            {
                // Any exception, such as a missing column, is logged and reported as zero expected
                // time.
                Log.Error((_logic.UseCloud ? _logic.ClientId : "") + " Error GetExpectedWorkHours - Application Core!", ex1);
            }
            return new TimeSpan(0, 0, 0);
        }

        /// <summary>
        ///     This method is used to obtain the efective working duration of a given schedule (discounting breaks).
        /// </summary>
        /// <param name="exitHour"></param>
        /// <param name="entryHour"></param>
        /// <param name="idSchedule"></param>
        /// <returns>A timespan indicating the working duration.</returns>
        public TimeSpan CalculateScheduleWorkDuration(DateTime exitHour, DateTime entryHour, string idSchedule)
        {
            // TimeSpan.MinValue is the result when breaks can't be read, which sets it apart from
            // a real zero duration.
            TimeSpan val = TimeSpan.MinValue;
            // Both times are placed on the same placeholder date with seconds dropped, so only
            // hours and minutes count. An exit earlier than the entry gives a negative span: 22:00
            // to 06:00 yields minus 16 hours.
            DateTime endTime = new DateTime(1, 1, 1, exitHour.Hour, exitHour.Minute, 0);
            DateTime startTime = new DateTime(1, 1, 1, entryHour.Hour, entryHour.Minute, 0);
            // Breaks are looked up by idSchedule on every call; nothing is cached here.
            DataTable schedulesBreak = _logic.DbMethods.getSchedulesBreaks(idSchedule);

            // A null break table logs a fatal entry and returns MinValue; an empty table just
            // means no breaks are subtracted.
            if (schedulesBreak != null)
            {
                try
                {
                    // Example: 09:00 to 18:00 gives 9 hours, and breaks of 01:00 and 00:15 bring
                    // it down to 7 hours 45 minutes.
                    val = endTime - startTime;
                    //Calculo das horas de trabalho efectivas (excluindo pausas)
                    for (int h = 0; h < schedulesBreak.Rows.Count; h++)
                    {
                        // Each break duration passes through DateTime and an HH:mm string, so its
                        // seconds are dropped, and a value that can't be converted throws into the
                        // catch below.
                        TimeSpan duration = TimeSpan.Parse(Convert.ToDateTime(schedulesBreak.Rows[h]["duration"]).ToString("HH:mm"));
                        val -= duration;
                    }
                    return val;
                }
                catch(Exception ex1)
                {
                    Log.Error((_logic.UseCloud ? _logic.ClientId : "") + " Error calculating efective work Hours adding Schedule...", ex1);
                    // If a break fails partway, the returned span has only the earlier breaks
                    // subtracted.
                    return val;
                }
            }
            else
            {
                //erro porque nao existem horarios nenhuns
                Log.Fatal("ERROR GETTING SCHEDULE BREAKS!!!");
                return val;
            }
        }
    }
}
