/*
 * One of two twin bombs. After WaitBeforeDeploy it stores and zeroes its velocity, slides
 * vertically in 1/60-second steps for TransitionTime, and triggers the Deploy animation. Deployed
 * then restores the velocity and allows shield requests. Once deployed, each touch schedules
 * RequestShield, which asks the parent for the shared shield through SendMessageUpwards; death
 * reports TwinDied the same way.
 */
namespace Enemies.TwinBombs {
    using UnityEngine;

    /// <summary>
    /// Twin.
    /// Please note that this script expects these components on this object (or children):
    /// - An explidingpiecesenemy or some TakeHits
    /// - an animator
    /// </summary>
    public class Twin
        : ExplodingPiecesEnemy // to get hit point management
    {
        public bool UpTwin;

        public float WaitBeforeDeploy;
        public float TransitionTime;
        public float DeltaY;

        public float TimeBeforeRequestShield;

        public GameObject ShieldActivatingLights;

        private Vector2 _speed;
        private bool _deployed;

        protected override void Awake() {
            base.Awake();            
            ShieldActivatingLights.SetActive(false);
        }
                
        // Use this for initialization
        void Start() {
            StartCoroutine(DoMoveY());
        }

        protected override void _doTouched() {
            base._doTouched();
            if (!_deployed) {
                return;
            }
            // Each touch schedules its own request, so several quick touches lead to several
            // requests.
            Invoke("RequestShield", TimeBeforeRequestShield);
        }

        protected override void _doDie() {
            base._doDie();
            SendMessageUpwards("TwinDied", this);
        }

        void RequestShield() {
            SendMessageUpwards("GetShield", this);
            ShieldActivatingLights.SetActive(true);
        }

        public void LoseShield() {
            ShieldActivatingLights.SetActive(false);
        }

        public void ObtainShield(GameObject sharedShield) {
            if (sharedShield == null) {
                return;
            }

            sharedShield.transform.parent = transform;
            // Once parented, the shield is centred on this twin.
            sharedShield.transform.localPosition = Vector2.zero;
        }

        System.Collections.IEnumerator DoMoveY() {
            yield return new WaitForSeconds(WaitBeforeDeploy);

            _speed = GetComponent<Rigidbody2D>().velocity;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            // With TransitionTime 0.5 the loop runs about 30 steps of DeltaY / 60, moving about
            // DeltaY / 2: up for the up twin, down otherwise.
            for (float i = 0; i < TransitionTime; i += 1.0f / 60.0f) {
                transform.position += new Vector3(0f, (UpTwin ? 1 : -1) * DeltaY / 60.0f, 0f);
                yield return new WaitForSeconds(1.0f/60.0f);
            }

            GetComponent<Animator>().SetTrigger("Deploy");
        }

        void Deployed() {
            GetComponent<Rigidbody2D>().velocity = _speed;
            _deployed = true;
        }
    }
}
