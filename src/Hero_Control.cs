/*
 * A hero unit that belongs to a human player (Player_Control) or a bot (AI_Control). Start finds
 * its owner from the view ID in the instantiation data, parents itself to the owner's hero group
 * sorted by hero_order, and picks a collision layer. Gun heroes fire ScrAmm bullets while the
 * owner's animator has a_Atk set, at most once per hero_delay, cycling through the MakeGun
 * muzzles. Bullets from other owners cost hp; at zero, the hero's owner sends AddScore to the
 * shooter's owner and destroys the hero over the network.
 */
using UnityEngine;

public class Hero_Control : Photon.MonoBehaviour
{
    /// <summary>
    /// A higher order gets a lower sibling index in the owner's hero group.
    /// </summary>
    public int hero_order;
    public Scr_Type.heroType hero_type;

    public float hero_hp;
    public float hero_hpmax;
    public float hero_delay;
    public GameObject objAmm;
    public Transform[] MakeGun;
    private int int_mGun;
    /// <summary>
    /// Earliest Time.time at which the next shot may fire.
    /// </summary>
    private float time;

    public GameObject player;
    public bool ai;
    public GameObject eff_bome;
    void OnPhotonInstantiate(PhotonMessageInfo info)
    {
    }

    // Use this for initialization
    void Start()
    {


        object[] instanceData = photonView.instantiationData;


        // If the owner's view is not found, the hero stays unparented, player stays null, and
        // Update never fires.
        if (PhotonView.Find((int)instanceData[0]) != null)
        {
            player = PhotonView.Find((int)instanceData[0]).gameObject;
            if (player.GetComponent<Player_Control>() != null)
            {
                ai = false;
                transform.SetParent(player.GetComponent<Player_Control>().hero, false);
                // It starts as the last child and then moves before the first sibling with a lower
                // order. For example, with orders 5,3,1 and a new hero of order 4, it lands at
                // index 1, giving 5,4,3,1; an equal order stays after.
                transform.SetAsLastSibling();
                for (int i = 0; i < player.GetComponent<Player_Control>().hero.GetChildCount(); i++)
                {
                    if (hero_order > player.GetComponent<Player_Control>().hero.GetChild(i).GetComponent<Hero_Control>().hero_order)
                    {
                        transform.SetSiblingIndex(i);
                        break;
                    }

                }
            }
            else
            {
                ai = true;
                transform.SetParent(player.GetComponent<AI_Control>().hero, false);
                transform.SetAsLastSibling();
                for (int i = 0; i < player.GetComponent<AI_Control>().hero.GetChildCount(); i++)
                {
                    if (hero_order > player.GetComponent<AI_Control>().hero.GetChild(i).GetComponent<Hero_Control>().hero_order)
                    {
                        transform.SetSiblingIndex(i);
                        break;
                    }

                }
            }
        }



        // The local player's own heroes use "HeroMe"; remote players' heroes and all bot heroes
        // use "Hero".
        if (!ai)
        {
            if (photonView.isMine)
            {
                gameObject.layer = LayerMask.NameToLayer("HeroMe");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("Hero");
            }


        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Hero");

        }





        int_mGun = 0;
        time = Time.time;


    }
    /// <summary>
    /// Credits the owner when this hero collects a box: player owners get +2 box and bot owners +3,
    /// plus 1 score either way.
    /// </summary>
    public void addBox()
    {
        if (!ai)
        {
            player.GetComponent<Player_Control>().player_box += 2;
            player.GetComponent<Player_Control>().player_score += 1;

        }
        else
        {
            player.GetComponent<AI_Control>().player_box += 3;
            player.GetComponent<AI_Control>().player_score += 1;

        }

    }

    void Update()
    {
        if (!ai)
        {
            if (hero_type == Scr_Type.heroType.gun)
            {

                if (player != null)
                {
                    if (player.GetComponent<Player_Control>().anim.GetBool("a_Atk") && Time.time > time)
                    {
                        // For example, a hero_delay of 0.5 allows at most two shots per second.
                        time = Time.time + hero_delay;

                        // The bullet is a local Instantiate, not a networked object; it takes the
                        // hero's rotation, which AI_Control.Update copies from a bot.
                        GameObject amm = Instantiate(objAmm, MakeGun[int_mGun].position, transform.rotation) as GameObject;
                        // The bullet flies along its own +X, the axis that XLookRotation2D aims at
                        // the target.
                        amm.GetComponent<Rigidbody2D>().velocity = amm.transform.right * amm.GetComponent<ScrAmm>().speed;
                        // player_ref lets hit checks skip the shooter's own units and credit the
                        // shooter on a kill.
                        amm.GetComponent<ScrAmm>().player_ref = player;
                        Destroy(amm, 2f);
                        // Muzzles are used in turn; with 2 muzzles the order is 0,1,0,1.
                        int_mGun += 1;
                        if (int_mGun == MakeGun.Length)
                        {
                            int_mGun = 0;
                        }

                    }
                }


            }
        }
        else
        {
            if (hero_type == Scr_Type.heroType.gun)
            {

                if (player != null)
                {
                    if (player.GetComponent<AI_Control>().anim.GetBool("a_Atk") && Time.time > time)
                    {
                        time = Time.time + hero_delay;

                        GameObject amm = Instantiate(objAmm, MakeGun[int_mGun].position, transform.rotation) as GameObject;
                        amm.GetComponent<Rigidbody2D>().velocity = amm.transform.right * amm.GetComponent<ScrAmm>().speed;
                        amm.GetComponent<ScrAmm>().player_ref = player;
                        Destroy(amm, 2f);
                        int_mGun += 1;
                        if (int_mGun == MakeGun.Length)
                        {
                            int_mGun = 0;
                        }

                    }
                }


            }
        }

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!ai)
        {
            // Only bullets whose shooter still exists and is not this hero's owner count as hits.
            if (collision.transform.tag == "Amm" && collision.GetComponent<ScrAmm>().player_ref != null && player != collision.GetComponent<ScrAmm>().player_ref)
            {

                Destroy(Instantiate(eff_bome, transform.position, UnityEngine.Random.rotation), 1f);

                hero_hp -= collision.GetComponent<ScrAmm>().atk;
                // The bullet's Effect runs before the bullet is destroyed.
                collision.transform.GetComponent<ScrAmm>().Effect();
                Destroy(collision.gameObject);
                if (photonView.isMine)
                {
                    if (hero_hp <= 0)
                    {
                        collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().RPC("AddScore", collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner, new object[0]);
                        PhotonNetwork.Destroy(gameObject);
                    }
                }

            }
        }
        else
        {
            if (collision.transform.tag == "Amm" && collision.GetComponent<ScrAmm>().player_ref != null && player != collision.GetComponent<ScrAmm>().player_ref)
            {

                Destroy(Instantiate(eff_bome, transform.position, UnityEngine.Random.rotation), 1f);

                hero_hp -= collision.GetComponent<ScrAmm>().atk;
                collision.transform.GetComponent<ScrAmm>().Effect();
                Destroy(collision.gameObject);
                if (photonView.isMine)
                {
                    if (hero_hp <= 0)
                    {
                        collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().RPC("AddScore", collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner, new object[0]);
                        PhotonNetwork.Destroy(gameObject);
                    }
                }
                else
                {

                    // For a bot's hero not owned here, ownership passes to the shooter's owner;
                    // player heroes have no such branch.
                    photonView.TransferOwnership(collision.GetComponent<ScrAmm>().player_ref.GetComponent<PhotonView>().owner);

                }
            }

        }

    }
}
