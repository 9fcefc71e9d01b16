/*
 * Developer shortcuts for gameplay: keyboard keys force a win, lower the final base health, or
 * equip a chosen big gun or special ability with full rounds, and S toggles enemy spawning. A
 * touch sequence also forces a win: OnTap feeds each tap to CheckLocation, which compares it with
 * the next target in _tapList and advances or resets _index, while Update resets the sequence
 * after MaxInterval seconds without a correct tap.
 */
using Base;
using Enemies;
using Player;
using Player.BigGuns;
using Player.SpecialAbilities;
using UnityEngine;

public class GameCheat : MonoBehaviour
{
    /// <summary>
    /// Time allowed between correct taps; each correct tap sets _elapsedTime back to zero.
    /// </summary>
    const float MaxInterval = 2f; // in seconds

    // viewport
    const float ViewportRadius = 0.05f;
    /// <summary>
    /// Indices into _viewportX and _viewportY: centre, centre, top-right (0.9, 0.9), then
    /// bottom-right (0.9, 0.1), with viewport y growing upward.
    /// </summary>
    readonly int[] _tapList = { 0, 0, 3, 4 };
    readonly float[] _viewportX = { 0.5f, 0.1f, 0.1f, 0.9f, 0.9f };
    readonly float[] _viewportY = { 0.5f, 0.9f, 0.1f, 0.9f, 0.1f };
    float _elapsedTime;
    /// <summary>
    /// Position in _tapList of the next expected tap; it reaches _tapList.Length only briefly
    /// inside OnTap.
    /// </summary>
    int _index;

    bool _spawnStopped;

    void Update()
    {
        // The timeout runs before the key checks, so a stalled tap sequence is cleared every frame
        // regardless of keys.
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime > MaxInterval) Reset();

        // Every branch returns, so only the first matching key in this order acts in a frame.
        if (Input.GetKeyDown("g"))
        {
            MainBase.FinalBaseHealth = 2;
            return;
        }

        if (Input.GetKeyDown("w"))
        {
            YAMGEnemiesSpawn.Instance.Win = true;
            return;
        }

        if (Input.GetKeyDown("1"))
        {
            // Equipping comes first so CurrentBigGun refers to the new gun when its upgrades are
            // loaded and its rounds filled to MaxRounds.
            SpaceShip.Instance.EquipBigGun(ABigGun.BigGunType.SUPERSHOT);
            SpaceShip.Instance.CurrentBigGun.LoadUpgrades();
            SpaceShip.Instance.CurrentBigGun.Rounds =
                SpaceShip.Instance.CurrentBigGun.MaxRounds;
            return;
        }

        if (Input.GetKeyDown("2"))
        {
            SpaceShip.Instance.EquipBigGun(ABigGun.BigGunType.LASER);
            SpaceShip.Instance.CurrentBigGun.LoadUpgrades();
            SpaceShip.Instance.CurrentBigGun.Rounds =
                SpaceShip.Instance.CurrentBigGun.MaxRounds;
            return;
        }

        if (Input.GetKeyDown("3"))
        {
            SpaceShip.Instance.EquipBigGun(ABigGun.BigGunType.VULCAIN_GUN);
            SpaceShip.Instance.CurrentBigGun.LoadUpgrades();
            SpaceShip.Instance.CurrentBigGun.Rounds =
                SpaceShip.Instance.CurrentBigGun.MaxRounds;
            return;

        }

        if (Input.GetKeyDown("4"))
        {
            SpaceShip.Instance.EquipBigGun(ABigGun.BigGunType.TESLA_GUN);
            SpaceShip.Instance.CurrentBigGun.LoadUpgrades();
            SpaceShip.Instance.CurrentBigGun.Rounds =
                SpaceShip.Instance.CurrentBigGun.MaxRounds;
            return;

        }

        if (Input.GetKeyDown("5"))
        {
            SpaceShip.Instance.EquipBigGun(ABigGun.BigGunType.ATOMIC_NODE);
            SpaceShip.Instance.CurrentBigGun.LoadUpgrades();
            SpaceShip.Instance.CurrentBigGun.Rounds =
                SpaceShip.Instance.CurrentBigGun.MaxRounds;
            return;

        }

        if (Input.GetKeyDown("6"))
        {
            // Same pattern as the gun keys, for special abilities.
            SpaceShip.Instance.EquipSpecialAbility(ASpecialAbility.SpecialAbilities.BLAST);
            SpaceShip.Instance.CurrentSpecialAbility.LoadUpgrades();
            SpaceShip.Instance.CurrentSpecialAbility.Rounds =
                SpaceShip.Instance.CurrentSpecialAbility.MaxRounds;
            return;
        }

        if (Input.GetKeyDown("7"))
        {
            SpaceShip.Instance.EquipSpecialAbility(ASpecialAbility.SpecialAbilities.JAMMER);
            SpaceShip.Instance.CurrentSpecialAbility.LoadUpgrades();
            SpaceShip.Instance.CurrentSpecialAbility.Rounds =
                SpaceShip.Instance.CurrentSpecialAbility.MaxRounds;
            return;
        }

        if (Input.GetKeyDown("8"))
        {
            SpaceShip.Instance.EquipSpecialAbility(ASpecialAbility.SpecialAbilities.NAPALM);
            SpaceShip.Instance.CurrentSpecialAbility.LoadUpgrades();
            SpaceShip.Instance.CurrentSpecialAbility.Rounds =
                SpaceShip.Instance.CurrentSpecialAbility.MaxRounds;
            return;
        }

        if (Input.GetKeyDown("9"))
        {
            SpaceShip.Instance.EquipSpecialAbility(ASpecialAbility.SpecialAbilities.TIMEFREEZE);
            SpaceShip.Instance.CurrentSpecialAbility.LoadUpgrades();
            SpaceShip.Instance.CurrentSpecialAbility.Rounds =
                SpaceShip.Instance.CurrentSpecialAbility.MaxRounds;
            return;
        }

        if (Input.GetKeyDown("0"))
        {
            SpaceShip.Instance.EquipSpecialAbility(ASpecialAbility.SpecialAbilities.SECOND_WALL);
            SpaceShip.Instance.CurrentSpecialAbility.LoadUpgrades();
            SpaceShip.Instance.CurrentSpecialAbility.Rounds =
                SpaceShip.Instance.CurrentSpecialAbility.MaxRounds;
            return;
        }

        // Toggles the spawn; _spawnStopped records which request was sent last.
        if (Input.GetKeyDown("s"))
        {
            if (_spawnStopped)
            {
                YAMGEnemiesSpawn.Instance.RequestSpawnResume();
                _spawnStopped = false;
                return;
            }

            YAMGEnemiesSpawn.Instance.RequestSpawnStop();
            _spawnStopped = true;

        }
    }

    void OnTap(TapGesture gesture)
    {
        Vector2 position = gesture.Position;

        CheckLocation(position);

        // After the fourth correct tap _index equals _tapList.Length; it is reset before the win,
        // so CheckLocation never indexes past the list.
        if (_index != _tapList.Length) return;

        _index = 0;
        YAMGEnemiesSpawn.Instance.Win = true;
    }

    void CheckLocation(Vector2 position)
    {
        // Viewport coordinates run from 0 to 1 on both axes, so the radius is a fraction of width
        // and height and the accepted zone is an ellipse on a non-square screen.
        Vector3 viewport = Camera.main.ScreenToViewportPoint(new Vector3(position.x, position.y, 0));

        float vx = viewport.x;
        float vy = viewport.y;

        int dstIndex = _tapList[_index];
        float cx = _viewportX[dstIndex];
        float cy = _viewportY[dstIndex];

        // Squared distances avoid a square root: a tap at (0.53, 0.52) against centre (0.5, 0.5)
        // gives 0.0009 + 0.0004 = 0.0013, below 0.0025, so it counts.
        bool isInside = (vx - cx) * (vx - cx) + (vy - cy) * (vy - cy) < ViewportRadius * ViewportRadius;
        if (isInside)
        {
            _index++;
            _elapsedTime = 0;
        }
        else
        {
            // A wrong tap restarts the whole sequence rather than retrying the current step.
            Reset();
        }
    }

    void Reset()
    {
        _elapsedTime = 0;
        _index = 0;
    }
}
