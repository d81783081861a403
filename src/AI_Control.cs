/*
 * Runs a computer-controlled player in a Photon room. Start reads the bot's name from the
 * instantiation data and sets up repeating timers: lockMove picks where to go, lockPlayer picks
 * what to face, and CreHero spends box on hero units. On the owning client, Update moves the bot
 * toward move_tranform and turns it toward lock_tranform. On every client, Update slides the child
 * heroes into the ring slots that setCicle lays out. Hp and score are synced through
 * OnPhotonSerializeView, and a bullet hit that drops hp to zero makes the owner credit the shooter
 * through AddScore and destroy the bot across the network.
 */
using UnityEngine;
using UnityEngine.UI;

public class AI_Control : Photon.MonoBehaviour
{

    public float player_hp;      //Player Hp
    public float player_hpmax;     // HpMax
    public float player_speed;
    /// <summary>
    /// World point that the owner moves toward in Update, set by lockMove.
    /// </summary>
    public Vector3 move_tranform;
    /// <summary>
    /// Transform that the bot turns toward, set by lockPlayer; while it is non-null, Update sets
    /// the animator's a_Atk flag, and gun heroes fire on that flag.
    /// </summary>
    public Transform lock_tranform;
    public float size;
    public LayerMask layer_mask;
    public int player_score;
    /// <summary>
    /// Currency spent by CreHero at hero_data[idd].box per hero; it grows by 1 per lockPlayer tick
    /// and by 20 per AddScore.
    /// </summary>
    public int player_box;
    /// <summary>
    /// 0 means lockMove picks a random point; any other value means it heads near the nearest other
    /// player. It is rerolled to 0 or 1 after each lockMove.
    /// </summary>
    public int mode_ai;
    /// <summary>
    /// Parent of this bot's hero objects; child i is eased toward vector3_Cicle[i].
    /// </summary>
    public Transform hero;
    public Animator anim;
    /// <summary>
    /// Local slot offsets for the heroes, 50 entries filled by setCicle; Update indexes it by child
    /// index.
    /// </summary>
    public Vector3[] vector3_Cicle;
    public SensorToolkit.Sensor sensor;
    private int step_random;
    private Transform cam;
    public string player_name;
    public GameObject eff_bome;
    public Transform canvac;
    public Text txt_name;


    /// <summary>
    /// 8 rows of 7 entries, each an index into Scr_GameData.In.hero_data; Start picks a row once
    /// per bot, and CreHero draws one column of it per spawn.
    /// </summary>
    private int[,] ranHero = new int[,] {
        {1,1,4,4,1,0,0},
        {0,0,1,1,1,1,1},
        {2,3,3,4,4,9,10},
        {0,1,3,5,8,12,12},
        {1,6,6,10,13,12,12},
        {2,2,4,4,4,9,10},
        {1,1,12,13,14,15,10},
        {1,7,8,9,13,15,10}
    };

    // Use this for initialization
    void Start()
    {
        // Element 0 is the display name that Control_Map.CrePlayer passes when it spawns the bot.
        object[] instanceData = photonView.instantiationData;
        player_name = instanceData[0].ToString();

        if (PhotonNetwork.offlineMode)
        {
            // Only offline, ShowHero runs every second to hide the hero group when it is far from
            // the camera.
            InvokeRepeating("ShowHero", 1f, 1f);
        }

        cam = Camera.main.transform;

        // step_random falls in 0..10: 0..7 pick one of the 8 rows, and any value above 7 makes
        // CreHero pick units fully at random instead of from a row.
        step_random = UnityEngine.Random.RandomRange(0, ranHero.GetLength(0) + 3);

        vector3_Cicle = new Vector3[50];
        setCicle();

        // First calls come after 3 s, then repeat every 10 s (move), 2 s (target) and 1 s (spawn).
        InvokeRepeating("lockMove", 3f, 10f);
        InvokeRepeating("lockPlayer", 3f, 2f);
        InvokeRepeating("CreHero", 3f, 1f);

        gameObject.layer = LayerMask.NameToLayer("Player");

        // Only the owner rolls the starting values: box 50..349 and score 50..549, since the
        // integer Range excludes its upper bound.
        if (photonView.isMine)
        {
            player_box = 50 + Random.RandomRange(0, 300);
            player_score = 50 + Random.RandomRange(0, 500);
        }

        txt_name.text = player_name;

    }

    /// <summary>
    /// Owner-only spawner that stops once hero has 18 children. If the chosen hero costs more than
    /// player_box, nothing spawns this tick, and later ticks retry as box grows.
    /// </summary>
    void CreHero()
    {
        if (photonView.isMine && hero.GetChildCount() < 18)
        {
            // With 8 rows, step_random values 8, 9 and 10 take this fully random branch, so a bot
            // has 3 chances in 11 to build at random.
            if (step_random > ranHero.GetLength(0) - 1)
            {
                int idd = UnityEngine.Random.RandomRange(0, Scr_GameData.In.hero_data.Count);
                if (player_box >= Scr_GameData.In.hero_data[idd].box)
                {
                    player_box -= Scr_GameData.In.hero_data[idd].box;
                    object[] instantiationData = new object[1];
                    // Hero_Control.Start looks up this view ID to find the bot and attach itself
                    // under hero.
                    instantiationData[0] = photonView.viewID;


                    GameObject g = PhotonNetwork.Instantiate("Hero/" + Scr_GameData.In.hero_data[idd].objHero.name, Vector3.zero, Quaternion.identity, 0, instantiationData);
                    g.transform.SetParent(hero, false);

                }

            }
            else
            {

                // For example, step_random 3 with column 4 gives idd = ranHero[3,4] = 8.
                int idd = ranHero[step_random, UnityEngine.Random.RandomRange(0, ranHero.GetLength(1))];
                if (player_box >= Scr_GameData.In.hero_data[idd].box)
                {
                    player_box -= Scr_GameData.In.hero_data[idd].box;


                    object[] instantiationData = new object[1];
                    instantiationData[0] = photonView.viewID;


                    GameObject g = PhotonNetwork.Instantiate("Hero/" + Scr_GameData.In.hero_data[idd].objHero.name, Vector3.zero, Quaternion.identity, 0, instantiationData);
                    g.transform.SetParent(hero, false);

                }
            }
        }

    }


    /// <summary>
    /// Runs on every client, so each client's copy of box and score gains 1 every 2 s. Only the
    /// owner pulses the sensor and locks onto the nearest object tagged "Player". When nothing is
    /// detected, lock_tranform keeps its previous value.
    /// </summary>
    void lockPlayer()
    {
        player_box += 1;
        player_score += 1;
        if (photonView.isMine)
        {

            // Pulse refreshes the sensor's detections before they are queried.
            sensor.Pulse();
            if (sensor.GetNearestByTag("Player"))
            {
                if (sensor.GetNearestByTag("Player") != null)
                {
                    lock_tranform = sensor.GetNearestByTag("Player").transform;
                }
                else
                {
                    lock_tranform = sensor.GetNearest().transform;
                }
            }


        }

    }

    /// <summary>
    /// In mode 0 the bot picks a random point in -180..179 on x and y. Otherwise it scans every
    /// "Player"-tagged object except itself, keeps the closest one by XY distance under 10000, and
    /// targets it plus a jitter of -5..4 on each axis. With no other players, move_tranform is left
    /// unchanged.
    /// </summary>
    void lockMove()
    {
        if (photonView.isMine)
        {
            if (mode_ai == 0)
            {
                move_tranform = new Vector3(Random.Range(-180, 180), Random.Range(-180, 180), 0);

            }
            else
            {
                GameObject[] p_list = GameObject.FindGameObjectsWithTag("Player");
                float distpo = 10000;
                for (int i = 0; i < p_list.Length; i++)
                {
                    if (this.gameObject != p_list[i] && Vector2.Distance(transform.position, p_list[i].transform.position) < distpo)
                    {
                        distpo = Vector2.Distance(transform.position, p_list[i].transform.position);
                        move_tranform = p_list[i].transform.position + new Vector3(Random.Range(-5, +5), Random.Range(-5, 5), 0);
                    }
                }


            }
            mode_ai = UnityEngine.Random.RandomRange(0, 2);
        }
    }
    /// <summary>
    /// The read order must match the write order, hp then score; box and position are not sent
    /// here.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(player_hp);
            stream.SendNext(player_score);
        }
        else
        {
            player_hp = (float)stream.ReceiveNext();
            player_score = (int)stream.ReceiveNext();

        }
    }
    /// <summary>
    /// Runs after the bot has rotated and undoes that rotation for the name canvas and the hero
    /// group, so the label and the ring layout stay upright.
    /// </summary>
    void LateUpdate()
    {

        canvac.rotation = Quaternion.identity;
        hero.rotation = Quaternion.identity;
    }

    void ShowHero()
    {
        // Distance is measured in XY only; beyond 60 units the whole hero group is deactivated.
        if (Vector2.Distance(transform.position, cam.position) > 60)
        {
            hero.gameObject.active = false;
        }
        else
        {
            hero.gameObject.active = true;
        }

    }
    /// <summary>
    /// On every client, each child hero moves toward its slot at 10 units per second and copies the
    /// bot's rotation. Only the owner then moves the bot and sets a_Atk.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < hero.GetChildCount(); i++)
        {
            hero.GetChild(i).localPosition = Vector3.MoveTowards(hero.GetChild(i).localPosition, new Vector3(vector3_Cicle[i].x, vector3_Cicle[i].y, 0), 10f * Time.deltaTime);
            hero.GetChild(i).rotation = transform.rotation;
        }
        if (!photonView.isMine)
        {
            return;
        }
        // MoveTowards advances at most player_speed units per second and stops exactly on the
        // target without overshooting.
        transform.position = Vector3.MoveTowards(transform.position, move_tranform, player_speed * Time.deltaTime);

        if (lock_tranform != null)
        {
            // The bot's local +X is turned to face the target, and its heroes copy that rotation
            // in the loop above.
            transform.rotation = XLookRotation2D(lock_tranform.position, transform.position);

            anim.SetBool("a_Atk", true);

        }
        else
        {

            anim.SetBool("a_Atk", false);
        }



    }

    /// <summary>
    /// Returns a Z rotation that points local +X from origin toward target. For example, a target
    /// at (1,1) from the origin gives 45°.
    /// </summary>
    Quaternion XLookRotation2D(Vector3 target, Vector3 origin)
    {
        Vector3 direction = target - origin;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        return Quaternion.AngleAxis(angle, Vector3.forward);
    }

    /// <summary>
    /// Fills the 50 slots ring by ring. Ring r holds 6·r points at radius 1+3·r, and even rings
    /// start 45° offset. For example, ring 1 has 6 points at radius 4, 60° apart, and ring 2 has 12
    /// at radius 7, 30° apart. Rings 1 to 3 use 36 slots, and the last 14 slots fall on ring 4 at
    /// radius 13.
    /// </summary>
    void setCicle()
    {
        float angle = 0;
        int ring = 1;
        int slot = 0;

        for (int i = 0; i < vector3_Cicle.Length; i++)
        {
            // A ring is full once slot reaches 6·ring; the slot != 0 check keeps the very first
            // point from starting a new ring.
            if (slot % (ring * 6) == 0 && slot != 0)
            {
                slot = 0;
                angle = 0;
                ring += 1;
                if (ring % 2 == 0)
                {
                    angle += 45;
                }

            }
            // Sine gives x and cosine gives y, so angle 0 points straight up (+Y) and larger
            // angles go clockwise.
            float x = Mathf.Sin(Mathf.PI * angle / 180f) * (1 + ring * 3);
            float y = Mathf.Cos(Mathf.PI * angle / 180f) * (1 + ring * 3);
            vector3_Cicle[i] = new Vector3(x, y, 0);
            angle += 360f / (6 * ring);
            slot += 1;
        }
    }

    /// <summary>
    /// Sent to the owner of the shooter whose bullet destroyed a bot or hero; it adds 20 to both
    /// box and score.
    /// </summary>
    [PunRPC]
    void AddScore()
    {
        player_box += 20;
        player_score += 20;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Bullets whose player_ref is this bot are ignored, so a bot cannot hit itself. Every
        // client that sees the hit plays the effect, lowers its copy of hp and removes the bullet.
        if (collision.transform.tag == "Amm" && this.gameObject != collision.GetComponent<ScrAmm>().player_ref)
        {

            Destroy(Instantiate(eff_bome, transform.position, UnityEngine.Random.rotation), 1f);

            player_hp -= collision.GetComponent<ScrAmm>().atk;

            Destroy(collision.gameObject);


            if (photonView.isMine)
            {
                if (player_hp <= 0)
                {
                    if (collision.GetComponent<ScrAmm>().player_ref != null)
                    {
                        // The reward is sent only when the shooter object still exists.
                        collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().RPC("AddScore", collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner, new object[0]);
                    }
                    // PhotonNetwork.Destroy removes the bot on all clients.
                    PhotonNetwork.Destroy(gameObject);
                }
            }
            else if (collision.GetComponent<ScrAmm>().player_ref != null)
            {

                // A non-owner that sees the hit hands this bot to the shooter's owner, if the
                // shooter is still there.
                photonView.TransferOwnership(collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);

            }

        }

    }

}
