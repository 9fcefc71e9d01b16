/*
 * Awards a bonus when enough damage and kills land between two Update calls. The totals are fed by
 * the static TakeHits.OnAnyEnemyTouched event, which is subscribed in Initialize and removed in
 * OnDestroy.
 */
using Enemies;
using UnityEngine;

public class GlobalDamageBonus : Bonus
{
    public string BonusText;
    public int HigherBonusDamage;
    public int HigherBonusKills;
    public int DamageRequired;
    public int KillsRequiered;
    private float _damageInFrame;
    private float _killsInFrame;

    public override string OnBonusText
    {
        get { return BonusText; }
    }

    protected override void Initialize()
    {
        TakeHits.OnAnyEnemyTouched += DamageDealt;
    }

    protected void Update()
    {
        // With minimums of 100 damage and 2 kills and higher limits of 300 and 4, 150 damage with
        // 3 kills earns the bonus, while 400 damage with 5 kills, past both limits, does not.
        if (_damageInFrame >= DamageRequired && _killsInFrame >= KillsRequiered)
        {
            if (_damageInFrame <= HigherBonusDamage || _killsInFrame <= HigherBonusKills)
            {
                GiveBonus();
            }
        }

        if (_damageInFrame > 0 || _killsInFrame > 0)
        {
            Reset();
        }
    }

    public void DamageDealt(float dmg, bool killed)
    {
        _damageInFrame += dmg;
        _killsInFrame += killed ? 1 : 0;
    }

    protected override void Reset()
    {
        _damageInFrame = 0;
        _killsInFrame = 0;
    }

    void OnDestroy()
    {
        TakeHits.OnAnyEnemyTouched -= DamageDealt;
    }
}
