/*
 * Drives the level-select scene. It picks a background from saved progress, lays out a paged grid
 * of numbered level buttons, runs a small shop that trades money for arrows and max health, and
 * loads the chosen level scene asynchronously with a progress label. Start reads progress from
 * GameData.getLevelCurr() into levelCompleted, and both button locking and the replay flag come
 * from it. A level button calls LevelSelect, which maps the number to a scene name and passes it
 * to loadLevel. Shop purchases write through GameData and then call updatePrice to redraw the
 * counters and button states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using utils;

public class LevelSelectScript : MonoBehaviour
{
    // уровень до которого пора пройден
    public int levelCompleted;

    // коопка выбора уровня
    public GameObject levelNext;

    // дочерние ообъекты, кнопки
    public GameObject[] btnLevels;

    // площадь на которой рисуются линии
    public GameObject[] lines;

    // размер одного объекта
    public Vector2 levelNextSize = new Vector2(42.11f, 73f);

    // асинхронно загружаемая сцена
    AsyncOperation asyncOperation;

    // окошко ошибки
    public GameObject imgError;

    // заставка
    public GameObject bgStart;
    // завершение
    public GameObject bgWin;
    // между уровнями
    public GameObject bgLevel;

    // кнопка стопа
    public GameObject btnLoad;
    public GameObject btnBack;

    // текст прогпесса
    public GameObject tProgress;

    // инфо
    public Text tStrels;
    public Text tMoney;
    public Text tHealth;
    public Text tPriceHealth;

    public Button btnStrels;
    public Button btnHealth;

    // панеля магазин
    public GameObject panelShop;

    public GameObject prefabButton;

    public GameObject panelLevelSel;

    /// <summary>
    /// Maps a 1-based level number to its scene, e.g. 4 → level_3_1. It marks the run as a replay
    /// when that level is already completed: levelCompleted 5 and level 3 give replayLevel true. A
    /// number outside 1..26 leaves the name empty, which loadLevel treats as the next unfinished
    /// level, and it then resets replayLevel to false.
    /// </summary>
    private void LevelSelect(int levelNumber)
    {
        Debug.Log("LevelSelect = " + levelNumber);

        string levelName = string.Empty;

        if (levelNumber == 1) levelName = "level_1_1";
        if (levelNumber == 2) levelName = "level_2_1";
        if (levelNumber == 3) levelName = "level_2_2";
        if (levelNumber == 4) levelName = "level_3_1";
        if (levelNumber == 5) levelName = "level_3_2";
        if (levelNumber == 6) levelName = "level_3_3";
        if (levelNumber == 7) levelName = "level_4_1";
        if (levelNumber == 8) levelName = "level_4_2";
        if (levelNumber == 9) levelName = "level_4_3";
        if (levelNumber == 10) levelName = "level_5_1";
        if (levelNumber == 11) levelName = "level_5_2";
        if (levelNumber == 12) levelName = "level_6_1";
        if (levelNumber == 13) levelName = "level_6_2";
        if (levelNumber == 14) levelName = "level_6_3";
        if (levelNumber == 15) levelName = "level_6_4";
        if (levelNumber == 16) levelName = "level_6_5";
        if (levelNumber == 17) levelName = "level_7_1";
        if (levelNumber == 18) levelName = "level_7_2";

        if (levelNumber == 19) levelName = "level_8_1";
        if (levelNumber == 20) levelName = "level_8_2";

        if (levelNumber == 21) levelName = "level_9_1";
        if (levelNumber == 22) levelName = "level_9_2";

        if (levelNumber == 23) levelName = "level_10_1";
        if (levelNumber == 24) levelName = "level_10_2";
        if (levelNumber == 25) levelName = "level_10_3";
        if (levelNumber == 26) levelName = "level_10_4";

        GameData.replayLevel = levelNumber <= levelCompleted;
        loadLevel(levelName);
    }

    /// <summary>
    /// Shows the level panel and builds the current page of buttons.
    /// </summary>
    public void levelSelectStart()
    {
        panelLevelSel.SetActive(true);
        createLevelSelectUI();
    }

    /// <summary>
    /// Advances one page of levelRows*levelCells = 12 levels, so levelStart goes 1 → 13 → 25. From
    /// 25 the step to 37 overshoots countLevel, so it is undone and the last page is rebuilt.
    /// </summary>
    public void nextLevelList()
    {
        levelStart += levelRows * levelCells;
        if (levelStart > countLevel)
        {
            levelStart -= levelRows * levelCells;
        }
        createLevelSelectUI();
    }
    /// <summary>
    /// Steps back one page; from 1 the result -11 is below 1, so levelStart stays at 1.
    /// </summary>
    public void prevLevelList()
    {
        levelStart -= levelRows * levelCells;
        if (levelStart < 1)
        {
            levelStart += levelRows * levelCells;
        }
        createLevelSelectUI();
    }

    /// <summary>
    /// First level number on the current page; it is always 1 plus a multiple of 12 because it only
    /// moves in page-sized steps.
    /// </summary>
    private int levelStart = 1;
    private int levelRows = 3;
    private int levelCells = 4;
    private int countLevel = 26;

    /// <summary>
    /// Rebuilds the button grid under the object named containerButton from scratch on every call.
    /// </summary>
    public void createLevelSelectUI()
    {

        Transform container = GameObject.Find("containerButton").transform;

        // Children are collected first and destroyed afterwards, so the loop over childCount walks
        // a stable list.
        ArrayList children = new ArrayList();
        for (int i = 0; i < container.childCount; i++)
        {
            children.Add(container.GetChild(i));
        }

        // очищаем кнопки
        foreach (Transform child in children)
        {
            Destroy(child.gameObject);
        }

        children = null;

        // Fills up to 3 rows of 4 buttons in reading order. The last page stops early: starting at
        // 25, only buttons 25 and 26 are made before the return.
        int currlevel = levelStart;
        for (int y1 = 0; y1 < levelRows; y1++)
        {
            for (int x1 = 0; x1 < levelCells; x1++)
            {
                if (currlevel > countLevel)
                {
                    return;
                }

                GameObject go = GameObject.Instantiate(prefabButton);
                go.transform.SetParent(container, false);
                go.transform.localScale = new Vector3(1, 1, 1);
                // Columns sit at x -400, -140, 120 and 380, and rows at y 250, -10 and -270, in
                // the container's local space.
                go.transform.localPosition = new Vector3(-400 + 260 * x1, 250 - 260 * y1, 1);

                // clik listener
                int ValInt = currlevel;
                // ValInt is a fresh copy on each iteration, so each listener keeps its own level
                // number. Capturing currlevel instead would give every button the value left after
                // the loop.
                Button btn = go.GetComponent<Button>();
                btn.onClick.AddListener(delegate ()
              {
                  LevelSelect(ValInt);
              });

                // Completed levels and the one right after them stay clickable: with
                // levelCompleted 4, buttons 1 to 5 are enabled.
                btn.interactable = (currlevel <= levelCompleted + 1);
                // text
                Text text = go.transform.GetChild(0).GetComponent<Text>();
                text.text = currlevel.ToString();
                currlevel++;
            }
        }

    }

    /// <summary>
    /// updatePrice runs before levelCompleted is read; it uses only GameData and its own price
    /// fields, so this order does not affect the shop.
    /// </summary>
    void Start()
    {
        updatePrice();

        levelCompleted = GameData.getLevelCurr();

        imgError.SetActive(false);

        GameObject tVersion = GameObject.Find("tVersion");
        if (tVersion != null)
        {
            Text txt = tVersion.GetComponent<Text>();
            if (txt != null)
            {
                txt.text = Application.version;
            }
        }


        bgWin.SetActive(false);
        bgStart.SetActive(false);
        bgLevel.SetActive(false);
        // Exactly one background is shown. levelCompleted 1..25 gives bgLevel; above 25 (all 26
        // done) gives bgWin and hides the load button, since there is no next level; 0 or less
        // gives bgStart.
        if (levelCompleted > 0 && levelCompleted <= 25)
        {
            bgLevel.SetActive(true);
        }
        else if (levelCompleted > 25)
        {
            bgWin.SetActive(true);
            btnLoad.SetActive(false);
        }
        else
        {
            bgStart.SetActive(true);
        }

    }
    /// <summary>
    /// Arrow pack price. The initial 15 in prHealth is replaced by the first updatePrice call.
    /// </summary>
    private int prStrels = 50;
    private int prHealth = 15;

    /// <summary>
    /// Health price grows with max health: it is the sum of 30*i for i from 1 to maxXP-1, i.e.
    /// 15*maxXP*(maxXP-1). So maxXP 1 costs 0, maxXP 3 costs 90 and maxXP 8 costs 840.
    /// </summary>
    public void updatePrice()
    {
        prHealth = 0;
        for (int i = 1; i < GameData.getMaxXP(); i++)
        {
            prHealth += 30 * i;
        }
        tPriceHealth.text = prHealth.ToString();

        // доступность кнопки стрелы
        btnStrels.interactable = (GameData.getMoney() >= prStrels);
        // доступность кнопки жизни
        btnHealth.interactable = (GameData.getMoney() >= prHealth);
        // The health button also needs maxXP below the cap of 9 shown in tHealth.
        if (btnHealth.interactable)
        {
            btnHealth.interactable = (GameData.getMaxXP() < 9);
        }


        tStrels.text = GameData.getCountStrels().ToString();
        tMoney.text = GameData.getMoney().ToString();
        tHealth.text = GameData.getMaxXP() + "/9";
    }

    /// <summary>
    /// Spends prHealth for one extra max health without checking the balance itself. It relies on
    /// updatePrice having disabled btnHealth when money was short, and then refreshes everything.
    /// </summary>
    public void sellHealth()
    {
        GameData.setMoney(GameData.getMoney() - prHealth);
        GameData.setMaxXP(GameData.getMaxXP() + 1);
        updatePrice();
    }
    /// <summary>
    /// Spends 50 for 10 arrows, with the same reliance on the interactable state of btnStrels.
    /// </summary>
    public void sellStrels()
    {
        GameData.setMoney(GameData.getMoney() - prStrels);
        GameData.setCountStrels(GameData.getCountStrels() + 10);
        updatePrice();
    }

    public void toShop()
    {
        panelShop.active = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool isLevelLoaded(string levelName)
    {
        return true;
    }

    public void btnOkError()
    {
        imgError.SetActive(false);
    }

    /// <summary>
    /// An empty name means continue: the level after levelCompleted is chosen from the same table
    /// as LevelSelect and is never a replay. For example, levelCompleted 4 gives level 5, which
    /// loads level_3_2.
    /// </summary>
    public void loadLevel(string levelName)
    {
        if (levelName == string.Empty)
        {
            int levelNumber = levelCompleted + 1;
            GameData.replayLevel = false;

            if (levelNumber == 1) levelName = "level_1_1";
            if (levelNumber == 2) levelName = "level_2_1";
            if (levelNumber == 3) levelName = "level_2_2";
            if (levelNumber == 4) levelName = "level_3_1";
            if (levelNumber == 5) levelName = "level_3_2";
            if (levelNumber == 6) levelName = "level_3_3";
            if (levelNumber == 7) levelName = "level_4_1";
            if (levelNumber == 8) levelName = "level_4_2";
            if (levelNumber == 9) levelName = "level_4_3";
            if (levelNumber == 10) levelName = "level_5_1";
            if (levelNumber == 11) levelName = "level_5_2";
            if (levelNumber == 12) levelName = "level_6_1";
            if (levelNumber == 13) levelName = "level_6_2";
            if (levelNumber == 14) levelName = "level_6_3";
            if (levelNumber == 15) levelName = "level_6_4";
            if (levelNumber == 16) levelName = "level_6_5";
            if (levelNumber == 17) levelName = "level_7_1";
            if (levelNumber == 18) levelName = "level_7_2";

            if (levelNumber == 19) levelName = "level_8_1";
            if (levelNumber == 20) levelName = "level_8_2";

            if (levelNumber == 21) levelName = "level_9_1";
            if (levelNumber == 22) levelName = "level_9_2";

            if (levelNumber == 23) levelName = "level_10_1";
            if (levelNumber == 24) levelName = "level_10_2";
            if (levelNumber == 25) levelName = "level_10_3";
            if (levelNumber == 26) levelName = "level_10_4";
        }

        // проверялем есть ли уровень
        if (!isLevelLoaded(levelName))
        {
            imgError.SetActive(true);
            levelNext.SetActive(false);
            btnBack.SetActive(false);
            btnLoad.SetActive(false);
            tProgress.SetActive(false);
            return;
        }

        // Hides every menu element and shows only the progress label while the scene loads.
        panelShop.SetActive(false);

        bgWin.SetActive(false);
        bgLevel.SetActive(false);
        bgStart.SetActive(false);
        levelNext.SetActive(false);
        btnBack.SetActive(false);
        btnLoad.SetActive(false);
        tProgress.SetActive(true);

        panelLevelSel.SetActive(false);

        // Activation is held back so the coroutine can show progress; Unity reports progress no
        // higher than 0.9 until allowSceneActivation is set to true.
        asyncOperation = SceneManager.LoadSceneAsync(levelName);
        asyncOperation.allowSceneActivation = false;
        StartCoroutine(LoadLevelProgress(asyncOperation));
    }

    /// <summary>
    /// Updates the label every frame with the percentage, which reaches only 90 before the loop
    /// ends and the scene is allowed to activate.
    /// </summary>
    private IEnumerator LoadLevelProgress(AsyncOperation async)
    {
        while (asyncOperation.progress < 0.9f)
        {
            string textProgress = "Loading ..." + Mathf.Round(asyncOperation.progress * 100);

            tProgress.GetComponent<Text>().text = textProgress;

            yield return null;
        }

        asyncOperation.allowSceneActivation = true;
    }

}
