/*
 * Walks the player through the controls one window at a time. tutState indexes TutorialWindows;
 * opening a window also shows the on-screen controls that step teaches, and player-action
 * callbacks such as HoldBreath or FireWeapon advance only while active and at their matching
 * state. Advancing fades the old window into the next; after the last window, or on quit or
 * disable, the windows are hidden and the controls restored. Enabling the object sets the shared
 * instance and starts from step 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {
    /// <summary>
    /// Set by Init on enable; LevelManager checks it for null before reporting stopped crimes.
    /// </summary>
    public static TutorialManager instance;

    public GameObject CrimeBar;
    public GameObject FireButton;
    public GameObject BreathButton;
    public GameObject ZoomButton;

    public GameObject SwitchButton;

    public UnityStandardAssets.CrossPlatformInput.TouchPad TouchPad;

    public Node spawnNode;
    public List<GameObject> TutorialWindows = new List<GameObject>();

    GameObject curTutorialWindow;

    /// <summary>
    /// Current step: 0 move, 1 aim, 2 zoom, 3 hold breath, 4 fire, 5 lock on, 6 waiting for a
    /// stopped crime.
    /// </summary>
    int tutState;

    /// <summary>
    /// Gates every action callback; false before the tutorial starts and after quit or disable.
    /// </summary>
    bool isActive;

    /// <summary>
    /// Set by CloseAndNext so the next window crossfades from the current one; cleared once it
    /// opens.
    /// </summary>
    bool closeCurWindow;

    void OnEnable()
    {
        Init();
        StartTutorial();
    }

    void OnDisable()
    {
        isActive = false;
        // Restores all controls hidden during the tutorial, whichever step it stopped at.
        CrimeBar.SetActive(true);
        FireButton.SetActive(true);
        BreathButton.SetActive(true);
        ZoomButton.SetActive(true);
        SwitchButton.SetActive(true);

        foreach (GameObject child in TutorialWindows)
        {
            child.SetActive(false);
        }
    }
    public void ResetUI()
    {
        foreach (GameObject child in TutorialWindows)
        {
            child.SetActive(false);
        }
    }

    public void Init()
    {
        instance = this;
    }

    public void StartTutorial()
    {
        Debug.Log("StartTutorial");

        // Equips the weapon seventh from the end of Database.Weapons, which needs at least seven
        // entries, then applies it.
        GameManager.instance.player.myWeapon = Database.instance.Weapons[Database.instance.Weapons.Count - 7];
        GameManager.instance.player.weaponFunctions.SetData();

        tutState = 0;
        isActive = true;
        UIManager.instance.InterfaceScreen.SetActive(false);
        foreach (GameObject child in TutorialWindows)
        {
            child.SetActive(false);
        }

        // Controls start hidden and are revealed step by step in OpenTutorialWindow.
        FireButton.SetActive(false);
        BreathButton.SetActive(false);
        ZoomButton.SetActive(false);
        SwitchButton.SetActive(false);

        ShowNextTutorial();
    }

    public void QuitTutorial()
    {
        Debug.Log("QuitTutorial");
        isActive = false;

        // Drops any pending CloseAndNext call scheduled by name, so it cannot advance the tutorial
        // after quitting.
        CancelInvoke("CloseAndNext");
        TouchPad.gameObject.SetActive(true);
        FireButton.SetActive(true);
        BreathButton.SetActive(true);
        ZoomButton.SetActive(true);
        SwitchButton.SetActive(true);

        foreach (GameObject child in TutorialWindows)
        {
            child.SetActive(false);
        }
    }

    public void ShowNextTutorial()
    {
        // Past the last window, the final window fades out and tutState moves one step further.
        if (tutState >= TutorialWindows.Count)
        {
            CloseTutorialWindow();
            ResetUI();
            return;
        }

        ResetUI();


        OpenTutorialWindow(TutorialWindows[tutState]);
    }

    void OpenTutorialWindow(GameObject tut)
    {
        // While a fade is running, the current window, if one was opened, is hidden at once instead
        // of faded out.
        if (FadeManager.instance.inTransition)
        {
            if (curTutorialWindow != null)
                curTutorialWindow.SetActive(false);
            FadeManager.instance.DoFade(null, tut.GetComponent<CanvasGroup>());
        }
        else
        {
            if (closeCurWindow)
            {
                // Assumes a window was opened before, as curTutorialWindow is faded out here.
                FadeManager.instance.DoFade(curTutorialWindow.GetComponent<CanvasGroup>(), tut.GetComponent<CanvasGroup>());
            }
            else
            {
                FadeManager.instance.DoFade(null, tut.GetComponent<CanvasGroup>());
            }
        }

        curTutorialWindow = tut;

        closeCurWindow = false;



        switch (tutState)
        {
            case 0: //Move
                TouchPad.gameObject.SetActive(false);
                break;
            case 1: //Aim
                break;
            case 2: //Zoom
                UIManager.instance.InterfaceScreen.SetActive(true);
                SwitchButton.SetActive(false);
                ZoomButton.SetActive(true);
                break;
            case 3: //Hold Breath
                ZoomButton.SetActive(false);
                BreathButton.SetActive(true);
                break;
            case 4: //Fire
                BreathButton.SetActive(false);
                FireButton.SetActive(true);
                TouchPad.gameObject.SetActive(true);
                break;
            case 5: //Lock on
                FireButton.SetActive(true);
                BreathButton.SetActive(true);
                ZoomButton.SetActive(true);
                TouchPad.gameObject.SetActive(true);
                break;
        }
    }

    public void CloseTutorialWindow()
    {
        // Requires an open window; the state then advances without opening the next one.
        FadeManager.instance.DoFade(curTutorialWindow.GetComponent<CanvasGroup>(), null);
        tutState += 1;

        switch (tutState)
        {
            // Reaching state 6 hides the fire button while the player finishes a crime.
            case 6: //Hide Lock On
                FireButton.SetActive(false);
                break;
        }
    }

    public void CloseAndNext()
    {
        tutState += 1;
        closeCurWindow = true;
        ShowNextTutorial();
    }

    //When player look around
    public void SwitchViewpoint()
    {
        if (!isActive)
            return;
        // Both looking around and zooming complete the zoom step.
        if (tutState != 2)
            return;

        CloseAndNext();
    }

    //When player aims different weapon
    public void ZoomWeapon()
    {
        if (!isActive)
            return;
        if (tutState != 2)
            return;

        CloseAndNext();
    }

    //When player holds breath
    public void HoldBreath()
    {
        if (!isActive)
            return;
        if (tutState != 3)
            return;

        CloseAndNext();
    }

    //When player fires
    public void FireWeapon()
    {
        if (!isActive)
            return;
        if (tutState != 4)
            return;

        CloseAndNext();
    }

    //When player locks on
    public void LockOn()
    {
        if (!isActive)
            return;
        if (tutState != 5)
            return;

        CloseAndNext();
    }

    //When player stops crime
    public void CrimeStopped()
    {
        if (!isActive)
            return;
        if (tutState != 6)
            return;

        // LevelManager.CompleteEvent calls this for every finished event; only a call at state 6
        // advances.
        CloseAndNext();
    }
}
