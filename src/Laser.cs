/*
 * Continuous beam big gun: while its visual is shown, each frame spends rounds and damages every
 * enemy along a horizontal ray from the muzzle. Fractional rounds and damage are carried in floats
 * between frames, and the gun asks the ship to retract once rounds would run out.
 */
using UnityEngine;

public class Laser : ABigGun
{
    public delegate void DamageDealtEvent(TakeHits thing, float dmg);
    public event DamageDealtEvent OnDamageDealt;

    public delegate void DamageFrameEndedEvent();
    public event DamageFrameEndedEvent OnDamageFrameEnded;

    public Transform Muzzle;
    public float CostPerSecond;
    public float DamagePerSecond;
    public GameObject LaserShotVisual;
    GameObject _laserShotVisual;
    public GameObject LaserHitPrefab;

    // used to keep the value of damages dealt and rounds consumed
    float _floatRounds;
    float _floatDamages;

    void Start()
    {
        base.Start();

        // The beam visual is created once, fixed at the muzzle and hidden; its active state marks
        // whether the beam is firing.
        _laserShotVisual = Instantiate(LaserShotVisual);
        _laserShotVisual.transform.parent = Muzzle;
        _laserShotVisual.transform.localPosition = Vector2.zero;

        _laserShotVisual.SetActive(false);
    }

    void Update()
    {
        if (!_laserShotVisual.activeSelf)
            return;

        // rounds without int casting regularly
        float roundsTouched = Time.deltaTime * CostPerSecond;
        // Retracts before the count drops below one: at 10 rounds/s and 0.02 s frames, 1.1
        // remaining is under 0.2 + 1.
        if (_floatRounds < roundsTouched + 1.0f)
        {
            SpaceShip.Instance.RetractBigGun();
        }
        _floatRounds -= roundsTouched;
        Rounds = (int) _floatRounds;

        // damages without int casting regularly
        _floatDamages += Time.deltaTime*DamagePerSecond;
        // Only whole points are dealt and the rest is kept: at 30/s and 0.016 s each frame adds
        // 0.48, so the third frame deals 1 and keeps 0.44.
        int damages = (int) _floatDamages;
        _floatDamages -= damages;

        // The ray runs along world +x with no length limit and returns every collider crossed, so
        // all enemies in line are damaged.
        RaycastHit2D[] hits = Physics2D.RaycastAll(Muzzle.position, Vector2.right);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider == null || hit.collider.tag != "enemy")
                continue;

            TakeHits th = hit.collider.GetComponent<TakeHits>();
            if (th == null)
                continue;

            float totalDmg = th.Touched(damages);

            GameObject hitEffect = Instantiate(LaserHitPrefab);
            hitEffect.transform.position = th.transform.position;

            if (OnDamageDealt != null)
                OnDamageDealt(th, totalDmg);
        }

        if (OnDamageFrameEnded != null)
            OnDamageFrameEnded();
    }

    void LaserIsLive()
    {
        AudioController.Play("laser");
        _laserShotVisual.SetActive(true);

        // Seeds the float counter from the integer rounds and drops any leftover damage from a
        // previous beam.
        _floatRounds = Rounds;
        _floatDamages = 0.0f;
        NotifyWeaponFired();
    }

    protected override void DoRetract()
    {
        _laserShotVisual.SetActive(false);
        AudioController.Stop("laser");
    }

    protected override string DeployTrigger      { get { return "TriggerLaser"; } }
    protected override string FiringBool         { get { return "FiringLaser"; } }
    public override bool      PlayerCanMove       () { return true; }

    public override BigGunType BigGun { get { return BigGunType.LASER; } }

    protected override void _doLoadUpgrades()
    {
        DamagePerSecond = (float) Json["power"].Array[Progression.Number].Number;
    }
}
