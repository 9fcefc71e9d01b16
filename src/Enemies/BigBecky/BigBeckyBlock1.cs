/*
 * The lead block of a multi-block enemy. On wake it shows the boss gauge and fills it with its hit
 * points, and it updates the gauge after every hit. It draws blocks 2 and 3 one and two sorting
 * orders behind itself, and before dying it notifies block 2.
 */
namespace Enemies.BigBecky
{
    using Base;
    using Boss;
    using UnityEngine;
    using UI.InGame;

    public class BigBeckyBlock1 : BigBecky
    {

        public SpriteRenderer Block2Renderer;
        public SpriteRenderer Block3Renderer;

        public BossGaugeUpdater BossGaugeUpdater;

        protected override void Awake()
        {
            base.Awake();
            // The render order is set 0.1 s later, so it uses this sprite's sorting order at that
            // time.
            Invoke("SetRenderOrder", 0.1f);

            BossGaugeUpdater.Show();
            BossGaugeUpdater.InitFull(HitPoints);
        }

        override protected void _doTouched()
        {
            base._doTouched();
            BossGaugeUpdater.SetValue(HitPoints);
        }

        private void SetRenderOrder()
        {
            var graphicsOrder = GetComponent<SpriteRenderer>().sortingOrder;
            Block2Renderer.sortingOrder = graphicsOrder - 1;
            Block3Renderer.sortingOrder = graphicsOrder - 2;
        }

        override protected void BeforeDie()
        {
            var block2 = Block2Renderer.gameObject.GetComponent<BigBeckyBlock2>();
            // If the block 2 renderer's object has no BigBeckyBlock2, nothing is notified.
            if (block2 != null)
            {
                block2.OnBlock1Destroyed();
            }
        }
    }
}
