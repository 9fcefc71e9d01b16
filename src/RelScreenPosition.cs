using UnityEngine;

public class RelScreenPosition : MonoBehaviour
{
    /// <summary>
    /// RelWidth and RelHeight are fractions of the screen; 0.5 and 0.5 mean the centre.
    /// </summary>
    public float RelWidth;
    public float RelHeight;
    public bool OnUpdate;

    // Use this for initialization
	void Start ()
	{
	    Replace();
	}

	// Update is called once per frame
	void Update ()
	{
	    if(OnUpdate)
	        Replace();
	}

    void Replace()
    {
        // Keeps the object's own depth and replaces only its on-screen position.
        Vector3 wpos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * RelWidth, Screen.height * RelHeight));
        wpos.z = transform.position.z;
        transform.position = wpos;
    }
}
