/*
 * Takes its scene meta manager through SetMeta, then StartScene spawns the intro prefab, plays a
 * sound and shows one random localized quote.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManagerChampionGameScreen : MonoBehaviour
{
    MetaManagerChampionScreen meta;
    public ControllerChampionMenu championMenu;
    public List<string> quoteLocIds;
    public TextMeshPro quoteText;

    public void SetMeta(MetaManagerChampionScreen _meta)
    {
        meta = _meta;
    }

    public void StartScene()
    {
        Instantiate(Resources.Load("Prefabs/SceneIntro") as GameObject);
        meta.managerSound.PlayMagic();
        // Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
        // picked.
        quoteText.text = meta.managerLocalization.GetString(quoteLocIds[Random.Range(0, quoteLocIds.Count)]);
    }
}
