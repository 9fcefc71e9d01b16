/*
 * Each frame checks this object's screen position and destroys it, or only deactivates it when
 * OnlyDisable is set, once it leaves a side whose flag is on; the top bound is twice the screen
 * height.
 */
using UnityEngine;

public class DestroyWhenOutOfScreen : MonoBehaviour
{
    public bool OnlyDisable;
    public bool DestroyWhenOutRight = true;
    public bool DestroyWhenOutTop = true;
    public bool DestroyWhenOutBottom = true;
    public bool DestroyWhenOutLeft = true;
    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        // Objects tagged ammunition get twice the screen width before counting as out on the
        // right; on a 1080-pixel-wide screen one at x = 1500 stays while other objects go.
        var out_right = (gameObject.tag == "ammunition") ? pos.x > Screen.width * 2 : pos.x > Screen.width;
        var out_left = pos.x < 0;
        var out_top = pos.y > 2 * Screen.height;
        var out_bottom = pos.y < 0;

        if(out_left && DestroyWhenOutLeft ||
           out_right && DestroyWhenOutRight ||
           out_bottom && DestroyWhenOutBottom ||
           out_top && DestroyWhenOutTop)
        {
            if (OnlyDisable)
                gameObject.SetActive(false);
            else
                Destroy(gameObject);
        }
    }
}
