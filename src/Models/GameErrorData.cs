/*
 * Carries one Unity log entry: its LogType, the message text as Condition, and its stack trace,
 * all copied from the constructor arguments.
 */
using UnityEngine;

namespace Models
{
    public class GameErrorData
    {
        public LogType ErrorType;
        public string Condition;
        public string StackTrace;

        public GameErrorData(LogType logType, string condition, string stackTrace)
        {
            ErrorType = logType;
            Condition = condition;
            StackTrace = stackTrace;
        }
    }
}
