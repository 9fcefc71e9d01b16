/*
 * Base for tutorial actions, with in and out hooks that do nothing unless a subclass overrides
 * them.
 */
using UnityEngine;

namespace UI.Tutorial.game_specifics.Work {
    public abstract class WorkStep : MonoBehaviour {
        public virtual void WorkStepIn() { }
        public virtual void WorkStepOut() { }
    }
}
