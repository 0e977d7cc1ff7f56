using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fast-forward button of a battle. Each press steps to the next speed and wraps back to the
/// first; the chosen step is kept in account data for the next battle. Outside a running battle
/// the speed is the first step.
/// </summary>
public class ControllerFastForward : MonoBehaviour
{
    public Button button;

    public TextMeshProUGUI text;

    /// <summary>
    /// Multiplier of every action speed, one per step.
    /// </summary>
    public int[] speeds = new int[] { 1, 2, 3 };

    /// <summary>
    /// Multiplier of the unit bounce animation, one per step.
    /// </summary>
    public float[] bounceSpeeds = new float[] { 1f, 1.5f, 2f };

    private int speedSetting;

    private MetaManagerBattleScene data;

    /// <summary>
    /// Called at the start of each battle; restores the step last chosen on the account.
    /// </summary>
    public void ShowButton(MetaManagerBattleScene _data)
    {
        data = _data;
        button.gameObject.SetActive(true);
        button.interactable = true;
        SetSpeed(data.managerSave.s.accountData.lastSpeedSetting);
    }

    public void HideButton()
    {
        button.gameObject.SetActive(false);
        SetSpeed(0);
    }

    /// <summary>
    /// Greys the button out and goes back to normal speed, so an ending battle or a boss death is
    /// never skipped through.
    /// </summary>
    public void DisableButton()
    {
        button.interactable = false;
        SetSpeed(0);
    }

    /// <summary>
    /// The button's click.
    /// </summary>
    public void ChangeSpeed()
    {
        SetSpeed((speedSetting + 1) % speeds.Length);
        data.managerSave.s.accountData.lastSpeedSetting = speedSetting;
        data.managerSound.PlayFastFoward(bounceSpeeds[speedSetting]);
    }

    public int GetSpeed()
    {
        return speeds[speedSetting];
    }

    public float GetBounceSpeed()
    {
        return bounceSpeeds[speedSetting];
    }

    private void SetSpeed(int setting)
    {
        speedSetting = setting;
        text.text = string.Format("x{0}", GetSpeed());
    }
}
