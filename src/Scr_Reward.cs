using UnityEngine;

/// <summary>
/// Defines no behaviour, because Start and Update are empty.
/// </summary>
public class Scr_Reward : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
