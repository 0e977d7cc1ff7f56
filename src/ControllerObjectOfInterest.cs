// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerObjectOfInterest : MonoBehaviour
{
	public int idNumber;
	public bool removeIfRoomIsRevisited;
	public void TriggerObject(CCActionSequence actionSequence, MetaManagerBattleScene data) { }
}
