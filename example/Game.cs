// What the Unity editor would hold for the game, built in code with the plainest objects and blank
// art: the GameSetting asset, the prefabs and the four scenes with their scripts wired.
using System.Linq;
using admob;
using SensorToolkit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Setup builds every template object once and registers each one through Asset. Registering stores
/// it in Resources and takes it out of the live scene. Setup also fills the GameSetting data, whose
/// hero entries point at the hero templates, and then pairs each scene name with one of the four
/// builder methods below. It must run before any scene is loaded or any template is spawned by
/// name, since both look up what it registers. Objects are made through the helpers at the bottom,
/// which create roots unless a parent is given.
/// </summary>
public static class Game
{
    /// <summary>
    /// Walls are put on this layer and Control_Amm gets 1 &lt;&lt; 12 = 4096 as its mask, so both
    /// follow this one value.
    /// </summary>
    const int WallLayer = 12;
    /// <summary>
    /// Hero templates, hero_data entries and KeyHero keys all number this many; the key list is
    /// written out by hand and must keep the same length.
    /// </summary>
    public const int HeroCount = 16;

    public static void Setup()
    {
        // One empty template, shared by the bullet, every hero and both fighters through their
        // effBome or eff_bome fields.
        var eff = Asset("Eff", new GameObject("Eff"));
        var amm = Obj("Amm", null, "Amm");
        var bullet = amm.AddComponent<ScrAmm>();
        (bullet.hp, bullet.atk, bullet.speed, bullet.effBome) = (5, 10, 30, eff);
        // Bullets move, so they get a Rigidbody2D along with a 0.5 by 0.5 collider.
        Body(amm, 0.5f, true);
        Asset("Amm", amm);

        var data = new Scr_GameData { verPhoton = "1.0", color = new Color[0] };
        // Entry i is the key for hero i: hero 9 gets Alpha0 and heroes 10 to 15 get the letters.
        data.KeyHero = new[] { "Alpha1", "Alpha2", "Alpha3", "Alpha4", "Alpha5", "Alpha6", "Alpha7", "Alpha8", "Alpha9", "Alpha0", "Q", "W", "E", "R", "T", "Y" };
        for (int i = 0; i < HeroCount; i++)
        {
            var hero = Obj("hero" + i, null, "Hero");
            // The spawn in PhotonNetwork sets the template's view ID, so spawned templates need a
            // PhotonView; Amm and Box have none.
            hero.AddComponent<PhotonView>();
            Body(hero, 1, true);
            Add<SpriteRenderer>("sprite", hero.transform).sprite = new Sprite { name = "hero" + i };
            // Stats grow with the index: hero 0 has 40 hp and order 0, hero 7 has 75 hp and order
            // 2, and hero 15 has 115 hp and order 0.
            var unit = hero.AddComponent<Hero_Control>();
            (unit.hero_order, unit.hero_hp, unit.hero_hpmax, unit.hero_delay) = (i % 5, 40 + 5 * i, 40 + 5 * i, 0.6f);
            // Heroes 2, 5, 8, 11 and 14 are blocks; the other eleven are guns.
            unit.hero_type = i % 3 == 2 ? Scr_Type.heroType.block : Scr_Type.heroType.gun;
            (unit.objAmm, unit.eff_bome) = (amm, eff);
            // Two gun points, 0.6 ahead on the hero's local x and 0.3 above and below it.
            unit.MakeGun = new[] { Obj("gun0", hero.transform).transform, Obj("gun1", hero.transform).transform };
            unit.MakeGun[0].localPosition = new Vector3(0.6f, 0.3f, 0);
            unit.MakeGun[1].localPosition = new Vector3(0.6f, -0.3f, 0);
            // Asset returns the template it stores as Hero/hero i, so it also lands in the entry.
            // box is 20 + 5i, and gold stays 0 up to hero 5, then gives 1 for hero 6 and 10 for
            // hero 15.
            data.hero_data.Add(new Scr_GameData.herogame_data { objHero = Asset("Hero/hero" + i, hero), box = 20 + 5 * i, gold = i < 6 ? 0 : i - 5 });
        }
        // Not a GameObject, so Resources only stores it.
        Resources.Add("GameSetting", data);

        // The GetChild(0) and GetChild(1) calls below rely on Fighter making the hero child before
        // the name child. The name Text is the only Text under a fighter, so
        // GetComponentInChildren finds it.
        var player = Fighter("Player", eff);
        var pc = player.AddComponent<Player_Control>();
        (pc.player_speed, pc.player_hp, pc.player_hpmax, pc.eff_bome) = (10, 100, 100, eff);
        (pc.hero, pc.canvac, pc.anim, pc.txt_name) = (player.transform.GetChild(0), player.transform.GetChild(1), player.GetComponent<Animator>(), player.GetComponentInChildren<Text>());
        Asset("Player", player);

        var bot = Fighter("AI001", eff);
        // The layers mask set next shifts 0xF to the Player layer: with Player at 8 it is 0xF00,
        // layers 8 to 11.
        var sensor = bot.AddComponent<Sensor>();
        (sensor.range, sensor.layers) = (25, 0xF << LayerMask.NameToLayer("Player"));
        var ai = bot.AddComponent<AI_Control>();
        (ai.player_speed, ai.player_hp, ai.player_hpmax, ai.eff_bome, ai.sensor) = (8, 100, 100, eff, sensor);
        (ai.hero, ai.canvac, ai.anim, ai.txt_name) = (bot.transform.GetChild(0), bot.transform.GetChild(1), bot.GetComponent<Animator>(), bot.GetComponentInChildren<Text>());
        Asset("AI001", bot);

        var box = Obj("Box", null, "Box");
        box.AddComponent<ScrBox>();
        // Boxes get a 1 by 1 collider and no Rigidbody2D.
        Body(box, 1, false);
        Add<SpriteRenderer>("sprite", box.transform);
        Asset("Box", box);
        foreach (var marker in new[] { "Make", "MakeR" }) Asset(marker, Add<SpriteRenderer>(marker, null).gameObject);

        // Button templates; only BtnHero gets a script, with its image and two texts wired in.
        var btnHero = Add<Button>("BtnHero", null);
        var slot = btnHero.gameObject.AddComponent<BtnHero>();
        (slot.img_hero, slot.txt_hero, slot.txt_box) = (Add<Image>("img", btnHero.transform), Add<Text>("key", btnHero.transform), Add<Text>("box", btnHero.transform));
        Asset("BtnHero", btnHero.gameObject);
        var btnDel = Add<Button>("BtnDelHero", null);
        Add<Image>("img", btnDel.transform);
        Asset("BtnDelHero", btnDel.gameObject);
        var buy = Add<Button>("BuyHero", null);
        Add<Image>("img", buy.transform);
        Add<Text>("price", buy.transform);
        Asset("BuyHero", buy.gameObject);

        // Each scene name is paired with the method below that builds its objects.
        SceneManager.Add("loading", Loading);
        SceneManager.Add("room_start", RoomStart);
        SceneManager.Add("room_name", RoomName);
        SceneManager.Add("room_game", RoomGame);
    }

    /// <summary>
    /// The first scene has only the Splash root and its two scripts, so nothing in it can be
    /// clicked.
    /// </summary>
    static void Loading()
    {
        var splash = new GameObject("Splash");
        splash.AddComponent<ads_loading>();
        splash.AddComponent<SetTargetFrameRate>();
    }

    /// <summary>
    /// The menu scene: panel_not_net is a root Text, and the Online and Offline buttons call the
    /// menu script directly.
    /// </summary>
    static void RoomStart()
    {
        var menu = new GameObject("Menu");
        var start = menu.AddComponent<Scr_RM_Start>();
        menu.AddComponent<admob_bannerOver>();
        start.panel_not_net = Add<Text>("panel_not_net", null).gameObject;
        start.panel_not_net.GetComponent<Text>().text = "No network";
        Btn("Online", start.Btn_Online);
        Btn("Offline", start.Btn_Offline);
    }

    /// <summary>
    /// The lobby: the Lobby root carries Connect_Lobby and the ad and rate scripts, and the rest of
    /// the UI is made as separate roots wired into Connect_Lobby's fields.
    /// </summary>
    static void RoomName()
    {
        var lobby = new GameObject("Lobby");
        var c = lobby.AddComponent<Connect_Lobby>();
        lobby.AddComponent<ads_banner>();
        lobby.AddComponent<html_adsOn>();
        var rate = lobby.AddComponent<Scr_Rate>();
        c.contac_buyHero = new GameObject("Shop");
        c.dropboxSV = Add<Dropdown>("Server", null);
        c.dropboxSV.captionText = Add<Text>("caption", c.dropboxSV.transform);
        // The listener ignores the new value and hands the whole dropdown to setServer.
        c.dropboxSV.onValueChanged.AddListener(value => c.setServer(c.dropboxSV));
        (c.obj_server0, c.obj_server1) = (c.dropboxSV.gameObject, Add<Text>("Region", null).gameObject);
        (c.txt_gold, c.txt_status) = (Add<Text>("txt_gold", null), Add<Text>("txt_status", null));
        // text_connecting is a child of panel_connecting, so hiding the panel hides it as well.
        c.panel_connecting = new GameObject("panel_connecting");
        c.text_connecting = Add<Text>("text_connecting", c.panel_connecting.transform);
        c.inputName = Add<InputField>("Name", null);
        c.btnRward = Btn("Reward", c.TEST_Reward).gameObject;
        Btn("Play", c.Btn_Play);
        Btn("Back", c.btnBack);
        Btn("Test", c.Test_GameALl);
        Btn("Rate", rate.btnRate);
    }

    /// <summary>
    /// The match scene: a camera, the walled arena, the Network root with its networking and map
    /// scripts, and the HUD with its side panels.
    /// </summary>
    static void RoomGame()
    {
        var cam = Obj("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<FollowTarget>();
        cam.transform.position = new Vector3(0, 0, -10);
        Obj("AmmMap", null, "AmmMap");
        // Each wall is 2 thick and 420 long, centred 205 from the origin. The top wall spans y 204
        // to 206 and x -210 to 210, so the corners overlap and the field inside runs from -204 to
        // 204.
        foreach (var (x, y, w, h) in new[] { (0, 205, 420, 2), (0, -205, 420, 2), (205, 0, 2, 420), (-205, 0, 2, 420) })
        {
            var wall = Obj("Wall", null);
            (wall.layer, wall.transform.position) = (WallLayer, new Vector3(x, y, 0));
            wall.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        }

        var network = new GameObject("Network");
        var join = network.AddComponent<ConnectAndJoinRandom>();
        // Spawned views are numbered from 1001, so PhotonView.Find(1) reaches this object.
        network.AddComponent<PhotonView>().viewID = 1;
        var map = network.AddComponent<Control_Map>();
        (map.maxAI_Online, map.maxAI_Offline) = (8, 8);
        network.AddComponent<Control_Amm>().layer = 1 << WallLayer;
        network.AddComponent<admob_remove>();
        network.AddComponent<admob_loadpopup>();
        network.AddComponent<html_adsOff>();

        var hud = new GameObject("HUD");
        var ui = hud.AddComponent<UI_Hero>();
        ui.panel_hero = Obj("panel_hero", hud.transform);
        (ui.txt_score, ui.txt_box, ui.txt_max) = (Add<Text>("txt_score", hud.transform), Add<Text>("txt_box", hud.transform), Add<Text>("txt_max", hud.transform));
        ui.slider_Hp = Add<Slider>("slider_Hp", hud.transform);
        ui.btnScan = Btn("Scan", ui.BtnScan).gameObject;
        ui.panel_end = Add<Text>("panel_end", hud.transform).gameObject;
        ui.panel_end.GetComponent<Text>().text = "You are dead";
        // While it is hidden, FindObjectsOfType skips it, so the show command does not list it.
        ui.panel_end.SetActive(false);
        // Exit is a root button, not under the HUD, and calls ConnectAndJoinRandom directly.
        Btn("Exit", join.Btn_Exit);
        Obj("UIControlPlayer", hud.transform, "UIControlPlayer");

        // The panel starts inactive and the Units button toggles it. Until then nothing under it
        // is found by name, so a click on its contents fails.
        var del = Obj("panel_del", null);
        del.AddComponent<UI_DelHero>().tac_hero = Obj("list", del.transform).transform;
        del.SetActive(false);
        Btn("Units", () => del.SetActive(!del.activeSelf));

        var table = new GameObject("Table").AddComponent<Table>();
        table.top = 5;
        // Five Text rows, matching top = 5.
        table.info_player_obj = Enumerable.Range(0, 5).Select(i => Add<Text>("row" + i, table.transform).gameObject).ToArray();

        var mini = new GameObject("MiniMap").AddComponent<MiniMap>();
        (mini.rawimage, mini.cam) = (Add<RawImage>("minimap", mini.transform), Add<Camera>("MiniMapCamera", mini.transform));
    }

    // A player's or a bot's body: its units' ring first, then its name label.
    static GameObject Fighter(string name, GameObject eff)
    {
        // Every fighter, player or bot, is tagged Player, which Show uses to list fighters apart.
        var g = Obj(name, null, "Player");
        g.AddComponent<PhotonView>();
        g.AddComponent<Animator>();
        Body(g, 2, true);
        Obj("hero", g.transform);
        Add<Text>("name", g.transform);
        return g;
    }

    /// <summary>
    /// Adds a square collider of side size; only moving bodies get a Rigidbody2D.
    /// </summary>
    static void Body(GameObject g, float size, bool moves)
    {
        g.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        if (moves) g.AddComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Returns the object it stores, so a call can be nested as in the hero entry; a GameObject
    /// given here leaves the live scene.
    /// </summary>
    static GameObject Asset(string path, GameObject prefab)
    {
        Resources.Add(path, prefab);
        return prefab;
    }

    /// <summary>
    /// A null parent makes a root. Passing false to SetParent keeps the zero local position, so a
    /// child sits exactly on its parent.
    /// </summary>
    static GameObject Obj(string name, Transform parent, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent, false);
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// A root button whose click runs click; it is returned so the caller can keep it or its
    /// object.
    /// </summary>
    static Button Btn(string name, UnityAction click)
    {
        var button = Add<Button>(name, null);
        button.onClick.AddListener(click);
        return button;
    }
}
