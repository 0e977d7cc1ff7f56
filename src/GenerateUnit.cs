/*
 * Builds battle units in two steps: CreateUnitFromUnitData makes a CCUnit at full hit points for
 * the current difficulty, and CreateUnitController validates it, instantiates the Unit prefab,
 * sets sprites and stats, attaches any special effect and scales the object.
 * GenerateUnitForBattleScene chains these, parents the object under the unit holder, gives the
 * unit its tile's position and, unless told not to, registers the controller on that tile.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class GenerateUnit : MonoBehaviour
{
    public static ControllerUnit GenerateUnitForBattleScene(int i, int j, CSUnitData unitData, bool enemy, bool doNotAddControllerToBoard, bool isSummonedUnit, MetaManagerBattleScene data)
    {
        CCUnit unit = CreateUnitFromUnitData(i, j, unitData, enemy, isSummonedUnit, data);
        return GenerateUnitForBattleScene(i, j, unit, doNotAddControllerToBoard, data);
    }

    public static ControllerUnit GenerateUnitForBattleScene(int i, int j, CCUnit unit, bool doNotAddControllerToBoard, MetaManagerBattleScene data)
    {
        // An occupied tile refuses the unit only when it is to be registered there; with
        // doNotAddControllerToBoard the controller is still created and the tile is left as it
        // was.
        if (data.tiles[i, j].unitController != null && !doNotAddControllerToBoard) { return null; }

        CSRoomTiles battleRoomData = data.managerAreas.GetCurrentEntity().GetRoomSize();
        ControllerUnit unitController = CreateUnitController(i, j, battleRoomData.gridSize, unit, data);
        if (unitController == null) { return null; }

        //Create
        unitController.unitObj.transform.SetParent(data.managerGameScene.unitHolder.transform);
        // The unit shares the tile's position array, and the sprite order set just below is
        // derived from it.
        unitController.unit.unitPosition = data.tiles[i, j].position;
        unitController.HideXP();
        unitController.UpdateSpriteOrder();
        
        if (!doNotAddControllerToBoard) {
            data.tiles[i, j].unitController = unitController;
            data.tiles[i, j].ShowHazardWarning();
        }

        return unitController;
    }

    public static ControllerUnit CreateUnitController(int i, int j, int[] mapSize, CCUnit unit, MetaManagerBattleScene meta)
    {
        if (unit == null) { return null; }

        // Missing localization strings are recorded even when the data is valid; invalid data logs
        // its reasons and produces no object.
        CCValidateReason errors = unit.ValidateData(meta.managerLocalization);
        meta.managerDebug.AddMissingLoc(errors.GetMissingStringsList());
        if (!errors.isValid) { ManagerDebug.RecordError(string.Format("Unit {1} has invalid data:\n{0}", errors.GetReasons(), unit.GetLocID())); return null; }

        Vector3 pos = GridLocation.GridSpaceToWorldSpace(i, j, j, mapSize);
        GameObject objClone = GameObject.Instantiate(Resources.Load("Prefabs/Unit")) as GameObject;
        objClone.transform.position = pos;
        objClone.transform.rotation = Quaternion.identity;
        ControllerUnit newController = objClone.GetComponent<ControllerUnit>();

        newController.unit = unit;
        newController.SetSprites(meta);
        newController.SetStats(meta);
        newController.spriteOutline.Clear();

        GameObject effect = unit.GetSpecialEffect();
        if (effect != null) {
            //Created on the parent unit, so it can be scaled with the unit
            GameObject specialEffect = GameObject.Instantiate(effect) as GameObject;
            specialEffect.transform.SetParent(objClone.transform, false);
            specialEffect.transform.position = objClone.transform.position;
        }
        
        // Scale is applied last, after the special effect is parented, so both grow together.
        objClone.transform.localScale = Vector3.one * unit.GetUnitScale();

        return newController;
    }

    public static CCUnit CreateUnitFromUnitData(int i, int j, CSUnitData unitData, bool enemy, bool isSummonedUnit, MetaManagerBattleScene data)
    {
        CCUnit unitCreated = new CCUnit(unitData.GetLocID(), i, j, enemy, ManagerDifficulty.GetCurrentDifficultyLevel(data.metaManagerAllScenes).difficultyLevel);
        // Hit points start at the unit's current maximum.
        unitCreated.hp = unitCreated.GetMaxHP().value;
        unitCreated.enemy = enemy;
        unitCreated.isSummonedUnit = isSummonedUnit;
        return unitCreated;
    }
}
