using System;
using System.Collections;
using System.Collections.Generic;

namespace time.track.logic
{
    public static class Utils
    {
        public static DateTime appStartDate
        {
            get { throw new NotImplementedException("issue 3"); }
        }

        public static DateTime appEndDate
        {
            get { throw new NotImplementedException("issue 3"); }
        }

        public static string LocalIPAddress()
        {
            throw new NotImplementedException("issue 3");
        }

        public static (List<object>, List<object>) GetDepartmentsEmployeesTree(Logic logic)
        {
            throw new NotImplementedException("issue 3");
        }

        public static (List<object>, List<object>) GetCostCenterTask(Logic logic)
        {
            throw new NotImplementedException("issue 3");
        }

        public static string DateTimeToString(DateTime date)
        {
            throw new NotImplementedException("issue 5");
        }

        public static int CalculateYearsToDate(DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException("issue 6");
        }

        public static double RandomInt(int min, int max)
        {
            throw new NotImplementedException("issue 6");
        }

        public static string putIdEmployessOnString(ArrayList idEmployees)
        {
            throw new NotImplementedException("issue 7");
        }

        public static bool GetBoolFromString(string value)
        {
            throw new NotImplementedException("issue 9");
        }
    }
}
