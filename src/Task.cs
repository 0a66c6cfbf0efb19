/*
 * Wraps a TaskManager.TaskState so a coroutine can be started, paused, resumed and stopped through
 * one handle, and relays its completion through the Finished event. The constructor starts it at
 * once unless autoStart is false.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Dabuger;

public class Task
{
    public delegate void FinishedHandler(bool manual);
    public event FinishedHandler Finished;
    private TaskManager.TaskState task;

    public bool Running
    {
        get { return task.Running; }
    }
    public bool Paused
    {
        get { return task.Paused; }
    }

    public Task(IEnumerator c, bool autoStart = true)
    {
        task = TaskManager.CreateTask(c);
        task.Finished += TaskFinished;

        if (autoStart)
            Start();
    }

    public void Start()
    {
        task.Start();
    }
    public void Stop()
    {
        task.Stop();
    }
    public void Pause()
    {
        task.Pause();
    }
    public void Unpause()
    {
        task.Unpause();
    }
    private void TaskFinished(bool manual)
    {
        // Copying the delegate first keeps the null check and the call on the same handler list.
        FinishedHandler handler = Finished;
        if (handler != null)
            handler(manual);
    }
}
