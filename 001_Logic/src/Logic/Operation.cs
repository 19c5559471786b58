using System.Collections;

namespace time.track.logic
{
    public enum SortDirection
    {
        Asc,
        Desc
    }

    /// <summary>
    ///     Types of the CoreOperations of a day's schedule.
    /// </summary>
    public static class Operation
    {
        /// <summary>End of the exit window: the schedule is over.</summary>
        public const int OpAb = 2;
        /// <summary>Start of the entry window: the schedule has not started yet.</summary>
        public const int OpOut = 3;
    }

    public class OperationComparer : IComparer
    {
        private readonly SortDirection direction;

        public OperationComparer(SortDirection direction)
        {
            this.direction = direction;
        }

        public int Compare(object x, object y)
        {
            int order = ((CoreOperations)x).OperationTime.CompareTo(((CoreOperations)y).OperationTime);
            return direction == SortDirection.Asc ? order : -order;
        }
    }
}
