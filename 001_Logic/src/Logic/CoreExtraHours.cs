/*
 * Works out, for one employee's day, how the work resume's extra-hours total is split into timed
 * intervals, and adds lateness and early-exit absences. SaveWorkResumeExtraHoursDetails walks the
 * day's movements and spends a minute budget taken from workResume.ExtraHoursTimeSpan on intervals
 * next to the schedule, the breaks or the entry/exit pairs. It inserts new intervals through
 * DbMethods and marks existing matching rows with toDelete "0", so rows left unmarked are deleted.
 * The two tolerance methods lower ExtraHoursTimeSpan in place, so the saved intervals reflect
 * whatever value it holds when the save runs. The lateness handlers add absences through
 * CheckIfCanAddAbsence or addFaultToAbsences and update tsTotalAbsences by ref, with every branch
 * driven by _logic.Parameters.ParametersDto.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Rebuilds the stored extra-hours intervals of one work resume. Each interval found is
        /// looked up in the existing detail rows by its exact start and end. A match only has its
        /// toDelete flag set to "0"; otherwise a new row is inserted. Unmatched rows are then
        /// deleted by id, and when no extra time remains, all detail rows of the resume are deleted
        /// together.
        /// </summary>
        public void SaveWorkResumeExtraHoursDetails(bool haveInfo, WorkResumeDto workResume, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList)
        {
            // Nothing is read, written or deleted unless haveInfo is true and a work resume is
            // given.
            if (haveInfo && workResume != null)
            {
                // Loads the existing detail rows as a DataTable. The Select calls below filter it
                // in memory on extraStart and extraEnd, and the toDelete and
                // idWorkResumeExtraHours columns drive the final deletion loop.
                var workResumeExtraHoursDetails = _logic.DbMethods.GetWorkResumeExtraHoursDetails(workResume.IdWorkResume.ToString());
                // The budget is whole minutes, truncated from the TimeSpan. For example, 90
                // minutes 40 seconds gives 90. Each interval recorded below subtracts its length,
                // and the loop stops once the budget reaches zero.
                int totalMinutes = (int)workResume.ExtraHoursTimeSpan.TotalMinutes;

                // When the budget is zero or negative, no intervals are built, and the else-if
                // below deletes every stored detail of this resume if any exist.
                if (totalMinutes > 0)
                {
                    // A new resume is approved only when the parameters do not require extra-hours
                    // approval. An existing resume keeps its stored ExtraHoursAproved value, so
                    // re-saving does not reset approval.
                    bool aproved = workResume.IsNew ? !_logic.Parameters.ParametersDto.ApprovalExtraHoursRequired : workResume.ExtraHoursAproved;

                    // On a scheduled, non-holiday day, intervals are placed relative to the
                    // scheduled entry, the scheduled exit and the breaks. Otherwise the else
                    // branch simply fills consecutive entry/exit pairs.
                    if (schedule.EmployeeHasSchedule && !workResume.IsHoliday)
                    {
                        // With a null list no intervals are marked, so the deletion loop that
                        // follows removes every stored row whose toDelete is "1".
                        if (todayTimeMovementsList != null)
                        {
                            // The last movement's time is the end point of the fallback interval
                            // after the loop. An empty list gives index -1 here, which throws
                            // ArgumentOutOfRangeException.
                            DateTime workResumeDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, todayTimeMovementsList[todayTimeMovementsList.Count - 1]);
                            // The branches below can also advance i to skip a movement already
                            // used as the partner of the current one. The loop exits early through
                            // break once the budget is spent.
                            for (int i = 0; i < todayTimeMovementsList.Count; i++)
                            {
                                var move = todayTimeMovementsList[i].MovimentType;

                                var dateMove = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, todayTimeMovementsList[i]);
                                bool isLastMovement = (i == todayTimeMovementsList.Count - 1);

                                DateTime entryDate;
                                DateTime exitDate;
                              
                                // Entry movement: extra time may lie before the scheduled entry.
                                if (SharedUtils.IsEntryMovement(move))
                                {
                                    // Needs a following movement. The entry must be before
                                    // StartEntryHourDate, or before EntryHourDate when the
                                    // tolerance-period discount is off. With the discount on,
                                    // entries between those two times are not treated as extra
                                    // here.
                                    if (i + 1 < todayTimeMovementsList.Count && (dateMove < schedule.StartEntryHourDate || (dateMove < schedule.EntryHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod)))
                                    {
                                        MovementDto nextTimeMovement = todayTimeMovementsList[i + 1];
                                        var nextMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, nextTimeMovement);
                                        // The next movement lies after the scheduled entry, so the
                                        // employee was present across EntryHourDate. The interval
                                        // runs from this entry to EntryHourDate. For example,
                                        // entry 07:30 and EntryHourDate 08:00 give dif 30; with a
                                        // budget of 45, 07:30–08:00 is recorded and 15 minutes
                                        // remain.
                                        if (nextMovementDate > schedule.EntryHourDate)
                                        {
                                            //Horas extra antes da entrada
                                            int dif = (int)((schedule.EntryHourDate - dateMove).TotalMinutes);
                                            if (totalMinutes >= dif)
                                            {
                                                // Interval lengths are stored as a DateTime on
                                                // 2000-01-01 whose time of day is the duration. For
                                                // example, 30 minutes becomes 2000-01-01 00:30.
                                                // Every branch below builds timeSpan the same way.
                                                var timeSpan = new DateTime(2000, 1, 1).AddMinutes(dif);

                                                // The filter compares the exact strings produced by
                                                // Utils.DateTimeToString, so a stored row counts as
                                                // the same interval only if both ends format
                                                // identically. Only the first matching row is
                                                // unmarked. Any duplicates keep toDelete "1" and are
                                                // deleted later.
                                                var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMove), Utils.DateTimeToString(schedule.EntryHourDate)));
                                                if (rows.Length == 0)
                                                    _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), dateMove, schedule.EntryHourDate, timeSpan, aproved);
                                                else
                                                    rows[0]["toDelete"] = "0";

                                                //Processado
                                                totalMinutes -= dif;
                                            }
                                            else
                                            {
                                                // The budget is shorter than the gap, so the
                                                // interval starts at the entry and lasts only the
                                                // remaining minutes. For example, entry 07:30 with
                                                // 20 minutes left gives 07:30–07:50. The budget is
                                                // then exhausted and the loop ends.
                                                entryDate = dateMove.AddMinutes(totalMinutes);
                                                var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);

                                                var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMove), Utils.DateTimeToString(entryDate)));
                                                if (rows.Length == 0)
                                                    _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), dateMove, entryDate, timeSpan, aproved);
                                                else
                                                    rows[0]["toDelete"] = "0";

                                                totalMinutes = 0;
                                                break;
                                            }

                                        }
                                        else
                                        {
                                            // The next movement is at or before the scheduled
                                            // entry, so the whole entry/exit pair lies before the
                                            // schedule. It counts as extra only when that next
                                            // movement is an exit.
                                            if (SharedUtils.IsExitMovement(nextTimeMovement.MovimentType))
                                            {
                                                // Length of the early pair. For example, 06:00 to
                                                // 07:00 gives 60.
                                                int difDm = ((int)(nextMovementDate - dateMove).TotalMinutes);//Tempo entradaSeguinte - presente
                                                if (totalMinutes >= difDm)
                                                {
                                                    var timeSpan = new DateTime(2000, 1, 1).AddMinutes(difDm);
                                                    var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMove), Utils.DateTimeToString(nextMovementDate)));
                                                    if (rows.Length == 0)
                                                        _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), dateMove, nextMovementDate, timeSpan, aproved);
                                                    else
                                                        rows[0]["toDelete"] = "0";
                                                    totalMinutes -= difDm;
                                                }
                                                else
                                                {
                                                    // Partial pair: the interval starts at the entry and
                                                    // covers only the remaining budget.
                                                    entryDate = dateMove.AddMinutes(totalMinutes);
                                                    var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);

                                                    var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMove), Utils.DateTimeToString(entryDate)));
                                                    if (rows.Length == 0)
                                                        _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), dateMove, entryDate, timeSpan, aproved);
                                                    else
                                                        rows[0]["toDelete"] = "0";
                                                    totalMinutes = 0;
                                                    break;
                                                }
                                                // Reached only when the whole pair fit the budget,
                                                // so the exit is skipped and not evaluated again as
                                                // an exit.
                                                i++;//Vai para o registo seguinte porque as horas extra já estão processadas
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Only work exits and extra-hours exits are tested against the
                                    // scheduled exit. Break exits fall through to the else branch
                                    // below.
                                    if (move == Oids.idMovimentsTypeExitWork || move == Oids.idMovimentsTypeExitExtraHours)
                                    {
                                        // Needs a previous movement. The exit must be after
                                        // StopExitHourDate, or after ExitHourDate when the
                                        // tolerance-period discount is off.
                                        if (i > 0 && (dateMove > schedule.StopExitHourDate || (dateMove > schedule.ExitHourDate && !_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod)))
                                        {
                                            MovementDto prevTimeMovement = todayTimeMovementsList[i - 1];
                                            var prevMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, prevTimeMovement);
                                            // The previous movement is before the scheduled exit,
                                            // so the employee stayed across ExitHourDate.
                                            if (prevMovementDate < schedule.ExitHourDate)
                                            {
                                                // Last movement of the day: the remaining budget is
                                                // laid backward from this exit. Here difDs equals
                                                // totalMinutes, so the whole remainder ends at
                                                // dateMove. For example, exit 18:40 with 25 minutes
                                                // left gives 18:15–18:40.
                                                if (isLastMovement)
                                                {
                                                    exitDate = dateMove.AddMinutes(-totalMinutes);
                                                    int difDs = ((int)(dateMove - exitDate).TotalMinutes);
                                                    if (totalMinutes >= difDs)
                                                    {
                                                        var timeSpan = new DateTime(2000, 1, 1).AddMinutes(difDs);
                                                        var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(exitDate), Utils.DateTimeToString(dateMove)));
                                                        if (rows.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), exitDate, dateMove, timeSpan, aproved);
                                                        else
                                                            rows[0]["toDelete"] = "0";
                                                        //Processado
                                                        totalMinutes -= difDs;
                                                    }
                                                    else
                                                    {
                                                        exitDate = dateMove.AddMinutes(-totalMinutes);
                                                        var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);

                                                        var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(exitDate), Utils.DateTimeToString(dateMove)));
                                                        if (rows.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), exitDate, dateMove, timeSpan, aproved);
                                                        else
                                                            rows[0]["toDelete"] = "0";
                                                        totalMinutes = 0;
                                                        break;
                                                    }
                                                }
                                                else
                                                {

                                                    // Not the last movement: the interval runs from the
                                                    // scheduled exit to this exit. For example,
                                                    // ExitHourDate 17:00 and exit 17:45 give 45.
                                                    int difEs = ((int)(dateMove - schedule.ExitHourDate).TotalMinutes);//Tempo presente - saida
                                                    if (totalMinutes >= difEs)
                                                    {
                                                        var timeSpan = new DateTime(2000, 1, 1).AddMinutes(difEs);

                                                        var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(schedule.ExitHourDate), Utils.DateTimeToString(dateMove)));
                                                        if (rows.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), schedule.ExitHourDate, dateMove, timeSpan, aproved);
                                                        else
                                                            rows[0]["toDelete"] = "0";
                                                        totalMinutes -= difEs;
                                                    }
                                                    else
                                                    {
                                                        // The budget is shorter than the gap, so the
                                                        // interval ends at this exit and starts the
                                                        // remaining minutes earlier.
                                                        exitDate = dateMove.AddMinutes(-totalMinutes);
                                                        var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);

                                                        var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(exitDate), Utils.DateTimeToString(dateMove)));
                                                        if (rows.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), exitDate, dateMove, timeSpan, aproved);
                                                        else
                                                            rows[0]["toDelete"] = "0";
                                                        totalMinutes = 0;
                                                        break;
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                // The previous movement is at or after the scheduled
                                                // exit, so the whole pair lies after the schedule.
                                                // It counts only when the previous movement is an
                                                // entry.
                                                if (SharedUtils.IsEntryMovement(prevTimeMovement.MovimentType))
                                                {
                                                    // Length of the late pair, from the previous entry
                                                    // to this exit. For example, 19:00 to 20:30 gives
                                                    // 90.
                                                    int difDm = ((int)(dateMove - prevMovementDate).TotalMinutes);
                                                    if (totalMinutes >= difDm)
                                                    {
                                                        var timeSpan = new DateTime(2000, 1, 1).AddMinutes(difDm);
                                                        var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(prevMovementDate), Utils.DateTimeToString(dateMove)));
                                                        if (rows.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), prevMovementDate, dateMove, timeSpan, aproved);
                                                        else
                                                            rows[0]["toDelete"] = "0";
                                                        totalMinutes -= difDm;
                                                    }
                                                    else
                                                    {
                                                        // Partial late pair: the interval is anchored at
                                                        // this exit and reaches back by the remaining
                                                        // budget.
                                                        exitDate = dateMove.AddMinutes(-(totalMinutes));
                                                        var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);

                                                        var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(exitDate), Utils.DateTimeToString(dateMove)));
                                                        if (rows.Length == 0)
                                                            _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), exitDate, dateMove, timeSpan, aproved);
                                                        else
                                                            rows[0]["toDelete"] = "0";
                                                        totalMinutes = 0;
                                                        break;
                                                    }
                                                    i++;//Vai para o registo seguinte porque as horas extra já estão processadas
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A break exit is examined only when break time is not
                                        // removed from the resume and a return movement follows.
                                        // The i++ below skips that return, even when no break
                                        // matches.
                                        if (move == Oids.idMovimentsTypeExitForBreak && !workResume.RemoveBreakHour && i + 1 < todayTimeMovementsList.Count)
                                        {
                                            // The break that GetCorrectBreak returns for this
                                            // time. With null, nothing is recorded, but the
                                            // following movement is still skipped.
                                            BreakDto bk = GetCorrectBreak(schedule, dateMove);

                                            if (bk != null)
                                            {
                                                MovementDto timeMovementAfterBreaking = todayTimeMovementsList[i + 1];
                                                DateTime dateMovementAfterBreaking = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, timeMovementAfterBreaking);

                                                // Time actually spent away, from the break exit to
                                                // the next movement.
                                                TimeSpan tsInBk = dateMovementAfterBreaking - dateMove;

                                                // Only a break longer than the scheduled break
                                                // duration is looked at. The duration is rebuilt
                                                // from the hour, minute and second of bk.Duration.
                                                if (tsInBk > new TimeSpan(bk.Duration.Hour, bk.Duration.Minute, bk.Duration.Second))
                                                {
                                                    // Leaving after the break's entry hour means work
                                                    // continued into the break window. That span is
                                                    // counted as extra. For example, a break entry hour
                                                    // of 13:00 and leaving at 13:20 give 20 minutes.
                                                    if (dateMove > bk.EntryHourDate)
                                                    {
                                                        int dbkm = (int)(dateMove - bk.EntryHourDate).TotalMinutes;
                                                        if (totalMinutes >= dbkm)
                                                        {
                                                            var timeSpan = new DateTime(2000, 1, 1).AddMinutes(dbkm);
                                                            var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(bk.EntryHourDate), Utils.DateTimeToString(dateMove)));
                                                            if (rows.Length == 0)
                                                                _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), bk.EntryHourDate, dateMove, timeSpan, aproved);
                                                            else
                                                                rows[0]["toDelete"] = "0";
                                                            totalMinutes -= dbkm;
                                                        }
                                                        else
                                                        {
                                                            // Partial: the interval ends at the break exit and
                                                            // reaches back by the remaining budget.
                                                            exitDate = dateMove.AddMinutes(-(totalMinutes));
                                                            var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                            var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(exitDate), Utils.DateTimeToString(dateMove)));
                                                            if (rows.Length == 0)
                                                                _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), exitDate, dateMove, timeSpan, aproved);
                                                            else
                                                                rows[0]["toDelete"] = "0";
                                                            totalMinutes = 0;
                                                            break;
                                                        }

                                                    }
                                                    // Returning before the break's exit hour means work
                                                    // resumed early. The span from the return to
                                                    // bk.ExitHourDate is counted. This is checked even
                                                    // when the first span was also recorded.
                                                    if (dateMovementAfterBreaking < bk.ExitHourDate)
                                                    {
                                                        DateTime bkExitDate;

                                                        // For example, a break exit hour of 14:00 and a
                                                        // return at 13:45 give 15 minutes.
                                                        int dbkm = (int)(bk.ExitHourDate - dateMovementAfterBreaking).TotalMinutes;
                                                        if (totalMinutes >= dbkm)
                                                        {
                                                            var timeSpan = new DateTime(2000, 1, 1).AddMinutes(dbkm);

                                                            var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMovementAfterBreaking), Utils.DateTimeToString(bk.ExitHourDate)));
                                                            if (rows.Length == 0)
                                                                _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), dateMovementAfterBreaking, bk.ExitHourDate, timeSpan, aproved);
                                                            else
                                                                rows[0]["toDelete"] = "0";
                                                            totalMinutes -= dbkm;
                                                        }
                                                        else
                                                        {
                                                            // Partial: the interval starts at the return and
                                                            // lasts the remaining budget.
                                                            bkExitDate = dateMovementAfterBreaking.AddMinutes(totalMinutes);
                                                            var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                            var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMovementAfterBreaking), Utils.DateTimeToString(bkExitDate)));

                                                            if (rows.Length == 0)
                                                                _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), dateMovementAfterBreaking, bkExitDate, timeSpan, aproved);
                                                            else
                                                                rows[0]["toDelete"] = "0";
                                                            totalMinutes = 0;
                                                            break;

                                                        }
                                                    }


                                                }

                                            }

                                            i++;//Vai para o registo seguinte porque as horas extra já estão processadas

                                        }
                                    }
                                }

                                if (totalMinutes <= 0)//Processado, sai do ciclo
                                    break;
                            }

                            // Any budget not placed next to a movement is recorded as one interval
                            // ending at the day's last movement. For example, last movement 19:00
                            // with 10 minutes left gives 18:50–19:00.
                            if (totalMinutes > 0)
                            {
                                DateTime removeDate = workResumeDate.AddMinutes(-totalMinutes);
                                var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);

                                var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(removeDate), Utils.DateTimeToString(workResumeDate)));
                                if (rows.Length == 0)
                                    _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), removeDate, workResumeDate, timeSpan, aproved);
                                else
                                    rows[0]["toDelete"] = "0";
                            }
                        }

                        //excluir os registos que foram removidos das horas extra
                        foreach (DataRow row in workResumeExtraHoursDetails.Rows)
                        {
                            // Only rows that no computed interval matched still carry "1" here,
                            // and each is deleted individually by its id.
                            if (row["toDelete"].ToString() == "1")
                                _logic.DbMethods.DeleteWorkResumeExtraHoursById(row["idWorkResumeExtraHours"].ToString());
                        }
                    }
                    else
                    {
                        // Without a schedule, or on a holiday, the budget is spent on consecutive
                        // entry/exit pairs from the start of the day. Each pair contributes from
                        // its entry onward.
                        if (todayTimeMovementsList != null)
                        {
                            for (int i = 0; i < todayTimeMovementsList.Count; i++)
                            {
                                var move = todayTimeMovementsList[i].MovimentType;
                                var dateMove = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, todayTimeMovementsList[i]);
                                if (SharedUtils.IsEntryMovement(move))
                                {
                                    if (i + 1 < todayTimeMovementsList.Count)
                                    {
                                        var nextTimeMovement = todayTimeMovementsList[i + 1];
                                        var nextMovementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, nextTimeMovement);
                                        if (SharedUtils.IsExitMovement(nextTimeMovement.MovimentType))
                                        {

                                            // Pair length. For example, 09:00 to 13:00 gives 240;
                                            // with a budget of 300, the whole pair is recorded and
                                            // 60 minutes remain.
                                            int difM = ((int)(nextMovementDate - dateMove).TotalMinutes);
                                            if (totalMinutes >= difM)
                                            {
                                                var timeSpan = new DateTime(2000, 1, 1).AddMinutes(difM);
                                                var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMove), Utils.DateTimeToString(nextMovementDate)));
                                                if (rows.Length == 0)
                                                    _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), dateMove, nextMovementDate, timeSpan, aproved);
                                                else
                                                    rows[0]["toDelete"] = "0";
                                                totalMinutes -= difM;
                                            }
                                            else
                                            {
                                                // The budget is shorter than the pair, so the
                                                // interval starts at the entry and lasts the
                                                // remaining minutes. The break ends the loop
                                                // directly, without zeroing totalMinutes.
                                                DateTime removeDate = dateMove.AddMinutes(totalMinutes);
                                                var timeSpan = new DateTime(2000, 1, 1).AddMinutes(totalMinutes);
                                                var rows = workResumeExtraHoursDetails.Select(string.Format("extraStart = '{0}' AND extraEnd = '{1}' ", Utils.DateTimeToString(dateMove), Utils.DateTimeToString(removeDate)));
                                                if (rows.Length == 0)
                                                    _logic.DbMethods.AddWorkResumeExtraHours(workResume.IdWorkResume.ToString(), dateMove, removeDate, timeSpan, aproved);
                                                else
                                                    rows[0]["toDelete"] = "0";
                                                break;
                                            }
                                            // Skips the exit that was just paired, so the next
                                            // iteration starts at the following movement.
                                            i++;
                                        }
                                    }
                                }
                                // Leaves once the pairs have used the whole budget.
                                if (totalMinutes <= 0)//Processado, sai do ciclo
                                    break;
                            }
                        }

                        //excluir os registos que foram removidos das horas extra
                        foreach (DataRow row in workResumeExtraHoursDetails.Rows)
                        {
                            // Deletes stored rows that no computed pair matched.
                            if (row["toDelete"].ToString() == "1")
                                _logic.DbMethods.DeleteWorkResumeExtraHoursById(row["idWorkResumeExtraHours"].ToString());
                        }
                    }
                }
                else if (workResumeExtraHoursDetails.Rows.Count > 0)
                {
                    //Delete from db
                    _logic.DbMethods.DeleteWorkResumeExtraHours(workResume.IdWorkResume.ToString());
                }
            }
        }
        /// <summary>
        /// Shortens ExtraHoursTimeSpan in place by the time of movements that fall inside the entry
        /// or exit tolerance windows, but only when the tolerance-period discount is enabled. It
        /// returns without change for exempt (Isento) schedules, zero extra time, or a full holiday
        /// that is not treated as a normal scheduled day. The result is not clamped at zero.
        /// </summary>
        private void ApplyExtraHoursDiscountTolerance(WorkResumeDto workResume, bool halfHoliday, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList)
        {
            if (!_logic.Parameters.ParametersDto.ExtraHoursDiscountTolerancePeriod ||
                schedule.Isento ||
                workResume.ExtraHoursTimeSpan.TotalSeconds == 0 ||
                (workResume.IsHoliday && !halfHoliday && (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule))
            )
                return;

            // Without a schedule there are no tolerance windows, so nothing is subtracted.
            if (schedule.EmployeeHasSchedule)
            {
                // Every movement is tested, not only the first entry and last exit, so each
                // movement inside a window subtracts its own gap.
                foreach (var movement in todayTimeMovementsList)
                {
                    DateTime movementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);

                    // A movement strictly inside the early-entry window loses the time up to the
                    // scheduled entry. For example, StartEntryHourDate 07:45, EntryHourDate 08:00
                    // and a movement at 07:50 subtract 10 minutes.
                    if (schedule.StartEntryHourDate < movementDate && movementDate < schedule.EntryHourDate)
                    {
                        workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(schedule.EntryHourDate - movementDate);
                    }

                    // A movement strictly inside the late-exit window loses the time past the
                    // scheduled exit. For example, ExitHourDate 17:00 and a movement at 17:08
                    // subtract 8 minutes.
                    if (schedule.ExitHourDate < movementDate && movementDate < schedule.StopExitHourDate)
                    {
                        workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(movementDate - schedule.ExitHourDate);
                    }
                }
            }

        }
        /// <summary>
        /// Removes whole tolerance windows from ExtraHoursTimeSpan in place: the entry window when
        /// the day starts at or before it, and the exit window when the day ends at or after it. It
        /// skips exempt schedules and holidays not worked as normal days, and it does nothing
        /// unless extra time is positive.
        /// </summary>
        private void RemoveToleranceTimeFromExtraHours(WorkResumeDto workResume, bool halfHoliday, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList)
        {
            if (!_logic.Parameters.ParametersDto.RemoveToleranceTimeFromExtraHours ||
                schedule.Isento ||
                (workResume.IsHoliday && !halfHoliday && (!_logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule || !schedule.EmployeeHasSchedule))
            )
                return;

            if (schedule.EmployeeHasSchedule)
            {
                if (workResume.ExtraHoursTimeSpan.TotalSeconds > 0)
                {
                    foreach (var movement in todayTimeMovementsList)
                    {
                        DateTime movementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);

                        // Only the first movement is compared, and it must be at or before the
                        // window start. For example, a window from 07:45 to 08:00 subtracts 15
                        // minutes from the extra time.
                        if (movement == todayTimeMovementsList[0] && movementDate <= schedule.StartEntryHourDate)//Uma vez por dia: o primeiro movimento
                        {
                            workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(schedule.EntryHourDate - schedule.StartEntryHourDate);
                        }

                        // Only the last movement is compared, and it must be at or after the
                        // window end. For example, a window from 17:00 to 17:15 subtracts 15
                        // minutes. With a single movement, both checks can apply to it.
                        if (movement == todayTimeMovementsList[todayTimeMovementsList.Count - 1] && movementDate >= schedule.StopExitHourDate)//Uma vez por dia: o último movimento
                        {
                            workResume.ExtraHoursTimeSpan = workResume.ExtraHoursTimeSpan.Subtract(schedule.StopExitHourDate - schedule.ExitHourDate);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies the monthly lateness limit. It adds today's late minutes to the late minutes of
        /// earlier resumes this month. When the sum passes MaxLateMonth, it either adds a full-day
        /// absence or records today's late first entry as an absence, depending on
        /// AddFullDayAbsenceOnMaxLate.
        /// </summary>
        private void HandleMaxLateMonth(Guid idEmployees, DateTime date, WorkResumeDto workResume, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            // Active only with a positive monthly limit and a resume already flagged as late.
            if (_logic.Parameters.ParametersDto.MaxLateMonth > 0 && workResume.Late)
            {
                // The range covers the month from its first day up to one second before today's
                // midnight, so today's stored resume is left out and added separately. On the
                // first of the month, finishDate falls before initDate.
                DateTime initDate = new DateTime(date.Year, date.Month, 1, 0, 0, 0);
                DateTime finishDate = date.Date.AddSeconds(-1);//Ontem

                // Each lateTime value is a DateTime whose time of day is the late duration. For
                // example, 00:12 adds 12 minutes, and today's LateTimeTimeSpan is added on top.
                double sumOfLate = _logic.DbMethods.GetWorkResume(initDate, finishDate, idEmployees.ToString(), "", false, false, false, false, false, false).AsEnumerable().Sum(row => Convert.ToDateTime(row["lateTime"]).TimeOfDay.TotalMinutes) + workResume.LateTimeTimeSpan.TotalMinutes;
                if (sumOfLate > _logic.Parameters.ParametersDto.MaxLateMonth)
                {
                    if (_logic.Parameters.ParametersDto.AddFullDayAbsenceOnMaxLate)
                    {
                        // The full-day absence is added only on the day the limit is first
                        // crossed. For example, with a limit of 60, earlier lateness of 50 and
                        // today's 15 give 65 > 60 while 50 ≤ 60, so it is added. On a later day
                        // the earlier total already exceeds 60.
                        if (sumOfLate - workResume.LateTimeTimeSpan.TotalMinutes <= _logic.Parameters.ParametersDto.MaxLateMonth)
                        {
                            addFaultToAbsences(idEmployees, date, true, schedule.TsExpectedWorkHours, todayTimeMovementsList, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                        }
                    }
                    else
                    {
                        // Without the full-day option, only the first entry movement is examined.
                        // The method returns right after it, whether or not that entry was late.
                        foreach (var movement in todayTimeMovementsList)
                        {
                            if (SharedUtils.IsEntryMovement(movement.MovimentType))
                            {
                                DateTime movementDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);
                                // The absence spans from the scheduled entry to the actual entry,
                                // marked with the late reason.
                                if (movementDate > schedule.EntryHourDate)//Avaliar a primeira entrada
                                    CheckIfCanAddAbsence(idEmployees, schedule.EntryHourDate, movementDate, Oids.idReasonsLate, true, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                return;
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Records absences for a late first entry, an early last exit, a late return from a break
        /// and an early break exit, each gated by its own parameter. Late times found here are also
        /// added to the resume's Late and LateTimeTimeSpan.
        /// </summary>
        private void HandleLateEntryOrEarlyExit(Guid idEmployee, WorkResumeDto workResume, ScheduleDto schedule, List<MovementDto> todayTimeMovementsList, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {

            if (_logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit || _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks)
            {
                if (schedule.EmployeeHasSchedule)
                {
                    // Holidays are evaluated only when they count as normal days for scheduled
                    // employees.
                    if (!workResume.IsHoliday || (workResume.IsHoliday && _logic.Parameters.ParametersDto.HolidayAsNormalDayIfEmployeeHasSchedule && schedule.EmployeeHasSchedule))
                    {
                        // Exempt schedules, vacation days and empty movement lists produce no
                        // absences.
                        if (!schedule.Isento && !workResume.IsOnVacancies && todayTimeMovementsList.Count > 0)
                        {
                            // Any exception stops processing of the remaining movements and is
                            // only logged, so absences already added stay in the list and in
                            // tsTotalAbsences.
                            try
                            {
                                foreach (var movement in todayTimeMovementsList)
                                {
                                    DateTime dateMoviment = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, movement);

                                    // Only the day's first movement, and only if it is an entry.
                                    // IndexOf finds a movement's first position in the list.
                                    if (SharedUtils.IsEntryMovement(movement.MovimentType) && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit && todayTimeMovementsList.IndexOf(movement) == 0)
                                    {
                                        AdjustForFixedSchedule(schedule, ref dateMoviment, true);

                                        // An absence is added only past StopEntryHourDate. Its
                                        // start depends on ToleranceCountToLateEntry. For example,
                                        // EntryHourDate 08:00, StopEntryHourDate 08:10 and entry
                                        // 08:25 give a span from 08:00 (25 minutes) when the
                                        // tolerance counts, and from 08:10 (15 minutes) when it
                                        // does not.
                                        if (dateMoviment > schedule.StopEntryHourDate)//Avaliar a primeira entrada
                                        {
                                            TimeSpan tsLate = CheckIfCanAddAbsence(idEmployee, _logic.Parameters.ParametersDto.ToleranceCountToLateEntry ? schedule.EntryHourDate : schedule.StopEntryHourDate, dateMoviment, Oids.idReasonsLate, true, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);

                                            // LateTimeTimeSpan grows only when the resume was not
                                            // already flagged late, so an earlier late flag keeps
                                            // this amount out of it.
                                            if (!workResume.Late && tsLate.TotalMinutes > 0)
                                            {
                                                workResume.Late = true;
                                                workResume.LateTimeTimeSpan = workResume.LateTimeTimeSpan.Add(tsLate);
                                            }
                                        }
                                    }
                                    else if (SharedUtils.IsExitMovement(movement.MovimentType) && todayTimeMovementsList.IndexOf(movement) == todayTimeMovementsList.Count - 1 && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExit)//Avaliar a última saída
                                    {
                                        // The last exit is snapped to a fixed block's end first.
                                        // An absence is added only before StartExitHourDate, and
                                        // it ends at ExitHourDate or StartExitHourDate depending
                                        // on ToleranceCountToEarlyExit.
                                        AdjustForFixedSchedule(schedule, ref dateMoviment, false);
                                        if (dateMoviment < schedule.StartExitHourDate)
                                            CheckIfCanAddAbsence(idEmployee, dateMoviment, _logic.Parameters.ParametersDto.ToleranceCountToEarlyExit ? schedule.ExitHourDate : schedule.StartExitHourDate, Oids.idReasonsEarlyExit, false, true, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                                    }
                                    else if (movement.MovimentType == Oids.idMovimentsTypeEntryAfterBreak && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks)//Falta em caso de atraso no regrresso a pausa
                                    {
                                        HandleBreakEntry(idEmployee, schedule, dateMoviment, movement, todayTimeMovementsList, workResume, listAbsencesOfDay, ref tsTotalAbsences);
                                    }
                                    else if (movement.MovimentType == Oids.idMovimentsTypeExitForBreak && _logic.Parameters.ParametersDto.FaultInCaseOfLateEntryOrEarlyExitBreaks)//Falta em caso de saída mais cedo de uma pausa
                                    {
                                        HandleBreakExit(idEmployee, schedule, dateMoviment, listAbsencesOfDay, ref tsTotalAbsences);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The message is prefixed with the client id when running in cloud
                                // mode.
                                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error extraHoursDiscountTolerancePeriod, for employee(id):  " + idEmployee.ToString(), ex);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// When missing fixed schedule time counts as a fault, a movement strictly inside a fixed
        /// block is moved to that block's start (isStart) or stop. For example, a block from 09:00
        /// to 12:00 turns an entry at 10:30 into 09:00. The second block is tested against the
        /// value already adjusted by the first.
        /// </summary>
        private void AdjustForFixedSchedule(ScheduleDto schedule, ref DateTime dateMoviment, bool isStart)
        {
            if (_logic.Parameters.ParametersDto.FaultInCaseOfMissingFixedSchedule)
            {
                if (schedule.Fixed1 && dateMoviment > schedule.FixedStart1Date && dateMoviment < schedule.FixedStop1Date)
                {
                    dateMoviment = isStart ? schedule.FixedStart1Date : schedule.FixedStop1Date;
                }
                if (schedule.Fixed2 && dateMoviment > schedule.FixedStart2Date && dateMoviment < schedule.FixedStop2Date)
                {
                    dateMoviment = isStart ? schedule.FixedStart2Date : schedule.FixedStop2Date;
                }
            }
        }
        /// <summary>
        /// Checks a return from a break. A return after the break's StopExitHourDate is an absence
        /// from the break's exit hour, or from its stop, to the return. Otherwise, when the
        /// previous movement is a break exit, any time away beyond the break duration becomes an
        /// absence ending at the return. Either late amount is added to the resume.
        /// </summary>
        private void HandleBreakEntry(Guid idEmployee, ScheduleDto schedule, DateTime dateMoviment, MovementDto movement, List<MovementDto> todayTimeMovementsList, WorkResumeDto workResume, List<AbsenceWithReasonDto> listAbsencesOfDay, ref TimeSpan tsTotalAbsences)
        {
            var bk = GetCorrectBreak(schedule, dateMoviment);

            if (bk != null)
            {
                AdjustForFixedSchedule(schedule, ref dateMoviment, true);
                bool applied = false;
                // The tolerance start is chosen the same way as for the first entry, through
                // ToleranceCountToLateEntry.
                if (dateMoviment > bk.StopExitHourDate)
                {
                    TimeSpan tsLate = CheckIfCanAddAbsence(idEmployee, _logic.Parameters.ParametersDto.ToleranceCountToLateEntry ? bk.ExitHourDate : bk.StopExitHourDate, dateMoviment, Oids.idReasonsLate, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);
                    if (tsLate.TotalMinutes > 0)
                    {
                        workResume.Late = true;
                        workResume.LateTimeTimeSpan = workResume.LateTimeTimeSpan.Add(tsLate);
                        applied = true;
                    }
                }

                // The length check runs only when the window check added nothing, so the same
                // lateness is not counted twice.
                if (!applied)
                {
                    if (todayTimeMovementsList.IndexOf(movement) > 0 && todayTimeMovementsList[todayTimeMovementsList.IndexOf(movement) - 1].MovimentType == Oids.idMovimentsTypeExitForBreak)
                    {
                        var movimentPrevDate = SharedUtils.GetCorrectMovementDate(_logic.Parameters.ParametersDto.IgnoreSecondsOfMovements, todayTimeMovementsList[todayTimeMovementsList.IndexOf(movement) - 1]);

                        TimeSpan diff = dateMoviment - movimentPrevDate;
                        if (diff > bk.TsDuration)
                        {
                            // The absence covers only the excess over the break duration. For
                            // example, leaving at 13:00 and returning at 14:20 with a one-hour
                            // break give diff 80, an excess of 20, and an absence from 14:00 to
                            // 14:20.
                            TimeSpan tsLate = CheckIfCanAddAbsence(idEmployee, dateMoviment.AddMinutes(-(diff - bk.TsDuration).TotalMinutes), dateMoviment, Oids.idReasonsLate, false, false, schedule, listAbsencesOfDay, ref tsTotalAbsences);

                            if (tsLate.TotalMinutes > 0)
                            {
                                workResume.Late = true;
                                workResume.LateTimeTimeSpan = workResume.LateTimeTimeSpan.Add(tsLate);
                            }
                        }
                    }
                }
            }
        }
    }
}
