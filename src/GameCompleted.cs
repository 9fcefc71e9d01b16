using Init.Story;
using UnityEngine;

/// <summary>
/// Raises OnGameCompleted when a level ends with every level of the story completed, once for the
/// whole game.
/// </summary>
public class GameCompleted : MonoBehaviour
{
    private const string CompletedKey = "GameCompleted";

    public delegate void GameCompletedEvent();

    public event GameCompletedEvent OnGameCompleted;

    public static GameCompleted Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        WinOrLossController.OnGameEnded += CheckCompleted;
    }

    private void OnDestroy()
    {
        WinOrLossController.OnGameEnded -= CheckCompleted;
    }

    private void CheckCompleted()
    {
        if (PlayerPrefs.GetInt(CompletedKey, 0) == 1 || !Story.Instance.HasCompletedAllLevels())
        {
            return;
        }

        PlayerPrefs.SetInt(CompletedKey, 1);
        if (OnGameCompleted != null)
        {
            OnGameCompleted();
        }
    }
}
