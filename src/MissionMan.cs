/*
 * Keeps a fixed list of missions and gives each race the next one, wrapping around at the end.
 * GameCore.StartGame calls StartNextMission, which resets that mission's progress.
 * RegisterMissionEvent counts events matching the current mission. On each counted event it
 * updates the in-game mission panel, and on completion it tells the page once.
 */
using UnityEngine;

public class MissionMan : Singleton<MissionMan>
{
    [System.Serializable]
    public class Mission
    {
        public string title;
        public string detail;
        public MissionType type;
        public int target;
        public int progress;
        public bool isDone;
    }

    public Mission[] missions = new Mission[]
    {
        new Mission { title = "Checkpoint Runner", detail = "Reach 2 checkpoints", type = MissionType.ReachCheckpoint, target = 2 },
        new Mission { title = "Nitro Finish", detail = "Reach a checkpoint with nitro on", type = MissionType.CheckPointWithNitro, target = 1 },
        new Mission { title = "Long Haul", detail = "Reach 4 checkpoints", type = MissionType.ReachCheckpoint, target = 4 },
    };

    public Mission currentMission;
    /// <summary>
    /// Counts the missions started so far, and is used modulo the list length.
    /// </summary>
    protected int nextMission;

    /// <summary>
    /// Each race takes the next mission of the list, from 0.
    /// </summary>
    public void StartNextMission()
    {
        // With three missions, the fourth race takes missions[0] again, with its progress cleared
        // below.
        currentMission = missions[nextMission % missions.Length];
        nextMission++;
        currentMission.progress = 0;
        currentMission.isDone = false;
    }

    public void RegisterMissionEvent(MissionType type)
    {
        // Events before any mission starts, of another type, or after completion are ignored.
        if (currentMission == null || currentMission.isDone || currentMission.type != type)
        {
            return;
        }
        currentMission.progress++;
        // The Checkpoint Runner mission completes on its second checkpoint, when progress reaches
        // a target of 2.
        if (currentMission.progress >= currentMission.target)
        {
            currentMission.isDone = true;
            Singleton<UIManager>.Instance.inGamePage.MissionCompleted();
        }
        Singleton<UIManager>.Instance.inGamePage.UpdateMissionPanelData();
    }
}
