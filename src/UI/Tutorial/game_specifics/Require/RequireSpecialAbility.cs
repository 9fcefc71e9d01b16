/*
 * Condition that holds while the ship has a special ability.
 */
using Player;

namespace UI.Tutorial.game_specifics.Require
{
	public class RequireSpecialAbility : SineQuaNon
	{
	    public override bool Query() {
	        return SpaceShip.Instance.CurrentSpecialAbility != null;
	    }
	}
}
