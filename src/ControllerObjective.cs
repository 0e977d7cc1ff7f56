using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One objective line: its data and the widgets that show it. ControllerObjectives fills it,
/// ManagerBonusObjectives colours it and ControllerRoundTitle reveals it after a win.
/// </summary>
public class ControllerObjective : MonoBehaviour
{
    public CSBonusObjective bonusObjective;

    public TextMeshProUGUI objectiveDescription;

    public TextMeshProUGUI goldAmount;

    public Image image;

    public Image backgroundImage;

    public ParticleSystem particleSystemGood;

    public ParticleSystem particleSystemBad;
}
