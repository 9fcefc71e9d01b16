/*
 * Makes the first Big Becky block the owner of the boss gauge. It shows and fills the gauge at
 * start, updates it on each touch, and layers the other two blocks' renderers behind itself. Just
 * before it dies, it hands the gauge over to block 2.
 */
using UnityEngine;

public class BigBeckyBlock1 : BigBecky
{
    public SpriteRenderer Block2Renderer;
    public SpriteRenderer Block3Renderer;
    public BossGaugeUpdater BossGaugeUpdater;

    protected override void Start()
    {
        base.Start();

        // Runs SetRenderOrder 0.1 s after this Start rather than immediately.
        Invoke("SetRenderOrder", 0.1f);

        global::BossGaugeUpdater.Show ();
        global::BossGaugeUpdater.InitFull (HitPoints);
    }

    protected override void _doTouched ()
    {
        base._doTouched ();

        global::BossGaugeUpdater.SetValue (HitPoints);
    }

    private void SetRenderOrder()
    {
        int myOrder = GetComponent<SpriteRenderer> ().sortingOrder;

        // With this block at order 5, block 2 is drawn at 4 and block 3 at 3.
        Block2Renderer.sortingOrder = myOrder - 1;
        Block3Renderer.sortingOrder = myOrder - 2;
    }

    protected override void BeforeDie()
    {
        // Only a block 2 renderer that carries BigBeckyBlock2 is told; otherwise the gauge is left
        // as it is.
        BigBeckyBlock2 block2 = Block2Renderer.gameObject.GetComponent<BigBeckyBlock2>();
        if (block2 != null)
        {
            block2.OnBlock1Destroyed();
        }
    }
}
