/*
 * Runs the main menu. It starts a new or saved game by loading the levelSelect scene
 * asynchronously, signs in to Google Play Games and opens its achievements and leaderboard views,
 * and shows a rewarded ad. It also swaps between the menu, an About panel and a properties window.
 * Start activates the Play Games platform and attempts sign-in when the user is not yet
 * authenticated. Every load path shares LoadLevelProgress, which holds scene activation while
 * writing a percentage into the object named tProgress, and sign-in failures are reported through
 * the tERROR text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using utils;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class mainMenuEvent : MonoBehaviour
{

    // параметр для загрузки
    // обнцая сцена
    public GameObject Scene;
    // фон заставки
    public GameObject imgBground;

    // фон заставки
    public GameObject enButton;
    public GameObject ruButton;

    // текст ошибки
    public GameObject tERROR;

    // ссылка на асинхронное подключение
    AsyncOperation asyncOperation;

    public GameObject tVersion;
    public GameObject btnContinue;

    // props
    // окошко для редактирвания свойтств 
    public GameObject newGOProp;

    public GameObject menuGO;
    public GameObject menuAbout;
    public GameObject propPerfab;
    // подяожка на атории распалдатся элементы
    public GameObject CanvasGO;

    /// <summary>
    /// The continue button shows only when GameData.ProVer is true. The error text is cleared
    /// before sign-in, so a failed callback is the only thing that fills it.
    /// </summary>
    void Start()
    {

        // прду версия ?
        btnContinue.SetActive(GameData.ProVer);

        if (tVersion != null)
        {
            Text txt = tVersion.GetComponent<Text>();
            if (txt != null)
            {
                txt.text = Application.version;
            }
        }

        tERROR.GetComponent<Text>().text = string.Empty;

        PlayGamesPlatform.Activate();
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (!success)
                {
                    tERROR.GetComponent<Text>().text = "Гугл аутентификация не прошла!!!";
                }
            });
        }

    }
    /// <summary>
    /// Only logs the ad outcome; no reward is granted here.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    //  ADS - gameOver
    public void heroDeathADS()
    {
        // When no rewarded video is ready, nothing is shown and no callback runs.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // After props() hid the menu, it is restored once the properties window is destroyed, and
        // the language is applied again. The About panel hides the menu too and keeps it hidden.
        if (newGOProp == null && !menuGO.activeSelf && !menuAbout.activeSelf)
        {
            menuGO.SetActive(true);
            TextManager.translatePage(TextManager.oldLang);
        }
    }

    /// <summary>
    /// Signs in first when needed and opens the achievements view only after a successful sign-in;
    /// scores follows the same pattern for the leaderboard.
    /// </summary>
    public void achiv()
    {
        tERROR.GetComponent<Text>().text = string.Empty;
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    tERROR.GetComponent<Text>().text = "Гугл аутентификация не прошла!!!";
                }
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public void scores()
    {
        tERROR.GetComponent<Text>().text = string.Empty;
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    tERROR.GetComponent<Text>().text = "Гугл аутентификация не прошла!!!";
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// Creates the properties window under CanvasGO and hides the menu; Update brings the menu back
    /// once newGOProp is destroyed.
    /// </summary>
    public void props()
    {

        newGOProp = GameObject.Instantiate(propPerfab, CanvasGO.transform.position, Quaternion.identity);
        newGOProp.transform.parent = CanvasGO.transform;
        menuGO.SetActive(false);
    }

    /// <summary>
    /// Calls GameData.newGame before loading levelSelect. continueGame calls GameData.loadData
    /// instead, so the two differ only in how GameData is prepared.
    /// </summary>
    public void newGame()
    {
        GameData.newGame();

        asyncOperation = SceneManager.LoadSceneAsync("levelSelect");
        asyncOperation.allowSceneActivation = false;
        StartCoroutine(LoadLevelProgress(asyncOperation));

        imgBground.SetActive(false);
    }

    public void continueGame()
    {

        GameData.loadData();

        asyncOperation = SceneManager.LoadSceneAsync("levelSelect");
        asyncOperation.allowSceneActivation = false;
        StartCoroutine(LoadLevelProgress(asyncOperation));

        imgBground.SetActive(false);
    }


    /// <summary>
    /// Showing About also hides the menu, and Update leaves the menu hidden while menuAbout is
    /// active; aboutBack reverses both.
    /// </summary>
    public void about()
    {
        menuAbout.SetActive(true);
        menuGO.SetActive(false);
    }
    public void aboutBack()
    {
        menuAbout.SetActive(false);
        menuGO.SetActive(true);
    }

    /// <summary>
    /// Quits, then on Android also asks the current activity to finish and remove its task, and
    /// finally signs out of Play Games.
    /// </summary>
    public void exit()
    {
        Application.Quit();

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("finishAndRemoveTask");
        }

        // googlePlayServices выходим
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }
    public void setRu()
    {

    }
    /// <summary>
    /// Switches the page text to the language returned by TextManager.RevertLang.
    /// </summary>
    public void setEn()
    {
        TextManager.translatePage(TextManager.RevertLang());

    }

    public void loadLevel(string levelName)
    {
        asyncOperation = SceneManager.LoadSceneAsync(levelName);
        asyncOperation.allowSceneActivation = false;
        StartCoroutine(LoadLevelProgress(asyncOperation));

        imgBground.SetActive(false);
    }

    /// <summary>
    /// Looks up tProgress by name on each frame and shows 0 to 90 percent. With activation held,
    /// progress does not pass 0.9, so the loop ends there and then allows the scene to activate.
    /// </summary>
    private IEnumerator LoadLevelProgress(AsyncOperation async)
    {
        while (asyncOperation.progress < 0.9f)
        {
            string textProgress = "Loading ..." + Mathf.Round(asyncOperation.progress * 100);

            Utils.GameObjectFindByName("tProgress").GetComponent<UnityEngine.UI.Text>().text = textProgress;

            yield return null;
        }

        asyncOperation.allowSceneActivation = true;
    }
}
