// Part of the stand-in for the usage-statistics client (StatMgr.cs): the error it would raise
// when reporting fails. The stand-in never fails, so nothing raises it.
using System;

namespace AlnoZa.AppFx
{
    public class StatMgrException : Exception
    {
        public StatMgrException(int systemError, int customError)
            : base("Statistics error " + systemError + "/" + customError)
        {
            SystemError = systemError;
            CustomError = customError;
        }

        public int SystemError { get; }

        public int CustomError { get; }
    }
}
