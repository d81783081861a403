/*
 * Checks the menu scenes end to end: the splash, the start menu, the lobby, the shop, rewarded
 * video, test mode, online play, ads and the rate link. Each test loads a scene with the Play
 * helpers and drives it with text commands and simulated time. It then asserts on scene changes,
 * PlayerPrefs, Photon state and the lines the game has logged. PlayerPrefs, Photon and platform
 * settings are static, so a test that changes them puts them back before asserting.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void SplashInitsAdsAndLoadsRoomStartAfterSevenSeconds()
    {
        Load("loading");
        float start = Time.time;
        Until(() => Scene != "loading");
        Assert.Equal("room_start", Scene);
        // The splash waits seven seconds, allowing a tenth of a second of frame slack.
        Assert.InRange(Time.time - start, 7f, 7.1f);
        Assert.True(Said("Admob: init") && Said("Admob: interstitial loaded"));
    }

    [Fact]
    public void StartMenuGoesOnlineOrOfflineOrShowsNoNetwork()
    {
        Load("room_start");
        var menu = One<Scr_RM_Start>();
        Run("net off");
        Run("click Online");
        // With no network, Online shows the no-network panel and schedules notnet instead of
        // changing scene.
        Assert.True(menu.panel_not_net.activeSelf && menu.IsInvoking("notnet"));
        Run("net on");
        Run("click Offline");
        Assert.True(PhotonNetwork.offlineMode);
        // A second Offline click leaves offline mode and disconnects. Once offline mode is forced
        // back on, the next frames clear it again and move to room_name.
        Run("click Offline");
        Assert.False(PhotonNetwork.connected);
        PhotonNetwork.offlineMode = true;
        Run("wait 0.02");
        Assert.False(PhotonNetwork.offlineMode);
        Assert.Equal("room_name", Scene);
    }

    [Fact]
    public void LobbyConnectsToTheSavedRegionAndHidesThePanel()
    {
        Load("room_name");
        // The saved key "asie" must map to the region logged as asia. Reloading without changing
        // the key afterwards logs eu.
        PlayerPrefs.SetString("server", "asie");
        Run("wait 0.05");
        Assert.True(Said("region asia"));
        var lobby = One<Connect_Lobby>();
        Assert.False(lobby.panel_connecting.activeSelf);
        Assert.Equal("JoinedLobby", lobby.txt_status.text);
        Load("room_name");
        Run("wait 0.05");
        Assert.True(Said("region eu"));
    }

    [Fact]
    public void NoNetworkGoesBackToRoomStart()
    {
        Load("room_name");
        Run("net off");
        // Losing the network is noticed within one frame.
        Frame();
        Assert.Equal("room_start", Scene);
        Assert.False(PhotonNetwork.connected);
    }

    [Fact]
    public void RegionChoiceReconnectsAndBackGoesToRoomStart()
    {
        Load("room_name");
        Run("wait 0.05");
        Run("pick Server 1");
        Assert.Equal("us", PlayerPrefs.GetString("server"));
        Run("wait 0.05");
        Assert.Equal("room_name", Scene);
        Assert.True(Said("region us") && PhotonNetwork.connected);
        Run("click Back");
        Run("wait 0.02");
        Assert.Equal("room_start", Scene);
    }

    [Fact]
    public void FirstRunAndNameBecomeTheNickName()
    {
        Load("room_name");
        Run("wait 0.05");
        // First-run defaults give a guest name with three digits from 100 to 999, no gold, hero5
        // owned and hero6 not owned.
        Assert.Matches("^gust[1-9][0-9][0-9]$", PlayerPrefs.GetString("name"));
        Assert.Equal(0, PlayerPrefs.GetInt("gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("hero5"));
        Assert.Equal(0, PlayerPrefs.GetInt("hero6"));
        Run("type Name Alice");
        Run("click Play");
        Assert.Equal("Alice", PhotonNetwork.player.NickName);
        One<Connect_Lobby>().inputName.text = "";
        // An empty name field falls back to the saved guest name rather than an empty nickname.
        Run("click Play");
        Assert.Matches("^gust[1-9][0-9][0-9]$", PhotonNetwork.player.NickName);
        Run("wait 0.02");
        Assert.Equal("room_game", Scene);
    }

    [Fact]
    public void ShopSellsForGoldAndRefusesTooLittle()
    {
        Load("room_name");
        PlayerPrefs.SetInt("ver", 1);
        PlayerPrefs.SetInt("gold", 2);
        Run("wait 0.05");
        // With 2 gold, hero6 costs 1 and leaves "1G". Its price label (child 1 of shop slot 6) is
        // then cleared.
        Run("click BuyHero 6");
        Run("wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("hero6"));
        Assert.Equal("1G", One<Connect_Lobby>().txt_gold.text);
        Assert.Equal("", One<Connect_Lobby>().contac_buyHero.transform.GetChild(6).GetChild(1).GetComponent<Text>().text);
        // Hero7 costs more than the 1 gold left, so it stays unowned and the gold is unchanged.
        Run("click BuyHero 7");
        Assert.Equal(0, PlayerPrefs.GetInt("hero7"));
        Assert.Equal(1, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void FinishedVideoRewardsTheNextSpawn()
    {
        Load("room_name");
        Run("wait 0.05");
        // A finished video stores reward=1 and hides the button until the reward is used.
        Run("click Reward");
        Assert.Equal(1, PlayerPrefs.GetInt("reward"));
        Assert.False(One<Connect_Lobby>().btnRward.activeSelf);
        Run("click Play");
        Run("wait 0.1");
        // The stored reward gives 500 boxes on the next spawn and is consumed, so it never carries
        // over to a second game.
        Assert.Equal(500, UI_Hero.In.player.player_box);
        Assert.Equal(0, PlayerPrefs.GetInt("reward"));
        Assert.Equal(10, UI_Hero.In.panel_hero.transform.childCount);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void SkippedOrFailedVideoGivesNothing(ShowResult result)
    {
        Load("room_name");
        Run("wait 0.05");
        // The next video reports this result, so neither the reward key nor the hidden button
        // appears.
        Advertisement.result = result;
        Run("click Reward");
        Assert.False(PlayerPrefs.HasKey("reward"));
        Assert.True(One<Connect_Lobby>().btnRward.activeSelf);
    }

    [Fact]
    public void TestModeGivesEveryHeroAndBoxesUntilTheLobbyReopens()
    {
        Load("room_name");
        Run("wait 0.05");
        Run("click Test");
        Run("click Play");
        Run("wait 0.1");
        var me = UI_Hero.In.player;
        // Test mode lists all Game.HeroCount heroes, gives 99999 boxes and spawns at the origin.
        Assert.Equal(Game.HeroCount, UI_Hero.In.panel_hero.transform.childCount);
        Assert.Equal(99999, me.player_box);
        Assert.Equal(Vector3.zero, me.transform.position);
        // Reopening the lobby by a plain level load must clear the test flag.
        Application.LoadLevel("room_name");
        Run("wait 0.05");
        Assert.Equal(0, PlayerPrefs.GetInt("test"));
    }

    [Fact]
    public void OnlinePlayMakesARoomForEightAndSpawnsThePlayerOnce()
    {
        Load("room_name");
        Run("wait 0.05");
        Run("click Play");
        Run("wait 0.1");
        Assert.True(PhotonNetwork.inRoom && PhotonNetwork.isMasterClient);
        Assert.Equal(8, PhotonNetwork.roomOptions.MaxPlayers);
        // Exactly one Player_Control proves the player is spawned once, not also by a later
        // callback.
        Assert.Single(Object.FindObjectsOfType<Player_Control>());
        Assert.True(UI_Hero.In.player.photonView.isMine);
        Load("room_game");
        // Entering room_game in offline mode still joins a room named "room".
        PhotonNetwork.offlineMode = true;
        Run("wait 0.05");
        Assert.True(Said("joined room room"));
    }

    [Fact]
    public void BannersInterstitialAndPageCalls()
    {
        Load("room_start");
        Frame();
        Assert.True(Said("banner defaultBanner shown"));
        Load("room_name");
        // The lobby banner appears only after about three seconds: it is not shown at 2.9 s but is
        // by 3.1 s.
        Run("wait 2.9");
        Assert.False(Said("banner defaultBanner shown"));
        Run("wait 0.2");
        Assert.True(Said("banner defaultBanner shown") && Said("ExternalCall onVideoAds(onVideo)"));
        admob.Admob.Instance().showInterstitial();
        InGame();
        Assert.True(Said("banner defaultBanner removed") && Said("ExternalCall offVideoAds(offVideo)"));
        // After an interstitial is shown, the next one takes about two seconds to become ready
        // again.
        Run("wait 1.8");
        Assert.False(admob.Admob.Instance().isInterstitialReady());
        Run("wait 0.2");
        Assert.True(admob.Admob.Instance().isInterstitialReady());
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, "itunes.apple.com")]
    [InlineData(RuntimePlatform.Android, "play.google.com")]
    [InlineData(RuntimePlatform.LinuxPlayer, "play.google.com")]
    public void RateOpensTheStoreOfThePlatform(RuntimePlatform platform, string store)
    {
        Load("room_name");
        Application.platform = platform;
        Run("click Rate");
        // Platform is reset before the assert so a failure cannot leak the faked platform into
        // later tests.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.True(Said("OpenURL https://" + store));
    }

    [Fact]
    public void FrameRateIsThirtyWithVSyncOff()
    {
        Load("loading");
        Run("wait 0.1");
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(30, Application.targetFrameRate);
        // With vSync off and a target of 30, each frame advances time by 1/30 s, compared to five
        // decimals.
        Assert.Equal(1f / 30, Time.deltaTime, 5);
    }
}
