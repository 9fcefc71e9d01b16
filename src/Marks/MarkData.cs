/*
 * Inspector data for a mark. Reward uses Id as the progression key of a collected reward and
 * AmountForReward as the target count.
 */
using UnityEngine;

namespace Marks
{
    public class MarkData : MonoBehaviour
    {
        public string Id;
        public string Name;
        public string ShortDescription;
        public string LongDescription;
        public int MetalValue;
        public int AmountForReward;
        public int GemRewardValue;
        public int MetalRewardValue;
        public Sprite Icon;
        public Sprite LevelIcon;
    }
}
