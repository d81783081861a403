/*
 * Bullet behaviour: on start it moves itself under the object tagged AmmMap, and when it meets a
 * bullet from a different owner, it loses that bullet's atk from its own hp.
 */
using UnityEngine;

public class ScrAmm : MonoBehaviour
{
	public GameObject player_ref;

    public float hp;
    public float atk;
    public float speed;

    public Transform tanfom;

    public GameObject effBome;

	// Use this for initialization
	void Start () {

        transform.SetParent(GameObject.FindGameObjectWithTag("AmmMap").transform, false);

	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Amm" && player_ref != collision.GetComponent<ScrAmm>().player_ref)
        {
            
            hp -= collision.transform.GetComponent<ScrAmm>().atk;
            // The comparison is strict, so hp 10 hit by atk 10 reaches 0 and the bullet survives;
            // the next hit destroys it with its effect.
            if (hp < 0) {
                Effect();
                Destroy(this.gameObject);
            }
           
        }

    }

    public void Effect() {
        Destroy(Instantiate(effBome, transform.position, Random.rotation), 1);
    }
}
