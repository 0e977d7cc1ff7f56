/*
 * Relays the settings menu: SetMeta stores the cross-scene manager and hides the menu, and
 * ShowMenu later opens the menu with that manager.
 */
using UnityEngine;

public class ManagerSettingsMenu : MonoBehaviour
{
	public ControllerSettingsMenu controllerSettingsMenu;

	private MetaManagerAllScenes meta;

	public void SetMeta(MetaManagerAllScenes _meta)
	{
		meta = _meta;
		controllerSettingsMenu.HideSettingsMenu();
	}

	public void ShowMenu()
	{
		controllerSettingsMenu.ShowSettingsMenu(meta);
	}
}
