/*
 * Drives one door button that leads to the next room. ShowButton stores the battle-scene managers
 * and picks a map entity for the door. It starts at an offset taken from the current room's random
 * seed and skips entities that fail world requirements or were already visited. It then marks the
 * button as showable only if a destination room exists. Update reveals the button once it is
 * showable and valid and no queued actions are running, and tints it each frame by validity.
 * ChangeRoom checks validity again, writes the chosen entity into the destination room and moves
 * to the next scene.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ControllerButtonNextRoom : MonoBehaviour
{
    public GameObject buttonObj;
    public Direction direction;
    public Button button;
    public Image image;
    public TextMeshProUGUI text;
    public SpriteRenderer door;
    public Sprite doorOpen;
    public Sprite doorClosed;
    public SpriteOutline spriteOutline;
    Room roomThatButtonLeadsTo;
    CCMapEntity mapEntity;
    MetaManagerBattleScene meta;
    CSMapEntity mapEntityData;
    /// <summary>
    /// Set only by ShowButton when a destination room exists; until then Update never reveals the
    /// button.
    /// </summary>
    public bool buttonCanBeShown;
    /// <summary>
    /// Latches true on the first reveal so ShowButtonPart2 runs once; it also gates the per-frame
    /// tinting.
    /// </summary>
    public bool buttonIsShown;
    bool primaryDoor;

    // Hide door and button
    public void HideButton()
    {
        buttonObj.SetActive(false);
        door.gameObject.SetActive(false);
    }

    // Show closed door
    public void ShowDoor()
    {
        door.gameObject.SetActive(true);
        door.sprite = doorClosed;
    }

    public enum Direction
    {
        North, East, West
    }

    private void Update()
    {
        // If action queue is empty and not started yet, animate map button
        if (buttonCanBeShown && ValidateButton(meta).isValid && buttonIsShown == false && FindObjectOfType<ManagerActionQueue>().ActionsAreRunning() == false)
        {
            buttonIsShown = true;
            ShowButtonPart2();
        }
        // Color button red if invalid
        if (buttonIsShown && ValidateButton(meta).isValid)
        {
            image.color = Color.white;
        }
        if (buttonIsShown && ValidateButton(meta).isValid == false)
        {
            image.color = Color.red;
        }
    }

    /// <summary>
    /// Fails with the localization key NeedAtLeast1Character when the party is empty, and fails
    /// with no reason while the dialogue panel is open. ChangeRoom shows rising text only when a
    /// reason exists, so a click while the panel is open does nothing visible.
    /// </summary>
    CCValidateReason ValidateButton(MetaManagerBattleScene meta)
    {
        CCValidateReason valid = new CCValidateReason();
        if (meta.managerResources.GetNumberOfPartyMembers(meta) <= 0)
        {
            valid.isValid = false;
            valid.AddReason("NeedAtLeast1Character");
           return valid;
        }
        if (meta.managerUI.controllerDialogue.PanelIsOpen())
        {
            valid.isValid = false;
            return valid;
        }
        valid.isValid = true;
        return valid;
    }

    public void ShowButton(SerializableDoorOption doorOption, bool _primaryDoor, MetaManagerBattleScene _meta)
    {
        meta = _meta;
        primaryDoor = _primaryDoor;
        mapEntity = ChooseNextRoom(doorOption, meta); // This chooses one entity randomly, with priority being given to entities that are uncompleted
        mapEntityData = mapEntity.GetEntityData();

        // The destination is normally the next room, but when the party stands in an Inn it is the
        // current dungeon room instead.
        roomThatButtonLeadsTo = meta.managerAreas.GetNextRoom();
        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Inn)
        {
            roomThatButtonLeadsTo = meta.managerAreas.GetCurrentDungeonRoom();
        }
        if (roomThatButtonLeadsTo == null) { return; }  // Dont show buttons if there isnt a valid entity
        buttonCanBeShown = true;
    }

    public void ShowButtonPart2()
    {
        buttonObj.SetActive(true);
        // Only the door flagged as primary plays the magic sound.
        if (primaryDoor)
        {
            meta.managerSound.PlayMagic();
        }
        door.sprite = doorOpen;
        image.sprite = meta.managerUI.GetSprite(mapEntityData.GetSpriteType());
        // From an Inn the icon is always the Enemy sprite, replacing the entity's own sprite set
        // just above.
        if (meta.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Inn)
        {
            image.sprite = meta.managerUI.GetSprite(CSMapEntity.SpriteType.Enemy);
        }
        if (spriteOutline != null)
        {
            if (mapEntityData.type != CSMapEntity.Type.Battle)
            {
                spriteOutline.color = Color.red; // Make button red for non-battles
            }
            else
            {
                spriteOutline.color = Color.red;
            }
            spriteOutline.Regenerate();
        }
    }

    // Choose RNG
    CCMapEntity ChooseNextRoom(SerializableDoorOption doorOption, MetaManagerBattleScene meta)
    {
        int roomSeed = meta.managerAreas.GetCurrentEntity().GetRandSeed(); 
        CCMapEntity chosenMapEntity = null;

        for (int x = 0; x < doorOption.mapEntities.Count; x++)
        {
            // Example: with seed 7 and 3 entities, x = 0, 1, 2 gives indexes 1, 2, 0, so each
            // entity is tried once in a seed-dependent order.
            int indexToUse = (roomSeed + x) % doorOption.mapEntities.Count;
            CCMapEntity possibleMapEntity = doorOption.mapEntities[indexToUse];
            CCValidateReason entityValidation = ValidateWorldRequirements.Validate(possibleMapEntity.GetEntityData().requirements, meta.metaManagerAllScenes);
            // Requirement reasons collected first are kept, and the visited check only adds to
            // them.
            entityValidation = CheckIfRoomWasAlreadyVisited(entityValidation, possibleMapEntity.GetEntityData(), meta);
            
            if (entityValidation.isValid == false)
            {
                Debug.Log(string.Format("[<color=orange>ROOM BUTTONS</color>] Skipping room {1} because:\n{0}", entityValidation.GetReasons(), possibleMapEntity.dataID));
                continue;
            }

            Debug.Log(string.Format("[<color=orange>ROOM BUTTONS</color>] Door option chosen as {4}: {0} + {1} % {2} = {3}", roomSeed, x, doorOption.mapEntities.Count, indexToUse, possibleMapEntity.GetEntityData().dataID));
            chosenMapEntity = possibleMapEntity;
            break;
        }
        if (chosenMapEntity == null)
        {
            // The fallback uses the next room's area number and 0 as its last argument, and it
            // skips both checks.
            chosenMapEntity = new CCMapEntity(meta.managerAreas.GetAreaOfNextRoom().defaultRoom, meta.managerAreas.GetNextRoom().roomEntity.areaNumber, 0);
        }
        return chosenMapEntity;
    }

    /// <summary>
    /// Adds to the incoming validation and never makes an invalid result valid. Rooms seen from an
    /// Inn are never filtered, and only Battle and DialogueRoom entities are checked. A match with
    /// the current entity is rejected even when canBeRepeated is true.
    /// </summary>
    CCValidateReason CheckIfRoomWasAlreadyVisited(CCValidateReason dataValidation, CSMapEntity mapEntity, MetaManagerBattleScene data)
    {
        if(data.managerAreas.GetCurrentEntity().entityType == CSMapEntity.Type.Inn)
        {
            return dataValidation;
        }
        if (mapEntity.type != CSMapEntity.Type.Battle && mapEntity.type != CSMapEntity.Type.DialogueRoom)
        {
            return dataValidation;    // Only check to show repeated rooms for rooms with enemies
        }
        // Check current entity
        if (mapEntity == data.managerAreas.GetCurrentEntity().GetEntityData())
        {
            dataValidation.isValid = false;
            dataValidation.AddReason(string.Format("<color=red> - </color> Room was already visited!"));
            return dataValidation;
        }

        // Check entity history
        foreach (CCMapEntity e in data.managerSave.s.runData.visitedRooms)
        {
            if (e.GetEntityData() == mapEntity && mapEntity.canBeRepeated == false)
            {
                dataValidation.isValid = false;
                dataValidation.AddReason(string.Format("<color=red> - </color> Room was already visited!"));
            }
        }
        return dataValidation;
    }

    public void ChangeRoom()
    {
        CCValidateReason valid = ValidateButton(meta);
        if (valid.isValid == false)
        {
            if (valid.GetReasons().Length > 0)
            {
                // Only the first reason is localized and shown as bad-condition rising text at the
                // button.
                meta.managerBattleSceneActions.SpawnRisingTextString(transform.position, meta.managerLocalization.GetString(valid.GetReasonList()[0]), ManagerBattleSceneActions.HoverTextCondition.Bad);
            }
            return;
        }
        // Stores the chosen entity on the destination room object before the scene change.
        roomThatButtonLeadsTo.roomEntity = mapEntity;
        FindObjectOfType<MetaManagerBattleScene>().managerSound.PlayClick();
        FindObjectOfType<ManagerBattleSceneActions>().MoveToNextScene(ManagerBattleSceneActions.NextScene.Other);
    }
}
