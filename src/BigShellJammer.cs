/*
 * Boss 2's jammer weapon. After a one-second wind-up, it shields up to 15 living enemies with
 * pooled shield objects, marks the player ship as jammed and shows a wave. After Duration it
 * undoes all of that and runs the callback. Interrupt and OnDestroy take the same undo path
 * without running the callback.
 */
using UnityEngine;
using System.Collections;

// Boss 2
public class BigShellJammer : ABossWeapon
{
    public float Duration;
    public GameObject ShieldPrefab;
    public GameObject WaveAnim;
    private GameObject[] _shieldPool;

    private void Start()
    {
        base.Start();
        // The pool of 15 caps how many enemies can be shielded at once; idle shields stay parented
        // to the jammer and inactive.
        _shieldPool = new GameObject[15];
        for (int i = 0; i < _shieldPool.Length; i++)
        {
            _shieldPool[i] = Instantiate(ShieldPrefab);
            _shieldPool[i].SetActive(false);
            _shieldPool[i].transform.parent = transform;
        }
        WaveAnim.SetActive(false);
    }

    public override void Use(System.Action after)
    {
        StartCoroutine(DoJammer(after));
    }

    public override void Interrupt()
    {
        StopAllCoroutines();
        StopJammer();
    }

    private IEnumerator DoJammer(System.Action after)
    {
        Animator.SetTrigger("StartJammer");
        yield return new WaitForSeconds(1);
        StartJammer();
        yield return new WaitForSeconds(Duration);
        StopJammer();
        after();
    }

    private void StartJammer()
    {
        Enemy[] allEnem = Enemy.GetAllLivingEnemies();
        // With 20 living enemies, only the first 15 in the living list receive shields.
        int nb = Mathf.Min(allEnem.Length , _shieldPool.Length);
        for (int i = 0; i < nb; i++)
        {
            GameObject shield = _shieldPool[i];
            Enemy enemy = allEnem[i];
            shield.transform.position = enemy.transform.position;
            // Parenting makes the shield follow its enemy until StopJammer takes it back.
            shield.transform.parent = enemy.transform;
            shield.SetActive(true);
        }
        SpaceShip.Instance.Jammed = true;
        WaveAnim.SetActive(true); 
    }

    private void StopJammer()
    {
        // The pool is null if this runs before Start has built it.
        if (_shieldPool != null)
        {
            for (int i = 0; i < _shieldPool.Length; i++)
            {
                GameObject shield = _shieldPool[i];

                // shields may have been destroyed
                if (shield == null)
                {
                    // A shield destroyed with its enemy is replaced, so the pool keeps all 15
                    // entries.
                    _shieldPool[i] = Instantiate(ShieldPrefab);
                    shield = _shieldPool[i];
                }
                shield.transform.parent = transform;
                shield.SetActive(false);
            }
        }
        SpaceShip.Instance.Jammed = false;
        WaveAnim.SetActive(false);
        // The animator may be null here, so the trigger is skipped in that case.
        if (Animator != null)
        {
            Animator.SetTrigger("StopJammer");
        }
    }

    private void OnDestroy()
    {
        StopJammer();
    }
}
