using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour {

    public RawImage rawimage;
    public RenderTexture rt;
    public Camera cam;
	// Use this for initialization
	void Start ()
    {
        // Creates a 256×256 target with a 16-bit depth buffer that receives the minimap camera
        // output.
        rt = new RenderTexture(256, 256, 16);
        cam.targetTexture = rt;
        rt.Release();
        rawimage.texture = rt;
    }
	void ReText()
    {
        // The camera is briefly enabled and the texture reassigned before the camera is turned off
        // again.
        cam.gameObject.active = true;
        rt.Release();
        rawimage.texture = rt;
        cam.gameObject.active = false;
    }
    void OnDestroy()
    {
        // The texture was made in Start, so it is released with the minimap.
        Destroy(rt);
    }
}
