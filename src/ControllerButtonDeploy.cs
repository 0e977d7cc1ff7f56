/*
 * Holds the inspector references for a deploy button: its unit image, its button and its unit.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class ControllerButtonDeploy : MonoBehaviour
{
    public Image unitImage;
    public Button button;
    public CCUnit unit;
    MetaManagerBattleScene data;

}
