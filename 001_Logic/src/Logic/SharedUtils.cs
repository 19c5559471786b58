using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using time.track.logic;
using time.track.logic.Dtos;

public static class SharedUtils
{
    #region Dates

    /// <summary>
    ///     The moment of the working day (from startOfDay) that has the time of day of hour.
    /// </summary>
    public static DateTime CorrectDate(DateTime hour, DateTime startOfDay, DateTime endOfDay)
    {
        DateTime date = startOfDay.Date.Add(hour.TimeOfDay);
        return date < startOfDay ? date.AddDays(1) : date;
    }

    public static DateTime GetEndDay(this DateTime date)
    {
        return date.Date.AddDays(1).AddSeconds(-1);
    }

    /// <summary>
    ///     The date that times of day are kept on (SQL Server's day zero).
    /// </summary>
    public static DateTime GetMinimunDate()
    {
        return new DateTime(1900, 1, 1);
    }

    /// <summary>
    ///     The day's code in the days lists: 1 (Sunday) to 7 (Saturday), and 8 for a holiday.
    /// </summary>
    public static string GetDayOhWeek(bool isHoliday, DateTime date)
    {
        return isHoliday ? "8" : ((int)date.DayOfWeek + 1).ToString();
    }

    public static string DateTimeToString(DateTime date, string format)
    {
        return date.ToString(format, CultureInfo.InvariantCulture);
    }

    public static string DateTimeNowToString(string format, bool utc)
    {
        return DateTimeToString(utc ? DateTime.UtcNow : DateTime.Now, format);
    }

    /// <summary>
    ///     The next run of a scheduled service after now: once on date; or on each day to repeat (1 = Sunday) or on the
    ///     month's dayOfMonth, at time and, when repeatTime, every timeToRepeat for repeatDuration. A service with no more runs gets the last date.
    /// </summary>
    public static DateTime GetNextRunDate(bool repeat, DateTime date, string daysToRepeat, string time, bool repeatTime, string timeToRepeat, string repeatDuration, bool oneTimePerMonth, int dayOfMonth)
    {
        DateTime now = DateTime.Now;
        TimeSpan at = GetTimeSpanFromString(time);
        if (!repeat)
            return date.Date + at > now ? date.Date + at : DateTime.MaxValue.Date;

        TimeSpan every = repeatTime ? GetTimeSpanFromString(timeToRepeat) : TimeSpan.Zero;
        TimeSpan until = repeatTime ? at + GetTimeSpanFromString(repeatDuration) : at;
        DateTime first = now.Date > date.Date ? now.Date : date.Date;
        for (DateTime day = first; day <= first.AddDays(62); day = day.AddDays(1))
        {
            if (oneTimePerMonth ? day.Day != dayOfMonth : !daysToRepeat.Contains(((int)day.DayOfWeek + 1).ToString()))
                continue;
            for (TimeSpan run = at; run <= until; run += every)
            {
                if (day + run > now)
                    return day + run;
                if (every <= TimeSpan.Zero)
                    break;
            }
        }
        return DateTime.MaxValue.Date;
    }

    public static TimeSpan GetTimeSpanFromString(string value)
    {
        return string.IsNullOrEmpty(value) ? TimeSpan.Zero : TimeSpan.Parse(value, CultureInfo.InvariantCulture);
    }

    #endregion

    #region Movements

    public static DateTime GetCorrectMovementDate(bool ignoreSeconds, MovementDto movement)
    {
        return ignoreSeconds ? movement.Date.AddSeconds(-movement.Date.Second).AddMilliseconds(-movement.Date.Millisecond) : movement.Date;
    }

    public static bool IsEntryMovement(this Guid? movimentType)
    {
        return movimentType == Oids.idMovimentsTypeEntryWork || movimentType == Oids.idMovimentsTypeEntryAfterBreak || movimentType == Oids.idMovimentsTypeEntryExtraHours;
    }

    public static bool IsExitMovement(Guid? movimentType)
    {
        return movimentType == Oids.idMovimentsTypeExitWork || movimentType == Oids.idMovimentsTypeExitForBreak || movimentType == Oids.idMovimentsTypeExitExtraHours
            || movimentType == Oids.idMovimentsTypeExitToExteriorWork;
    }

    /// <summary>
    ///     A movement on a task: its work code is a task's code, not one of the codes 0 to 10.
    /// </summary>
    public static bool IsWorkCodeMovement(string workCode)
    {
        return !string.IsNullOrEmpty(workCode) && (!int.TryParse(workCode, out int code) || code > 10);
    }

    /// <summary>
    ///     The reasons of the absences that the software adds by itself, for an IN (...) clause.
    /// </summary>
    public static string GetQuerySystemFault()
    {
        return ListGuidToStringSql(new List<Guid> { Oids.idReasonsFault, Oids.idReasonsLate, Oids.idReasonsEarlyExit, Oids.idReasonsMonthAbsence, Oids.idReasonsHoursPackage });
    }

    /// <summary>
    ///     An absence reason that the software sets by itself, the month absence counting only when includeMonthAbsence.
    /// </summary>
    public static bool IsSystemFault(string idReason, bool includeMonthAbsence)
    {
        return GetQuerySystemFault().Contains(idReason.ToLowerInvariant()) && (includeMonthAbsence || Guid.Parse(idReason) != Oids.idReasonsMonthAbsence);
    }

    #endregion

    #region Conversions

    public static bool GetBool(object value, bool defaultValue)
    {
        if (value == null || value == DBNull.Value)
            return defaultValue;
        return value is bool b ? b : Convert.ToInt64(value) != 0;
    }

    public static int GetInt(object value, int defaultValue)
    {
        return value == null || value == DBNull.Value ? defaultValue : Convert.ToInt32(value);
    }

    public static double GetDouble(this object value)
    {
        return value == null || value == DBNull.Value ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }

    public static string GetMd5Hash(string input)
    {
        using (MD5 md5 = MD5.Create())
        {
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }
    }

    public static string ListGuidToStringSql(List<Guid> list)
    {
        return list.Count == 0 ? "NULL" : string.Join(", ", list.Select(id => "'" + id + "'"));
    }

    /// <summary>
    ///     Maps each row to a T, column by property of the same name. A value that does not convert throws when throwOnError, else it is left out.
    /// </summary>
    public static List<T> MapDataTableToList<T>(DataTable dataTable, bool throwOnError) where T : new()
    {
        var list = new List<T>();
        foreach (DataRow row in dataTable.Rows)
        {
            var item = new T();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite && dataTable.Columns.Contains(p.Name) && row[p.Name] != DBNull.Value))
            {
                try
                {
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(item, type == typeof(Guid) ? Guid.Parse(row[property.Name].ToString()) : Convert.ChangeType(row[property.Name], type, CultureInfo.InvariantCulture));
                }
                catch when (!throwOnError)
                {
                }
            }
            list.Add(item);
        }
        return list;
    }

    public static T DeepClone<T>(this T source)
    {
        return source == null ? default(T) : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
    }

    #endregion

    #region Session

    public static string GetBrowserInfo()
    {
        HttpBrowserCapabilities browser = HttpContext.Current?.Request.Browser;
        return browser == null ? "" : browser.Browser + " " + browser.Version;
    }

    public static string GetDeviceInfo()
    {
        return HttpContext.Current?.Request.UserAgent ?? Environment.MachineName + " (" + Environment.OSVersion + ")";
    }

    #endregion
}
