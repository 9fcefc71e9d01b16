/*
 * Work step that selects LevelName for the spawners and can reload them, either when enabled or on
 * step-in, as AtEnable chooses.
 */
using Enemies;
using UI.MainMenu;
using UI.Tutorial.game_specifics.Work;
using UnityEngine;

public class SetSpawnersLevel : WorkStep {
	
	public string LevelName;
    public bool AtEnable;
    public bool ReloadLevel;

    void OnEnable()
    {
        if (!AtEnable) return;

        LevelSelector.SelectedLevel = LevelName;
        if (ReloadLevel) YAMGEnemiesSpawn.Instance.ReloadLevel();
    }
        
	public override void WorkStepIn()
	{
        // Only one of the two paths acts for a given AtEnable setting.
        if (AtEnable) return;

        LevelSelector.SelectedLevel = LevelName;
        if (ReloadLevel) YAMGEnemiesSpawn.Instance.ReloadLevel();
	}
}
