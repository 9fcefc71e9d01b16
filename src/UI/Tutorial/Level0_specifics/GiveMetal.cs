/*
 * Work step that adds HowMuch to the story's available metal and saves the story at once, so the
 * gain persists.
 */
using UI.Tutorial.game_specifics.Work;
using Init.Story;

namespace UI.Tutorial.Level0_specifics
{
    public class GiveMetal : WorkStep
    {
        public int HowMuch;

        public override void WorkStepIn()
        {
            Story.Instance.MetalAvailable += HowMuch;
            Story.Instance.Save();
        }
    }
}
