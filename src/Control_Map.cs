/*
 * Lets the master client populate the room through two endless coroutines. One runs every 0.3 s
 * and, while there are fewer than 200 boxes, tells every client to place a "Box" at the same
 * random spot. The other runs every 2 s and spawns an "AI001" room-owned bot named "gust" plus a
 * number while the count of objects tagged "Player" is below MaxAI. Start chooses MaxAI from the
 * online or offline limit.
 */
using UnityEngine;
using System.Collections;

public class Control_Map : Photon.MonoBehaviour {
    public int maxAI_Online;
    public int maxAI_Offline;
    private int MaxAI;
	// Use this for initialization
	void Start () {
        if (!PhotonNetwork.offlineMode)
        {
            MaxAI = maxAI_Online;
        }
        else
        {
            MaxAI = maxAI_Offline;
        }
        StartCoroutine(CreBox());

        StartCoroutine(CrePlayer());

	}

    IEnumerator CreBox()
    {
        while (true)
        {
            if (PhotonNetwork.inRoom == true)
            {
                if (PhotonNetwork.isMasterClient == true && GameObject.FindGameObjectsWithTag("Box").Length < 200)
                {
                    // The master draws the position once and passes it in the RPC, so every client
                    // spawns its own local box at the same place.
                    photonView.RPC("C_box", PhotonTargets.All, new Vector3(Random.Range(-200, 200), Random.Range(-200, 200), 0));

                }
            }
            yield return new WaitForSeconds(0.3f);
        }
    }
    [PunRPC]
    void C_box(Vector3 position)
    {
        Instantiate(Resources.Load("Box"), position, Quaternion.identity);
    }
    IEnumerator CrePlayer()
    {
        while (true)
        {
            if (PhotonNetwork.inRoom == true)
            {
                if (PhotonNetwork.isMasterClient == true && GameObject.FindGameObjectsWithTag("Player").Length < MaxAI)
                {
                    object[] instantiationData = new object[1];
                    // RandomRange(100, 1000) gives 100..999, so a name can repeat.
                    instantiationData[0] = "gust" + UnityEngine.Random.RandomRange(100, 1000);
                    PhotonNetwork.InstantiateSceneObject("AI001", new Vector3(Random.Range(-180, 180), Random.Range(-180, 180), 0), Quaternion.identity, 0, instantiationData);
                }
            }
            yield return new WaitForSeconds(2f);
        }
    }
}
