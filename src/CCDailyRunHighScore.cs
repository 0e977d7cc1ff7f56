/*
 * Pairs a daily run with a score. The constructor passes the first score through SetHighScore,
 * which overwrites the value without comparing it to the old one.
 */
using UnityEngine;

[System.Serializable]
public class CCDailyRunHighScore
{
    CCDailyRun dailyRun;
    int highScore;

    public CCDailyRunHighScore(CCDailyRun _dailyRun, int _highScore)
    {
        dailyRun = _dailyRun;
        SetHighScore(_highScore);
    }

    public int GetHighScore()
    {
        return highScore;
    }

    public void SetHighScore(int _highScore)
    {
        highScore = _highScore;
    }

    public CCDailyRun GetDailyRun()
    {
        return dailyRun;
    }
}
