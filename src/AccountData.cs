/*
 * Holds the serializable per-account state: progress stats, daily-run high scores keyed by string,
 * audio and display preferences, unlocked units and dismissed tutorial tips. Passing true to the
 * constructor gives the account a random number; passing false leaves every field at its declared
 * default.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AccountData
{
    public int accountNumber;
    [Header("GENERAL STATS")]
    public int roomsCompleted;
    public int playerLevel;
    public int currentXP;
    public CCUnit useThisUnitNext;
    public int areaReachedLastRun;
    public int highScore;
    public Dictionary<string, CCDailyRunHighScore> highScoreDailyRuns;


    public int lastSpeedSetting;

    [Header("PREFERENCES")]
    public int lastSelectedDifficultyLevel = 1;
    public float musicVolume = 1f;
    public float sfxVolume = 1f;

    

    public bool screenShake = true;
    public bool secrets;
    public bool alwasyShowDamage;
    public bool skipPhaseBanners;
    public bool disableUnitBounce;

    [Header("TESTING")]
    public bool useTestingData;

    public AccountData(bool newAccount)
    {
        if (!newAccount)
        {
            return;
        }
        // Random.Range with ints excludes the upper bound, so the account number falls between 1
        // and 999999998.
        accountNumber = UnityEngine.Random.Range(1, 999999999);
        Debug.Log($"[<color=green>INITIALIZATION</color>] New Account created {accountNumber}");
    }

    [Header("UNLOCKED DATA")]
    public List<CCUnitAccount> unlockedUnits = new List<CCUnitAccount>();
    public int difficultyLevelsUnlocked = 2;

    public List<string> tutorialTipsDismissed = new List<string>();
    public bool isNewAccount = true;
    public List<CCUnit> highScoreParty = new List<CCUnit>();
}
