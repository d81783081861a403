using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the host's own scenes and typed commands.
static class Play
{
    public static StringWriter Log;

    static Play() => Game.Setup();

    public static string Scene => SceneManager.activeScene;

    public static void Run(string command) => Program.Run(command);

    // A fresh install, online, with the scene loaded and its scripts not yet started; the scene
    // before it is stopped first.
    public static void Load(string scene)
    {
        Console.SetOut(Log = new StringWriter());
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>()) t.gameObject.SetActive(false);
        PhotonNetwork.Disconnect();
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Advertisement.result = ShowResult.Finished;
        UltimateJoystick.held.Clear();
        Application.LoadLevel(scene);
        Frame();
    }

    // room_game with its spawner off (unless asked) and the player spawned.
    public static Player_Control InGame(bool testMode = false, bool spawner = false)
    {
        Load("room_game");
        PlayerPrefs.SetInt("test", testMode ? 1 : 0);
        One<Control_Map>().enabled = spawner;
        Run("wait 0.1");
        return UI_Hero.In.player;
    }

    public static T One<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().First();

    public static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    public static void Frame() => SceneManager.RunFrame();

    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++) Frame();
    }

    public static GameObject Spawn(string prefab, Vector3 at) => (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), at, Quaternion.identity);

    public static AI_Control Bot(Vector3 at, int score = 0)
    {
        var bot = PhotonNetwork.InstantiateSceneObject("AI001", at, Quaternion.identity, 0, new object[] { "gust" + score }).GetComponent<AI_Control>();
        Run("wait 0.05");
        bot.player_score = score;
        return bot;
    }

    // A still bullet of the shooter's, where it hits what stands there on the next frame.
    public static ScrAmm Shot(GameObject shooter, Vector3 at, float atk = 10)
    {
        var bullet = Spawn("Amm", at).GetComponent<ScrAmm>();
        (bullet.player_ref, bullet.atk) = (shooter, atk);
        return bullet;
    }

    public static bool Said(string text) => Log.ToString().Contains(text);
}
