/*
 * Battle UI steps: hiding the scene borders, waiting for input before closing the boss preview,
 * and showing a round title until its controller reports it has finished.
 */
using TMPro;
using UnityEngine;

public class ActionUI : MonoBehaviour
{
    public static bool RemoveSceneBorders(MetaManagerBattleScene data)
    {
        data.managerUI.controllerSceneBorders.HidePanel();
        return true;
    }
    
    public static bool ClearBossPanel(MetaManagerBattleScene data)
    {
        // The step waits frame by frame until a left click, Space or keypad Enter arrives that
        // frame; the main Return key is not checked.
        if (!Input.GetMouseButtonDown(0) && !Input.GetKeyDown(KeyCode.Space) && !Input.GetKeyDown(KeyCode.KeypadEnter)) {
            return false;
        }
        
        data.managerUI.GetBossPreview().ClosePanel();
        
        return true;
    }

    public static bool CreateRoundtitle(CCActionSequence actionSequence, MetaManagerBattleScene data)
    {
        switch (actionSequence.substep)
        {
            case 0:
                // valueString is a localization key and valueBool is passed straight to the title
                // controller.
                data.managerUI.controllerRoundTitle.SetRoundTitle(data.managerLocalization.GetString(actionSequence.valueString), actionSequence.valueBool, data);
                actionSequence.substep++;
                break;
            case 1:
                if (data.managerUI.controllerRoundTitle.IsFinished())
                {
                    actionSequence.substep++;
                }
                break;
            default:
                return true;
        }

        return false;
    }
}
