/*
 * Rebuilds the day's employee status lists (in, late, late out, on break, faults, vacations,
 * absences, extra hours, others) and saves them. calcStatistics loads today's DaysInformation,
 * appends its schedules' operations to the shared Operations list through AddNewOperations, sorts
 * that list, and prunes entries older than DateToday. It then collects schedule ids to treat as
 * out and drops schedules with leftover absences, and LoadEmployeesInfoBasedOnTheLastMovs fills
 * the lists from the remaining schedules. A chain of loops removes each id from lower-priority
 * lists before the lists are stored on Core and passed to addStatisticsToDB. Any exception is
 * logged and not rethrown.
 */
using System;
using System.Collections;

namespace time.track.logic
{
    public partial class Core
    {
        public void calcStatistics()
        {
            try
            {

                // The start and finish messages are prefixed with ClientId only when UseCloud is
                // set, so log lines from different cloud clients can be told apart.
                Shared.Log.Info((_logic.UseCloud ?  _logic.ClientId + " ":"") + " Start Recalc statistics " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                {
                    // Operations persists between calls and is only created here when missing, so
                    // operations from earlier runs stay in it until the pruning loop below removes
                    // them.
                    if (Operations == null)
                    {
                        Operations = new ArrayList();
                    }
                    // Every result list is replaced with a new empty list on each run, so nothing
                    // carries over from the previous calculation.
                    _logic.Core.EmployeesIN = new ArrayList();
                    _logic.Core.EmployeesLATE = new ArrayList();
                    _logic.Core.EmployeesONBREAK = new ArrayList();
                    _logic.Core.EmployeesLATEOUT = new ArrayList();
                    _logic.Core.EmployeesFAULTS = new ArrayList();
                    _logic.Core.EmployeesEXTRAHOURS = new ArrayList();
                    _logic.Core.EmployeesVACANCIES = new ArrayList();
                    _logic.Core.EmployeesABCENSES = new ArrayList();
                    _logic.Core.EmployeesOthers = new ArrayList();

                    ArrayList idInABCENSE = new ArrayList();
                    ArrayList idOUT = new ArrayList();
                    //inclui os novos registos em  memória caso existam
                    DaysInformation newDay = _logic.Core.LoadDayInformation(_logic.Core.DateToday);
                    // AddNewOperations must run before the sort and pruning, because both work on
                    // the combined list.
                    AddNewOperations(newDay);
                    Operations.Sort(new OperationComparer(SortDirection.Asc));

                    if (Operations.Count != 0)
                    {
                        //removemos eventos antigos 
                        CoreOperations first = (CoreOperations)Operations[0];

                        // The loop only ever looks at index 0 and stops at the first operation not
                        // strictly earlier than DateToday, so it depends on the sort at 35 putting
                        // the oldest operations first.
                        while (_logic.Core.DateToday > first.OperationTime)
                        {
                            // An absence operation being pruned keeps its schedule id, and that
                            // schedule is later left out of schedulesToPut.
                            if (first.OperationType == Operation.OpAb)
                            {
                                idInABCENSE.Add(first.IdCoreSchedule);//colocamos na new day os que com abcenses que ficaram por fazer o dia anterior
                            }


                            Operations.Remove(Operations[0]);

                            // Without this check, reading Operations[0] after the last entry is
                            // removed would throw.
                            if (Operations.Count == 0)
                            {
                                break;
                            }

                            first = (CoreOperations)Operations[0];
                        }

                        // Only operations that survived pruning are scanned here, so idOUT gets
                        // the schedule ids of today's and later out operations.
                        for (int i = 0; i < Operations.Count; i++)
                        {
                            CoreOperations op = (CoreOperations)Operations[i];

                            if (op.OperationType == Operation.OpOut)
                            {
                                idOUT.Add(op.IdCoreSchedule);
                            }
                        }
                    }

                    // These lists are seeded from the day's data before
                    // LoadEmployeesInfoBasedOnTheLastMovs receives them by ref.
                    _logic.Core.EmployeesVACANCIES.AddRange(newDay.EmployeesOnVacations);
                    _logic.Core.EmployeesABCENSES.AddRange(newDay.EmployeesOnAbsences);
                    _logic.Core.EmployeesFAULTS.AddRange(newDay.EmployeesFault);

                    /////////////////////////////CASO O AGENDAMENTO ESTEJA ISENTO, REMOVE O SE LHE ESTA ASSOCIADO        
                    ArrayList daySchedules = new ArrayList();
                    daySchedules.AddRange(newDay.CoreSchedules);
                    ArrayList schedulesToPut = new ArrayList();
                    // Removals are made on this copy because removing from daySchedules while the
                    // foreach below enumerates it would throw InvalidOperationException.
                    schedulesToPut.AddRange(daySchedules);

                    foreach (CoreSchedules cs in daySchedules)
                    {
                        // Only the first row of the schedule table is checked for the exempt flag;
                        // a DBNull value there makes Convert.ToBoolean throw, which ends up in the
                        // catch below.
                        if (cs.Schedule.Rows.Count > 0 && Convert.ToBoolean(cs.Schedule.Rows[0]["isento"]))
                        {
                            // The continue for an exempt schedule dated before today also skips
                            // the absence check below, so that schedule is never removed from
                            // schedulesToPut.
                            if (cs.Date.Date < _logic.Core.DateToday.Date)
                                continue;
                            // An exempt schedule dated after today is treated as out; one dated
                            // today falls through without being added.
                            if (cs.Date.Date > _logic.Core.DateToday.Date)
                                idOUT.Add(cs.Id);
                        }

                        foreach (int removeId in idInABCENSE)
                        {
                            if (cs.Id == removeId)
                            {
                                schedulesToPut.Remove(cs);
                                // ArrayList.Remove removes only the first match, and break stops
                                // the search once this schedule has been handled.
                                break;
                            }
                        }
                    }


                    /////////////////////////////////////////////////////////////////////////////////////////////////////


                    ArrayList emIN = _logic.Core.EmployeesIN;
                    ArrayList emLATE = _logic.Core.EmployeesLATE;
                    ArrayList emLATEOUT = _logic.Core.EmployeesLATEOUT;
                    ArrayList emONBREAK = _logic.Core.EmployeesONBREAK;
                    ArrayList emFAULTS = _logic.Core.EmployeesFAULTS;
                    ArrayList emVACANCIES = _logic.Core.EmployeesVACANCIES;
                    ArrayList emABCENSES = _logic.Core.EmployeesABCENSES;

                    ArrayList emEXTRAHOURS = _logic.Core.EmployeesEXTRAHOURS;

                    ArrayList emOthers = _logic.Core.EmployeesOthers;

                    // The lists are passed by ref, so the callee may replace them; that is why the
                    // locals are written back to Core at 319.
                    _logic.Core.LoadEmployeesInfoBasedOnTheLastMovs(schedulesToPut, idOUT, _logic.Core.DateToday, ref emIN, ref emLATE, ref emLATEOUT, ref emONBREAK, ref emFAULTS, ref emVACANCIES, ref emABCENSES, ref emEXTRAHOURS, ref emOthers);


                    // The loops below enforce a priority order: in, on break, extra hours,
                    // vacations, absences, faults, late, late out, others. For example, an id
                    // found in both emIN and emFAULTS is removed from faults at 134, so it counts
                    // only as in. Each list is cast to string during enumeration, so a non-string
                    // entry would throw InvalidCastException.
                    foreach (string id in emIN)//id no round
                    {
                        if (emLATEOUT.Contains(id))
                        {
                            emLATEOUT.Remove(id);
                        }

                        if (emONBREAK.Contains(id))
                        {
                            emONBREAK.Remove(id);
                        }

                        if (emFAULTS.Contains(id))
                        {
                            emFAULTS.Remove(id);
                        }

                        if (emVACANCIES.Contains(id))
                        {
                            emVACANCIES.Remove(id);
                        }

                        if (emABCENSES.Contains(id))
                        {
                            emABCENSES.Remove(id);
                        }

                        if (emEXTRAHOURS.Contains(id))
                        {
                            emEXTRAHOURS.Remove(id);
                        }


                        if (emOthers.Contains(id))
                        {
                            emOthers.Remove(id);
                        }
                    }

                    // This loop leaves emIN untouched, so an id already kept as in is not affected
                    // by being on break.
                    foreach (string id in emONBREAK)//id onbreak
                    {

                        if (emLATEOUT.Contains(id))
                        {
                            emLATEOUT.Remove(id);
                        }

                        if (emFAULTS.Contains(id))
                        {
                            emFAULTS.Remove(id);
                        }

                        if (emVACANCIES.Contains(id))
                        {
                            emVACANCIES.Remove(id);
                        }

                        if (emABCENSES.Contains(id))
                        {
                            emABCENSES.Remove(id);
                        }

                        if (emEXTRAHOURS.Contains(id))
                        {
                            emEXTRAHOURS.Remove(id);
                        }

                        if (emOthers.Contains(id))
                        {
                            emOthers.Remove(id);
                        }
                    }

                    // Entries in extra hours are removed from every later list, except late.
                    foreach (string id in emEXTRAHOURS)//id extraHours
                    {

                        if (emLATEOUT.Contains(id))
                        {
                            emLATEOUT.Remove(id);
                        }

                        if (emFAULTS.Contains(id))
                        {
                            emFAULTS.Remove(id);
                        }

                        if (emVACANCIES.Contains(id))
                        {
                            emVACANCIES.Remove(id);
                        }

                        if (emABCENSES.Contains(id))
                        {
                            emABCENSES.Remove(id);
                        }

                        if (emOthers.Contains(id))
                        {
                            emOthers.Remove(id);
                        }
                    }

                    // From vacations onward, the loops also remove ids from emLATE, which the in,
                    // on break and extra hours loops do not touch.
                    foreach (string id in emVACANCIES)//id vacancies
                    {
                        if (emLATE.Contains(id))
                        {
                            emLATE.Remove(id);
                        }

                        if (emLATEOUT.Contains(id))
                        {
                            emLATEOUT.Remove(id);
                        }


                        if (emFAULTS.Contains(id))
                        {
                            emFAULTS.Remove(id);
                        }

                        if (emABCENSES.Contains(id))
                        {
                            emABCENSES.Remove(id);
                        }

                        if (emOthers.Contains(id))
                        {
                            emOthers.Remove(id);
                        }
                    }

                    // An id in both absences and vacations has already been removed from absences
                    // at 242, so only ids that remain here are cleared from later lists.
                    foreach (string id in emABCENSES)//id abcenses
                    {
                        if (emLATE.Contains(id))
                        {
                            emLATE.Remove(id);
                        }

                        if (emLATEOUT.Contains(id))
                        {
                            emLATEOUT.Remove(id);
                        }


                        if (emFAULTS.Contains(id))
                        {
                            emFAULTS.Remove(id);
                        }

                        if (emOthers.Contains(id))
                        {
                            emOthers.Remove(id);
                        }
                    }

                    // By this point faults holds only ids that were not in any higher list, and
                    // these ids are removed from late, late out and others.
                    foreach (string id in emFAULTS)
                    {
                        if (emLATE.Contains(id))
                        {
                            emLATE.Remove(id);
                        }


                        if (emLATEOUT.Contains(id))
                        {
                            emLATEOUT.Remove(id);
                        }

                        if (emOthers.Contains(id))
                        {
                            emOthers.Remove(id);
                        }
                    }


                    // Late outranks late out, so an employee who is both is reported only as late.
                    foreach (string id in emLATE)
                    {
                        if (emLATEOUT.Contains(id))
                        {
                            emLATEOUT.Remove(id);
                        }

                        if (emOthers.Contains(id))
                        {
                            emOthers.Remove(id);
                        }
                    }

                    // Others is the lowest priority, so only ids not found in any other list
                    // remain in it after this loop.
                    foreach (string id in emLATEOUT)
                    {

                        if (emOthers.Contains(id))
                        {
                            emOthers.Remove(id);
                        }
                    }



                    // These assignments are needed because the ref call may have replaced the list
                    // instances that Core originally held.
                    _logic.Core.EmployeesIN = emIN;
                    _logic.Core.EmployeesLATE = emLATE;
                    _logic.Core.EmployeesLATEOUT = emLATEOUT;
                    _logic.Core.EmployeesONBREAK = emONBREAK;
                    _logic.Core.EmployeesFAULTS = emFAULTS;
                    _logic.Core.EmployeesVACANCIES = emVACANCIES;
                    _logic.Core.EmployeesABCENSES = emABCENSES;
                    _logic.Core.EmployeesEXTRAHOURS = emEXTRAHOURS;
                    _logic.Core.EmployeesOthers = emOthers;

                    // The final lists are persisted only when every earlier step succeeds; an
                    // exception anywhere above skips this call.
                    _logic.Core.addStatisticsToDB(_logic.Core.EmployeesIN, _logic.Core.EmployeesLATE, _logic.Core.EmployeesLATEOUT,
                        _logic.Core.EmployeesFAULTS, _logic.Core.EmployeesONBREAK, _logic.Core.EmployeesVACANCIES, _logic.Core.EmployeesABCENSES, _logic.Core.EmployeesEXTRAHOURS, string.Empty, _logic.Core.EmployeesOthers);

                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its message and object and then swallowed, so
                // callers cannot tell that the statistics were not saved.
                Shared.Log.Error(( (_logic.UseCloud ? _logic.ClientId : "") + " Error calc statistics: " + ex.Message), ex);
            }
            finally{
                // This finally block runs after both success and failure, so every start message
                // is followed by a finish message.
                Shared.Log.Info((_logic.UseCloud ? _logic.ClientId : "")  + " Finish Recalc statistics " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            }
        }

        /// <summary>
        /// Appends the operations of every schedule of the given day that has a non-null Operations
        /// list. It does not check for operations already in the list, and it relies on Operations
        /// having been created beforehand, as calcStatistics does at 18.
        /// </summary>
        public void AddNewOperations(DaysInformation newDay)
        {
            for (int i = 0; i < newDay.CoreSchedules.Count; i++)
            {
                CoreSchedules cs = (CoreSchedules)newDay.CoreSchedules[i];
                if (cs.Operations != null)
                {
                    Operations.AddRange(cs.Operations);
                }
            }

        }
    }
}
