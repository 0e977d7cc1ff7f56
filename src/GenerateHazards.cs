/*
 * Sets up a room hazard at battle start: the hazard panel is hidden first, then, for a Battle
 * entity with potential hazards and a champion that allows them, one hazard not yet encountered in
 * this run is picked at random. The chosen hazard fills the panel, creates the environment
 * controller, spreads its tile effects over the grid and is stored in data.hazard. Any early
 * return leaves the panel hidden and data.hazard unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerateHazards : MonoBehaviour
{
    public static void CreateHazards(MetaManagerBattleScene data)
    {
        data.managerUI.controllerHazardRoom.HidePanel();

        //Create 
        CSMapEntity entity = data.managerAreas.GetCurrentEntity().GetEntityData();
        if (entity.potentialHazards == null) { return; }
        if (entity.potentialHazards.Count == 0) { return; }
        if (entity.type != CSMapEntity.Type.Battle) { return; }

        // The tutorial check comes before the random draw, so a skipped room makes no call to the
        // random manager.
        if (ManagerBoardInfo.GetChampionUnit(data).unit.GetPreventHazardsAndBonusObjectives()) {
            Debug.Log(string.Format("[<color=purple>TUTORIAL</color>] Skipping hazards due to tutorial hero"));
            return;
        }

        CSHazardRoom chosenHazard = ChooseHazard(entity, data);
        if (chosenHazard == null) { return; }

        //Panel
        data.managerUI.controllerHazardRoom.SetPanel(chosenHazard, data);

        //Global Effect
        data.managerBattleSceneActions.CreateEnvironementController(chosenHazard);

        //Tile Effect
        ChangeTiles(chosenHazard, data);

        data.hazard = chosenHazard;
    }

    private static CSHazardRoom ChooseHazard(CSMapEntity entity, MetaManagerBattleScene data)
    {
        //Check Lists
        List<CSHazardRoom> possibleHazards = new List<CSHazardRoom>();
        // Null entries and hazards whose locID is already in the run's encountered list are left
        // out; if none remain, no hazard is chosen.
        foreach (CSHazardRoom hazard in entity.potentialHazards) {
            if (hazard == null) { continue; }
            if (data.managerSave.s.runData.hazardsEncountered.Contains(hazard.locID)) {
                continue;
            }
            possibleHazards.Add(hazard);
        }

        if (possibleHazards.Count == 0) { return null; }

        int selected = data.managerRandom.Range(0, possibleHazards.Count);
        CSHazardRoom chosenHazard = possibleHazards[selected];

        Debug.Log(string.Format("[<color=purple>ROOM</color>] Hazard Chosen: {0} (considered {1} options)", chosenHazard.locID, possibleHazards.Count));

        return chosenHazard;
    }
    private static void ChangeTiles(CSHazardRoom hazard, MetaManagerBattleScene data)
    {
        if (hazard.tileEffects == null) { return; }
        if (hazard.tileEffects.Count == 0) {  return; }

        // For each tile effect the valid tiles are shuffled and the first numberOfTile get the
        // effect and a hazard warning; asking for 3 when only 2 tiles are valid places it on both.
        foreach (TileEffectCreation tileEffect in hazard.tileEffects) {
            List<ControllerTile> validTiles = GetValidTiles(tileEffect, data);
            data.managerRandom.ShuffleList(validTiles);

            for (int i = 0; i < tileEffect.numberOfTile; i++) {
                if (i >= validTiles.Count) { break; }
                validTiles[i].AddTileEffect(tileEffect.tileEffect);
                validTiles[i].ShowHazardWarning();
            }

        }
    }
    private static List<ControllerTile> GetValidTiles(TileEffectCreation tileEffect, MetaManagerBattleScene data)
    {
        // Scans the whole grid: tiles that already carry an effect are skipped, occupied tiles are
        // skipped when the effect needs an empty tile, and the rest must match the restriction.
        List<ControllerTile> validTiles = new List<ControllerTile>();
        ControllerTile[,] tiles = data.tiles;
        int xUpperBounds = tiles.GetUpperBound(0);
        int yUpperBounds = tiles.GetUpperBound(1);

        for (int i = tiles.GetLowerBound(0); i <= xUpperBounds; i++)
        {
            for (int j = tiles.GetLowerBound(1); j <= yUpperBounds; j++)
            {
                ControllerTile tile = tiles[i, j];

                //check effects
                if (tile.GetTileEffect() != null) { continue; }

                //check unit
                if (tile.unitController != null && tileEffect.tileMustBeEmpty) { continue; }

                //restriction
                switch (tileEffect.tileRestriction) {
                    // A continue inside a case moves on to the next tile; a restriction with no
                    // case here logs an error and adds no tile.
                    case TileEffectCreation.TileRestriction.AnyDeployArea:
                        if (!tile.IsFriendlyDeployArea() && !tile.IsEnemyDeployArea()) { continue; }
                        validTiles.Add(tile);
                        break;
                    case TileEffectCreation.TileRestriction.EnemyDeployArea:
                        if (!tile.IsEnemyDeployArea()) { continue; }
                        validTiles.Add(tile);
                        break;
                    case TileEffectCreation.TileRestriction.AlliedDeployArea:
                        if (!tile.IsFriendlyDeployArea()) { continue; }
                        validTiles.Add(tile);
                        break;
                    default:
                        ManagerDebug.RecordError(string.Format("{0} hasn't been integrated!", tileEffect.tileRestriction));
                        break;
                }
            }
        }
        return validTiles;
    }
}
