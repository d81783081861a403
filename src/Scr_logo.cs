using UnityEngine;


public class Scr_logo : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Empty handler, so clicking the linked button does nothing.
    /// </summary>
    public void btnLink()
    {
    }

}
