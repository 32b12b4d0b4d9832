/// <summary>
/// Kinds of event a mission counts. MissionMan compares them to the current mission's type.
/// </summary>
public enum MissionType
{
    ReachCheckpoint,
    CheckPointWithNitro,
}
