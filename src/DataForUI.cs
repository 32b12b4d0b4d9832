using UnityEngine;

/// <summary>
/// The run's distances, shared with the in-game page; distances in world units unless named metres.
/// </summary>
public class DataForUI : MonoBehaviour
{
    /// <summary>
    /// Metres driven this run.
    /// </summary>
    public int InterfaceDistance;
    public float CheckpointDistance;
    public float BaseCheckPointDistance = 1200f;
    public int scoreForCollision = 10;
    public int ScoreDistanceMultiplier = 1;
    protected float checkpointZ;

    void Awake()
    {
        ResetDistances();
    }

    public void ResetDistances()
    {
        InterfaceDistance = 0;
        ScoreDistanceMultiplier = 1;
        checkpointZ = BaseCheckPointDistance;
        CheckpointDistance = BaseCheckPointDistance;
    }

    /// <summary>
    /// Reads the car's progress; reaching the checkpoint enters it, as the road's checkpoint would.
    /// </summary>
    public void UpdateSharedData()
    {
        float carZ = GameObject.FindGameObjectWithTag("Player").transform.position.z;
        InterfaceDistance = (int)(carZ * ObraNor.GameUtils.ToCarMeters);
        if (checkpointZ - carZ <= 0f)
        {
            Singleton<UIManager>.Instance.OnCheckpointEnter();
        }
        CheckpointDistance = checkpointZ - carZ;
    }

    public void IncMileStoneDistance()
    {
        checkpointZ += BaseCheckPointDistance;
        ScoreDistanceMultiplier++;
    }
}
