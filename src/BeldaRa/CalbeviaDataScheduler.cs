/*
 * Runs stored-procedure tasks on one background thread and hands each finished task to a single
 * registered receiver. Callers enqueue tasks with AddDBWorkTask under a lock on the queue. The
 * worker loop drains the queue under the same lock and dispatches on the task type to the storage
 * object. It writes returnValue, result and returnParams onto the task itself. Tasks added before
 * Start or after Close are dropped because bAlive is false then, and the loop keeps polling until
 * Close clears that flag.
 */
using System.Collections.Generic;
using System.Threading;


namespace BeldaRa
{
    /// <summary>
    /// result call back to main game thread.
    /// main game thread deal with it.
    /// </summary>
    /// <param name="task">the finished database task</param>
    public delegate void CalbeviaDBResultCallack(CalbeviaDBTask task);

    public class CalbeviaDataScheduler
    {
        private Thread workThread;
        private bool bAlive;

        private CalbeviaDataStorage _dataStorage;
        private Queue<CalbeviaDBTask> workTasks = new Queue<CalbeviaDBTask>();

        /// <summary>
        /// The single receiver of finished tasks. It is invoked on the worker thread, so any
        /// hand-off to another thread is up to the receiver.
        /// </summary>
        private event CalbeviaDBResultCallack resultCallback;

        public void SetResultCallback(CalbeviaDBResultCallack callback)
        {
            // Plain assignment, so a second call replaces the earlier receiver instead of adding
            // one.
            resultCallback = callback;
        }

        public void AddDBWorkTask(CalbeviaDBTask task)
        {
            // Before Start and after Close the task is discarded without notice.
            if (!bAlive) return;

            lock (workTasks)
            {
                workTasks.Enqueue(task);
            }
        }
        /// <summary>
        /// Must call SetResultCallBack to register callback before start. 
        /// </summary>
        public CalbeviaDataScheduler(string connStr)
        {
            _dataStorage = new CalbeviaDataStorage(connStr);
        }
        public bool Start()
        {
            try
            {
                // Set before the thread starts so that tasks are accepted at once and the do-while
                // does not exit after its first pass.
                bAlive = true;
                workThread = new Thread(Scheduler);
                workThread.Start();
                return true;
            }
            catch
            {
                bAlive = false;
                workThread = null;
                return false;
            }
        }

        public void Close()
        {
            bAlive = false;
        }

        private void Scheduler()
        {
            do
            {
                lock (workTasks)
                {
                    // The lock stays held while each procedure runs, so AddDBWorkTask blocks until
                    // the whole queue is drained.
                    while (workTasks.Count > 0)
                    {
                        CalbeviaDBTask task = workTasks.Dequeue();
                        switch (task.type)
                        {
                            case CalbeviaDBTaskType.SQLEXECUTE:
                                CalbeviaDBExecuteTask exeTask = (CalbeviaDBExecuteTask)task;
                                exeTask.returnValue = _dataStorage.ExecSProc(exeTask.spName, exeTask.spParams);
                                // The task's own callback is only checked here and never called;
                                // the task goes to resultCallback. Output parameters are copied
                                // only for tasks that will be reported.
                                if (exeTask.callback != null)
                                {
                                    exeTask.returnParams = _dataStorage.GetParams();
                                    resultCallback(exeTask);
                                }
                                break;
                            case CalbeviaDBTaskType.SQLQUERY:
                                CalbeviaDBQueryTask queryTask = (CalbeviaDBQueryTask)task;
                                queryTask.result = _dataStorage.ExecSProcDS(queryTask.spName, queryTask.spParams);
                                // A failed query leaves the base default of -1. A query that runs
                                // gives 0, whatever status the procedure returned.
                                if (queryTask.result != null)
                                    queryTask.returnValue = 0;

                                if (queryTask.callback != null)
                                {
                                    queryTask.returnParams = _dataStorage.GetParams();
                                    resultCallback(queryTask);
                                }
                                break;
                        }
                    }
                }
            } while (bAlive);

            // Reached once Close has cleared bAlive; the storage reference is released together
            // with the thread.
            _dataStorage = null;
        }
    }
}
