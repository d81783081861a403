/*
 * Controls one networked player. Every client arranges the hero's child units in rings around the
 * body and hides them when the player is far from the camera. Only the owning client reads input,
 * moves, aims, drives the attack animation, regenerates hp and publishes its score. Start applies
 * the lobby's test and reward flags to the starting box count and wires up the UI and camera for
 * the local player. Bullet hits lower hp on every client, and the owner handles death.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player_Control : Photon.MonoBehaviour
{
    public string player_name;

    public int player_score, player_box;
    public float player_speed;
    public float player_hp, player_hpmax;
    public Transform hero;

    public Vector3[] vector3_Cicle;
    public Animator anim;

    private Transform cam;
    public bool Control_PC;
    public GameObject eff_bome;
    public Transform canvac;
    public Text txt_name;

    private float angle_move;
    void Start()
    {
        // ShowHero runs every second, starting one second after spawn.
        InvokeRepeating("ShowHero", 1, 1);
        cam = Camera.main.transform;
        vector3_Cicle = new Vector3[50];
        setCicle();

        if (photonView.isMine)
        {

            // The reward check runs second, so when both flags are set the player starts with 500
            // boxes.
            if(PlayerPrefs.GetInt("test") == 1){
                player_box = 99999;
            }
            if (PlayerPrefs.HasKey("reward") && PlayerPrefs.GetInt("reward") == 1)
            {
                PlayerPrefs.SetInt("reward" , 0);
                player_box = 500;
            }

            // The "Make" prefab is attached only to the owner's own player.
            GameObject make = Instantiate(Resources.Load("Make"), Vector3.zero, Quaternion.identity) as GameObject;
            make.transform.SetParent(transform, false);

          

            photonView.owner.SetScore(0);

            player_name = PhotonNetwork.player.NickName;
            UI_Hero.In.player = this;
            FollowTarget.In.target = transform;
            gameObject.layer = LayerMask.NameToLayer("PlayerMe");
            // On mobile the on-screen joysticks stay active; elsewhere the UI tagged
            // UIControlPlayer is hidden and mouse aiming is enabled.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Control_PC = false;
            }
            else
            {
                GameObject.FindGameObjectWithTag("UIControlPlayer").SetActive(false);
                Control_PC = true;
            }
        }
        else
        {
            player_name = photonView.owner.NickName;

            gameObject.layer = LayerMask.NameToLayer("Player");
        }

        txt_name.text = player_name;
    }


    /// <summary>
    /// Fills 50 slots on rings: ring r has 6·r slots at radius 1+3r, evenly spaced, with even rings
    /// offset by 45°. Ring 1 has radius 4 and steps of 60°, so slot 1 is (sin60·4, cos60·4) ≈
    /// (3.46, 2). Angle 0 points up the y axis and angles increase clockwise. Rings 1 to 3 hold 6,
    /// 12 and 18 slots, and ring 4 gets the remaining 14.
    /// </summary>
    void setCicle()
    {
        float angle = 0;
        int ring = 1, slot = 0;
        for (int i = 0; i < vector3_Cicle.Length; i++)
        {
            // Triggers when the current ring is full, for example at slot 6 on ring 1; slot 0 is
            // excluded so the first ring can start.
            if (slot % (ring * 6) == 0 && slot != 0)
            {
                slot = 0;
                angle = 0;
                ring++;
                if (ring % 2 == 0)
                {
                    angle += 45f;
                }
            }

            float x = Mathf.Sin(Mathf.PI * angle / 180) * (1 + ring * 3);
            float y = Mathf.Cos(Mathf.PI * angle / 180) * (1 + ring * 3);


            vector3_Cicle[i] = new Vector3(x, y, 0);

            angle += (360f / (6 * ring));

            slot++;
        }
    }


    void LateUpdate()
    {
        // Keeps the container and the name canvas upright in the world while the body turns;
        // Update rotates each hero child on its own.
        hero.rotation = Quaternion.identity;
        canvac.rotation = Quaternion.identity;

    }

    /// <summary>
    /// The bullet-hit code sends this only to the shooter's owner, so only that client's copy
    /// changes, and ShowHero then publishes the score.
    /// </summary>
    [PunRPC]
    void AddScore()
    {
        player_box += 5;
        player_score += 10;
    }

    private void ShowHero()
    {
        if (photonView.isMine)
        {
            photonView.owner.SetScore(player_score);
            if (player_hp < player_hpmax)
            {
                // Adds 5 hp per second up to the maximum, so 97 of 100 becomes 100.
                player_hp = Mathf.Min(player_hp + 5, player_hpmax);
            }
        }

        // Vector2.Distance ignores z, so only the planar distance to the camera is compared
        // against 60.
        if (Vector2.Distance(transform.position, cam.position) > 60f)
        {
            hero.gameObject.SetActive(false);

        }
        else
        {
            hero.gameObject.SetActive(true);
        }
    }

    void Update()
    {

        // Child i moves toward slot i at 10 units per second, so the hero may have at most 50
        // children, the size of vector3_Cicle.
        for (int i = 0; i < hero.GetChildCount(); i++)
        {
            hero.GetChild(i).localPosition = Vector3.MoveTowards(hero.GetChild(i).localPosition, new Vector3(vector3_Cicle[i].x, vector3_Cicle[i].y, 0), 10 * Time.deltaTime);
            hero.GetChild(i).rotation = transform.rotation;
        }

        if (!photonView.isMine)
        {
           
            return;


        }
        float input_y = Input.GetAxis("Vertical");
        float input_x = Input.GetAxis("Horizontal");

        // While the Move joystick is held, its axes replace keyboard input.
        if (UltimateJoystick.GetJoystickState("Move"))
        {
            input_y = UltimateJoystick.GetVerticalAxis("Move");
            input_x = UltimateJoystick.GetHorizontalAxis("Move");
        }

        // The target is one input vector away, so each step is the smaller of the input length and
        // deltaTime·player_speed. With a speed of 10 and a deltaTime of 0.02, an input of 0.3
        // moves 0.2, while an input of 0.1 moves 0.1.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(input_x, input_y, 0), Time.deltaTime * player_speed);


        if (Control_PC == true)
        {
            // PC aiming uses the angle from the player to the mouse's world position. The Atk
            // joystick, when held, overrides it.
            Ray playerPlaneRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 LookAtThis = playerPlaneRay.origin - transform.position;
            angle_move = Mathf.Atan2(LookAtThis.y, LookAtThis.x) * Mathf.Rad2Deg;
        }

        if (UltimateJoystick.GetJoystickState("Atk"))
        {
            Vector2 LookAtThis = new Vector2(UltimateJoystick.GetHorizontalAxis("Atk"), UltimateJoystick.GetVerticalAxis("Atk"));
            angle_move = Mathf.Atan2(LookAtThis.y, LookAtThis.x) * Mathf.Rad2Deg + transform.position.z;
        }


        // Eases toward the aim angle at a rate of 7 per second instead of snapping.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(0, 0, angle_move)), 7 * Time.deltaTime);

        // The attack animation plays while Fire1 is held in PC mode, or while the Atk stick is
        // pushed more than 0.5 on any platform.
        if (Control_PC == true && Input.GetButton("Fire1") || UltimateJoystick.GetDistance("Atk") > 0.5f)
        {
            anim.SetBool("a_Atk", true);
        }
        else
        {
            anim.SetBool("a_Atk", false);
        }


        // Keeps the player inside a square from −200 to 200 on x and y.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -200, 200), Mathf.Clamp(transform.position.y, -200, 200), transform.position.z);
    }

    /// <summary>
    /// The player's own bullets are ignored. Damage applies on every client, but only the owner
    /// awards AddScore (+5 boxes, +10 score) to the shooter's owner, if the shooter is still
    /// there, and destroys the networked object.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Objects tagged Amm must carry ScrAmm, and a bullet whose player_ref is this object is
        // ignored.
        if (collision.transform.tag == "Amm" && gameObject != collision.GetComponent<ScrAmm>().player_ref)
        {


            // The hit effect is removed after one second.
            Destroy(Instantiate(eff_bome, transform.position, Random.rotation), 1);
            player_hp -= collision.GetComponent<ScrAmm>().atk;
            Destroy(collision.gameObject);

            if (photonView.isMine && player_hp <= 0)
            {
                if (collision.GetComponent<ScrAmm>().player_ref != null)
                {
                    collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().RPC("AddScore", collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);
                }
                PhotonNetwork.Destroy(gameObject);
                // The end panel opens on the owner's screen after the networked player is
                // destroyed.
                UI_Hero.In.panel_end.gameObject.SetActive(true);
            }

        }
    }
}
