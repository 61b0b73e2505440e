// The host's stand-in for the game's scene: it builds in code the objects that the scene file
// would hold, with blank placeholders for the art, then loads them.
using System;
using System.Collections.Generic;
using System.Linq;
using HyperbitArsenal;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>
    /// Each name becomes a panel and a one-panel page of the same name; GameUI comes first, and
    /// UIAssistant.Start shows pages[0].
    /// </summary>
    static readonly string[] pageNames = { "GameUI", "Retry", "GameOver", "Gift", "RateUs", "Title", "MoreGames", "Fanpage", "FBPermission",
        "Loading", "LoadingSimple", "PermissionStorage", "CameraMode", "FailLogin" };

    /// <summary>Builds and loads the scene; the data folder holds the prefs and the screenshots.</summary>
    public static void Build(string dataPath, string apiUrl)
    {
        Engine.Reset();
        // Prefs and screenshots go under this folder, so it is set and created before any
        // component can read or write there; CreateDirectory does nothing if the folder exists.
        Application.persistentDataPath = dataPath;
        System.IO.Directory.CreateDirectory(dataPath);

        var camera = new GameObject("Main Camera", typeof(Camera));
        // The tag lets Camera.main find this camera, which ControlAssistant uses to turn a tap
        // into a world point. A half-height of 12.8 shows y from -12.8 to 12.8, so the ship at y
        // -11 is in view.
        camera.tag = "MainCamera";
        camera.GetComponent<Camera>().orthographicSize = 12.8f;

        // All the assistants share one object; each of those shown here sets its static main in
        // Awake.
        var assistants = new GameObject("Assistants", typeof(ProjectParameters), typeof(ProfileAssistant), typeof(LocalizationAssistant),
            typeof(AudioAssistant), typeof(StoreAssistant), typeof(SyncAssistant), typeof(ServerAssistant), typeof(SocialAssistant),
            typeof(ServiceAssistant), typeof(AdsAssistantS), typeof(NotificationAssistant), typeof(ContentAssistant), typeof(UIAssistant),
            typeof(SpawnBallAssist));
        // The backend URL given as the host's second argument.
        assistants.GetComponent<ProjectParameters>().ApiInvokeURL = apiUrl;
        var audio = assistants.GetComponent<AudioAssistant>();
        // AudioAssistant.Awake sets both sources' volumes, so music and sfx must be assigned
        // before that component wakes.
        audio.music = assistants.AddComponent<AudioSource>();
        audio.music.clip = new AudioClip { name = "Theme" };
        audio.music.loop = true;
        audio.sfx = assistants.AddComponent<AudioSource>();
        // AudioAssistant.Shot finds clips by name, and Shutter is the only clip listed.
        audio.clips = new[] { new AudioClip { name = "Shutter" } };

        var walls = new GameObject("Walls", typeof(InitWall));
        var wall = walls.GetComponent<InitWall>();
        wall.right = Collider("Right", walls.transform, 0, 0, 2, 40).transform;
        wall.left = Collider("Left", walls.transform, 0, 0, 2, 40).transform;
        wall.top = Collider("Top", walls.transform, 0, 0, 40, 2).transform;
        // HyperbitProjectileScript destroys a projectile that enters a collider with this tag, so
        // only the top wall ends shots.
        wall.top.gameObject.tag = "Destory_Wall";

        var balls = new GameObject("Balls");
        // A grid of 6 columns by 14 rows gives 84 balls, with x from -6 to 6 and y from -6 to
        // 10.9; the Ball tag is what projectiles test for.
        for (var x = 0; x < 6; x++)
            for (var y = 0; y < 14; y++)
                Collider("Ball", balls.transform, x * 2.4f - 6, y * 1.3f - 6, 1.2f, 1.2f).tag = "Ball";

        var prefabs = new GameObject("Prefabs");
        // Under an inactive parent the templates are inactive in the hierarchy, so Host.Click and
        // Host.Screen skip them.
        prefabs.SetActive(false);
        var flame = Make("ShipFlame", prefabs.transform);
        var projectiles = new GameObject[3];
        for (var i = 0; i < projectiles.Length; i++)
        {
            // One template per projectile weapon, each with a Rigidbody2D, the trigger script and
            // a light child.
            projectiles[i] = Collider("Projectile" + i, prefabs.transform, 0, 0, 0.4f, 0.8f);
            projectiles[i].AddComponent<Rigidbody2D>();
            projectiles[i].AddComponent<HyperbitProjectileScript>();
            Make("Light", projectiles[i].transform, typeof(Light), typeof(HyperbitLightFade)).GetComponent<Light>().intensity = 2;
        }
        var beam = Make("Beam", prefabs.transform, typeof(HyperbitBeamScript)).GetComponent<HyperbitBeamScript>();
        beam.beamStartPrefab = new[] { Make("BeamStart", prefabs.transform) };
        beam.beamEndPrefab = new[] { Make("BeamEnd", prefabs.transform) };
        beam.beamLineRendererPrefab = new[] { Make("BeamLine", prefabs.transform, typeof(LineRenderer)) };
        // ContentAssistant.GetItem finds prefabs by object name, so this one is found as
        // TimeBubble.
        var bubble = Ui("TimeBubble", prefabs.transform, typeof(TimeBubble)).GetComponent<TimeBubble>();
        bubble.text = Ui("Text", bubble.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // An empty array rather than null.
        bubble.colors = new Color[0];
        assistants.GetComponent<ContentAssistant>().prefabs = new[] { bubble.gameObject };

        var ship = new GameObject("SpaceShip", typeof(SpaceShip), typeof(HyperbitFireProjectile), typeof(ControlAssistant));
        ship.transform.position = new Vector3(0, -11);
        var spaceShip = ship.GetComponent<SpaceShip>();
        spaceShip.Bullet = Make("Bullet", ship.transform, typeof(HyperbitLoopScript));
        spaceShip.Laser = Make("Laser", ship.transform, typeof(HyperbitLoopScript));
        spaceShip.Bullet.GetComponent<HyperbitLoopScript>().chosenEffect = flame;
        spaceShip.Laser.GetComponent<HyperbitLoopScript>().chosenEffect = flame;
        var fire = ship.GetComponent<HyperbitFireProjectile>();
        // A weapon id indexes both this array and weaponTypes. Id 3 is a laser:
        // ChangeProjectile(3) sets the Laser type, and ControlAssistant then spawns the beam
        // instead of calling SpawnMissile, so that slot needs no projectile.
        fire.projectiles = new[] { projectiles[0], projectiles[1], projectiles[2], null };
        fire.spawnPosition = Make("SpawnPoint", ship.transform).transform;
        // Shots start one unit above the ship.
        fire.spawnPosition.localPosition = new Vector3(0, 1);
        var control = ship.GetComponent<ControlAssistant>();
        control.fireProjectile = fire;
        control.beam = beam.gameObject;
        // Must cover every id ChangeProjectile can get, including the profile's equip_w_id that
        // ControlAssistant.Start passes in.
        control.weaponTypes = new[] { WeaponType.Bullet, WeaponType.Bullet, WeaponType.Bullet, WeaponType.Laser };

        // Host.Screen lists only objects with a RectTransform, so everything built by Ui, Button
        // and Label under the canvas appears there.
        var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        var effect = Ui("UIEffect", canvas, typeof(UIEffect)).GetComponent<UIEffect>();
        var ui = assistants.GetComponent<UIAssistant>();
        var service = assistants.GetComponent<ServiceAssistant>();
        var social = assistants.GetComponent<SocialAssistant>();
        var panels = new Dictionary<string, Transform>();
        foreach (var name in pageNames)
        {
            // Panels start inactive; UIAssistant.ShowPage turns on those of the current page
            // through CPanel.SetVisible.
            var panel = Ui(name, canvas, typeof(CPanel), typeof(Animation));
            panel.SetActive(false);
            // CPanel.SetVisible plays clips named Show and Hide, and CPanel.uiAnimation reads
            // every panel's anim, so each panel needs one.
            panel.GetComponent<CPanel>().anim = Clips(panel, "Show", 0.25f, "Hide", 0.25f);
            ui.panels.Add(panel.GetComponent<CPanel>());
            // ShowPage matches panel names against a page's list, so each page shows just the
            // panel sharing its name.
            ui.pages.Add(new UIAssistant.Page { name = name, panels = { name } });
            panels[name] = panel.transform;
        }

        var game = panels["GameUI"];
        var timer = Ui("GameTimer", game, typeof(Slider), typeof(GameTimer)).GetComponent<GameTimer>();
        timer.fillImg = Ui("Fill", timer.transform, typeof(Image)).GetComponent<Image>();
        Ui("BoosterGuage", game, typeof(Image), typeof(BoosterGuage));
        // Not localized: the raw text with a mask s filled from CurrentScore.
        Label("Score", game, "{s}", false, "s", "CurrentScore");
        Label("BoosterTime", game, "{b}", false, "b", "RemainBoosterTime");

        // Retry is added to the panel itself, and its buttons call that instance.
        var retry = panels["Retry"].gameObject.AddComponent<Retry>();
        retry.imgHeart = Ui("Heart", retry.transform, typeof(Image)).GetComponent<Image>();
        retry.Guage = Ui("Guage", retry.transform, typeof(Image)).GetComponent<Image>();
        Button("Continue", retry.transform, retry.Continue);
        Button("Skip", retry.transform, retry.Skip);

        var over = panels["GameOver"];
        // From here labels are localized, and the text is used as the key.
        Label("Score", over, "gameover_score", true, "s", "CurrentScore");
        Label("Best", over, "gameover_best", true, "b", "BestScore");
        Button("ShowRateUsOrTitle", over, service.ShowRateUsOrTitle);
        Button("TakeScreenShot", over, service.TakeScreenShot);
        Button("ShowLeaderBoard", over, service.ShowLeaderBoard);

        var gift = panels["Gift"].gameObject.AddComponent<GiftBox>();
        // A child Box carries the gift's animation: an idle and an open clip of one second each.
        gift.anim = Clips(Ui("Box", gift.transform), "GiftBox_Idle", 1, "GiftBox_Open", 1);
        gift.bntOpen = Button("OpenBox", gift.transform, gift.OpenBox);
        gift.bntClaim = Button("Claim", gift.transform, gift.Claim);
        gift.objParticle = Ui("Particle", gift.transform);
        gift.rewards = Ui("Rewards", gift.transform).transform;
        // One text child per reward, each named and labelled with the reward.
        foreach (var reward in new[] { "200 GEMS", "100 GEMS", "WEAPON 2", "WEAPON 3" })
            Ui(reward, gift.rewards, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>().text = reward;

        var rate = panels["RateUs"];
        Button("RateIt", rate, service.RateIt);
        Button("RateLater", rate, service.RateLater);
        Button("RateNoThanks", rate, service.RateNoThanks);

        var title = panels["Title"];
        Label("Best", title, "title_best", true, "b", "BestScore");
        effect.transGems = Label("Gems", title, "title_gems", true, "g", "CurrentGems").transform;
        var spawn = assistants.GetComponent<SpawnBallAssist>();
        // Listeners run in the order added: score and bRewarded are reset, the gauge is filled,
        // playing resumes, then GameUI shows. After a round the gauge sits at 0, so without
        // FullTime the next SpawnBallAssist.Update would end the round at once; bRewarded false
        // sends the next empty gauge to Retry first.
        Button("Play", title, () => { spawn.score = 0; spawn.bRewarded = false; }, spawn.FullTime, spawn.GameRestartInit, () => ui.ShowPage("GameUI"));
        var hourly = Button("HourlyBonus", title, () => ui.ShowPage("Gift"));
        // The clip is added to the button object, and HourlyBonus gets the timer label's object.
        hourly.AddComponent<HourlyBonus>().anim = Clips(hourly, "GiftBox_Idle", 1);
        hourly.GetComponent<HourlyBonus>().txtTimer = Label("Timer", hourly.transform, "gift_timer", true, "t", "NextHourlyBonusTimer").gameObject;
        var watch = Button("GetGems", title);
        // The button is built with no listener, because WatchVideo must be added before its method
        // can be bound.
        watch.GetComponent<Button>().onClick.AddListener(watch.AddComponent<WatchVideo>().GetGems);
        effect.transWatchAd = watch.transform;
        Button("AlertLackGems", title, effect.AlertLackGems);
        Button("ShowLeaderBoard", title, service.ShowLeaderBoard);
        Button("ShowAchivements", title, service.ShowAchivements);
        // Built without a listener; SettingButton is added to it below, with show and hide clips
        // of 0.3 s.
        var settings = Button("TouchSetting", title);
        Clips(settings, "ShowSettings", 0.3f, "HideSettings", 0.3f);
        settings.GetComponent<Button>().onClick.AddListener(settings.AddComponent<SettingButton>().TouchSetting);
        // Nested under the settings button, so Host.Screen names it TouchSetting/SoundToggle.
        var sound = Button("SoundToggle", settings.transform);
        sound.AddComponent<SoundOn>();
        sound.GetComponent<SoundOn>().On = Ui("SoundIsOn", sound.transform, typeof(TextMeshProUGUI));
        sound.GetComponent<SoundOn>().Off = Ui("SoundIsOff", sound.transform, typeof(TextMeshProUGUI));
        sound.GetComponent<SoundOn>().On.GetComponent<TextMeshProUGUI>().text = "SOUND ON";
        sound.GetComponent<SoundOn>().Off.GetComponent<TextMeshProUGUI>().text = "SOUND OFF";
        // SoundOn gets its two labels before Toggle is bound to the click.
        sound.GetComponent<Button>().onClick.AddListener(sound.GetComponent<SoundOn>().Toggle);
        Button("HelpShiftSupport", settings.transform, service.HelpShiftSupport);
        Button("FBLogin", settings.transform, social.FBLogin);
        Button("FBLogout", settings.transform, social.FBLogout);
        Button("PublishPermission", settings.transform, () => ui.ShowPage("FBPermission"));
        // Always sends the same two friend ids.
        Button("FBSendInvite", settings.transform, () => social.FBSendInvite(new List<string> { "friend_1", "friend_2" }));
        Button("DownloadUpdate", title, service.DownloadUpdate);
        Button("RateIt", title, service.RateIt);
        Button("MoreGames", title, () => ui.ShowPage("MoreGames"));
        Button("Fanpage", title, () => ui.ShowPage("Fanpage"));
        Button("Quit", title, service.Quit);
        // Each logo is tied to one platform through IsPlatform.
        Ui("PlayGamesLogo", title, typeof(Image), typeof(IsPlatform)).GetComponent<IsPlatform>().platform = RuntimePlatform.Android;
        Ui("GameCenterLogo", title, typeof(Image), typeof(IsPlatform)).GetComponent<IsPlatform>().platform = RuntimePlatform.IPhonePlayer;

        // Each foreach pass captures its own name, so every button passes its own game.
        foreach (var name in new[] { "macaronpop", "jellyjellycrush2", "eggmania", "woojupop" })
            Button("MoreGames_" + name, panels["MoreGames"], () => service.ConnectMoreGame(name));
        // Several names recur across pages, such as RateIt, TakeScreenShot and FBLogin; Host.Click
        // takes the first active object with the name, so the panel that is active decides which
        // one runs.
        Button("VisitFanpage", panels["Fanpage"], () => service.VisitFanpage(true));
        Button("VisitLater", panels["Fanpage"], service.VisitLater);
        Button("VisitNoThanks", panels["Fanpage"], service.VisitNoThanks);
        Button("FBAllowPermission", panels["FBPermission"], social.FBAllowPermission);
        Label("Text", panels["Loading"], "loading", true);
        Label("Text", panels["LoadingSimple"], "loading", true);
        Label("Text", panels["PermissionStorage"], "permission_storage", true);
        Button("RequestStoragePermission", panels["PermissionStorage"], service.RequestStoragePermission);
        Button("GotoAppSetting", panels["PermissionStorage"], service.GotoAppSetting);
        Label("Text", panels["CameraMode"], "camera_mode", true);
        Button("TakeScreenShot", panels["CameraMode"], service.TakeScreenShot);
        Label("Text", panels["FailLogin"], "fail_login", true);
        Button("FBLogin", panels["FailLogin"], social.FBLogin);
        // Goes back to whatever page was shown before this one.
        Button("Back", panels["FailLogin"], ui.ShowPreviousPage);

        // Called once every object and reference exists.
        Engine.Load();
    }

    /// <summary>
    /// SetParent with false keeps the local position values, so later localPosition settings are
    /// relative to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        // The RectTransform is put first; Host.Screen relies on it.
        return Make(name, parent, types.Prepend(typeof(RectTransform)).ToArray());
    }

    /// <summary>
    /// A box collider of width by height, placed in the parent's local space; callers set any tag.
    /// </summary>
    static GameObject Collider(string name, Transform parent, float x, float y, float width, float height)
    {
        var go = Make(name, parent, typeof(Collider2D));
        go.transform.localPosition = new Vector3(x, y);
        go.GetComponent<Collider2D>().size = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Takes name and length in pairs, so Clips(go, "Show", 0.25f, "Hide", 0.25f) adds two clips of
    /// 0.25 s. An existing Animation is reused, as on panels built with one, and Convert.ToSingle
    /// accepts an int 1 as well as 0.25f.
    /// </summary>
    static Animation Clips(GameObject go, params object[] clips)
    {
        var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        for (var i = 0; i < clips.Length; i += 2)
            anim.clips[(string)clips[i]] = Convert.ToSingle(clips[i + 1]);
        return anim;
    }

    /// <summary>
    /// Listeners are added in the order given. Host.Screen reports this object as a button, not as
    /// an image fill, since the Button check comes first.
    /// </summary>
    static GameObject Button(string name, Transform parent, params UnityAction[] onClick)
    {
        var go = Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
        foreach (var call in onClick) go.GetComponent<Button>().onClick.AddListener(call);
        return go;
    }

    /// <summary>
    /// Text serves both as the lookup key and as the initial text.
    /// </summary>
    static DinaLabel Label(string name, Transform parent, string text, bool localized, params string[] masks)
    {
        var label = Make(name, parent, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(DinaLabel)).GetComponent<DinaLabel>();
        label.localized = localized;
        label.key = text;
        label.text = text;
        // Only a label with masks is marked to update.
        label.update = masks.Length > 0;
        // Masks come in pairs of mask name and value: "s", "CurrentScore" adds one mask s whose
        // value is CurrentScore.
        for (var i = 0; i < masks.Length; i += 2)
            label.masks.Add(new DinaLabel.Mask(masks[i]) { value = masks[i + 1] });
        return label;
    }
}
