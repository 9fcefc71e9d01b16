/*
 * Base for a level achievement; each subclass decides through Obtained whether it was earned.
 */
using Init.Story;
using UnityEngine;

namespace Marks
{
    public abstract class Mark : MonoBehaviour
    {
        public MarkData DataPrefab;
        public abstract bool Obtained();

    }
}
