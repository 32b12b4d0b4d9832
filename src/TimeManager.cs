using UnityEngine;

public class TimeManager : Singleton<TimeManager>
{
    /// <summary>
    /// The race clock: DeltaTime is the frame's time, or 0 while paused.
    /// </summary>
    public class Clock
    {
        public bool IsPaused { get; private set; }

        public float DeltaTime
        {
            get { return IsPaused ? 0f : Time.deltaTime; }
        }

        public void Pause()
        {
            IsPaused = true;
        }

        public void Resume()
        {
            IsPaused = false;
        }
    }

    public Clock MasterSource = new Clock();
}
