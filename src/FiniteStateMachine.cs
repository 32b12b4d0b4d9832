using UnityEngine;

/// <summary>
/// The main camera's state machine; UIManager's reward sequence moves it to its final state.
/// </summary>
public class FiniteStateMachine : MonoBehaviour
{
    public enum CameraState
    {
        Race,
        Final,
    }

    public CameraState CurrentState = CameraState.Race;

    void OnFinalCameraEvent()
    {
        CurrentState = CameraState.Final;
    }
}
