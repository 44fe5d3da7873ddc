/*
 * Runs the in-level HUD. Button and virtual-stick input goes to the PlayerController, and to a
 * ggArher too if the "Player" object has one. Each frame it sets the key icon, the ladder and
 * action buttons and the death dialog from the hero's PlatformerMotor2D. Pausing, the purchase
 * prefab and scene changes toggle menu/menuGo and Time.timeScale. toProp acts as a lock: while the
 * purchase instance exists, the menu handlers return early, and Update releases the lock once that
 * instance has been destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;

using UnityEngine.SceneManagement;

using utils;

public class UILevel : MonoBehaviour {

    /// <summary>
    /// Counts jump or down presses to detect a double press; Update resets it once crTimeDblClick
    /// runs out.
    /// </summary>
    public int countClick = 0;
    public float timeDblClick = 10.3f;
    public float crTimeDblClick = 10.3f;

    public Sprite btnNormal;
    public Sprite btnSelect;

    public GameObject btnStick;
    public bool isStickDown = false;
    /// <summary>
    /// Screen position of the stick at rest, captured in Start; stick offsets are measured from it.
    /// </summary>
    public Vector3 stickPosStart;
    
    /// <summary>
    /// Pointer distance from the rest position; the stick follows only while this is under 100.
    /// </summary>
    public float stickDistPos = 100.0f;
    public Vector2 delta;

    /// <summary>
    /// Cached in Start; most button handlers look the player up again instead.
    /// </summary>
    private PlayerController _pc;

    public GameObject btnLadderUp;
    public GameObject btnLadderDown;
    public GameObject btnAction;

    public GameObject dlgDeath;
    public GameObject dlgDeathPro;
    public GameObject dlgGoPro;

    public bool isShowPro;

    public GameObject btnDeathADS;

    public GameObject newGOProp;
    public GameObject propPerfab;
    public GameObject CanvasGO;
    public bool toProp = false;

    public bool debug_Win = false;

    public GameObject iKey;

    public GameObject menu;
    public GameObject menuGo;

    /// <summary>
    /// false hides both death dialogs; true shows only dlgDeathPro and leaves dlgDeath as it is.
    /// </summary>
    void UpdateDeathMenu(bool active)
    {
        if (!active)
        {
            dlgDeath.SetActive(false);
            dlgDeathPro.SetActive(false);
            return; 
        }

        dlgDeathPro.SetActive(true);
    }

    void dlgDeathShow(bool active)
    {
        UpdateDeathMenu(active);
    }

    /// <summary>
    /// The early return keeps a second purchase instance from being created while one is open.
    /// </summary>
    public void props()
    {
        if (toProp)
        {
            return;

        }


        newGOProp = Instantiate(propPerfab, CanvasGO.transform.position, Quaternion.identity);
        // Parenting to the canvas puts the instance in the UI hierarchy.
        newGOProp.transform.parent = CanvasGO.transform;

        menu.SetActive(true);
        menuGo.SetActive(false);

        // A time scale of 0 freezes deltaTime-driven gameplay; Update restores 1 once the instance
        // is gone.
        Time.timeScale = 0;

        toProp = true;

        
    }

    // Use this for initialization
    void Start () {
        // Resets the per-level damage counter whenever a level starts.
        GameData.countDamageBuLevel = 0;

        crTimeDblClick = timeDblClick;
        isStickDown = false;
        stickPosStart = btnStick.transform.position;

        _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();

        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sSound", 0.8f);
    }

    public void onFull()
    {
        Application.OpenURL(@"https://play.google.com/store/apps/details?id=com.dortano.evilDungeonsPro");
    }

	// Update is called once per frame
	void Update () {

        // Enforced every frame, so the dialog reappears even if it is closed while the condition
        // still holds.
        if (!GameData.ProVer && GameData.WinDemo)
        {
            dlgGoPro.SetActive(true);
        }

        // Debug switch: marks the level won and jumps straight to level select.
        if (debug_Win)
        {
            GameData.levelWin(true);
            UnityEngine.SceneManagement.SceneManager.LoadScene("levelSelect");
        }

        // The purchase instance has been destroyed, so the lock is cleared, the menus are restored
        // and time resumes.
        if (newGOProp == null && toProp)
        {
            toProp = false;

            menu.SetActive(false);
            menuGo.SetActive(true);

            Time.timeScale = 1;

        }


        // If no press arrives within timeDblClick seconds (10.3 by default), the press count
        // starts over.
        crTimeDblClick -= Time.deltaTime;
        if (crTimeDblClick < 0)
        {
            countClick = 0;
        }

        GameObject hero = game_utils.GameUtils.getHero();
        iKey.active = hero.GetComponent<PlayerController>().isKey;

        PlatformerMotor2D pm2d = hero.GetComponent<PlatformerMotor2D>();
        // While the hero is dead, the early return skips the ladder buttons and stick input.
        if (pm2d.IsKill())
        {
            dlgDeathShow(true);
            return;
        }

        // On a ladder and off the ground, Down replaces the action button.
        if (pm2d.IsOnLadder() && !pm2d.IsOnGround())
        {
            btnLadderDown.SetActive(true);
            btnAction.SetActive(false);
        }
        else
        {
            btnLadderDown.SetActive(false);
            btnAction.SetActive(true);
        }

        if (isStickDown)
        {
            Vector3 v = Input.mousePosition;

            // A touch takes priority over the mouse position.
            if (Input.touchCount > 0)
            {
                v = Input.touches[0].position;
            }

            stickDistPos = Vector3.Distance(stickPosStart, v);
            // Beyond 100 pixels the stick stays where it was and no commands are sent that frame.
            if (stickDistPos < 100.0f)
            {
                btnStick.transform.position = v;

                float x;
                x = btnStick.transform.position.x - stickPosStart.x;

                float y;
                y = btnStick.transform.position.y - stickPosStart.y;

                // Dividing by 100 turns the offset into about -1..1, and the 0.1 thresholds give a
                // 10-pixel dead zone. Example: 30 px right and 5 px up gives (0.3, 0.05), so only
                // right() fires. Both axes can fire in the same frame.
                delta = new Vector2(x / 100, y / 100);

                if (delta.y > 0.1f)
                {
                    _pc.up();
                }

                if (delta.y < -0.1f)
                {
                    _pc.down();
                }

                if (delta.x > 0.1f)
                {
                    _pc.right();
                }

                if (delta.x < -0.1f)
                {
                    _pc.left();
                }
            }
        }
    }

    public void stickDown()
    {
        isStickDown = true;
    }

    public void stickUp()
    {
        isStickDown = false;
        // Releasing snaps the stick back to rest and stops the player.
        btnStick.transform.position = stickPosStart;
        _pc.Stop();
    }

    public void setMage()
    {
    }

    public void setImageButton(GameObject btn, Sprite image) {
        if (btn != null)
        {
            Button tempButton = btn.GetComponent<Button>();
            if (tempButton != null)
            {
                tempButton.interactable = true;
            }

            Image tempImage = btn.GetComponent<Image>();
            if (tempImage != null)
            {
                tempImage.sprite = image;
            }
        }
    }

    static System.Action<bool> qu;

    public void up()
    {
        _pc.up();
    }

    public void down()
    {
        // Restarts the window and counts the press. A second press within the window triggers
        // jump(true, true), resets the count and skips down(); any other press calls down().
        crTimeDblClick = timeDblClick;
        countClick++;

        if (countClick > 1)
        {
            Debug.Log("");
        }

        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();

        if (_pc)
        {
            if (countClick == 2)
            {
                _pc.jump(countClick == 2, true);
            }
        }

        if (countClick == 2)
        {
            countClick = 0;
            return;
        }

        // Uses the local _pc just looked up, which hides the cached field.
        _pc.down();
    }

    public void upStop()
    {
        _pc.Stop();
    }

    public void downStop()
    {
        _pc.Stop();
    }

    public void left()
    {
        // Like the other direction and action handlers, this looks up "Player" again and forwards
        // to whichever of the two components exist.
        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();

        if (_pc)
        {
            _pc.left();
        }

        ggArher _ar = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();

        if (_ar)
        {
            _ar.left();
        }
    }

    public void leftStop()
    {
        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
        if (_pc)
        {
            _pc.leftStop();
        }

        ggArher _ar = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();

        if (_ar)
        {
            _ar.leftStop();
        }
    }

    public void right()
    {
        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
        if (_pc)
        {
            _pc.right();
        }

        ggArher _ar = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();

        if (_ar)
        {
            _ar.right();
        }
    }

    public void rightStop()
    {
        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
        if (_pc)
        {
            _pc.rightStop();
        }

        ggArher _ar = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();

        if (_ar)
        {
            _ar.rightStop();
        }
    }

    public void action()
    {
        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
        if (_pc)
        {
            _pc.action();
        }

        ggArher _ar = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();

        if (_ar)
        {
            _ar.action();
        }
    }

    public void actionStop()
    {
        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
        if (_pc)
        {
            _pc.actionStop();
        }

        ggArher _ar = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();

        if (_ar)
        {
            _ar.actionStop();
        }
    }

    public void jump()

    {
        crTimeDblClick = timeDblClick;
        countClick++;

        if (countClick > 1)
        {
            Debug.Log("");
        }

        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();

        if (_pc)
        {
            // The first argument is true only on the second press within the window.
            _pc.jump(countClick == 2, false);
        }


        ggArher _ar = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();

        if (_ar)
        {
            _ar.jump();
        }



        // Resetting after a pair means a third press starts a new pair.
        if (countClick == 2)
        {
            countClick = 0;
        }
    }

    public void jumpStop()
    {
        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
        if (_pc)
        {
            _pc.jumpStop();
        }

        ggArher _ar = utils.Utils.GameObjectFindByName("Player").GetComponent<ggArher>();

        if (_ar)
        {
            _ar.jump();
        }
    }

    /// <summary>
    /// Shown without options, so no result callback runs for this placement.
    /// </summary>
    private void ShowRewardedVideo()
    {
        if (Advertisement.IsReady(GameData.placementID))
        {
            Advertisement.Show(GameData.placementID);
        }
    }

    /// <summary>
    /// Only a finished ad hides the death dialogs and revives the player; skipped or failed ads are
    /// just logged.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();

                if (_pc)
                {
                    dlgDeathShow(false);
                    _pc.reLive();
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void heroDeathADS()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            // The callback routes the ad's outcome to HandleShowResult.
            options.resultCallback = HandleShowResult;

            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void sellGame()
    {
        GameData.sell();
    }

    /// <summary>
    /// Players without ProVer pay 100 coins to revive; the dialogs are hidden and the player
    /// revived either way.
    /// </summary>
    public void heroDeath()
    {
        PlayerController _pc = utils.Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();

        if (_pc)
        {
            if (!GameData.ProVer)
            {
                _pc.addMoney(-100);
            }

            dlgDeathShow(false);
            _pc.reLive();
        }
    }

    public void achiv()
    {
        if (toProp)
        {
            return;

        }
        // Achievements also leave the pause menu and restore time before opening the platform UI.
        GetComponent<AudioSource>().Play();

        menu.SetActive(false);
        menuGo.SetActive(true);

        Time.timeScale = 1;

        // Signs in first when needed, then opens the achievements UI.
        if (!Social.localUser.authenticated)
        {
            // Sign-in is asynchronous; the achievements UI opens only on success, and a failure
            // does nothing.
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Social.ShowAchievementsUI();
                    return;
                }
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public void toGMenu()
    {
        if (toProp)
        {
            return;

        }
        GetComponent<AudioSource>().Play();

        menu.SetActive(false);
        menuGo.SetActive(true);

        // Time.timeScale is global and survives scene loads, so it is reset first to keep the main
        // menu from starting frozen.
        Time.timeScale = 1;

        UnityEngine.SceneManagement.SceneManager.LoadScene("mainMenu");
    }

    public void toMenu()
    {
        if (toProp)
        {
            return;

        }
        GetComponent<AudioSource>().Play();

        menu.SetActive(true);
        menuGo.SetActive(false);

        // Pausing sets timeScale to 0; closeMenu, achiv and toGMenu set it back to 1.
        Time.timeScale = 0;
    }

    public void closeMenu()
    {
        if (toProp)
        {
            return;

        }
        GetComponent<AudioSource>().Play();

        menu.SetActive(false);
        menuGo.SetActive(true);

        Time.timeScale = 1;
    }

    public void restart()
    {
        if (toProp)
        {
            return;

        }

        // Restores time, then reloads the current scene by its build index.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
}
