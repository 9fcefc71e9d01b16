namespace Player.SpecialAbilities.SecondWall
{
    /// <summary>
    /// Raises the second wall with the ability's power as its hit points, or restores the standing
    /// one.
    /// </summary>
    public class SecondWall : ASpecialAbility
    {
        public TheSecondWall WallPrefab;

        private float _wallHitPoints;

        public override SpecialAbilities SpecialAbilityType
        {
            get { return SpecialAbilities.SECOND_WALL; }
        }

        public override bool PlayerCanMove()
        {
            return true;
        }

        private void SpecialAbilityIsLive()
        {
            // A disabled component can still get this call, so only the equipped ability fires.
            if (!enabled)
                return;

            --Rounds;
            NotifyWeaponFired();
            var wall = TheSecondWall.Instance != null ? TheSecondWall.Instance : Instantiate(WallPrefab);
            wall.HitPoints = _wallHitPoints;
            SpaceShip.Instance.RetractSpecialAbility();
        }

        protected override void _doLoadUpgrades()
        {
            _wallHitPoints = (float) Json["power"].Array[(int) Progression.Number].Number;
        }
    }
}
