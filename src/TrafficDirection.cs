/// <summary>
/// UIGaragePage.SetTrafficDirection maps 0 and 1 to the two directions; AskUser lets the player choose.
/// </summary>
public enum TrafficDirection
{
    Forward = 0,
    Opposite = 1,
    AskUser,
}
