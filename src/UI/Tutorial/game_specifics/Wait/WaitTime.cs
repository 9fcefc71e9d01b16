/*
 * Delays verification messages by TimeToWait seconds. The step-in delay counts from Start; the
 * step-out delay counts from when WorkStepIn runs.
 */
using UI.Tutorial.game_specifics.Work;
using UnityEngine;

namespace UI.Tutorial.game_specifics.Wait {
    public class WaitTime : WorkStep{
        public float TimeToWait;
        public bool SendStepInVerified, SendStepOutVerified;

        void Start() {
            if (SendStepInVerified)
                Invoke("SendStepIn", TimeToWait);
        }

        public override void WorkStepIn() {
            if (SendStepOutVerified)
                Invoke("SendStepOut", TimeToWait);
        }

        void SendStepIn() {
            SendMessage("StepInVerified", SendMessageOptions.DontRequireReceiver);
        }

        void SendStepOut() {
            SendMessage("StepOutVerified", SendMessageOptions.DontRequireReceiver);
        }
    }
}
