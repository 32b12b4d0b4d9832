// The engine's part: builds the Splash and Main scenes in code, as the editor's scene files would hold them.
// Art and sounds are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program's Engine.Start("Splash") looks up the builders under these names.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Splash"] = SplashScene;
        Engine.Scenes["Main"] = MainScene;
    }

    static void SplashScene()
    {
        Add<SplashLoader>("SplashLoader");
        // Gives SplashLoader's empty engine and UI fields blank objects.
        FillAll();
    }

    static void MainScene()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<FiniteStateMachine>();
        // GamePlay keeps the camera in MainCamera.
        Add<GamePlay>("GamePlay").MainCamera = camera;

        GameSetup setup = Add<GameSetup>("GameSetup");
        // Five inactive cars, Car1 to Car5 with CarId 0 to 4 (i = 2 gives Car03), each with an
        // inactive garage preview at the root.
        setup.GameCars = Enumerable.Range(0, 5).Select(i => new GameSetup.CarData
        {
            car = Car("Car" + (i + 1), (GamePlay.CarId)i, false),
            garagePreview = Make("Preview" + (i + 1), null, false),
        }).ToArray();
        // GameCore.StartGame puts a copy of this car on the road.
        Add<GameCore>("GameCore").selectedCar = setup.GameCars[0].car;
        // GamePlay, DataForUI and GameCore find the driven car by the "Player" tag, and StartGame
        // replaces it with a tagged copy.
        Car("Player", GamePlay.CarId.Car01, true).tag = "Player";

        SoundsMan sounds = Add<SoundsMan>("SoundsMan");
        // Clips are made in enum order and named after the values, so SoundsMan's index by enum
        // value lands on the matching clip.
        sounds.sfxClips = Enum.GetNames(typeof(SoundsMan.SFXType)).Select(n => new AudioClip { name = n }).ToArray();
        sounds.generalGameClips = Enum.GetNames(typeof(SoundsMan.GeneralGameSounds)).Select(n => new AudioClip { name = n }).ToArray();
        foreach (Type type in new[] { typeof(TimeManager), typeof(MissionMan), typeof(FuelMan), typeof(PlayerDataPersistant), typeof(AllAdsScript) })
        {
            Make(type.Name).AddComponent(type);
        }
        IAPManager iap = Add<IAPManager>("IAPManager");

        // DataForUI goes on the same object, because GamePlay.ResetEnvironment reaches it through
        // UIManager's GetComponent.
        UIManager ui = Add<UIManager>("UIManager");
        ui.gameObject.AddComponent<DataForUI>();
        ui.topBar = Add<TopBar>("TopBar", ui.gameObject);
        ui.mapPage = Add<MapPage>("MapPage", ui.gameObject);
        // Three locks, WorldLock1 to WorldLock3, one for each of GameCore's three worlds in order.
        ui.mapPage.worldLocks = Enumerable.Range(1, 3).Select(i => Make("WorldLock" + i, ui.mapPage.gameObject)).ToArray();

        ui.garagePage = Add<UIGaragePage>("UIGaragePage", ui.gameObject, false);
        ui.garagePage.parentBarData = Make("parentBarData", ui.garagePage.gameObject);
        foreach (string bar in new[] { "Acceleration", "MaxSpeed", "Resistance", "Nitro" })
        {
            Add<GarageCarPowerData>(bar, ui.garagePage.parentBarData);
        }
        // The listeners are added after FillAll, because it is FillAll that gives empty button
        // fields a Button.
        FillAll();
        ui.garagePage.playBtn.onClick.AddListener(ui.garagePage.OnClickPlay);
        ui.garagePage.purchaseBtn.onClick.AddListener(ui.garagePage.Buy_Animal);

        ui.getBoosterPage = Add<BoosterManager>("BoosterManager", ui.gameObject, false);
        ui.dailyBonusPage = Add<UIDailyBonusPage>("UIDailyBonusPage", ui.gameObject, false);

        InGameUIPage game = ui.inGamePage = Add<InGameUIPage>("InGameUIPage", ui.gameObject, false);
        SaveMePage saveMe = Add<SaveMePage>("SaveMePage", game.gameObject, false);
        game.saveMePanel = saveMe.gameObject;
        game.pausePanel = Add<UIPausePopup>("UIPausePopup", game.gameObject, false).gameObject;
        game.tickTockBar = Make("tickTockBar", game.gameObject);
        // Six Text children of the bar, Digit0 to Digit5.
        for (int i = 0; i < 6; i++)
        {
            Add<Text>("Digit" + i, game.tickTockBar);
        }
        // The non-tank controls start active and the tank controls inactive.
        game.tankNonTankBtn = new[] { Make("NonTankControls", game.gameObject), Make("TankControls", game.gameObject, false) };
        // Fields filled by the earlier pass are no longer null, so this pass fills only the
        // components added since.
        FillAll();
        saveMe.saveMeBtn.onClick.AddListener(saveMe.OnClickSaveMe);

        PopupsMan popups = ui.popupsMan = Add<PopupsMan>("PopupsMan", ui.gameObject, false);
        // Index 0 is the blank popup, 1 the fuel popup and 2 the coin popup.
        popups.popups = new[] { "BlankPopup", "FuelPopup", "CoinPopup" }.Select(n => Make(n, popups.gameObject, false)).ToArray();
        popups.fuelSp = new Sprite[6];
        for (int i = 0; i < 6; i++)
        {
            popups.fuelSp[i] = new Sprite { name = "Fuel" + i };
            Add<InAppItem>("Fuel" + i, popups.popups[1]);
            Add<InAppItem>("Coin" + i, popups.popups[2]);
        }
        FillAll();
        // Items come back in creation order, Coin0 to Coin5. Only the first five get a purchase
        // listener.
        InAppItem[] coinItems = popups.popups[2].GetComponentsInChildren<InAppItem>();
        for (int i = 0; i < 5; i++)
        {
            // Each closure gets its own copy, so pack i buys pack i. Capturing i would give 5 to
            // all of them.
            int pack = i;
            coinItems[i].purchaseButton.onClick.AddListener(() => iap.BuyCoins(pack));
        }
    }

    static GameObject Car(string name, GamePlay.CarId carId, bool active)
    {
        PlayerDynamics car = Add<PlayerDynamics>(name, null, active);
        car.carId = carId;
        // Each car's maximum upgrade levels are 10.
        car.playerGData = new PlayerDynamics.PlayerGameData { maxAcceleration = 10, maxMaxSpeed = 10, maxResistance = 10, maxNitroSpeed = 10 };
        return car.gameObject;
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        // A null parent leaves the object at the root.
        gameObject.transform.parent = parent?.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Gives every empty engine or UI field of the scene a blank object of its own, named after the field.
    /// </summary>
    static void FillAll()
    {
        foreach (Component component in Engine.Roots.SelectMany(root => root.GetComponentsInChildren<Component>()))
        {
            Fill(component);
        }
    }

    static void Fill(Component component)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            // Skips fields already set, fields that aren't engine objects, and types outside the
            // UnityEngine namespaces such as the game's own classes. A type with no namespace is
            // skipped too.
            if (field.GetValue(component) != null || !typeof(UnityEngine.Object).IsAssignableFrom(type) || type.Namespace?.StartsWith("UnityEngine") != true)
            {
                continue;
            }
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                GameObject child = Make(field.Name, component.gameObject);
                // A new object already has a Transform, so Transform and GameObject fields take
                // that one. For example, BoosterManager's startBtn gets a child "startBtn" holding
                // a Button.
                Component value = type == typeof(GameObject) || type == typeof(Transform) ? child.transform : child.AddComponent(type);
                field.SetValue(component, type == typeof(GameObject) ? child : value);
                // Fills the new component's own empty fields the same way, one level deeper.
                Fill(value);
            }
            else
            {
                // Other engine objects, such as an AudioClip or Sprite, are made with a
                // parameterless constructor and named after the field.
                var blank = (UnityEngine.Object)Activator.CreateInstance(type);
                blank.name = field.Name;
                field.SetValue(component, blank);
            }
        }
    }
}
