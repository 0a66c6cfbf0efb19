/*
 * Runs coroutines as tasks that can be controlled. CreateTask makes one hidden GameObject on first
 * use, keeps it across scene loads and returns a TaskState. TaskState.Start runs CallWrapper on
 * that object. CallWrapper steps the wrapped enumerator itself, so Pause, Unpause and Stop act
 * between steps through flags it reads each frame, and Finished is raised when the loop ends.
 * Start relies on the singleton that CreateTask creates.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs Task coroutines on one kept MonoBehaviour, so a task outlives the scene that started it.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;

        IEnumerator coroutine;
        bool running;
        bool paused;
        bool stopped;

        public bool Running
        {
            get { return running; }
        }
        public bool Paused
        {
            get { return paused; }
        }

        public TaskState(IEnumerator c)
        {
            coroutine = c;
        }

        public void Start()
        {
            running = true;
            singleton.StartCoroutine(CallWrapper());
        }
        public void Stop()
        {
            stopped = true;
            running = false;
        }
        public void Pause()
        {
            paused = true;
        }
        public void Unpause()
        {
            paused = false;
        }

        /// <summary>
        /// Steps the task's coroutine while it runs; Finished tells whether Stop ended it.
        /// </summary>
        IEnumerator CallWrapper()
        {
            // The first frame is skipped, so a Stop or Pause made right after Start takes effect
            // before the task's first step.
            yield return null;
            IEnumerator e = coroutine;
            while (running)
            {
                if (paused)
                    yield return null;
                else if (e != null && e.MoveNext())
                    yield return e.Current;
                else
                    running = false;
            }
            // Finished gets true only when Stop ended the loop; an enumerator that runs out, or a
            // null one, gives false.
            FinishedHandler handler = Finished;
            if (handler != null)
                handler(stopped);
        }
    }

    static TaskManager singleton;

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        if (singleton == null)
        {
            GameObject go = new GameObject("TaskManager");
            DontDestroyOnLoad(go);
            singleton = go.AddComponent<TaskManager>();
        }
        return new TaskState(coroutine);
    }
}
