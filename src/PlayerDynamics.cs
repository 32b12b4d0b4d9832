/*
 * Moves the player's car along the road while a run is racing. Each frame it raises speed toward
 * the normal or nitro top speed, steers within the road, advances along z and drains nitro.
 * Countdown, input, nitro, checkpoint, horn, dipper and tank messages reach it by name, and it
 * reports nitro changes to the in-game page.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives a car along the road while racing; speeds in km/h.
/// </summary>
public class PlayerDynamics : MonoBehaviour
{
    [System.Serializable]
    public class PlayerGameData
    {
        public int maxAcceleration, maxMaxSpeed, maxResistance, maxNitroSpeed;
    }

    public GamePlay.CarId carId;
    public PlayerGameData playerGData = new PlayerGameData();

    public float Speed;
    /// <summary>
    /// Top speed without nitro.
    /// </summary>
    public float maxSpeedMin = 120f;
    public float nitroMaxSpeed = 180f;
    public float acceleration = 30f;
    public float steerSpeed = 8f;
    public float roadHalfWidth = 6f;
    /// <summary>
    /// Seconds that a full nitro tank lasts.
    /// </summary>
    public float nitroSeconds = 4f;
    public float Nitro = 1f;
    public bool NitroActive;
    public bool HeadlightsOn;

    /// <summary>
    /// Stays false until RestoreMaxSpeed is received. Until then Update moves nothing.
    /// </summary>
    protected bool canRace;
    /// <summary>
    /// Holds -1 for left, 0 for none and 1 for right. Releasing either side sets it to 0.
    /// </summary>
    protected int steering;

    /// <summary>
    /// Ends the countdown: until then the car stands.
    /// </summary>
    void RestoreMaxSpeed()
    {
        canRace = true;
    }

    void Update()
    {
        // The car moves only after the countdown has ended and only while GamePlay is Racing, so
        // pausing or a time-out freezes it.
        if (!canRace || Singleton<GamePlay>.Instance.State != GamePlay.GameplayStates.Racing)
        {
            return;
        }
        float deltaTime = Singleton<TimeManager>.Instance.MasterSource.DeltaTime;
        // Speed changes by at most acceleration km/h per second: from 0 it reaches 120 after 4 s
        // at 30, and rises to 180 while nitro is on.
        Speed = Mathf.MoveTowards(Speed, NitroActive ? nitroMaxSpeed : maxSpeedMin, acceleration * deltaTime);

        Vector3 position = transform.position;
        // The sideways position is kept within ±roadHalfWidth, so with 6 holding right stops at x
        // = 6.
        position.x = Mathf.Clamp(position.x + steering * steerSpeed * deltaTime, -roadHalfWidth, roadHalfWidth);
        // Turns km/h into m/s, then into world units: 120 km/h is 33.3 m/s, which at 0.25 metres a
        // unit is 133.3 units each second.
        position.z += Speed / 3.6f / ObraNor.GameUtils.ToCarMeters * deltaTime;
        transform.position = position;

        if (NitroActive)
        {
            // A full tank of 1 drains at 1/nitroSeconds a second, lasting 4 s, and never goes
            // below 0.
            Nitro = Mathf.Max(Nitro - deltaTime / nitroSeconds, 0f);
            Singleton<UIManager>.Instance.inGamePage.OnNitroBarUpdate(Nitro);
            if (Nitro <= 0f)
            {
                NitroActive = false;
                Singleton<UIManager>.Instance.inGamePage.OnNitroActive(false);
            }
        }
    }

    void ActivateNitro()
    {
        // A second activation while nitro is on, or any activation with an empty tank, does
        // nothing.
        if (NitroActive || Nitro <= 0f)
        {
            return;
        }
        NitroActive = true;
        Singleton<UIManager>.Instance.inGamePage.OnNitroActive(true);
    }

    void OnCheckpointEnter()
    {
        // Each checkpoint refills the tank to full.
        Nitro = 1f;
    }

    void OnLeftInputDown()
    {
        steering = -1;
    }

    void OnLeftInputUp()
    {
        steering = 0;
    }

    void OnRightInputDown()
    {
        steering = 1;
    }

    void OnRightInputUp()
    {
        steering = 0;
    }

    void ActivateHorn()
    {
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Horn);
    }

    void ActivateDipper()
    {
        StartCoroutine(FlashHeadlights());
    }

    IEnumerator FlashHeadlights()
    {
        HeadlightsOn = true;
        // The lights stay on for 0.3 s, counted by Unity's WaitForSeconds, then go off.
        yield return new WaitForSeconds(0.3f);
        HeadlightsOn = false;
    }

    void FireTank()
    {
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Shot);
    }
}
