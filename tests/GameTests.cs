using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using EasyMobile;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own writer and its own
    /// folder; the writer stays the same across both Start calls of a test.
    /// </summary>
    StringWriter output = new StringWriter();
    /// <summary>
    /// A unique folder per test means files written under it, such as the ScreenShot.png checked in
    /// the screenshot test, are not seen by another test.
    /// </summary>
    string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());

    UserProfile Profile { get { return ProfileAssistant.main.local_profile; } }
    string Page { get { return UIAssistant.main.GetCurrentPage(); } }

    /// <summary>
    /// Every test uses the default apiUrl except the backend test, which passes its listener's
    /// address plus "prod/"; the 0.1 s run lets the new scene take its first steps before any
    /// assertion.
    /// </summary>
    void Start(string apiUrl = "http://127.0.0.1:9/")
    {
        Console.SetOut(output);
        SceneBuilder.Build(dir, apiUrl);
        Host.Run(0.1f);
    }

    /// <summary>
    /// Taps at y 640 and then runs 1.5 s, so the shot and its hits have settled before the caller
    /// reads the score or counts balls.
    /// </summary>
    void Tap(float screenX) { Input.Tap(screenX, 640); Host.Run(1.5f); }

    void ShowPage(string page) { UIAssistant.main.ShowPage(page); Host.Run(0.5f); }

    /// <summary>
    /// Fails with the object's name as the message if Host.Click reports false, so tests that
    /// expect a click to be refused call Host.Click directly instead.
    /// </summary>
    void Click(string name) { Assert.True(Host.Click(name), name); Host.Run(0.5f); }

    /// <summary>
    /// Only active objects match, so null means the object is either absent or hidden; when several
    /// share a name, the first one in Engine.objects wins.
    /// </summary>
    static GameObject Find(string name) { return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name); }

    /// <summary>
    /// Throws if no active object has the name, which fails the test instead of yielding null.
    /// </summary>
    static string Text(string name) { return Find(name).GetComponent<TextMeshProUGUI>().text; }

    /// <summary>
    /// Counts every object tagged Ball, active or not.
    /// </summary>
    static int Balls { get { return Engine.objects.Count(go => go.tag == "Ball"); } }

    /// <summary>
    /// With bRewarded set, the round's timeout goes straight to GameOver instead of Retry, as the
    /// retry test shows after a watched video.
    /// </summary>
    void ToGameOver() { SpawnBallAssist.main.bRewarded = true; Host.Run(21); Assert.Equal("GameOver", Page); }

    [Fact]
    public void Profile_IsWrittenOnQuitAndReadAtTheNextStart()
    {
        Start();
        var gift = DateTime.Now.AddHours(3);
        // These values exist only in memory until Click("Quit"); the second Start must load them
        // back.
        Profile.gems = 120; Profile.bestscore = 42; Profile.equip_w_id = 3; Profile.UnlockWID(3); Profile.hourly_reward = gift;
        ShowPage("Title");
        Click("Quit");
        Assert.True(Engine.quit);
        Start();
        // DateTime equality compares ticks, so hourly_reward has to come back exactly, not rounded
        // to seconds.
        Assert.Equal((120, 42, 3, gift), (Profile.gems, Profile.bestscore, Profile.equip_w_id, Profile.hourly_reward));
        // w_0 must be unlocked as well, even though only weapon 3 was unlocked above.
        Assert.True(Profile.unlockweapon["w_0"] && Profile.unlockweapon["w_3"]);
        Assert.NotNull(Find("Laser"));
        Assert.InRange(Profile.lastSave, DateTime.Now.AddMinutes(-1), DateTime.Now);
        // 16777217 is 2^24 + 1 and 100000001 is larger still, so neither survives a round trip
        // through a float; these checks fail if either value loses precision in storage.
        ValdeLixPrefs.SetLong("long", 100000001);
        ValdeLixPrefs.SetDecimal("decimal", 16777217);
        Assert.Equal((100000001L, 16777217M), (ValdeLixPrefs.GetLong("long"), ValdeLixPrefs.GetDecimal("decimal")));
    }

    [Fact]
    public void Round_CountsHitsThenEndsOnRetryWithTheNewBest()
    {
        Start();
        Tap(180);
        Assert.Equal("1", Text("Score"));
        // The ball count is still 83 right after the scoring hit.
        Assert.Equal(83, Balls);
        Host.Run(4);
        // About 5.6 s after Start (0.1 + 1.5 + 4), the timer slider must read between 0.7 and 0.8.
        Assert.InRange(Find("GameTimer").GetComponent<Slider>().value, 0.7f, 0.8f);
        // 17 more seconds, about 22.6 s in all, runs past the end of the round.
        Host.Run(17);
        Assert.Equal("Retry", Page);
        Assert.True(SpawnBallAssist.main.bHighScore);
        Assert.Equal(1, Profile.bestscore);
        Assert.Contains("play games: score 1 reported", output.ToString());
        // A tap on the Retry page must bring back a field of 83 balls.
        Tap(180);
        Assert.Equal(83, Balls);
    }

    [Fact]
    public void Round_EveryEighthHitStartsABooster()
    {
        Start();
        // Seven hits leave boosterLeftTime at 0; only the eighth hit starts it.
        for (var i = 0; i < 7; i++) SpawnBallAssist.main.CountHit();
        Assert.Equal(0, SpawnBallAssist.main.boosterLeftTime);
        SpawnBallAssist.main.CountHit();
        Host.Run(1);
        // One second into the booster, the gauge reads about 0.9 and the label about 9, which
        // matches a 10 s booster counting down: 1 - 1/10 = 0.9.
        Assert.InRange(Find("BoosterGuage").GetComponent<Image>().fillAmount, 0.89f, 0.91f);
        Assert.InRange(float.Parse(Text("BoosterTime")), 8.8f, 9.2f);
    }

    [Fact]
    public void Firing_BulletBreaksOneBallAndEndsAtTheTopWall_BeamBreaksTheColumn()
    {
        Start();
        Tap(300);
        Assert.Equal(83, Balls);
        // No active Projectile object may remain once the bullet has reached the top wall.
        Assert.DoesNotContain(Engine.objects, go => go.name.StartsWith("Projectile") && go.activeInHierarchy);
        Tap(715);
        Assert.Equal(83, Balls);
        // ChangeProjectile(3) swaps the Bullet object for the Laser.
        ControlAssistant.main.ChangeProjectile(3);
        Assert.True(Find("Laser") != null && Find("Bullet") == null);
        Tap(420);
        // The beam removes 83 - 69 = 14 balls in one shot, and busy must be clear again once it
        // finishes.
        Assert.Equal(69, Balls);
        Assert.False(HyperbitBeamScript.busy);
        Assert.Equal(15, SpawnBallAssist.main.score);
    }

    [Fact]
    public void Retry_CountsDownToGameOver_ContinuesOnlyAfterAFullVideo()
    {
        Start();
        Host.Run(21);
        Assert.Equal("Retry", Page);
        // Closing the ad early records SKIPPED and leaves the Retry countdown running, so five
        // more seconds reach GameOver.
        Click("Continue");
        Click("CloseAd");
        Assert.Equal("Retry", Page);
        Assert.Equal(AdsAssistantS.RewardStatus.SKIPPED, AdsAssistantS.main.rewardStatus);
        Host.Run(5);
        Assert.Equal("GameOver", Page);

        Start();
        Host.Run(21);
        Click("Continue");
        // Letting the video run for 3 s returns to GameUI with the time gauge refilled to 1,
        // compared to one decimal place.
        Host.Run(3);
        Assert.Equal("GameUI", Page);
        Assert.True(SpawnBallAssist.main.bRewarded);
        Assert.Equal(1, SpawnBallAssist.main.GetTimeGauge(), 1);
        Host.Run(21);
        Assert.Equal("GameOver", Page);
        // Without the score and hourly_reward setup of the next test, the end of the round leads
        // to the Gift page.
        Click("ShowRateUsOrTitle");
        Assert.Equal("Gift", Page);
    }

    [Fact]
    public void AfterTheRound_RateUsOnceAfterABestAbove50_ThenTitleWithAnInterstitialEveryThirdTime()
    {
        Start();
        // Moving the gift an hour ahead keeps ShowRateUsOrTitle away from Gift, so the RateUs and
        // Title branches can be reached.
        Profile.hourly_reward = DateTime.Now.AddHours(1);
        // A score of 60 at game over is above the 50 that the test name gives as the RateUs
        // condition.
        SpawnBallAssist.main.score = 60;
        ToGameOver();
        Click("ShowRateUsOrTitle");
        Assert.Equal("RateUs", Page);
        Click("RateLater");
        Assert.Equal("GameOver", Page);
        // Only the third visit to Title shows an interstitial, which is detected by a CloseAd
        // object; after it, Title is shown directly so that Play can be clicked next.
        for (var i = 1; i <= 3; i++)
        {
            Click("ShowRateUsOrTitle");
            Assert.Equal("Title", Page);
            Assert.Equal(i == 3, Find("CloseAd") != null);
            UIAssistant.main.ShowPage(i == 3 ? "Title" : "GameOver");
        }
        Host.Run(0.5f);
        Click("Play");
        // Play resets the score from 60 to 0.
        Assert.Equal((0, "GameUI"), (SpawnBallAssist.main.score, Page));
        // bRewarded from ToGameOver does not carry into the new round, so it ends on Retry.
        Host.Run(21);
        Assert.Equal("Retry", Page);
    }

    [Fact]
    public void HourlyGift_LockedUntilItsTime_OpensToARewardAndSchedulesTheNext()
    {
        Start();
        Profile.hourly_reward = DateTime.Now.AddSeconds(30);
        ShowPage("Title");
        // While the gift is locked, Host.Click returns false, so the plain call is used here
        // instead of Click.
        Assert.False(Host.Click("HourlyBonus"));
        // A gift 30 s away gives a label that starts "NEXT GIFT 00:00:".
        Assert.StartsWith("NEXT GIFT 00:00:", Text("Timer"));
        Profile.hourly_reward = DateTime.Now;
        Host.Run(1.1f);
        Click("HourlyBonus");
        Assert.Equal("Gift", Page);
        Click("OpenBox");
        Host.Run(1);
        var shown = Find("Rewards").transform;
        // Exactly one of the four reward children is active; Single throws for zero or for
        // several.
        var reward = Enumerable.Range(0, 4).Single(i => shown.GetChild(i).gameObject.activeSelf);
        Click("Claim");
        Assert.Equal("Title", Page);
        // Expected mapping: child 0 gives 200 gems, child 1 gives 100, and children 2 and 3 give
        // no gems but equip that weapon id.
        Assert.Equal(reward == 0 ? 200 : reward == 1 ? 100 : 0, Profile.gems);
        Assert.Equal(reward > 1 ? reward : 0, Profile.equip_w_id);
        // The next gift is due 4 h out, with 5 s of slack for the time the test takes to run.
        Assert.InRange(Profile.hourly_reward, DateTime.Now.AddHours(4).AddSeconds(-5), DateTime.Now.AddHours(4));
        Assert.Contains("Your gift box is ready to open!", output.ToString());
    }

    [Fact]
    public void WatchVideo_GivesGemsOnlyForAFullVideo()
    {
        Start();
        ShowPage("Title");
        Click("GetGems");
        // The first video is closed early and pays nothing; the second plays for 3 s to its end
        // and pays 20 gems.
        Click("CloseAd");
        Assert.Equal(0, Profile.gems);
        Click("GetGems");
        Host.Run(3);
        Assert.Equal(20, Profile.gems);
        Assert.Equal("20 GEMS", Text("Gems"));
        Assert.Null(Find("Loading"));
    }

    [Fact]
    public void Sound_TogglesBothChannelsAndIsRemembered()
    {
        Start();
        ShowPage("Title");
        Click("TouchSetting");
        Assert.Equal("ShowSettings", Find("TouchSetting").GetComponent<Animation>().clip);
        Click("SoundToggle");
        Assert.True(Find("SoundIsOff").activeSelf);
        // Restarting shows that the off state is stored: both flags are false, music volume is 0,
        // and Shot prints nothing.
        Start();
        Assert.False(AudioAssistant.main.MusicVolume || AudioAssistant.main.SfxVolume);
        Assert.Equal(0, AudioAssistant.main.music.volume);
        AudioAssistant.Shot("Shutter");
        Assert.DoesNotContain("Shutter", output.ToString());
    }

    [Fact]
    public void Links_OpenTheStoreOfTheBuild_IgnoreUnknownGames()
    {
        Start();
        ShowPage("Title");
        Click("RateIt");
        Click("MoreGames");
        Click("MoreGames_eggmania");
        Assert.Equal("Title", Page);
        // An unknown game must add no url line, since the ordered check below counts exactly
        // three.
        ServiceAssistant.main.ConnectMoreGame("nosuchgame");
        StoreAssistant.appStore = AppStore.AmazonAppStore;
        Click("DownloadUpdate");
        // Resets the static store before the assertions, so a failing assert still leaves later
        // tests with the default store.
        StoreAssistant.appStore = AppStore.GooglePlay;
        // RateIt, the eggmania button and DownloadUpdate produce the three lines in order, while
        // MoreGames adds none; Trim strips the '\r' left by splitting on '\n' where newlines are
        // \r\n.
        Assert.Equal(new[] { "url opened: market://details?id=com.example.ballshooter", "url opened: https://play.google.com/store/apps/details?id=com.example.eggmania",
            "url opened: amzn://apps/android?p=com.example.ballshooter" }, output.ToString().Split('\n').Where(l => l.StartsWith("url")).Select(l => l.Trim()));
        // An editor platform has no store link and gets an empty string.
        Assert.Equal("", ServiceAssistant.GetAppLink(RuntimePlatform.LinuxEditor));
    }

    [Fact]
    public void PlayGames_SignsInAtStart_ShowsTheBoardAndAchievements()
    {
        Start();
        // A best score set after Start must appear in the leaderboard line.
        Profile.bestscore = 33;
        ShowPage("Title");
        Click("ShowLeaderBoard");
        Click("ShowAchivements");
        var text = output.ToString();
        Assert.Contains("play games: signed in", text);
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID shown, your best 33", text);
        Assert.Contains("achievements shown", text);
    }

    [Fact]
    public void Screenshot_AsksForTheStoragePermissionThenShares()
    {
        Start();
        ToGameOver();
        Click("TakeScreenShot");
        Assert.Equal("PermissionStorage", Page);
        // GotoAppSetting leaves the permission page for CameraMode and starts the app-details
        // settings intent.
        Click("GotoAppSetting");
        Assert.Equal("CameraMode", Page);
        Assert.Contains("intent started: android.settings.APPLICATION_DETAILS_SETTINGS package:com.example.ballshooter", output.ToString());
        // The permission page is shown again by hand so that the grant path can be tested as well.
        ShowPage("PermissionStorage");
        Click("RequestStoragePermission");
        Host.Run(1);
        Assert.True(File.Exists(Path.Combine(dir, "ScreenShot.png")));
        // The share text begins with "Scored 0" because ToGameOver ran a round without any hits.
        Assert.Contains("share sheet: " + Path.Combine(dir, "ScreenShot.png") + " \"Scored 0", output.ToString());
        Assert.True(Find("GameOver").activeSelf);
    }

    [Fact]
    public void Facebook_LoginKeepsTheTitle_LogoutSavesGuest_InviteNeedsALogin()
    {
        Start();
        ShowPage("Title");
        Click("FBLogin");
        Assert.Equal("Title", Page);
        Assert.True(SocialAssistant.FBLoginCheckLocal());
        Click("PublishPermission");
        Click("FBAllowPermission");
        Assert.Equal("Title", Page);
        Click("FBSendInvite");
        Assert.Contains("invite \"Come and break the balls with me!\" sent to friend_1,friend_2", output.ToString());
        Click("FBLogout");
        // Logging out stores "Guest" as the saved id.
        Assert.Equal("Guest", ValdeLixPrefs.GetString("pf_fbid"));
        bool? sent = null;
        // After logout, the invite callback gets false at once, without any game time being run.
        SocialAssistant.main.FBSendInvite(new List<string> { "friend_1" }, ok => sent = ok);
        Assert.False(sent);
        UIAssistant.main.ShowPage("GameOver");
        // A login started from GameOver shows Loading, while a login from Title kept the Title
        // page.
        SocialAssistant.main.FBLogin();
        Host.Run(0.5f);
        Assert.Equal("Loading", Page);
        // Logs out directly so that the static login state does not reach the next test.
        Facebook.Unity.FB.LogOut();
    }

    [Fact]
    public void Backend_KeepsEachRecordAndAnswersTheVersionRead()
    {
        // Port 0 lets the system pick a free port; the listener is stopped only to free that port
        // for Backend's HttpListener.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        listener.Stop();
        var backend = new Backend();
        backend.Start(url);
        // The prod/ path is harmless because Backend routes on the last URL segment only.
        Start(url + "prod/");
        // Seeds VersionData so that WaitGetVersion has a row to read, and Wait blocks until the
        // create has been answered.
        new HttpClient().PostAsync(url + "prod/dynamodb", new StringContent("{\"operation\":\"create\",\"payload\":{\"TableName\":\"VersionData\",\"Item\":{\"Title\":\"BallShooter\",\"Platform\":\"Android\",\"Version\":\"1.2\"}}}")).Wait();
        // Each of these four calls is expected to create a row in IAPLog, SyncError, MessageBoxLog
        // and UserTracking, checked at the end through the lines Backend prints.
        ServerAssistant.main.IAPLog("success", "gems_100");
        ServerAssistant.main.SyncErrorLog("save", "timeout");
        ServerAssistant.main.MessageBoxLog("send", "gift", "friend_1");
        AnalyticsAssistantS.LogEvent("getgems", "start", null, null, true);
        string version = null, cognito = null;
        ServerAssistant.main.WaitGetVersion((error, data) => version = data);
        ServerAssistant.main.WaitCognitoSync("{\"records\":1}", (error, data) => cognito = data);
        // Tries at most 100 times, each with 0.05 s of game time and 20 ms of real sleep (about 2
        // s of real time), so the HTTP round trips can finish until both callbacks have filled
        // their strings.
        for (var i = 0; i < 100 && (version == null || cognito == null); i++) { Host.Run(0.05f); System.Threading.Thread.Sleep(20); }
        backend.Stop();
        // A read returns the whole stored item, so the Version field appears in it.
        Assert.Contains("\"Version\":\"1.2\"", version);
        // Backend echoes the cognito body unchanged.
        Assert.Equal("{\"records\":1}", cognito);
        foreach (var table in new[] { "IAPLog", "SyncError", "MessageBoxLog", "UserTracking" })
            Assert.Contains("backend: " + table + " {", output.ToString());
    }

    [Fact]
    public void Labels_ShowLocalizedTextWithLiveValues_AndRefresh()
    {
        Start();
        Profile.bestscore = 12;
        ShowPage("Title");
        Assert.Equal("BEST 12", Text("Best"));
        Profile.gems = 7;
        // SetPanelRefresh redraws the Title labels with the new gems value.
        UIAssistant.main.SetPanelRefresh("Title");
        Assert.Equal("7 GEMS", Text("Gems"));
    }

    [Fact]
    public void Effects_TimeBubbleAtAHit_LackOfGemsPunchIsNotStacked()
    {
        Start();
        // Uses Input.Tap and a 0.6 s run instead of Tap, since the bubble text must be read before
        // Tap's 1.5 s wait; one more second later, the bubble is gone.
        Input.Tap(180, 640);
        Host.Run(0.6f);
        Assert.Equal("+0.3", Text("Text"));
        Host.Run(1);
        Assert.DoesNotContain(Engine.objects, go => go.name == "TimeBubble" && go.activeInHierarchy);
        ShowPage("Title");
        Host.Click("AlertLackGems");
        Host.Run(0.2f);
        var scale = Find("Gems").transform.localScale;
        Assert.NotEqual(Vector3.one, scale);
        // A second alert during the first punch must not stack on it, so after 1 s the Gems scale
        // is exactly Vector3.one again.
        Host.Click("AlertLackGems");
        Host.Run(1);
        Assert.Equal(Vector3.one, Find("Gems").transform.localScale);
    }

    [Fact]
    public void Layout_WallsAtTheScreenEdges_PlatformObjects_NoLogging()
    {
        Start();
        // The side walls sit 10 units either side of the centre; Top's y is compared to three
        // decimals.
        Assert.Equal(new Vector3(10, 0), Find("Right").transform.localPosition);
        Assert.Equal(new Vector3(-10, 0), Find("Left").transform.localPosition);
        Assert.Equal(15.6f, Find("Top").transform.localPosition.y, 3);
        ShowPage("Title");
        // Only the PlayGamesLogo is present, and Unity logging is expected to be off.
        Assert.NotNull(Find("PlayGamesLogo"));
        Assert.Null(Find("GameCenterLogo"));
        Assert.False(UnityEngine.Debug.unityLogger.logEnabled);
    }
}
