using Base;
using Enemies;
using Init.Story;
using UI.InGame.EndGame;
using UnityEngine;

/// <summary>
/// Ends the level once: won when the spawns have run out and no enemy is left, lost when the base
/// is destroyed. The level's medal is recorded, then the results screen is shown.
/// </summary>
public class WinOrLossController : MonoBehaviour
{
    public delegate void GameEndedEvent();

    public static event GameEndedEvent OnGameEnded;

    public EndGameUI EndGameUI;

    private bool _ended;

    private void Start()
    {
        YAMGEnemiesSpawn.Instance.OnSpawnsEmpty += Won;
        MainBase.Instance.OnBaseDestroyed += Lost;
    }

    private void OnDestroy()
    {
        if (YAMGEnemiesSpawn.Instance != null)
        {
            YAMGEnemiesSpawn.Instance.OnSpawnsEmpty -= Won;
        }
        if (MainBase.Instance != null)
        {
            MainBase.Instance.OnBaseDestroyed -= Lost;
        }
    }

    private void Won()
    {
        End(true);
    }

    private void Lost()
    {
        End(false);
    }

    private void End(bool victory)
    {
        if (_ended)
        {
            return;
        }
        _ended = true;

        InGameStory.Instance.LevelEnded(victory);
        EndGameUI.Victory = victory;
        EndGameUI.gameObject.SetActive(true);

        if (OnGameEnded != null)
        {
            OnGameEnded();
        }
    }
}
