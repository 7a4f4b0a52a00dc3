using System.Data;

/// <summary>
/// transactions involving db manipulation.
/// 
/// added in scheduler
/// executed in scheduler internal, torelant
/// result callback in scheduler, make data into main thread
/// 
/// main thread requests database things.
/// </summary>
namespace BeldaRa
{
    /// <summary>
    /// Selects which subclass the scheduler casts a task to, so it must match the task's class.
    /// </summary>
    public enum CalbeviaDBTaskType
    {
        SQLEXECUTE,
        SQLQUERY,
    }

    // result for execute, 
    // the format of returned result is up to you. 
    public delegate void CalbeviaDBExecuteResultCallback(int retValue, object[] results);
    // result for query
    public delegate void CalbeviaDBQueryResultCallback(int retValue, DataSet dataset);

    /// <summary>
    /// Base Database work task.
    /// </summary>
    public class CalbeviaDBTask
    {
        public CalbeviaDBTaskType type;
        public string spName;
        public object[] spParams;
        /// <summary>
        /// Milliseconds from Environment.TickCount; it wraps after about 24.9 days, so compare with
        /// subtraction, not ordering.
        /// </summary>
        public int createTime;
        public object[] returnParams;
        /// <summary>
        /// -1 marks a failed or unfinished call, matching ExecSProc's failure value.
        /// </summary>
        public int returnValue = -1;

        public CalbeviaDBTask(CalbeviaDBTaskType typeArg, string spNameArg, object[] spParamsArg)
        {
            type = typeArg;
            spName = spNameArg;
            spParams = spParamsArg;
            createTime = System.Environment.TickCount;
        }
    }

    /// <summary>
    /// Database work Execute task.
    /// </summary>
    public class CalbeviaDBExecuteTask : CalbeviaDBTask
    {
        public CalbeviaDBExecuteResultCallback callback;

        public CalbeviaDBExecuteTask(string spNameArg, object[] spParamsArg, CalbeviaDBExecuteResultCallback callbackArg)
            : base(CalbeviaDBTaskType.SQLEXECUTE, spNameArg, spParamsArg)
        {
            callback = callbackArg;
        }
    }

    /// <summary>
    /// Database work Query task;
    /// </summary>
    public class CalbeviaDBQueryTask : CalbeviaDBTask
    {
        public CalbeviaDBQueryResultCallback callback;
        public DataSet result;

        /// <summary>
        /// A query task's returnValue becomes 0 when a DataSet is produced.
        /// </summary>
        public CalbeviaDBQueryTask(string spNameArg, object[] spParamsArg, CalbeviaDBQueryResultCallback callbackArg) :
            base(CalbeviaDBTaskType.SQLQUERY, spNameArg, spParamsArg)
        {
            callback = callbackArg;
        }
    }
}
