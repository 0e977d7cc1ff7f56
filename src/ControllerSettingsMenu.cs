/*
 * Fills the settings menu from the saved account data and writes each control change back into
 * that data and the sound manager. ShowSettingsMenu must run first to set meta, and each change
 * handler does nothing until it has. The resolution list is built once and ends with a "---"
 * placeholder, which is selected without changing the resolution. audibleToggles keeps clicks
 * silent until the menu has finished filling its values.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable Unity.PerformanceCriticalCodeInvocation
public class ControllerSettingsMenu : MonoBehaviour
{
    public GameObject settingsMenuObj;
    public ControllerSlider musicVolumeSlider;
    public ControllerSlider effectsVolumeSlider;
    public ControllerToggle screenShakeToggle;
    public ControllerToggle secretsToggle;
    public ControllerToggle fullscreenToggle;
    public ControllerToggle alwaysShowDamageToggle;
	public ControllerToggle skipBattleBannersToggle;
    public ControllerToggle unitBounceToggle;
    public TextMeshProUGUI accountAndVersionNumber;
    public ControllerDropDown resolutionDropDown;

	private MetaManagerAllScenes meta;
    private List<Resolution> resolutions;
    private bool resolutionsSet;
	/// <summary>
	/// Set just before the dropdown value is assigned, so the next SetResolution call is skipped
	/// once.
	/// </summary>
	private bool surpressResolutionChange;
    /// <summary>
    /// Off while values are filled in, so toggle handlers that fire when isOn is set do not play
    /// clicks.
    /// </summary>
    private bool audibleToggles;

    private void Update() 
    {
	    // Escape closes the menu only while it is open.
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
		    if (settingsMenuObj.activeSelf)
		    {
			    HideSettingsMenu();
		    }
	    }
    }
    
    public void ShowSettingsMenu(MetaManagerAllScenes _metaManagerAllScenes)
    {
        meta = _metaManagerAllScenes;
        SetCurrentValues();

        meta.managerSound.PlayClick();

        settingsMenuObj.SetActive(true);

        //CHECK FOR RESOLUTIONS -- triggers ChangeResolution so have to do a check to bypass changing resolution
        SetResolutions();

        string fullGameVersionString = meta.GetGameVersion();
        string accountNumberString = "";
		
        if (meta.managerSave.s != null && meta.managerSave.s.accountData != null)
        {
			accountNumberString = meta.managerSave.s.accountData.accountNumber.ToString();
		}
		
        accountAndVersionNumber.text = string.Format("{0} - {1}", fullGameVersionString, accountNumberString);

        audibleToggles = true;
    }

    public void HideSettingsMenu()
    {
        settingsMenuObj.SetActive(false);
        if(meta != null)
            meta.managerSound.PlayClick();

        audibleToggles = false;
    }

    /// <summary>
    /// Runs once per instance. It keeps only resolutions wider than 1000 pixels and drops duplicate
    /// width and height pairs, such as the same size at different refresh rates. Entries in
    /// resolutions line up with the dropdown indices.
    /// </summary>
    private void SetResolutions()
    {
        if (resolutionsSet == true)
            return;

        resolutionsSet = true;

        resolutions = new List<Resolution>();

        resolutionDropDown.dropdown.ClearOptions();

        var options = new List<string>();

        foreach (var resolution in Screen.resolutions)
        {
            if (resolution.width > 1000)
            {
                var resolutionText = resolution.width + " x " + resolution.height;

                if (options.Contains(resolutionText) == false)
                {
                    options.Add(resolutionText);
                    resolutions.Add(resolution);
                }
            }
        }

        options.Add("---");

        surpressResolutionChange = true;
        resolutionDropDown.dropdown.AddOptions(options);

        // Selects the "---" placeholder. Its index equals resolutions.Count, so SetResolution
        // would also reject it as out of range.
        resolutionDropDown.dropdown.value = options.Count - 1;
        resolutionDropDown.dropdown.RefreshShownValue();
    }

    private void SetCurrentValues()
    {
        musicVolumeSlider.slider.value = meta.managerSave.s.accountData.musicVolume;
        musicVolumeSlider.SetPercent();

        effectsVolumeSlider.slider.value = meta.managerSave.s.accountData.sfxVolume;
        effectsVolumeSlider.SetPercent();

        screenShakeToggle.toggle.isOn = meta.managerSave.s.accountData.screenShake;

        secretsToggle.toggle.isOn = meta.managerSave.s.accountData.secrets;

        alwaysShowDamageToggle.toggle.isOn = meta.managerSave.s.accountData.alwasyShowDamage;
		
		skipBattleBannersToggle.toggle.isOn = meta.managerSave.s.accountData.skipPhaseBanners;

        unitBounceToggle.toggle.isOn = meta.managerSave.s.accountData.disableUnitBounce;

        // Called directly so that the saved volumes reach the sound manager even if the slider
        // callbacks do not fire.
        ChangeMusicVolume(musicVolumeSlider.slider);
        ChangeEffectsVolume(effectsVolumeSlider.slider);

        fullscreenToggle.toggle.isOn = Screen.fullScreen;
    }

    public void ChangeMusicVolume(Slider slider)
    {
        if (meta == null)
            return;

        meta.managerSave.s.accountData.musicVolume = slider.value;
        meta.managerSound.ChangeMaxMusicVolume(slider.value);
    }

    public void ChangeEffectsVolume(Slider slider)
    {
        if (meta == null)
            return;

        meta.managerSave.s.accountData.sfxVolume = slider.value;
        meta.managerSound.ChangeMaxSFXVolume(slider.value);
    }

    public void ChangeScreenShake()
    {
        if (meta == null)
            return;

        meta.managerSave.s.accountData.screenShake = screenShakeToggle.toggle.isOn;

        ToggleClick();
    }

    public void ChangeUnitBounce()
    {
        if (meta == null)
            return;

        meta.managerSave.s.accountData.disableUnitBounce = unitBounceToggle.toggle.isOn;

        ToggleClick();
    }


    public void ChangeSecrets()
    {
        if (meta == null)
            return;

        meta.managerSave.s.accountData.secrets = secretsToggle.toggle.isOn;

        ToggleClick();
    }

    public void AlwaysShowDamage()
    {
        if (meta == null)
            return;

        meta.managerSave.s.accountData.alwasyShowDamage = alwaysShowDamageToggle.toggle.isOn;

        if (FindObjectOfType<ManagerUI>() != null)
            FindObjectOfType<ManagerUI>().ShowDamage(alwaysShowDamageToggle.toggle.isOn);

        ToggleClick();
    }
	
	public void SkipBattleBanners()
	{
		if (meta == null)
			return;
		
		meta.managerSave.s.accountData.skipPhaseBanners = skipBattleBannersToggle.toggle.isOn;
		
		ToggleClick();
	}

    public void SetFullScreen(bool isFullScreen)
    {
        Screen.fullScreen = isFullScreen;
        ToggleClick();
    }

    public void SetResolution(int resolutionIndex)
    {
        if (surpressResolutionChange == true)
        {
            Debug.Log("Surpressing change resolution");
			surpressResolutionChange = false;
            return;
        }

        // Covers the "---" placeholder and any index outside the list.
        if (resolutionIndex >= resolutions.Count || resolutionIndex < 0)
        {
            Debug.Log("Resolution index oustide range");
            return;
        }

        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);

        ToggleClick();
    }

    private void ToggleClick()
    {
        if (meta != null && audibleToggles)
            meta.managerSound.PlayClick();
    }
}
