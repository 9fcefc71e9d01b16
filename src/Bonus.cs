/*
 * Base for bonuses: subclasses hook their trigger in Initialize, clear their state in Reset, and
 * call GiveBonus, which records the bonus in Stats, shows it through ActionBonusGiver and then
 * resets.
 */
using Init.Story;
using UnityEngine;

public abstract class Bonus : MonoBehaviour
{
    public abstract string OnBonusText { get; }
    public bool CenterOnScreen;
    public int Reward;
    protected abstract void Initialize();
    protected abstract void Reset();

    // Use this for initialization
    public void Start()
    {
        Initialize();
    }

    protected void GiveBonus()
    {
        Stats.Instance.AddInGameBonus(OnBonusText, Reward);
        ActionBonusGiver.Instance.GiveBonus(this, string.Format("{0} +{1}", OnBonusText, Reward), CenterOnScreen);
        Reset();
    }

    protected virtual void OnEnable()
    {
        Reset();
    }
}
