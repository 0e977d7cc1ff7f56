/*
 * Keeps the player's selected difficulty on the account save within range, and looks up difficulty
 * data for that selection and for the current run. The selection is clamped when it changes and
 * again before each read, so an out-of-range saved value is corrected when it is used.
 */
using UnityEngine;

public class ManagerDifficulty : MonoBehaviour
{
    public static void ChangeSelectedDifficulty(int change, MetaManagerAllScenes meta)
    {
        meta.managerSave.s.accountData.lastSelectedDifficultyLevel += change;
        BoundSelectedDifficulty(meta);
    }

    static void BoundSelectedDifficulty(MetaManagerAllScenes meta)
    {
        int currentDifficulty = meta.managerSave.s.accountData.lastSelectedDifficultyLevel;
        // The upper bound is the smaller of unlocked count minus 1 and total levels minus 1, and
        // the result is then floored at 0. With 5 levels, 2 unlocked and a selection of 4, the
        // result is 1.
        currentDifficulty = Mathf.Min(currentDifficulty, meta.managerSave.s.accountData.difficultyLevelsUnlocked - 1);
        currentDifficulty = Mathf.Min(currentDifficulty, GetNumberOfDifficultyLevels(meta) - 1);
        currentDifficulty = Mathf.Max(0, currentDifficulty);
        meta.managerSave.s.accountData.lastSelectedDifficultyLevel = currentDifficulty;
    }

    public static int GetSelectedDifficultyLevel(MetaManagerAllScenes meta)
    {
        BoundSelectedDifficulty(meta);
        return meta.managerSave.s.accountData.lastSelectedDifficultyLevel;
    }

    public static CSDifficultyLevel GetSelectedDifficultyData(MetaManagerAllScenes meta)
    {
        BoundSelectedDifficulty(meta);
        int currentDifficulty = meta.managerSave.s.accountData.lastSelectedDifficultyLevel;
        // The selection is used as a list position here, whereas GetDifficultyLevel matches on
        // each entry's difficultyLevel field.
        return meta.GetStartingData().difficultyLevels[currentDifficulty];
    }

    public static CSDifficultyLevel GetCurrentDifficultyLevel(MetaManagerAllScenes meta)
    {
        return GetDifficultyLevel(meta.managerSave.s.runData.currentDifficulty, meta);
    }

    public static CSDifficultyLevel GetNextDifficultyLevel(MetaManagerAllScenes meta)
    {
        return GetDifficultyLevel(meta.managerSave.s.runData.currentDifficulty + 1, meta);
    }

    static CSDifficultyLevel GetDifficultyLevel(int level, MetaManagerAllScenes meta)
    {
        // A linear search by the stored level number; a level that is not found logs an error and
        // falls back to the first entry, as happens for the level after the last one.
        foreach (CSDifficultyLevel difficultyLevel in meta.GetStartingData().difficultyLevels)
        {
            if (difficultyLevel.difficultyLevel == level)
            {
                return difficultyLevel;
            }
        }

        ManagerDebug.RecordError($"Couldn't find difficulty level {level}!");
        return meta.GetStartingData().difficultyLevels[0];
    }

    public static int GetNumberOfDifficultyLevels(MetaManagerAllScenes meta)
    {
        return meta.GetStartingData().difficultyLevels.Count;
    }
}
