/*
 * Runs coroutines through a wrapper that can pause and stop them, hosted on one shared
 * MonoBehaviour. A Task keeps a name and a TaskState and forwards each control call to that state.
 * CTaskManager creates a persistent host GameObject the first time a task is made, and every
 * TaskState starts its wrapper coroutine on that host. When the wrapper ends, TaskState raises
 * Finished with whether Stop was called, and Task relays that flag along with its name.
 */
using UnityEngine;
using System.Collections;

public class Task
{
    public delegate void FinishedHandler(string taskName, bool manual);

    public FinishedHandler Finished;
    
    string m_taskName;
    CTaskManager.TaskState m_task;

    /// <summary>
    /// Creating the state here also creates the shared host if it does not exist yet. With
    /// autoStart false, nothing runs until Start is called.
    /// </summary>
    public Task(string taskName, IEnumerator c, bool autoStart = true)
    {
        m_taskName = taskName;
        m_task = CTaskManager.CreateTask(c);
        m_task.Finished += this.TaskFinished;
        
        if (autoStart)
        {
            this.Start();
        }
    }
    
    public bool Running
    {
        get
        {
            return m_task.Running;
        }
    }
    
    public bool Paused
    {
        get
        {
            return m_task.Paused;
        }
    }
    
    public void Start()
    {
        m_task.Start();
    }
    
    public void Restart()
    {
        m_task.Restart();
    }
    
    public void Stop()
    {
        m_task.Stop();
    }

    public void Pause()
    {
        m_task.Pause();
    }

    public void Unpause()
    {
        m_task.Unpause();
    }

    void TaskFinished(bool manual)
    {
        if (Finished != null)
        {
            Finished (m_taskName, manual);
        }
    }
}
internal class CTaskManager:MonoBehaviour {
    public class TaskState
    {
        
        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;
        
        private IEnumerator coroutine;
        
        bool running;
        bool paused;
        bool stopped;
        
        public TaskState(IEnumerator c)
        {
            this.coroutine = c;
        }

        public bool Running
        {
            get
            {
                return running;
            }
        }
        
        public bool Paused
        {
            get
            {
                return paused;
            }
        }
        
        public void Pause()
        {
            paused = true;
        }
        
        public void Unpause()
        {
            paused = false;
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
        
        /// <summary>
        /// Only acts after Stop. It steps the same enumerator object again, so the coroutine
        /// continues from where it stopped, not from its beginning.
        /// </summary>
        public void Restart()
        {
            if (!stopped)
                return;
            
            stopped = false;
            Start();
        }

        /// <summary>
        /// Steps the wrapped enumerator by hand so that pausing and stopping work. It waits one
        /// frame first, then yields null each frame while paused and forwards each yielded value
        /// otherwise. It leaves the loop once Stop clears running or the enumerator is null or
        /// exhausted.
        /// </summary>
        IEnumerator CallWrapper()
        {
            yield return null;
            IEnumerator e = coroutine;
            while (running)
            {
                if (paused)
                    yield return null;
                else
                {
                    if (e != null && e.MoveNext())
                    {
                        yield return e.Current;
                    }
                    else
                    {
                        running = false;
                    }
                }
            }
            
            // Passes stopped, so listeners get true after Stop and false when the enumerator
            // simply ran out.
            if (Finished != null)
                Finished(stopped);
        }
    }
    
    private static CTaskManager singleton;

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        if (singleton == null)
        {
            singleton = new GameObject("TaskManager").AddComponent<CTaskManager>();
        }
        return new TaskState(coroutine);
    }
    
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

}
