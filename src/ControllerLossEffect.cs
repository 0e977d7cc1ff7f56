using UnityEngine;

/// <summary>
/// A burst that grows out of the champion when it dies.
/// </summary>
public class ControllerLossEffect : MonoBehaviour
{
    public GameObject effectObj;

    public float effectScale = 10f;

    public float effectTime = 1f;

    public void TriggerLossEffect(ControllerUnit unit)
    {
        effectObj.SetActive(true);
        effectObj.transform.position = unit.transform.position;
        effectObj.transform.localScale = Vector3.zero;
        LeanTween.scale(effectObj, Vector3.one * effectScale, effectTime).setEaseOutQuint();
    }
}
