/*
 * Shows the pause menu's control tutorial images for the current minigame. Awake finds the
 * MinigameController and subscribes to UpdateTutorialView, and each broadcast runs
 * UpdatePauseMenuView. That method picks four sprite names from the controller's job type, and
 * some job types override the incoming control state. It writes those names into the child sprites
 * of the touch, accelerometer, info and bonus panels. It then chooses which panels are visible and
 * where they sit, using ShowPauseMenuTutorials for the shared info and bonus layout.
 */
using UnityEngine;

public class ShowPauseMenuImage : MonoBehaviour {

    public GameObject touchTutorial;
    public GameObject accelTutorial;
    public GameObject info;
    public GameObject bonus;
    public GameObject controlButton;

    /// <summary>
    /// Found once in Awake and read on every update to choose images by job type.
    /// </summary>
    private MinigameController m_gameController;

    private void Awake()
    {
        m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
        // Each UpdateTutorialView broadcast carrying a ControlState refreshes the pause menu
        // images and layout.
        Messenger<ControlState>.AddListener("UpdateTutorialView", UpdatePauseMenuView);
    }

    private void OnDestroy()
    {
        // Unsubscribing here keeps later broadcasts from reaching a destroyed component.
        Messenger<ControlState>.RemoveListener("UpdateTutorialView", UpdatePauseMenuView);
    }

    private void UpdatePauseMenuView(ControlState _state)
    {
        // Every name starts empty, so a job type missing from the switch leaves all four empty and
        // falls into the touch-only layout below.
        string _accelImage = string.Empty;
        string _touchImage = string.Empty;
        string _bonusImage = string.Empty;
        string _infoImage = string.Empty;

        
        switch (m_gameController.type)
        {
            case JobType.Airport:
                _accelImage = "airplaneTurnPause";
                _touchImage = "airplaneTurnPauseALT";
                _bonusImage = "airplaneBox";
                _infoImage = "airplaneBoost";
                break;
            case JobType.CoastGuard:
                // CoastGuard, Fire, Racer and Raid ignore the incoming state and always use
                // defaultControl.
                _state = ControlState.defaultControl;
                _accelImage = "coastguardBoat";
                _touchImage = "coastguardMinifig";
                _bonusImage = "coastguardMinifig";
                _infoImage = "coastguardFuel";
                break;
            case JobType.Emergency:
                _accelImage = "emergencyTurnPause";
                _touchImage = "emergencyTurnPauseALT";
                _bonusImage = string.Empty;
                _infoImage = "emergencyBoost";
                break;
            case JobType.Fire:
                _state = ControlState.defaultControl;
                _accelImage = string.Empty;
                _touchImage = "firefightingDrag";
                _bonusImage = string.Empty;
                _infoImage = string.Empty;
                break;
            case JobType.Police:
                _accelImage = "policeTurnPause";
                _touchImage = "policeTurnPauseALT";
                _bonusImage = string.Empty;
                _infoImage = "policeBoost";
                break;
            case JobType.Racer:
                _state = ControlState.defaultControl;
                _accelImage = string.Empty;
                _touchImage = "racerMove";
                _bonusImage = string.Empty;
                _infoImage = string.Empty;
                break;
            case JobType.Raid:
                _state = ControlState.defaultControl;
                _accelImage = string.Empty;
                _touchImage = "theifRaidRun";
                _bonusImage = string.Empty;
                _infoImage = "theifRaidJump";
                break;
        }

        // In defaultControl the control button is hidden, with a null check in case it is
        // unassigned. Other states leave the button as it is.
        if (_state == ControlState.defaultControl)
        {
            if (controlButton) controlButton.SetActive(false);
        }


        // Each panel must have a child with exactly this name carrying a UISprite.
        // MakePixelPerfect then resizes the sprite to the newly set image.
        UISprite _touchSprite = touchTutorial.transform.Find("TouchControllImage").gameObject.GetComponent<UISprite>();
        _touchSprite.spriteName = _touchImage;
        _touchSprite.MakePixelPerfect();

        UISprite _accelSprite = accelTutorial.transform.Find("AccelerometerImage").gameObject.GetComponent<UISprite>();
        _accelSprite.spriteName = _accelImage;
        _accelSprite.MakePixelPerfect();

        UISprite _infoSprite = info.transform.Find("Info").gameObject.GetComponent<UISprite>();
        _infoSprite.spriteName = _infoImage;
        _infoSprite.MakePixelPerfect();

        UISprite _bonusSprite = bonus.transform.Find("bonus").gameObject.GetComponent<UISprite>();
        _bonusSprite.spriteName = _bonusImage;
        _bonusSprite.MakePixelPerfect();


        // The accel and info names are equal when both are empty, as for Fire and Racer. For
        // example, Fire gives accel "" and info "", so only the touch panel shows, centred at the
        // origin, and the state switch is skipped. Airport, CoastGuard, Emergency, Police and Raid
        // have differing names and reach the switch.
        if (_accelImage == _infoImage)
        {
            info.SetActive(false);
            bonus.SetActive(false);
            accelTutorial.SetActive(false);
            touchTutorial.SetActive(true);
            touchTutorial.transform.localPosition = new Vector3(0,0,0);
        }
        else
        {
            // An empty bonus name (Emergency, Police, Raid) makes ShowPauseMenuTutorials move
            // panels into one row. Airport and CoastGuard have a bonus image, so the bonus panel
            // is shown as well.
            switch (_state)
            {
                case ControlState.Accelerometer:
                    accelTutorial.SetActive(true);
                    touchTutorial.SetActive(false);

                    if (_bonusImage == string.Empty)
                    {
                        ShowPauseMenuTutorials(accelTutorial, false);
                    }
                    else
                    {
                        ShowPauseMenuTutorials(accelTutorial, true);
                    }
                    break;

                case ControlState.TouchControl:
                    accelTutorial.SetActive(false);
                    touchTutorial.SetActive(true);

                    if (_bonusImage == string.Empty)
                    {
                        ShowPauseMenuTutorials(touchTutorial, false);
                    }
                    else
                    {
                        ShowPauseMenuTutorials(touchTutorial, true);
                    }
                    break;

                case ControlState.defaultControl:
                    touchTutorial.SetActive(true);

                    if (_bonusImage == string.Empty)
                    {
                        ShowPauseMenuTutorials(touchTutorial, false);
                    }
                    else
                    {
                        ShowPauseMenuTutorials(touchTutorial, true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Always shows the info panel. Without bonus, it moves the active panel to the bonus panel's x
    /// with y and z at zero, and sets info's y and z to zero. With bonus, it activates the bonus
    /// panel and the active panel and keeps their positions.
    /// </summary>
    private void ShowPauseMenuTutorials(GameObject _activeObject, bool _isEnableAll)
    {
        info.SetActive(true);

        if (!_isEnableAll)
        {
            _activeObject.transform.localPosition = new Vector3(bonus.transform.localPosition.x, 0, 0);
            info.transform.localPosition = new Vector3(info.transform.localPosition.x, 0, 0);
        }
        else
        {
            bonus.SetActive(true);
            _activeObject.SetActive(true);
        }
    }
}
