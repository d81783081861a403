/*
 * Plays whole matches through Play's helpers and checks the game's rules for movement, units,
 * purchases, scans, spawning, bots, bullets, kills, crates, the scoreboard, leaving and sync. Each
 * test builds its scene with Load, InGame, Bot, Shot or Spawn, then drives it with Run commands
 * such as axis, button, key, mouse, click, wait and pause. Afterwards it reads fields, child
 * objects, PlayerPrefs, the scene name, or logged text through Said.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MatchTests
{
    /// <summary>
    /// Counts the direct children named MakeR, which the scan test treats as the mark on a player.
    /// </summary>
    static int Marks(Transform t) => Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).gameObject.name == "MakeR");

    [Fact]
    public void PlayerMovesAimsFiresHealsPublishesAndIsFollowed()
    {
        var me = InGame(testMode: true);
        (me.player_hp, me.player_score) = (50, 7);
        Run("axis Horizontal 1");
        Run("button Fire1 1");
        // With the stub camera's mapping, screen (400, 700) lies (0, 10) world units from the
        // camera, straight above, so the player should turn until its right axis points up.
        Run("mouse 400 700");
        Run("wait 1.5");
        Run("axis Horizontal 0");
        Run("button Fire1 0");
        // Full Horizontal input for 1.5 s is expected to end between x 14 and 16, which is roughly
        // 10 units a second.
        Assert.InRange(me.transform.position.x, 14, 16);
        Assert.True(me.transform.right.y > 0.9f);
        Assert.True(me.anim.GetBool("a_Atk"));
        Assert.Equal(55, me.player_hp);
        Assert.Equal(7, PhotonNetwork.player.GetScore());
        Assert.InRange(Camera.main.transform.position.x, 10, 16);
        Assert.Equal(PhotonNetwork.player.NickName, me.txt_name.text);
        Assert.Equal("Make", me.transform.GetChild(2).gameObject.name);
        // Holding the joystick up from y 199 for 0.5 s would carry the player past 200, so the
        // exact 200 in the assert shows the move is held at that edge.
        UltimateJoystick.held["Move"] = new Vector2(0, 1);
        me.transform.position = new Vector3(0, 199, 0);
        Run("wait 0.5");
        Assert.Equal(new Vector3(0, 200, 0), me.transform.position);
    }

    [Fact]
    public void UnitsTakeRingSlotsByOrderAndHideFarFromTheCamera()
    {
        var me = InGame(testMode: true);
        foreach (var key in new[] { "Alpha1", "Alpha5", "Alpha2" }) Run("key " + key);
        Run("wait 1");
        var units = Enumerable.Range(0, 3).Select(i => me.hero.GetChild(i)).ToArray();
        Assert.Equal(new[] { 4, 1, 0 }, units.Select(u => u.GetComponent<Hero_Control>().hero_order));
        Assert.Equal(new Vector3(0, 4, 0), units[0].localPosition);
        Assert.Equal(me.vector3_Cicle[2], units[2].localPosition);
        // With no follow target the camera stays where it is put, 100 units away, and the unit
        // container is expected to be switched off as out of view.
        FollowTarget.In.target = null;
        Camera.main.transform.position = new Vector3(100, 0, -10);
        Run("wait 1");
        Assert.False(me.hero.gameObject.activeSelf);
    }

    [Fact]
    public void ButtonsAndTheirKeysBuyUnitsWithBoxes()
    {
        Load("room_game");
        PlayerPrefs.SetInt("hero8", 1);
        One<Control_Map>().enabled = false;
        Run("wait 0.1");
        var me = UI_Hero.In.player;
        // After the two purchases the 100 boxes drop to 15, and the unit count reads against the
        // cap of 18.
        me.player_box = 100;
        Run("click BtnHero 1");
        Run("key Alpha9");
        Run("wait 0.05");
        var button = UI_Hero.In.panel_hero.transform.GetChild(6).GetComponent<BtnHero>();
        Assert.Equal(("Alpha9", "60"), (button.txt_hero.text, button.txt_box.text));
        Assert.Equal(new[] { "hero8", "hero1" }, new[] { me.hero.GetChild(0).gameObject.name, me.hero.GetChild(1).gameObject.name });
        Assert.Equal(("15", "2/18"), (UI_Hero.In.txt_box.text, UI_Hero.In.txt_max.text));
    }

    [Fact]
    public void PurchaseIsRefusedWithTooFewBoxesOrAtEighteenUnits()
    {
        var me = InGame();
        // 19 boxes are one short of the 20 a unit from button 0 costs, so nothing is bought.
        me.player_box = 19;
        Run("click BtnHero 0");
        Assert.Equal((19, 0), (me.player_box, me.hero.childCount));
        me.player_box = 1000;
        // Only 18 of the 19 clicks buy, spending 18 × 20 = 360 and leaving 640.
        for (int i = 0; i < 19; i++) Run("click BtnHero 0");
        Assert.Equal((18, 1000 - 18 * 20), (me.hero.childCount, me.player_box));
    }

    [Fact]
    public void DeletePanelDeletesAUnitOrRebuildsAStaleList()
    {
        var me = InGame(testMode: true);
        for (int i = 0; i < 3; i++) Run("click BtnHero 0");
        Run("wait 0.1");
        Run("click Units");
        var list = One<UI_DelHero>().tac_hero;
        Assert.Equal(3, list.childCount);
        Run("click BtnDelHero 0");
        Run("wait 0.6");
        Assert.Equal((2, 2), (me.hero.childCount, list.childCount));
        // Buying a unit leaves the open list one row short of the units, 2 against 3. The next
        // delete click is expected to rebuild the list to 3 rows instead of removing a unit.
        Run("click BtnHero 0");
        Run("click BtnDelHero 0");
        Run("wait 0.1");
        Assert.Equal((3, 3), (me.hero.childCount, list.childCount));
    }

    [Fact]
    public void ScanMarksEveryOtherPlayerForFiveSeconds()
    {
        var me = InGame();
        var bot = Bot(me.transform.position + new Vector3(50, 0, 0));
        me.player_box = 25;
        Run("click Scan");
        // The first scan takes 20 of the 25 boxes; the second, with only 5 left, takes none. The
        // mark lands on the bot but not on the scanning player.
        Run("click Scan");
        Assert.Equal(5, me.player_box);
        Assert.Equal((1, 0), (Marks(bot.transform), Marks(me.transform)));
        Run("wait 5.1");
        Assert.Equal(0, Marks(bot.transform));
    }

    [Fact]
    public void MasterSpawnsBoxesAndNamedBotsUpToTheirCaps()
    {
        Load("room_game");
        One<Control_Map>().maxAI_Online = 3;
        Run("wait 4.5");
        // Boxes are checked within a range, not an exact count, since the spawn count after 4.5 s
        // can vary. Bot names are gust followed by a number from 100 to 999.
        Assert.InRange(Count("Box"), 10, 16);
        Assert.Equal(3, Count("Player"));
        Assert.All(Object.FindObjectsOfType<AI_Control>(), bot => Assert.Matches("^gust[1-9][0-9][0-9]$", bot.player_name));
        // Filling the map to 200 boxes far off at (300, 300) and waiting a second leaves exactly
        // 200, so no box is spawned once that many exist.
        for (int i = Count("Box"); i < 200; i++) Spawn("Box", new Vector3(300, 300, 0));
        Run("wait 1");
        Assert.Equal(200, Count("Box"));
    }

    [Fact]
    public void BotBuysUnitsLocksTheNearestAndAttacks()
    {
        var me = InGame(testMode: true);
        // Bot's second argument appears as the number in the bot's name, and, as gust900 scoring
        // 900 in the scoreboard test, as its score; here the score is expected to rise from 5 to
        // 6.
        var bot = Bot(new Vector3(10, 0, 0), 5);
        bot.player_box = 1000;
        var nearer = new GameObject("nearer") { layer = LayerMask.NameToLayer("Hero") };
        nearer.AddComponent<BoxCollider2D>();
        (nearer.transform.position, me.transform.position) = (new Vector3(2, 0, 0), new Vector3(20, 0, 0));
        Run("wait 3.1");
        Assert.Equal("gust5", bot.player_name);
        Assert.Equal(me.transform, bot.lock_tranform);
        Assert.True(bot.anim.GetBool("a_Atk"));
        Assert.Equal(1, bot.hero.childCount);
        // One unit bought from 1000 boxes is expected to cost between 19 and 94.
        Assert.InRange(bot.player_box, 906, 981);
        Assert.Equal(6, bot.player_score);
    }

    [Fact]
    public void GunUnitsFireFromTheirBarrelsInTurnAndBulletsLiveTwoSeconds()
    {
        // Screen (800, 300) maps to 10 units right of the camera, so the guns aim along +x.
        Run("mouse 800 300");
        var me = InGame(testMode: true);
        Run("click BtnHero 0");
        Run("wait 0.5");
        var gun = me.hero.GetChild(0).GetComponent<Hero_Control>();
        Run("button Fire1 1");
        Frame();
        var first = GameObject.FindGameObjectWithTag("Amm");
        Assert.True(Vector2.Distance(gun.MakeGun[0].position, first.transform.position) < 0.001f);
        Until(() => Count("Amm") == 2);
        Run("button Fire1 0");
        Assert.True(Vector2.Distance(gun.MakeGun[1].position, GameObject.FindGameObjectsWithTag("Amm")[1].transform.position) < 0.001f);
        // Bullets are expected to fly at 30 units a second under an object tagged AmmMap, and the
        // first is gone once the further 1.5 s wait has passed.
        Assert.Equal(30, first.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Assert.Equal("AmmMap", first.transform.parent.gameObject.tag);
        Run("wait 1.5");
        Assert.True(first == null);
    }

    [Fact]
    public void BulletsBurstOnTheRayMaskAndWearDownOnlyRivalBullets()
    {
        var me = InGame(testMode: true).gameObject;
        var rival = new GameObject("rival");
        var wall = new GameObject("Wall") { layer = 12 };
        wall.AddComponent<BoxCollider2D>();
        // The wall's unit box spans x 50.3 to 51.3, so the shot at x 50 has to reach it by casting
        // its ray and not by overlapping it.
        wall.transform.position = new Vector3(50.8f, 50, 0);
        var hit = Shot(null, new Vector3(50, 50, 0));
        // Two bullets placed together from different shooters are expected to destroy each other,
        // while two from the same shooter (c and d) both stay.
        var (a, b) = (Shot(me, new Vector3(-50, 50, 0)), Shot(rival, new Vector3(-50, 50, 0)));
        var (c, d) = (Shot(me, new Vector3(-50, -50, 0)), Shot(me, new Vector3(-50, -50, 0)));
        var (e, f) = (Shot(me, new Vector3(50, -50, 0)), Shot(rival, new Vector3(50, -50, 0)));
        // Given only 10 hp, e is worn to exactly 0 by f yet is expected to remain, while f is
        // gone.
        e.hp = 10;
        var masked = Shot(me, new Vector3(203.5f, 0, 0));
        masked.gameObject.layer = 12;
        // A bullet with no shooter counts as a rival to the player's bullet, and both go.
        var (shooterless, g) = (Shot(null, new Vector3(0, 50, 0)), Shot(me, new Vector3(0, 50, 0)));
        Run("wait 0.1");
        Assert.True(hit == null && a == null && b == null && f == null);
        Assert.True(masked == null && shooterless == null && g == null);
        Assert.True(c != null && d != null && e != null);
        Assert.Equal(0, e.hp);
    }

    [Fact]
    public void BulletsHurtAndAKillRewardsTheShootersOwner()
    {
        var me = InGame(testMode: true);
        var bot = Bot(new Vector3(50, 0, 0));
        // The player's own bullet at its own position leaves its hp at 100.
        Shot(me.gameObject, me.transform.position);
        bot.player_hp = 5;
        Shot(me.gameObject, bot.transform.position);
        Run("wait 0.05");
        Assert.Equal(100, me.player_hp);
        Assert.True(bot == null);
        // In test mode the player starts with 99999 boxes, as the sum shows. Killing the bot at 5
        // hp pays 5 boxes and 10 score.
        Assert.Equal((99999 + 5, 10), (me.player_box, me.player_score));
        var killer = Bot(new Vector3(-50, 0, 0));
        int box = killer.player_box;
        me.player_hp = 10;
        Shot(killer.gameObject, me.transform.position);
        Run("wait 0.05");
        Assert.True(me == null && UI_Hero.In.panel_end.activeSelf);
        // The bot that kills the player gains 20 boxes and 20 score, and the end panel opens.
        Assert.Equal((box + 20, 20), (killer.player_box, killer.player_score));
    }

    [Fact]
    public void AKillStandsWhenTheShooterIsGone()
    {
        var me = InGame(testMode: true);
        var (bot, watched) = (Bot(new Vector3(50, 0, 0)), Bot(new Vector3(-50, 0, 0)));
        var gone = Bot(new Vector3(0, 50, 0)).gameObject;
        // The shooter is destroyed before its bullets land, yet the kills on the player and the
        // bot still count with no error logged.
        PhotonNetwork.Destroy(gone);
        Frame();
        // The watched bot is owned by another player, so here it only loses 10 hp, ending at 90,
        // and is not killed.
        watched.photonView.TransferOwnership(new PhotonPlayer(false, 2, "other"));
        (me.player_hp, bot.player_hp) = (10, 10);
        foreach (var target in new Component[] { me, bot, watched }) Shot(gone, target.transform.position);
        Run("wait 0.05");
        Assert.True(me == null && bot == null && UI_Hero.In.panel_end.activeSelf);
        Assert.Equal(90, watched.player_hp);
        Assert.False(Said("Error"));
    }

    [Fact]
    public void UnitsDieToRivalsAndANonOwnerHandsABotToTheShootersOwner()
    {
        var me = InGame(testMode: true);
        var bot = Bot(new Vector3(50, 0, 0));
        Run("click BtnHero 0");
        Run("wait 0.5");
        var unit = me.hero.GetChild(0).GetComponent<Hero_Control>();
        unit.hero_hp = 10;
        Shot(bot.gameObject, unit.transform.position);
        var other = new PhotonPlayer(false, 2, "other");
        PhotonNetwork.players.Add(other);
        // With another player as master, a kill reward is sent to that player as an AddScore RPC.
        // The bot this client hit is expected to come under its ownership, at 90 hp.
        PhotonNetwork.SetMasterClient(other);
        Shot(me.gameObject, bot.transform.position);
        Run("wait 0.05");
        Assert.True(unit == null);
        Assert.True(Said("RPC AddScore sent to other"));
        Assert.Equal(PhotonNetwork.player, bot.photonView.owner);
        Assert.Equal(90, bot.player_hp);
    }

    [Fact]
    public void CratesGoToTheShooterTheUnitOrTheBody()
    {
        var me = InGame(testMode: true);
        var bot = Bot(new Vector3(50, 0, 0));
        Run("click BtnHero 0");
        Run("wait 0.5");
        me.player_box = 0;
        int botBox = bot.player_box;
        var crates = new List<GameObject> { Spawn("Box", new Vector3(0, -30, 0)), Spawn("Box", new Vector3(0, 30, 0)), Spawn("Box", me.hero.GetChild(0).position), Spawn("Box", me.transform.position) };
        Shot(me.gameObject, new Vector3(0, -30, 0));
        Shot(bot.gameObject, new Vector3(0, 30, 0));
        var stray = Spawn("Box", new Vector3(30, -30, 0));
        var blank = Shot(null, new Vector3(30, -30, 0));
        Run("wait 0.05");
        // Three crates go to the player: one hit by its bullet, one on its unit and one on its
        // body. Together they bring its boxes from 0 to 62 and add 1 score each. The bot's crate
        // gives it 20 boxes and 1 score.
        Assert.Equal((62, 3), (me.player_box, me.player_score));
        Assert.Equal((botBox + 20, 1), (bot.player_box, bot.player_score));
        // A bullet with no shooter is used up on its crate but leaves the crate in place.
        Assert.True(crates.All(crate => crate == null) && blank == null && stray != null);
    }

    [Fact]
    public void ScoreboardRanksTheTopRowsAndClearsTheRest()
    {
        Load("room_game");
        (One<Control_Map>().enabled, One<ConnectAndJoinRandom>().enabled) = (false, false);
        Run("wait 0.05");
        var rows = One<Table>().info_player_obj.Select(row => row.GetComponent<Text>()).ToArray();
        // With both the map and the join script disabled, the first row only reports Disconnected.
        Assert.Equal("Disconnected", rows[0].text);
        var me = InGame();
        me.player_score = 30;
        Bot(new Vector3(50, 50, 0), 900);
        Bot(new Vector3(-50, 50, 0), 10);
        var other = new PhotonPlayer(false, 2, "Bob");
        other.SetScore(40);
        PhotonNetwork.players.Add(other);
        One<Table>().top = 3;
        Run("wait 3");
        rows = One<Table>().info_player_obj.Select(row => row.GetComponent<Text>()).ToArray();
        // With top 3, the rows run by score: gust900, Bob at 40 and the local player at 30, marked
        // (MC) and (ME). The bot at 10 is left out and the last two rows are blanked. Bob's row
        // begins with a space where a prefix would be.
        var expected = new[] { "gust900 - 900", " Bob - 40", "(MC) (ME)" + PhotonNetwork.player.NickName + " - 30", "", "" };
        Assert.Equal(expected, rows.Select(row => row.text));
    }

    [Fact]
    public void ExitPaysGoldLeavesTheRoomAndReturnsToTheLobby()
    {
        var me = InGame();
        admob.Admob.Instance().showInterstitial();
        PlayerPrefs.SetInt("gold", 5);
        me.player_score = 2509;
        Run("wait 0.05");
        Run("click Exit");
        // A score of 2509 pays 2509 / 10 = 250 gold in integer division, added to the 5 already
        // saved.
        Assert.Equal(255, PlayerPrefs.GetInt("gold"));
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(Said("OnLeftRoom") && Said("Ads: video shown"));
        Run("wait 0.05");
        Assert.True(me == null);
        Run("wait 2");
        // The match is expected to return to the room_name scene two seconds after leaving.
        Assert.Equal("room_name", Scene);
    }

    [Fact]
    public void GoldFromAnExitIsCappedAtThreeHundred()
    {
        var me = InGame();
        me.player_score = 3010;
        Run("wait 0.05");
        Run("click Exit");
        // A score of 3010 would pay 301, which is held at 300.
        Assert.Equal(300, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void TheExitAdIsTheInterstitialOnlyWhenOneIsLoaded()
    {
        InGame();
        var join = One<ConnectAndJoinRandom>();
        admob.Admob.Instance().showInterstitial();
        Log.GetStringBuilder().Clear();
        // With no interstitial loaded, ten calls to AdsShow never show one.
        for (int i = 0; i < 10; i++) join.AdsShow();
        Assert.False(Said("interstitial shown"));
        for (int i = 0; i < 30; i++)
        {
            admob.Admob.Instance().loadInterstitial();
            join.AdsShow();
        }
        // Loading an interstitial before each of 30 calls is expected to show it at least once.
        Assert.True(Said("interstitial shown"));
    }

    [Fact]
    public void PausePassesTheMasterClientToTheNextPlayer()
    {
        InGame();
        Run("pause");
        // Pausing as the only player keeps the master client; with a second player present, it
        // passes to that player.
        Assert.True(PhotonNetwork.isMasterClient);
        var other = new PhotonPlayer(false, 2, "other");
        PhotonNetwork.players.Add(other);
        Run("pause");
        Assert.True(other.IsMasterClient);
    }

    [Fact]
    public void BotSyncWritesHpThenScoreAndReadsThemBack()
    {
        var data = new List<object>();
        var from = new GameObject("a").AddComponent<AI_Control>();
        (from.player_hp, from.player_score) = (42.5f, 7);
        from.OnPhotonSerializeView(new PhotonStream(true, data), new PhotonMessageInfo());
        // The stream holds hp first, then score, and the receiving bot reads them back in that
        // order.
        Assert.Equal(new object[] { 42.5f, 7 }, data);
        var to = new GameObject("b").AddComponent<AI_Control>();
        to.OnPhotonSerializeView(new PhotonStream(false, data), new PhotonMessageInfo());
        Assert.Equal((42.5f, 7), (to.player_hp, to.player_score));
    }

    [Fact]
    public void MiniMapCameraRendersIntoTheRawImage()
    {
        InGame();
        var mini = One<MiniMap>();
        Assert.Same(mini.cam.targetTexture, mini.rawimage.texture);
        // The minimap camera's target texture is the same object the RawImage shows, at 256 × 256.
        Assert.Equal((256, 256), (mini.rt.width, mini.rt.height));
    }
}
