/*
 * Unity asset describing one step of an action sequence. The type enum picks the kind of step, and
 * the other fields carry an optional prefab, three general-purpose values, projectile visuals (one
 * sprite or a frame list, line, trail, particle and light colors) and sound settings. The class
 * holds data only and defines no behavior.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewAction", menuName = "Custom/Action", order = 100)]
public class CSAction : ScriptableObject
{
    /// <summary>
    /// Unity stores enum fields in assets by their integer value, and these members take implicit
    /// values by position, so inserting or reordering members changes which step existing assets
    /// point to; add new members at the end.
    /// </summary>
    public enum Type
    {
        MoveToActor_Jump,
        MoveToHomeTile,
        ChangeHomeTile,
        ProjectileLinear,
        CreateAnimationAtTargetActor,
        CreateAnimationAtActor,
        TargetTakesAttackDamage,
        RestoreFriendlyManaFull,
        RestoreEnemyManaFull,
        Wait,
        WinChangeScene,
        CreateAnimationAOE,
        CreateAnimationAtTargetTile,
        Summon,
        TeleportToTarget,
        ProjectileArc,
        RemoveTargetActors,
        ReturnFromIce,
        SlideAwayFromAttacker,
        ShowAttackRange,
        ShowAttackRangeAOE,
        RevealFogOfWar,
        InteractWithTileOnMap,
        PlaySound,
        TargetsTakeHealing,
        PlayMusic,
        SpawnRewards,
        ShowNextRoomButtons,
        RemoveAllSummonedUnits,
        ProjectileSin,
        ApplyStatusEffect,
        SpawnOutro,
        ReplaceUnitWithLeveledUpVersion,
        LevelUpEffect,
        MoveToActor_Walk,
        SpawnItem,
        OpenDialoguePanel,
        ShowDialogue,
        CloseDialoguePanel,
        MoveToObjectOfInterest,
        TriggerObjectOfInterest,
        RemoveActingActor,
        ChangeSpeaker,
        LoseBattleEffect,
        UnlockNewUnit,
        RemoveSceneBorders,
        ImpactTarget,
        MoveTargetToHomeTile,
        CallUnitAttackAI,
        DecreaseTurnTimer,
        OpenSpellUnlockPanel,
        DrawLineBetweenActorAndTarget,
        TeleportInFrontOfTarget,
        TeleporToHomeTile,
        ReviveAllFriendlyDeadUnits,
        GiveUnitsXP,
        ClearBossPanel,
        TransformTargetUnit,
        RemoveExpiredTileEffects,
        ProjectileReverse,
        RoundTitle,
        CompressActor,
        RemoveBossDeathEffect,
        CreateAnimationAtTargetAndWaitForCompletion,
        ShowTutorial,
        DissapearTarget,
        CreateAnimationGlobal
    }

    public Type type;

    public GameObject animationObj;
    /// <summary>
    /// valueFloat, valueInt and valueBool are general slots; this class gives them no meaning of
    /// its own.
    /// </summary>
    public float valueFloat;
    public int valueInt;
    public bool valueBool;

    [Header("PROJECTILE")]
    public Sprite projectileSprite;
    public bool animateProjectile;
    public List<Sprite> projectileSprites;

    public Color lineRendererColor;

    public bool useTrail;
    public Color trailColor;

    public bool useParticles;
    public Color particleColor;

    public bool useLight;
    public Color lightColor;

    public ControllerProjectile.SpriteType spriteType;

    [Header("SOUND")]
    public AudioClip clip;
    public float valueSpeed = 15;
    public float volume = 1;
    public float pitchMin = 1;
    public float pitchMax = 1;
}
