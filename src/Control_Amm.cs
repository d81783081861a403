using UnityEngine;

public class Control_Amm : MonoBehaviour {
    public LayerMask layer;
    private RaycastHit2D[] rayHitBuffer = new RaycastHit2D[2];

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Each bullet casts 1 unit to its world right against the given layer mask. The buffer
        // holds at most 2 hits.
        GameObject[] bullets = GameObject.FindGameObjectsWithTag("Amm");
        foreach (var bullet in bullets)
        {
            int hits = Physics2D.RaycastNonAlloc(bullet.transform.position, Vector2.right, rayHitBuffer, 1f, layer);
            if (hits > 0)
            {
                // Skips the case where the only hit is the bullet itself. Any other hit triggers
                // the effect and removes the bullet.
                if (rayHitBuffer[0].transform != bullet.transform || hits > 1)
                {
                    bullet.GetComponent<ScrAmm>().Effect();
                    Destroy(bullet);
                }
            }
        }


    }

}
