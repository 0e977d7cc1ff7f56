/*
 * Asset describing one room on the map: its icon kind, room type, enemy group, loot table, scene
 * objects, music, entry requirements, fog override, possible hazards, objectives and dialogue. The
 * type field alone drives the two queries that tell callers whether the room sells things or holds
 * a battle. spriteType is set separately and is only returned as it is. RoomDialogueData entries
 * describe who speaks each room dialogue and how it is colored.
 */
using System.Collections.Generic;
using UnityEngine;

#region Main Script

[CreateAssetMenu(fileName = "NewMapEntity", menuName = "Custom/Map Entity", order = 200)]
public class CSMapEntity : ScriptableObject
{
    #region Variables
    public string dataID;
    public string debugAreaLabel;
    /// <summary>
    /// Kept apart from type, so a room's icon can differ from its behaviour; PotionShop and
    /// ShopAbaddon have no matching Type value.
    /// </summary>
    public SpriteType spriteType;
    public bool isBossBattle;
    public bool canBeRepeated;
    public bool showAreaTitle;
    public bool noRefresh;
    public CSEnemyGroup enemyGroup;
    public Type type;
    public CSLootTable lootTable;
    public GameObject sceneObjects;
    public string roomNameLocID;
    public string tutorialID;
    [Header("MUSIC")]
    public CSMusicPack musicPack;

    [Header("ROOM REQUIREMENTS")]
    public CCWorldRequirements requirements;
  
    [Header("FOG")]
    public bool overrideFogColor;
    public Color fogOverrideColor;
    [Header("HAZARDS")]
    public List<CSHazardRoom> potentialHazards;
    [Header("OBJECTIVES")]
    public CSBonusObjective mainObjective;
    public List<CSBonusObjective> bonusObjectives;
    public bool ignoreTimeLimit;
    public bool addDamageToEnemyHeroToScore;
    public bool noReset;

    public bool useDefeatAbaddonPanel;
    public bool checkReachingAbaddonSteamAchievements;

    public CSUnitData abaddonUnit;

    [Header("DIALOGUE")]
    public List<RoomDialogueData> roomDialogueDatas = new List<RoomDialogueData>();
    #endregion

    #region Getters
    public SpriteType GetSpriteType()
    {
        return spriteType;
    }
    #endregion

    public enum SpriteType
    {
        Enemy,
        Boss,
        Shop,
        ItemRoom,
        Campfire,
        Other,
        PotionShop,
        ShopAbaddon,
    }

    /// <summary>
    /// Unity stores enum fields by their integer value, so new values belong at the end; reordering
    /// would change the type of existing rooms.
    /// </summary>
    public enum Type
    {
        Store,
        Battle,
        Inn,
        Empty,
        ItemRoom,
        DialogueRoom,
        Campfire,
        SpellRoom,
    }

    /// <summary>
    /// True for Store, Inn and Campfire only; ItemRoom, SpellRoom and the other types return false.
    /// </summary>
    public bool ThingsCanBePurchased()
    {
        if(type == Type.Store || type == Type.Inn || type == Type.Campfire)
        {
            return true;
        }
        return false;
    }

    public bool IsBattleScene()
    {
        if(type == Type.Battle)
        {
            return true;
        }
        return false;
    }

}

#endregion

#region Helper Scripts


[System.Serializable]
public class RoomDialogueData
{
    [Header("USE PARTY MEMBER")]
    public bool useRandomPartyMember;

    [Header("USE NPC")]
    public Sprite dialogueSprite;
    public string speakerLocID;
    public float speakerVoiceFreq;

    [Header("DIALOGUE")]
    public DialogueData dialogueData;
    public List<CSUnitData> possibleSpeakers = new List<CSUnitData>();
    /// <summary>
    /// Defaults to white; without the initializer a Color field would be fully transparent black.
    /// </summary>
    public Color dialogueColor = Color.white;
}
#endregion
