/*
 * Pickup box that is removed by bullets that have an owner, and by objects tagged Hero or Player.
 * Touches from bullets and Player-tagged objects credit boxes and one point of score to the owner
 * or player: +30 boxes for a Player_Control, and +20 for any other object, which is read as an
 * AI_Control. Hero contacts call addBox, and bullets with no owner are consumed without removing
 * the box.
 */
using UnityEngine;

public class ScrBox : MonoBehaviour
{
    public float hpmax;
    public float hp = 100;
    // Use this for initialization
    void Start()
    {
        // Records the inspector's starting hp as the maximum.
        hpmax = hp;

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Amm" && collision.transform.GetComponent<ScrAmm>().player_ref != null)
        {
            // Each hit branch hides the box and turns off its collider before scheduling
            // OnOpenObj, and IsInvoking prevents a second pending call.
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            if (!IsInvoking("OnOpenObj"))
            {
                Invoke("OnOpenObj", 1);
            }
            

            if (collision.transform.GetComponent<ScrAmm>().player_ref != null)
            {
                // An owner without Player_Control is treated as an AI_Control, which gets 20 boxes
                // instead of 30.
                if (collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<Player_Control>() != null)
                {
                    collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<Player_Control>().player_box += 30;
                    collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<Player_Control>().player_score++;
                }
                else
                {
                    collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<AI_Control>().player_box += 20;
                    collision.transform.GetComponent<ScrAmm>().player_ref.GetComponent<AI_Control>().player_score++;
                }

            }

            // The bullet plays its effect and is destroyed together with the box.
            collision.transform.GetComponent<ScrAmm>().Effect();
            Destroy(collision.gameObject);
            Destroy(gameObject);
        }
        else if (collision.transform.tag == "Hero")
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            if (!IsInvoking("OnOpenObj"))
            {
                Invoke("OnOpenObj", 1);
            }

            collision.transform.GetComponent<Hero_Control>().addBox();      
            Destroy(gameObject);
        }
        else if (collision.transform.tag == "Player")
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            if (!IsInvoking("OnOpenObj"))
            {
                Invoke("OnOpenObj", 1);
            }

            if (collision.GetComponent<Player_Control>() != null)
            {
                collision.GetComponent<Player_Control>().player_box += 30;
                collision.GetComponent<Player_Control>().player_score++;
            }
            else
            {
                collision.GetComponent<AI_Control>().player_box += 20;
                collision.GetComponent<AI_Control>().player_score++;
            }
           
            Destroy(gameObject);
        }
        else if (collision.transform.tag == "Amm")
        {
            
            collision.transform.GetComponent<ScrAmm>().Effect();
            Destroy(collision.gameObject);
        }
    }

    /// <summary>
    /// Restores the renderer and collider that the hit branches switch off.
    /// </summary>
    void OnOpenObj(){
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true; 
    }
}
