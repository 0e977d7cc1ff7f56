/*
 * Tracks the battle's main objective and an optional bonus objective, and shows their outcome by
 * recolouring and striking through their description text. The bonus objective moves once from
 * Undetermined to Success or Fail, and after that further reports are ignored, so the first
 * reported result stands. Each public condition method, such as TakeNoHeroDamage, forwards its
 * result only when the bonus objective is of that kind. Callers can therefore report every
 * condition without checking which one is active. At victory, CheckBonusObjectivesVictory settles
 * any bonus objective still undetermined with fixed outcomes and silences the sounds. SetData must
 * run before any results are reported, because sounds and the board scan use the scene data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ManagerBonusObjectives : MonoBehaviour
{
    ControllerObjective mainObjective;
    ControllerObjective controllerBonusObjective;

    /// <summary>
    /// Starts Undetermined and is changed only by UpdateBonusConditionState, at most once.
    /// </summary>
    private BonusObjectiveState bonusObjectiveState = BonusObjectiveState.Undetermined;

    MetaManagerBattleScene data;

    /// <summary>
    /// Set by CheckBonusObjectivesVictory so that results settled at victory play no sound; the
    /// particle effects still play.
    /// </summary>
    bool silenceSFX;

    enum BonusObjectiveState
    {
        Undetermined,
        Success,
        Fail
    }

//////////////////////////////////////////////////////////////////////

    public void SetData(MetaManagerBattleScene _data)
    {
        data = _data;
    }

    public void SetBonusObjective(ControllerObjective _objective)
    {
        controllerBonusObjective = _objective;
    }

//////////////////////////////////////////////////////////////////////

    public void SetMainObjective(ControllerObjective _objective)
    {
        mainObjective = _objective;
    }

//////////////////////////////////////////////////////////////////////

    public bool BonusObjectiveWasAchieved()
    {
        // Unlike SecondaryObjectiveWasSuccess, this also returns false when no bonus objective is
        // set.
        if (controllerBonusObjective == null) { return false; }

        if (bonusObjectiveState != BonusObjectiveState.Success) { return false; }

        return true;
    }

    public CSEquipment GetBonusObjectiveReward()
    {
        if (controllerBonusObjective == null) { return null; }
        
        return controllerBonusObjective.bonusObjective.reward;
    }

    /// <summary>
    /// The main objective has no state guard: failure turns its text red and struck through,
    /// success only turns it green, and repeated calls simply repaint it.
    /// </summary>
    private void UpdateMainObjective(bool success)
    {
        if (mainObjective == null) { return; }

        if (!success)
        {
            mainObjective.objectiveDescription.color = Color.red;
            mainObjective.objectiveDescription.fontStyle = FontStyles.Strikethrough;
        }
        else
        {
            mainObjective.objectiveDescription.color = Color.green;
        }
    }

    private void UpdateBonusConditionState(bool success)
    {
        if (controllerBonusObjective == null) { return; }

        // Once decided, the bonus objective cannot flip. For example, after
        // TakeNoHeroDamage(false) marks it Fail, the TakeNoHeroDamage(true) sent at victory
        // changes nothing.
        if (bonusObjectiveState != BonusObjectiveState.Undetermined) { return; }

        if (!success)
        {
            controllerBonusObjective.objectiveDescription.color = Color.red;
            bonusObjectiveState = BonusObjectiveState.Fail;
            controllerBonusObjective.objectiveDescription.fontStyle = FontStyles.Strikethrough;

            if (!silenceSFX)
            {
                data.managerSound.PlayObjectiveFailed();
            }

            controllerBonusObjective.particleSystemBad.Play();
        }
        else
        {
            controllerBonusObjective.objectiveDescription.color = Color.green;
            bonusObjectiveState = BonusObjectiveState.Success;

            if (!silenceSFX)
            {
                data.managerSound.PlayObjectiveComplete();
            }

            controllerBonusObjective.particleSystemGood.Play();
        }
    }

//////////////////////////////////////////////////////////////////////

    public void TakeNoHeroDamage(bool success)
    {
        if (controllerBonusObjective == null) { return; }
        
        // Each condition method like this one forwards only when the bonus objective is of its own
        // kind.
        if (controllerBonusObjective.bonusObjective.objective != CSBonusObjective.BonusObjective.TakeNoHeroDamage) { return; }

        UpdateBonusConditionState(success);
    }

//////////////////////////////////////////////////////////////////////

    public void SpecificUnitDies(bool success)
    {
        if (controllerBonusObjective == null) { return; }

        if (controllerBonusObjective.bonusObjective.objective != CSBonusObjective.BonusObjective.SpecificUnitDies) { return; }

        UpdateBonusConditionState(success);
    }

//////////////////////////////////////////////////////////////////////

    public void SpecificUnitSurvives(bool success)
    {
        if (controllerBonusObjective == null) { return; }

        if (controllerBonusObjective.bonusObjective.objective != CSBonusObjective.BonusObjective.SpecificUnitSurvives) { return; }
        
        UpdateBonusConditionState(success);
    }

//////////////////////////////////////////////////////////////////////

    public void DefeatAllEnemies(bool success)
    {
        if (controllerBonusObjective == null) { return; }

        if (controllerBonusObjective.bonusObjective.objective != CSBonusObjective.BonusObjective.DefeatAllEnemies) { return; }
        
        UpdateBonusConditionState(success);
    }

//////////////////////////////////////////////////////////////////////

    public void LeaveAnEnemyAlive(bool success)
    {
        if (controllerBonusObjective == null) { return; }

        if (controllerBonusObjective.bonusObjective.objective != CSBonusObjective.BonusObjective.LeaveAnEnemyAlive) { return; }

        UpdateBonusConditionState(success);
    }

//////////////////////////////////////////////////////////////////////

    public void HaveNoPartyMembersDie(bool success)
    {
        if (controllerBonusObjective == null) { return; }

        if (controllerBonusObjective.bonusObjective.objective != CSBonusObjective.BonusObjective.HaveNoPartyMembersDie) { return; }

        UpdateBonusConditionState(success);
    }

//////////////////////////////////////////////////////////////////////

    public void KillAnEnemyWithYourHero(bool success)
    {
        if (controllerBonusObjective == null) { return; }

        if (controllerBonusObjective.bonusObjective.objective != CSBonusObjective.BonusObjective.KillAnEnemyWithYourHero) { return; }

        UpdateBonusConditionState(success);
    }

//////////////////////////////////////////////////////////////////////

    public void DontMoveHero(bool success)
    {
        if (controllerBonusObjective == null) { return; }

        if (controllerBonusObjective.bonusObjective.objective != CSBonusObjective.BonusObjective.DontMoveHero) { return; }

        UpdateBonusConditionState(success);
    }

//////////////////////////////////////////////////////////////////////

    public void CheckBonusObjectivesVictory()
    {
        // Set before resolving, so that objectives settled at victory play no success or failure
        // sound.
        silenceSFX = true;

        // Check main objective
        UpdateMainObjective(true);

        // Only the call matching the bonus kind has any effect, and only if that objective is
        // still undetermined.
        CheckIfAllEnemiesDefeated();
        // TakeNoHeroDamage, HaveNoPartyMembersDie, SpecificUnitSurvives and DontMoveHero pass here
        // unless a failure was already reported during the battle.
        TakeNoHeroDamage(true);
        HaveNoPartyMembersDie(true);
        // These two need a success reported during the battle; if none came, they are settled as
        // failures here.
        KillAnEnemyWithYourHero(false);
        SpecificUnitDies(false);
        SpecificUnitSurvives(true);
        DontMoveHero(true);
    }
    
//////////////////////////////////////////////////////////////////////

    public void CheckBonusObjectivesLoss()
    {
        // A loss only repaints the main objective; the bonus state is left as it is.
        UpdateMainObjective(false);
    }

//////////////////////////////////////////////////////////////////////

    public void CheckIfAllEnemiesDefeated()
    {
        // A single enemy unit anywhere on the board settles both enemy-related conditions at once
        // and ends the scan; only the one matching the bonus kind has any effect.
        ControllerTile[,] tiles = data.tiles;
        int upperX = tiles.GetUpperBound(0);
        int upperY = tiles.GetUpperBound(1);
        for (int i = tiles.GetLowerBound(0); i <= upperX; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= upperY; j++)
            {
                ControllerTile tile = tiles[i, j];
                if (tile.unitController != null)
                {
                    if (tile.unitController.unit.enemy)
                    {
                        DefeatAllEnemies(false);
                        LeaveAnEnemyAlive(true);
                        return;
                    }
                }
            }
        }

        // Reached only when no tile holds an enemy unit.
        LeaveAnEnemyAlive(false);
        DefeatAllEnemies(true);
    }

    public string GetMainObjectiveDescription()
    {
        return mainObjective.objectiveDescription.text;
    }

    public Sprite GetMainObjectiveImage()
    {
        return mainObjective.bonusObjective.sprite;
    }

    public Sprite GetBonusObjectiveImage()
    {
        return controllerBonusObjective.bonusObjective.sprite;
    }

    public bool BonusObjectiveExists()
    {
        if (controllerBonusObjective == null) { return false; }

        return true;
    }

    public CSUnitData GetSpecificUnit()
    {
        if (controllerBonusObjective == null) { return null; }

        return controllerBonusObjective.bonusObjective.specificUnit;
    }

    public string GetBonusObjectiveDescription()
    {
        if (controllerBonusObjective == null) { return null; }

        return controllerBonusObjective.objectiveDescription.text;
    }

    /// <summary>
    /// Reads only the state, without checking whether a bonus objective is set.
    /// </summary>
    public bool SecondaryObjectiveWasSuccess()
    {
        if (bonusObjectiveState == BonusObjectiveState.Success)
        {
            return true;
        }

        return false;
    }

    public List<CCBattleTrigger> GetBattleTriggers()
    {
        // Callers get an empty list instead of null when there is no bonus objective or it has no
        // data, so they can loop over the result directly.
        if (controllerBonusObjective == null)
        {
            return new List<CCBattleTrigger>();
        }

        if (controllerBonusObjective.bonusObjective == null)
        {
            return new List<CCBattleTrigger>();
        }

        return controllerBonusObjective.bonusObjective.battleTriggers;
    }

    public string GetMainObjectiveGoldAmount()
    {
        return mainObjective.bonusObjective.goldAmount;
    }

    public string GetBonusObjectiveGoldAmount()
    {
        return controllerBonusObjective.bonusObjective.goldAmount;
    }
}
