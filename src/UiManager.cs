using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Relays the map's level choice to ScManager, and saves progress and reward when a mission ends.
/// </summary>
public class UiManager : GenericSingleton<UiManager>
{
    public void FncSelectLevel(int levelId)
    {
        GenericSingleton<ScManager>.Instance.FncSelectLevel(levelId);
    }

    public void FncMissionComplete(bool isMissionComplete, int enemiesKilled, int headShots)
    {
        ScManager scManager = GenericSingleton<ScManager>.Instance;
        if (isMissionComplete)
        {
            // The keys are the ones UiLevelManager reads: the scene name, then the key, then the level id.
            string sceneName = SceneManager.GetActiveScene().name;
            PlayerPrefs.SetInt(sceneName + Prefs.LevelId + scManager.SelectedLevelId, 1);
            if (PlayerPrefs.GetInt(sceneName + Prefs.TotalLevelsUnlocked) < scManager.SelectedLevelId + 1)
            {
                PlayerPrefs.SetInt(sceneName + Prefs.TotalLevelsUnlocked, scManager.SelectedLevelId + 1);
            }
            int reward = enemiesKilled * Values.ScoreEnemyKill + headShots * Values.ScoreEnemyHeadShot;
            PlayerPrefs.SetInt(Prefs.MoneyInBank, PlayerPrefs.GetInt(Prefs.MoneyInBank) + reward);
        }
        scManager.IsMissionStarted = false;
        scManager.FncBackToMap();
    }
}
