/*
 * Static front for the in-game pause and result popups, backed by the first instance to wake.
 * ShowPause, ShowResults and Hide switch the pause, win, lose and blur objects together, and
 * DisablePopupButton hides one button type across all three menus. Pausing sets Time.timeScale to
 * 0 and pauses audio; resuming and destroying the controller set it back to 1.
 */
using UnityEngine;

public class UIPopupController : MonoBehaviour {
	public GameObject blur;
    public GameObject pauseButton;
    public GameObject pauseMenu;
    public GameObject resultsWinMenu;
    public GameObject resultsLoseMenu;
    public GameObject controlSettings;

    /// <summary>
    /// Only the first instance is kept. The show and hide calls do nothing while it is null, but
    /// DisablePopupButton and ControlSwitch need an instance to exist.
    /// </summary>
    private static UIPopupController s_instance = null;

    void Awake()
    {
        if (null == s_instance)
            s_instance = this;
    }

    void OnDestroy()
    {
        if (s_instance == this)
            s_instance = null;
        // Restores normal time so a scene left while paused does not leave time stopped.
        Time.timeScale = 1f;
    }

    public static void ShowPause()
    {
        if (null != s_instance)
        {
            s_instance.resultsWinMenu.SetActive(false);
            s_instance.resultsLoseMenu.SetActive(false);
            s_instance.pauseButton.SetActive(false);
            s_instance.pauseMenu.SetActive(true);
			s_instance.blur.SetActive(true);
			
			// In standalone builds the City button is hidden in each menu.
			if(GameController.isStandAlone()) {
				UIPopupController.DisablePopupButton(PopupButtonType.City);
			}
        }
    }

    public static void ShowResults(bool win = true)
    {
        if (null != s_instance)
        {
            s_instance.pauseButton.SetActive(false);
            s_instance.pauseMenu.SetActive(false);
            s_instance.resultsWinMenu.SetActive(win);
            s_instance.resultsLoseMenu.SetActive(!win);

			if(GameController.isStandAlone()) {
				// Runs after the win and lose menus have been set, so the visibility it records
				// and restores is the new one.
				DisablePopupButton(PopupButtonType.City);
			}

			s_instance.blur.SetActive(true);
        }
    }

 
    public static void Hide()
    {
        if (null != s_instance)
        {
             s_instance.pauseMenu.SetActive(false);
            s_instance.resultsWinMenu.SetActive(false);
            s_instance.resultsLoseMenu.SetActive(false);
            s_instance.pauseButton.SetActive(true);
			s_instance.blur.SetActive(false);
        }
    }

    public static void DisablePopupButton(PopupButtonType type)
    {
        // hack to enable inactive players
        bool activePause = s_instance.pauseMenu.activeInHierarchy;
        bool activeWin = s_instance.resultsWinMenu.activeInHierarchy;
        bool activeLose = s_instance.resultsLoseMenu.activeInHierarchy;
        // GetComponentInChildren skips inactive objects by default, so the menus are switched on
        // briefly to find their button groups and then returned to their recorded state.
        s_instance.pauseMenu.SetActive(true);
        s_instance.resultsWinMenu.SetActive(true);
        s_instance.resultsLoseMenu.SetActive(true);
        // get components
        UIPopupButtonGroup pauseGroup = s_instance.pauseMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup winGroup = s_instance.resultsWinMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup loseGroup = s_instance.resultsLoseMenu.GetComponentInChildren<UIPopupButtonGroup>();
        if (pauseGroup)
            pauseGroup.Hide(type);
        if (winGroup)
            winGroup.Hide(type);
        if (loseGroup)
            loseGroup.Hide(type);
        // restore player visibility
        s_instance.pauseMenu.SetActive(activePause);
        s_instance.resultsWinMenu.SetActive(activeWin);
        s_instance.resultsLoseMenu.SetActive(activeLose);
    }

    private void OnClickPause() 
    { 
        ShowPause();  
        SingletonBehaviour<AudioManager>.instance.Pause();
        // Stops scaled-time gameplay until OnClickResume sets the scale back to 1.
        Time.timeScale = 0f;
    }
    
    private void OnClickResume() 
    { 
        Hide(); 
        SingletonBehaviour<AudioManager>.instance.Resume();
        Time.timeScale = 1f;
    }

    public static GameObject ControlSwitch()
    {
        // Hands out the control settings object of the current instance.
        return s_instance.controlSettings;
    }
}
