/*
 * Difficulty asset with a level number, a score multiplier (default 1), display sprites and a
 * localization ID from which the description ID is built.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewDifficultyLevel", menuName = "Custom/Difficulty Level", order = 999)]
public class CSDifficultyLevel : ScriptableObject
{
    [SerializeField]
    private string locID;
    public int difficultyLevel;
    public bool dontShowDescription;
    public float difficultyScoreMultiplier = 1;
    public Sprite difficultyDisplaySprite;
    public Sprite showcaseSprite;

    public string GetLocID()
    {
        return locID;
    }

    /// <summary>
    /// Appends a suffix: locID "Hard" gives "Hard_Description".
    /// </summary>
    public string GetDescriptionLocID()
    {
        return locID + "_Description";
    }
}
