/*
 * Shared game settings asset: In loads the asset named GameSetting from Resources and caches it.
 * Callers read the Photon version string, per-hero key and colour arrays, and the hero list. Each
 * hero entry holds its prefab, a box value limited to 0–200 and a gold price limited to 0–10000,
 * which the lobby shop uses.
 */
using UnityEngine;


public class Scr_GameData : ScriptableObject {
    public static Scr_GameData instance;

    [SerializeField]
    public string verPhoton;

    public string[] KeyHero;
    public Color[] color;

         static public Scr_GameData In
        {
            get
            {
                // Loads once and then reuses the cached instance. If the asset is missing, the
                // result stays null and every call tries again.
                if (instance == null) instance = Resources.Load("GameSetting") as Scr_GameData;
                return instance;
            }
        }

 [SerializeField]
    public System.Collections.Generic.List<herogame_data> hero_data = new System.Collections.Generic.List<herogame_data>();

    [System.Serializable]
    public class herogame_data
    {

        public GameObject objHero;

        [Space]
        [Header("สร้างใช้ไรบ้าง")]
        [Range(0,200)]
        public int box;
        [Range(0, 10000)]
        public int gold;
        
      


    }
}
