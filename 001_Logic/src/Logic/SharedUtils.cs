using System;
using System.Collections.Generic;
using System.Data;
using time.track.logic.Dtos;

public static class SharedUtils
{
    #region Dates

    public static DateTime CorrectDate(DateTime hour, DateTime startOfDay, DateTime endOfDay)
    {
        throw new NotImplementedException("issue 5");
    }

    public static DateTime GetEndDay(this DateTime date)
    {
        throw new NotImplementedException("issue 5");
    }

    public static DateTime GetMinimunDate()
    {
        throw new NotImplementedException("issue 6");
    }

    public static string GetDayOhWeek(bool isHoliday, DateTime date)
    {
        throw new NotImplementedException("issue 6");
    }

    public static string DateTimeToString(DateTime date, string format)
    {
        throw new NotImplementedException("issue 3");
    }

    public static string DateTimeNowToString(string format, bool utc)
    {
        throw new NotImplementedException("issue 3");
    }

    public static DateTime GetNextRunDate(bool repeat, DateTime date, string daysToRepeat, string time, bool repeatTime, string timeToRepeat, string repeatDuration, bool oneTimePerMonth, int dayOfMonth)
    {
        throw new NotImplementedException("issue 9");
    }

    public static TimeSpan GetTimeSpanFromString(string value)
    {
        throw new NotImplementedException("issue 9");
    }

    #endregion

    #region Movements

    public static DateTime GetCorrectMovementDate(bool ignoreSeconds, MovementDto movement)
    {
        throw new NotImplementedException("issue 5");
    }

    public static bool IsEntryMovement(this Guid? movimentType)
    {
        throw new NotImplementedException("issue 5");
    }

    public static bool IsExitMovement(Guid? movimentType, bool includeBreaks = false)
    {
        throw new NotImplementedException("issue 5");
    }

    public static bool IsWorkCodeMovement(string workCode)
    {
        throw new NotImplementedException("issue 6");
    }

    public static string GetQuerySystemFault()
    {
        throw new NotImplementedException("issue 3");
    }

    public static bool IsSystemFault(string idReason, bool includeMonthAbsence)
    {
        throw new NotImplementedException("issue 7");
    }

    #endregion

    #region Conversions

    public static bool GetBool(object value, bool defaultValue)
    {
        throw new NotImplementedException("issue 3");
    }

    public static int GetInt(object value, int defaultValue)
    {
        throw new NotImplementedException("issue 6");
    }

    public static double GetDouble(this object value)
    {
        throw new NotImplementedException("issue 6");
    }

    public static string GetMd5Hash(string input)
    {
        throw new NotImplementedException("issue 3");
    }

    public static string ListGuidToStringSql(List<Guid> list)
    {
        throw new NotImplementedException("issue 3");
    }

    public static List<T> MapDataTableToList<T>(DataTable dataTable, bool ignoreMissingColumns) where T : new()
    {
        throw new NotImplementedException("issue 3");
    }

    public static T DeepClone<T>(this T source)
    {
        throw new NotImplementedException("issue 3");
    }

    #endregion

    #region Session

    public static string GetBrowserInfo()
    {
        throw new NotImplementedException("issue 3");
    }

    public static string GetDeviceInfo()
    {
        throw new NotImplementedException("issue 3");
    }

    #endregion
}
