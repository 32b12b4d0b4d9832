/*
 * Tests of the menus, shops and saved progress, each starting from GameTest's fresh Main scene,
 * its own PlayerPrefs file and one frame run. They act through Do lines, each of which must get an
 * empty answer from Host.Do, then check active pages, texts and PlayerPrefs keys. Static values
 * shared between tests, the ad counter and the store's pay flag, are read relative to their
 * earlier value or reset in finally.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashPlaysItsClipByTheLoadAndOpensTheMap()
    {
        Engine.Start("Splash");
        Animation loader = Object.FindObjectOfType<SplashLoader>().loader;
        var positions = new List<float>();
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame();
            positions.Add(loader["clip"].normalizedTime);
        }
        // The stub load reports 0.3, 0.6 and 0.9 on successive frames before building the next
        // scene, so only 0.6 lies in 0.5 to 0.7; the splash objects must then be gone, as the load
        // destroys roots that are not kept.
        Assert.Contains(positions, t => t > 0.5f && t < 0.7f);
        Assert.Equal(1f, positions.Last());
        Assert.Null(Object.FindObjectOfType<SplashLoader>());
        Assert.True(UI.mapPage.gameObject.activeSelf && UI.topBar.gameObject.activeSelf);
    }

    [Fact]
    public void TopBarShowsTheProgressAndOpensThePopups()
    {
        Player.Coins = 1234;
        FuelMan.Instance.Fuel = 7;
        Player.UpdateExperiencePoints(150);
        Do("TopBar.UpdateData");
        TopBar bar = UI.topBar;
        // 150 points are expected to give level 2 and a half-filled bar.
        Assert.Equal(new[] { "1234", "7", "150", "2" }, new[] { bar.coinsText.text, bar.fuelText.text, bar.expText.text, bar.levelText.text });
        Assert.Equal(0.5f, bar.expBar.fillAmount);

        // Popups 1 and 2 are the fuel and coin shops of the tests below; button 3 opens neither.
        Do("UIManager.OnClickTopBarButton 3");
        Assert.False(UI.popupsMan.gameObject.activeSelf);
        Do("UIManager.OnClickTopBarButton 1");
        Assert.True(UI.popupsMan.popups[1].activeSelf);
        Do("UIManager.OnClickTopBarButton 2");
        Assert.True(UI.popupsMan.popups[2].activeSelf && !UI.popupsMan.popups[1].activeSelf);
    }

    [Fact]
    public void LockedWorldsStayOnTheMap()
    {
        Assert.Equal(new[] { false, true, true }, UI.mapPage.worldLocks.Select(l => l.activeSelf));
        Do("MapPage.OnClickWorld 1");
        Assert.True(UI.mapPage.gameObject.activeSelf);
        Assert.False(UI.garagePage.gameObject.activeSelf);

        Player.UpdateExperiencePoints(100);
        Do("UIManager.ShowPage Map", "MapPage.OnClickWorld 1");
        Assert.True(UI.garagePage.gameObject.activeSelf);
        Assert.Same(Singleton<GameCore>.Instance.worlds[1], Singleton<GameCore>.Instance.CurrentWorldInfo);
    }

    [Fact]
    public void GarageWrapsRoundAndFollowsTheCarAndItsKey()
    {
        // Five cars, ids 0 to 4: left from the first wraps to 4, right from 4 back to 0.
        Do("MapPage.OnClickWorld 0", "UIGaragePage.MoveLeftRightGarage false");
        UIGaragePage garage = UI.garagePage;
        Assert.Equal(4, garage.CurrCarID);
        Do("UIGaragePage.MoveLeftRightGarage true");
        Assert.Equal(0, garage.CurrCarID);

        Do("UIGaragePage.Tracktor3");
        // The third car, as GetCarData(3) below: stats 8, 5, 5, 7 out of 10 give bars 0.8, 0.5,
        // 0.5, 0.7.
        Assert.Equal(new[] { "EMPERO XV", "5000" }, new[] { garage.carTitleTxt.text, garage.priceTxt.text });
        Assert.Equal(new[] { 0.8f, 0.5f, 0.5f, 0.7f }, garage.parentBarData.GetComponentsInChildren<GarageCarPowerData>().Select(b => b.barImg.fillAmount));
        // Skip(1) drops the parent's own Transform, listed first; the stub also lists inactive
        // children, so the hidden cars' flags appear too.
        Assert.Equal(new[] { false, false, true, false, false }, garage.parentCarPreview.gameObject.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.activeSelf));
        Assert.True(garage.Lock_Tiger.activeSelf && garage.purchaseBtn.gameObject.activeSelf && !garage.playBtn.gameObject.activeSelf);

        // The key set from outside must unlock the car within one frame, with no click.
        PlayerPrefs.SetInt("Car03", 1);
        Do("wait 0.02");
        Assert.True(!garage.Lock_Tiger.activeSelf && garage.playBtn.gameObject.activeSelf);
    }

    [Fact]
    public void BuyingByKeysTakesThePriceOnce()
    {
        // 4000 less car 2's 3000 leaves 1000, both in memory and saved.
        Player.Coins = 4000;
        Do("MapPage.OnClickWorld 0", "UIGaragePage.Tracktor2", "UIGaragePage.purchaseBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("Car02"));
        Assert.Equal(1000, Player.Coins);
        Assert.Equal(1000, PlayerPrefs.GetInt("coins"));

        Do("UIGaragePage.Tracktor5", "UIGaragePage.purchaseBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("Car05"));
        Assert.True(UI.popupsMan.popups[2].activeSelf);
    }

    [Fact]
    public void BuyingByPlayerDataOwnsTheCarAtItsMax()
    {
        // 6000 less car 3's 5000 leaves 1000; the owned flag's key counts from 0, unlike Car03.
        Player.Coins = 6000;
        Do("MapPage.OnClickWorld 0", "UIGaragePage.Tracktor3", "UIGaragePage.OnClickBuy");
        PlayerDataPersistant.PlayerData car = Player.GetPlayerData(GamePlay.CarId.Car03);
        Assert.True(car.owned);
        Assert.Equal(new[] { 10, 10, 10, 10 }, new[] { car.acceleration, car.maxSpeed, car.resistance, car.nitroSpeed });
        Assert.Equal(1000, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("car2owned"));

        Do("UIGaragePage.Tracktor4", "UIGaragePage.OnClickBuy");
        Assert.False(Player.GetPlayerData(GamePlay.CarId.Car04).owned);
        Assert.True(UI.popupsMan.popups[2].activeSelf);
    }

    [Fact]
    public void PlayOpensTheBoostersWithFuelAndBackGoesUp()
    {
        // Tracktor1 selects GameCars[0]; each backBtn goes up one page.
        Do("MapPage.OnClickWorld 0", "UIGaragePage.Tracktor1", "UIGaragePage.playBtn");
        Assert.True(UI.getBoosterPage.gameObject.activeSelf);
        Assert.Same(GameSetup.Instance.GameCars[0].car, Singleton<GameCore>.Instance.selectedCar);
        Do("UIManager.backBtn");
        Assert.True(UI.garagePage.gameObject.activeSelf && !UI.getBoosterPage.gameObject.activeSelf);
        Do("UIManager.backBtn");
        Assert.True(UI.mapPage.gameObject.activeSelf && !UI.garagePage.gameObject.activeSelf);

        FuelMan.Instance.Fuel = 0;
        Do("MapPage.OnClickWorld 0", "UIGaragePage.playBtn");
        Assert.False(UI.getBoosterPage.gameObject.activeSelf);
        Assert.True(UI.popupsMan.popups[1].activeSelf);
    }

    [Fact]
    public void AWorldThatAsksShowsTheTrafficChoiceAndKeepsIt()
    {
        Player.UpdateExperiencePoints(200);
        Do("UIManager.ShowPage Map", "MapPage.OnClickWorld 2");
        Assert.True(UI.garagePage.askUserPanel.activeSelf);
        // 7 is expected to give Opposite, though the enum's note names only 0 and 1.
        Do("UIGaragePage.SetTrafficDirection 7");
        Assert.Equal(TrafficDirection.Opposite, Singleton<GameCore>.Instance.AskUserDir);
        Do("UIGaragePage.SetTrafficDirection 0");
        Assert.Equal(TrafficDirection.Forward, Singleton<GameCore>.Instance.AskUserDir);

        Do("UIManager.backBtn", "MapPage.OnClickWorld 0");
        Assert.False(UI.garagePage.askUserPanel.activeSelf);
    }

    [Fact]
    public void FuelShopSellsFuelForCoins()
    {
        Player.Coins = 2600;
        Do("UIManager.OnClickTopBarButton 1");
        InAppItem[] items = UI.popupsMan.popups[1].GetComponentsInChildren<InAppItem>();
        // The first item is only read; the third pack takes coins from 2600 to 100, a price of
        // 2500.
        Assert.Equal(new[] { "120", "11000" }, new[] { items[0].quantityText.text, items[0].priceText.text });
        Do("Fuel3.purchaseButton");
        Assert.Equal(19, FuelMan.Instance.Fuel);
        Assert.Equal(100, Player.Coins);
        Assert.Equal("19", UI.topBar.fuelText.text);

        Do("Fuel2.purchaseButton");
        Assert.Equal(19, FuelMan.Instance.Fuel);
        Assert.True(UI.popupsMan.popups[2].activeSelf);
    }

    [Fact]
    public void CoinShopCreditsOnlyAPaidPack()
    {
        Do("UIManager.OnClickTopBarButton 2");
        InAppItem pack = UI.popupsMan.popups[2].GetComponentsInChildren<InAppItem>()[1];
        Assert.Equal(new[] { "6000", "$4.99" }, new[] { pack.quantityText.text, pack.priceText.text });
        // The stub store answers unpaid while PaysForTest is false.
        Do("Coin1.purchaseButton");
        Assert.Equal(0, Player.Coins);
        // PaysForTest is static; finally keeps it from making later tests' purchases pay.
        try
        {
            Billing.Store.PaysForTest = true;
            Do("Coin1.purchaseButton");
        }
        finally
        {
            Billing.Store.PaysForTest = false;
        }
        Assert.Equal(6000, Player.Coins);
        Assert.Equal("6000", UI.topBar.coinsText.text);
    }

    [Fact]
    public void FreeOffersPayAfterARewardedVideo()
    {
        Do("UIManager.OnClickTopBarButton 2");
        Assert.Equal("Free", UI.popupsMan.popups[2].GetComponentsInChildren<InAppItem>()[5].priceText.text);
        Do("Coin5.purchaseButton");
        // Coins start at 0 and the stub's rewarded ad pays at once, so they end at freeCoinCount.
        Assert.Equal(GameSetup.Instance.freeCoinCount, Player.Coins);
        Do("UIManager.OnClickTopBarButton 1", "Fuel5.purchaseButton");
        // Slot 5 keeps the shop's listener too, which sells 1 fuel for 0 coins.
        Assert.Equal(FuelMan.StartFuel + 1 + GameSetup.Instance.freeFuelCount, FuelMan.Instance.Fuel);
        Assert.False(GlobalData.CoinV_Add || GlobalData.FuelV_Add);
    }

    [Fact]
    public void DailyBonusShowsAndTheGarageShowsAnAd()
    {
        Do("UIManager.ShowPage DailyBonus");
        Assert.True(UI.dailyBonusPage.gameObject.activeSelf);
        // The ad count is static across tests, so only its rise is checked.
        int ads = InterstitialAd.ShownCount;
        Do("MapPage.OnClickWorld 0");
        Assert.Equal(ads + 1, InterstitialAd.ShownCount);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Player.Coins = 8000;
        Player.UpdateExperiencePoints(250);
        // Both buying paths charge: 8000 less 3000 twice leaves 2000.
        Do("MapPage.OnClickWorld 0", "UIGaragePage.Tracktor2", "UIGaragePage.OnClickBuy", "UIGaragePage.purchaseBtn");
        FuelMan.Instance.Fuel = 4;

        // Engine.Start drops PlayerPrefs' cached values, so what follows is read back from the
        // file.
        Engine.Start("Main");
        Engine.Frame();
        Assert.Equal(new[] { 2000, 4, 250, 3 }, new[] { Player.Coins, FuelMan.Instance.Fuel, Player.XP, Player.Rank });
        Assert.True(Player.GetPlayerData(GamePlay.CarId.Car02).owned);
        Assert.Equal(1, PlayerPrefs.GetInt("Car02"));
        Assert.Equal("2000", UI.topBar.coinsText.text);
    }

    [Fact]
    public void CarDataIsOneBasedAndSeedsThePlayersCars()
    {
        // GetCarData counts from 1: 3 is the 5000 car of the garage test.
        PlayerDataPersistant.PlayerData data = UI.garagePage.GetCarData(3);
        Assert.Equal(new[] { 8, 5, 5, 7, 5000 }, new[] { data.acceleration, data.maxSpeed, data.resistance, data.nitroSpeed, data.cost });
        Assert.Equal(3000, Player.GetPlayerData(GamePlay.CarId.Car02).cost);
    }

    [Fact]
    public void SingletonIsNullOnceItsSceneIsGone()
    {
        // An empty scene lets Engine.Start tear down Main and build nothing.
        Engine.Scenes["Empty"] = () => { };
        StartRace();
        // A race time of 0.01 s runs out within the 0.1 s wait.
        Game.GameplayTime = 0.01f;
        Do("wait 0.1");
        Assert.True(UI.inGamePage.saveMePanel.activeSelf);
        Engine.Start("Empty");
        // Assert.Null checks for a true null, which the stub's == on a destroyed object does not
        // give, so Instance must return null itself.
        Assert.Null(Singleton<UIManager>.Instance);
        Assert.Null(Singleton<TimeManager>.Instance);
    }

    [Fact]
    public void SecondsShowTwoDigitsWithinTheMinute()
    {
        // 75.4 s shows the 15 seconds past the minute, and 5.9 s drops its fraction and pads to
        // 05.
        Assert.Equal(new[] { "15", "00", "05" }, new[] { 75.4f, -3f, 5.9f }.Select(InGameUIPage.FormatSeconds));
    }
}
