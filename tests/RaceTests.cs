/*
 * Drives whole races through the GameTest helpers and checks their outcome. Each test starts a
 * race, then feeds Do steps in the order listed: named UI handlers, some with arguments, and
 * "wait" durations that advance time. It then checks fuel, HUD text, game state, played audio,
 * camera state and ad counters. Fuel, interstitial counts and player totals come from shared
 * objects, so some tests record a baseline before acting.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
    [Fact]
    public void StartPutsTheCarOnTheRoadAndGoesAfterTheCountdown()
    {
        // Skipping the countdown wait lets the checks see the countdown panel while it is still
        // up; the start has already spent one fuel.
        StartRace(waitCountdown: false);
        InGameUIPage page = UI.inGamePage;
        Assert.Equal(FuelMan.StartFuel - 1, FuelMan.Instance.Fuel);
        Assert.Equal("Car1(Clone)", Car.gameObject.name);
        Assert.True(page.gameObject.activeSelf && page.countDownPanel.activeSelf && !page.pauseButton.interactable);
        // The race clock starts at 30 seconds and is shown as a whole number.
        Assert.Equal("30", page.timeText.text);

        // 3.6 seconds takes the race past the countdown, so "Go" has played, the music runs and
        // the pause button unlocks.
        Do("wait 3.6");
        Assert.Contains("Go", AudioSource.Played);
        Assert.True(Singleton<SoundsMan>.Instance.IsInGameMusicPlaying());
        Assert.Equal(GamePlay.GameplayStates.Racing, Game.State);
        Assert.True(!page.countDownPanel.activeSelf && page.pauseButton.interactable);
    }

    [Fact]
    public void HudFollowsTheRace()
    {
        StartRace();
        // Three seconds off a 30-second clock should read 27; the check also accepts 26 to allow
        // for how the clock rounds.
        Do("InGameUIPage.OnCoinsForCollision 0 5", "wait 3");
        InGameUIPage page = UI.inGamePage;
        Assert.InRange(int.Parse(page.timeText.text), 26, 27);
        Assert.InRange(int.Parse(page.speedText.text), 80, 120);
        Assert.True(page.SpeedBar.fillAmount > 0.6f && page.checkBarFill.fillAmount > 0.1f);
        Assert.Equal(page.checkBarFill.fillAmount, page.mileStoneBar.value);
        Assert.Equal("5", page.coinsText.text);
        // The distance meter is one Text per digit, joined in child order, e.g. "000123" gives
        // 123; it may trail InterfaceDistance by up to 5 meters.
        string meters = string.Concat(System.Array.ConvertAll(page.tickTockBar.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text));
        Assert.Equal(6, meters.Length);
        Assert.InRange(int.Parse(meters), UI.GetComponent<DataForUI>().InterfaceDistance - 5, UI.GetComponent<DataForUI>().InterfaceDistance);
    }

    [Fact]
    public void DrivingToTheCheckpointEntersIt()
    {
        StartRace();
        // Nitro starts low so that the refill to 1 at the checkpoint shows.
        Car.Nitro = 0.2f;
        Do("wait 12");
        DataForUI data = UI.GetComponent<DataForUI>();
        Assert.Equal(2, data.ScoreDistanceMultiplier);
        Assert.True(data.CheckpointDistance > 0f);
        // Worked range: 30 - 12 elapsed = 18, so 32 to 34 means that entering the checkpoint added
        // about 15 seconds.
        Assert.InRange(Game.GameplayTime, 30f - 12f + 14f, 30f - 12f + 16f);
        Assert.Equal(1f, Car.Nitro);
        Assert.Contains("checkpointClip", AudioSource.Played);
        Assert.Equal("1/2", UI.inGamePage.missionProgress.text);
        Assert.Equal(1, Game.TrafficLevel);
    }

    [Fact]
    public void MissionIsShownAndCompletedAtItsTarget()
    {
        StartRace();
        InGameUIPage page = UI.inGamePage;
        Assert.Equal(new[] { "Checkpoint Runner", "Reach 2 checkpoints", "0/2" }, new[] { page.missionTitle.text, page.missionDetail.text, page.missionProgress.text });
        Do("UIManager.OnCheckpointEnter");
        Assert.False(page.missionCompleteSymbol.activeSelf);
        Do("UIManager.OnCheckpointEnter");
        Assert.Equal("2/2", page.missionProgress.text);
        Assert.True(page.missionCompleteSymbol.activeSelf);
        Assert.Contains("MissionCompleted", AudioSource.Played);

        // Quitting and starting again from the map gives a mission with a target of 1, and its
        // progress starts over.
        Do("UIPausePopup.OnClickQuit", "MapPage.OnClickWorld 0", "UIGaragePage.playBtn", "BoosterManager.startBtn");
        Assert.Equal("0/1", page.missionProgress.text);
        // This mission does not count checkpoints, so the progress stays at 0/1.
        Do("UIManager.OnCheckpointEnter");
        Assert.Equal("0/1", page.missionProgress.text);
        Assert.False(page.missionCompleteSymbol.activeSelf);
    }

    [Fact]
    public void NitroSpeedsUpDrainsAndEnds()
    {
        StartRace();
        Do("InGameUIPage.nitroBtn", "wait 2");
        InGameUIPage page = UI.inGamePage;
        Assert.True(Car.NitroActive && page.NitroBar.activeSelf && page.nitroBarIndicator.gameObject.activeSelf);
        // After two seconds the indicator is about half full, which points to a boost of roughly
        // four seconds; the 2.1-second wait below ends it.
        Assert.InRange(page.nitroBarIndicator.fillAmount, 0.4f, 0.6f);
        Do("wait 2.1");
        Assert.False(Car.NitroActive);
        Assert.False(page.nitroBarIndicator.gameObject.activeSelf);
        // Once nitro ends, speed stays above the minimum top speed rather than falling back to it.
        Assert.True(Car.Speed > Car.maxSpeedMin);
        // Nitro is used up, so a second press does not start it again.
        Do("InGameUIPage.nitroBtn");
        Assert.False(Car.NitroActive);
    }

    [Fact]
    public void ControlsSteerSoundFlashAndSwap()
    {
        StartRace();
        Do("InGameUIPage.OnLeftPointer true", "wait 0.5");
        float x = Car.transform.position.x;
        Assert.True(x < 0f);
        Do("InGameUIPage.OnLeftPointer false", "wait 0.5");
        // Letting go of the steering keeps the car at the same x, with no drift back to the
        // center.
        Assert.Equal(x, Car.transform.position.x);
        Do("InGameUIPage.OnRightPointer true", "wait 5");
        // Holding right for five seconds stops the car at the road edge, roadHalfWidth.
        Assert.Equal(Car.roadHalfWidth, Car.transform.position.x);

        Do("InGameUIPage.hornBtn", "InGameUIPage.dipperBtn");
        Assert.Contains("Horn", AudioSource.Played);
        Assert.True(Car.HeadlightsOn);
        Do("wait 0.5");
        // The dipper flash turns the headlights off again within half a second.
        Assert.False(Car.HeadlightsOn);

        // The buttons must be enabled before firing; firing the tank swaps from button 0 to button
        // 1.
        Do("InGameUIPage.EnableDisableUIButtons true", "InGameUIPage.OnClickFireTank");
        Assert.True(UI.inGamePage.tankNonTankBtn[1].activeSelf && !UI.inGamePage.tankNonTankBtn[0].activeSelf);
        Assert.Contains("Shot", AudioSource.Played);
    }

    [Fact]
    public void PauseStopsTheClockUntilResumeAndQuitGoesToTheMap()
    {
        StartRace();
        // The ad counter is shared, so only the increase of one is checked.
        int ads = InterstitialAd.ShownCount;
        Do("InGameUIPage.pauseButton");
        float time = Game.GameplayTime;
        Do("wait 1");
        Assert.True(UI.inGamePage.pausePanel.activeSelf);
        Assert.Equal(time, Game.GameplayTime);
        Assert.Equal(ads + 1, InterstitialAd.ShownCount);

        Do("UIPausePopup.OnClickResume", "wait 1");
        Assert.False(UI.inGamePage.pausePanel.activeSelf);
        // After resume the clock runs again, so more than 0.9 seconds is gone after the one-second
        // wait.
        Assert.True(Game.GameplayTime < time - 0.9f);

        Do("InGameUIPage.pauseButton", "UIPausePopup.OnClickQuit");
        Assert.True(UI.mapPage.gameObject.activeSelf && !UI.inGamePage.gameObject.activeSelf);
        Assert.Equal(GamePlay.GameplayStates.Offgame, Game.State);
    }

    [Fact]
    public void TimeOutOffersSaveMeForFuel()
    {
        StartRace();
        int ads = InterstitialAd.ShownCount;
        // Setting the clock near zero makes the time-out happen within the next wait.
        Game.GameplayTime = 0.1f;
        Do("wait 1");
        Assert.True(UI.inGamePage.saveMePanel.activeSelf);
        Assert.True(Singleton<TimeManager>.Instance.MasterSource.IsPaused);
        Assert.Equal(ads + 1, InterstitialAd.ShownCount);

        FuelMan.Instance.Fuel = 5;
        Do("SaveMePage.saveMeBtn", "wait 1");
        Assert.Equal(0, FuelMan.Instance.Fuel);
        Assert.False(UI.inGamePage.saveMePanel.activeSelf);
        // The first save-me took all 5 fuel units and put the clock back at about 9 seconds.
        Assert.InRange(Game.GameplayTime, 8.9f, 9.1f);

        Game.GameplayTime = 0.1f;
        // With no fuel left, pressing save-me opens popup 1 instead; this is the second save-me
        // offer.
        Do("wait 1", "SaveMePage.saveMeBtn");
        Assert.True(UI.popupsMan.popups[1].activeSelf);
        Assert.Equal(2, Game.SaveMeCounter);
    }

    [Fact]
    public void SaveMeEndsAfterTheNumberOfPrices()
    {
        StartRace();
        // The loop runs one time more than there are prices, so the last time-out shows the panel
        // with its button disabled and the fuel untouched.
        for (int i = 0; i <= GameSetup.Instance.saveMeFuelPrices.Length; i++)
        {
            FuelMan.Instance.Fuel = 5;
            Game.GameplayTime = 0.1f;
            Do("wait 0.2", "SaveMePage.saveMeBtn");
        }
        Assert.True(UI.inGamePage.saveMePanel.activeSelf);
        Assert.False(UI.inGamePage.saveMePanel.GetComponent<SaveMePage>().saveMeBtn.interactable);
        Assert.Equal(5, FuelMan.Instance.Fuel);
    }

    [Fact]
    public void QuitAfterTheRaceCreditsXpAndRunCoins()
    {
        StartRace();
        Do("UIManager.OnCheckpointEnter", "UIManager.OnCheckpointEnter", "wait 10");
        int meters = UI.GetComponent<DataForUI>().InterfaceDistance;
        Game.GameplayTime = 0.01f;
        // Here the save-me press ends the run. XP is meters / 100 in whole numbers, e.g. 1250 m
        // gives 12, and the run coins are cleared.
        Do("wait 0.1", "SaveMePage.saveMeBtn");
        Assert.True(UI.mapPage.gameObject.activeSelf);
        Assert.Equal(meters / 100, Player.XP);
        Assert.Equal(0, Game.CoinsCollected);
    }

    [Fact]
    public void RunCoinsComeFromNearMissesPickUpsAndPolice()
    {
        StartRace();
        Game.MoneyMultiplier = 2;
        UI.GetComponent<DataForUI>().ScoreDistanceMultiplier = 3;
        Do("InGameUIPage.OnScoreForCollision", "InGameUIPage.OnCoinsForCollision 0 5", "InGameUIPage.OnPoliceDestroyed");
        // The expected total adds one amount per event; the 5-coin pickup counts as 10 because of
        // MoneyMultiplier 2.
        Assert.Equal(30 + 10 + 100, Game.CoinsCollected);

        Do("SaveMePage.OnClickQuit");
        // Quitting from the save-me page moves the 140 run coins into Player.Coins.
        Assert.Equal(140, Player.Coins);
    }

    [Fact]
    public void RestartRacesAgainWithFuelAndQuitsWithout()
    {
        StartRace();
        Do("wait 2");
        Do("UIManager.OnClickRestart");
        // The restart spends a second fuel unit and resets the clock and the speed.
        Assert.Equal(FuelMan.StartFuel - 2, FuelMan.Instance.Fuel);
        Assert.True(UI.inGamePage.countDownPanel.activeSelf);
        Assert.Equal(30f, Game.GameplayTime);
        Assert.Equal(0f, Car.Speed);

        FuelMan.Instance.Fuel = 0;
        // With no fuel, a restart returns to the map and the game goes off the race.
        Do("UIManager.OnClickRestart");
        Assert.True(UI.mapPage.gameObject.activeSelf);
        Assert.Equal(GamePlay.GameplayStates.Offgame, Game.State);
    }

    [Fact]
    public void RewardSequenceReachesTheCameraUnlessStopped()
    {
        FiniteStateMachine camera = Camera.main.GetComponent<FiniteStateMachine>();
        // No race is started first; the camera reaches Final between 1 and 1.3 seconds after the
        // time-out ends.
        Do("UIManager.OnTimeOutEnded", "wait 1");
        Assert.Equal(FiniteStateMachine.CameraState.Race, camera.CurrentState);
        Do("wait 0.3");
        Assert.Equal(FiniteStateMachine.CameraState.Final, camera.CurrentState);

        camera.CurrentState = FiniteStateMachine.CameraState.Race;
        // Calling the stop right after starting the reward sequence cancels it, so the camera
        // stays in Race.
        Do("UIManager.GoToRewardSequence", "UIManager.StopGoingRewardIfNecessary", "wait 2");
        Assert.Equal(FiniteStateMachine.CameraState.Race, camera.CurrentState);
    }
}
