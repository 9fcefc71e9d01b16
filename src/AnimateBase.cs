/*
 * On start, it shows the Base object, resets the ship's reload zone and attaches a new Animator
 * driven by BaseAnimator.
 */
using UnityEngine;

public class AnimateBase : MonoBehaviour
{
    public RuntimeAnimatorController BaseAnimator;
    public GameObject Base;

    void Start()
    {
        Base.SetActive(true);
        SpaceShip.Instance.ResetReloadZone();
        var animator = Base.AddComponent<Animator>();
        animator.runtimeAnimatorController = BaseAnimator;
    }
}
