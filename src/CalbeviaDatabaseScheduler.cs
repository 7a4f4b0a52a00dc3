/*
 * A Unity component that runs stored-procedure calls through a CalbeviaDataScheduler and delivers
 * their results inside the frame loop. ExecuteSP and QuerySP wrap each call and its callback in a
 * task and hand it to the scheduler. The scheduler reports finished tasks through AddDBResultTask,
 * which queues them under a lock. Update then drains that queue and invokes each callback on the
 * main thread. StartSchedule must run before any call is queued, because the scheduler field is
 * null until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BeldaRa;


public class CalbeviaDatabaseScheduler : MonoBehaviour
{
    private CalbeviaDataScheduler scheduler;

    private Queue<CalbeviaDBTask> resTasks = new Queue<CalbeviaDBTask>();

    ///// 单例模式

    public static CalbeviaDatabaseScheduler Instance()
    {
        // Finds the shared object by name and instantiates the Resources prefab of the same name
        // only when it is absent, so repeated calls reuse one component.
        GameObject externObject = GameObject.Find("CalbeviaDatabaseObject");
        if (externObject == null)
        {
            externObject = Instantiate(Resources.Load("CalbeviaDatabaseObject")) as GameObject;
            externObject.name = "CalbeviaDatabaseObject";

            Debug.Log("CalbeviaDatabaseObject::Instance() - Instantiate");
        }
        else
        {
            Debug.Log("CalbeviaDatabaseObject::Instance() - Retrieve");
        }

        CalbeviaDatabaseScheduler scheduler = (CalbeviaDatabaseScheduler)externObject.GetComponent("CalbeviaDatabaseScheduler");
        return scheduler;
    }


    ////////////////////////////////////////////////////////
    private void AddDBResultTask(CalbeviaDBTask task)
    {
        // The lock is needed because this is the scheduler's result callback, while Update
        // dequeues from the same queue.
        lock (resTasks)
        {
            this.resTasks.Enqueue(task);
        }
    }

    ////////////////////////////////////////////////////////
    /// 启动线程
    public void StartSchedule(string connStr)
    {
        // A restart closes the previous scheduler before creating one for the new connection
        // string.
        if (this.scheduler != null)
        {
            this.scheduler.Close();
            this.scheduler = null;
        }

        this.scheduler = new CalbeviaDataScheduler(connStr);
        this.scheduler.SetResultCallback(AddDBResultTask);
        this.scheduler.Start();
    }

    ////////////////////////////////////////////////////////
    /// 增加执行任务
    public void ExecuteSP(string spName, object[] args, CalbeviaDBExecuteResultCallback c)
    {
        CalbeviaDBExecuteTask task = new CalbeviaDBExecuteTask(spName, args, c);
        this.scheduler.AddDBWorkTask(task);
    }

    ////////////////////////////////////////////////////////
    /// 增加查询任务
    public void QuerySP(string spName, object[] args, CalbeviaDBQueryResultCallback c)
    {
        CalbeviaDBQueryTask task = new CalbeviaDBQueryTask(spName, args, c);
        this.scheduler.AddDBWorkTask(task);
    }
	
	
	void Start()
    {
	}
	
	////////////////////////////////////////////////////////
	/// 更新执行结果，返回主线程更新结果
	void Update()
    {
        lock(resTasks)
        {
            // Drains every queued result each frame in the order it was queued, with callbacks
            // running while the lock is held. Task types other than the two handled are dequeued
            // and dropped.
            while(this.resTasks.Count > 0)
            {
                CalbeviaDBTask task = this.resTasks.Dequeue();
                switch (task.type)
                {
                    case CalbeviaDBTaskType.SQLEXECUTE:
                        {
                            CalbeviaDBExecuteTask execTask = (CalbeviaDBExecuteTask)task;
                            execTask.callback(execTask.returnValue, execTask.returnParams);
                        }
                        break;
                    case CalbeviaDBTaskType.SQLQUERY:
                        {
                            CalbeviaDBQueryTask queryTask = (CalbeviaDBQueryTask)task;
                            queryTask.callback(queryTask.returnValue, queryTask.result);
                        }
                        break;
                }
            }
        }

	}
	
	
	void OnDestroy()
    {
        // Closes the scheduler along with the component.
        if (this.scheduler != null)
        {
            this.scheduler.Close();
            this.scheduler = null;
        }
	}
}
