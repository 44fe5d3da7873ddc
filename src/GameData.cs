using UnityEngine;
using System;
using UnityEngine.Advertisements;
using utils;
using game_utils;
public class GameData
{

	#region Declarations

	public static string placementID = "UNITY_ADS_PLACEMENT_ID";

    private static string achiv_1 = "ACHIEVEMENT_ID_1";
    private static string achiv_2 = "ACHIEVEMENT_ID_2";
    private static string achiv_3 = "ACHIEVEMENT_ID_3";
    private static string achiv_4 = "ACHIEVEMENT_ID_4";
    private static string achiv_5 = "ACHIEVEMENT_ID_5";
    private static string achiv_6 = "ACHIEVEMENT_ID_6";
    private static string achiv_7 = "ACHIEVEMENT_ID_7";
    private static string achiv_8 = "ACHIEVEMENT_ID_8";
    private static string achiv_9 = "ACHIEVEMENT_ID_9";
    private static string achiv_10 = "ACHIEVEMENT_ID_10";

    public static int countDamageBuLevel = 0;

    private static int countKillEnemy = 0;
    private static int countKillEnemyMele = 0;
    private static int countMoneyByAchiv = 0;


	//payment

	//для демо покупок
	public static string kProductIDSubscription = "pro_version";
    private static Action<bool> fg;

  
	private static int _isADS = 1;

	//Все, что касается уровней

	private static int xp = Constans.HR_HERO; //уровень жизни героя, при переходе в другую сцену обновляется значение героя
	private static int countBolts = Constans.COUNT_STRELS_START; //количество болтов
	private static int countMoney = 0;  //количество монет

	private static int maxXP = Constans.HR_HERO; //hp для прогрузки hp в главное меню - сейв

	private static int mLevelC = 0; //текущий уровень - сейв
	internal static bool replayLevel = false; // a level already won is played again from the map

    internal static bool ProVer=false;
    internal static bool WinDemo = false; //если ложь - нужно показать рекламу

    #endregion

    #region Method


    public static bool isADS()
    {
        // Needs a scene object named "Player" that carries both PlayerController and Purchaser,
        // and it is looked up again on every call.
        PlayerController ctr = Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
        // True means ads should be shown, which is whenever the Purchaser does not report the pro
        // version.
        return !ctr.GetComponent<Purchaser>().isPro();
    }

    //вызывать в покупке pro версии (вдруг надо к конкретному объекту подцепиться)
    public static void sell()
    {
        PlayerController ctr = Utils.GameObjectFindByName("Player").GetComponent<PlayerController>();
        ctr.GetComponent<Purchaser>().BuyProVer();
		_isADS = 0;
        PlayerPrefs.SetInt("ed::isADS",1);
    }

	//действия, когда уровень выигран
	public static void levelWin(bool nextLevel)
	{
		// Returning here skips both the hero copy and the save, so nothing about this level is
		// stored.
		if (!nextLevel) return; //вдруг не захотел пройти

		//сохраняем hp героя, которое осталось
		PlayerController hero = GameUtils.getHero().GetComponent<PlayerController>();
		// Hero state is copied into statics so it survives loading the next scene and is written
		// by saveData.
		xp = hero.getHealth();

		countBolts = hero.countStrels;

		countMoney = hero.countMoney;

		// Incremented before the achievement checks, so mLevelC == 2 means the second level has
		// just been won. Winning a replayed level leaves the progress as it is.
		if (!replayLevel)
			mLevelC++;

        //achievments
        if (mLevelC == 2)
        {
            getTheAciv(achiv_6);
            

        }
        if (mLevelC == 5)
        {
            getTheAciv(achiv_7);
        }
        if (mLevelC == 10)
        {
            getTheAciv(achiv_8);
        }
        // After the increment, the first win gives mLevelC = 1, so it never earns achievement 9.
        if (mLevelC > 1 && countDamageBuLevel == 0)
        { 
            //достижение 9 - за то, что прошел уровень без удара
            getTheAciv(achiv_9);
        }
        //end achievments

		saveData ();

	}

    //получить текущий уровень
    public static int getLevelCurr()
    {
        return mLevelC;
    }

    //--------------------
    // Методы для xp
    //--------------------

    public static int getXP()
    {
        return xp;
    }

    public static int getMaxXP()
    {
        return maxXP;
    }

    public static void setMaxXP(int val)
    {
        maxXP = val;
    }

    //--------------------
    // конец Методы для xp
    //--------------------



    //--------------------
    // Методы для сохранения
    //--------------------

    /* как сохранить игру?
     * Для сохранения хр при загрузке уровней используется статическая переменная
     * */

    //Сохранение игры. Вызывается только при "успешном" Play Again. И понятное дело после поражения.
    public static void saveData()
	{
		// The "ed::" keys must match the ones read in loadData.
		PlayerPrefs.SetInt ("ed::mLevelC", mLevelC);

		PlayerPrefs.SetInt ("ed::maxXP", maxXP);
		PlayerPrefs.SetInt ("ed::xp", xp);

		PlayerPrefs.SetInt ("ed::countBolts", countBolts);
		PlayerPrefs.SetInt ("ed::countMoney", countMoney);


        //для ачивок

        PlayerPrefs.SetInt("ed::countKillEnemy", countKillEnemy);
        // Kill counters are saved so the kill achievements build up across sessions.
        PlayerPrefs.SetInt("ed::countKillEnemyMele", countKillEnemyMele);


    }

    //обнуление всего
    public static void newGame()
    {
        mLevelC = 0;

        maxXP = Constans.HR_HERO;
        xp = Constans.HR_HERO;
  
        countMoney = 0;

        setCountStrels(Constans.COUNT_STRELS_START);
    }

	//Загрузка сохранённых значений.
	public static void loadData()
	{
        //payment
        _isADS = PlayerPrefs.GetInt("ed::isADS");

        //Для погружения в игру 

        mLevelC = PlayerPrefs.GetInt ("ed::mLevelC");

		//данные для перемещения по уровням 

		maxXP = PlayerPrefs.GetInt ("ed::maxXP");
		// PlayerPrefs.GetInt returns 0 for a key that was never written, so before the first save
		// xp, maxXP and bolts load as 0 rather than the Constans start values.
		xp = PlayerPrefs.GetInt ("ed::xp");

		//данные, касающиеся монет и болтов, чтобы иметь возможность продолжать игру без рестарт
		countBolts = PlayerPrefs.GetInt ("ed::countBolts");
		countMoney = PlayerPrefs.GetInt ("ed::countMoney");

        //для ачивок

        countKillEnemy = PlayerPrefs.GetInt("ed::countKillEnemy");
        countKillEnemyMele = PlayerPrefs.GetInt("ed::countKillEnemyMele");
        // The coin achievement counter is not saved; it restarts from the coins held. With 95
        // coins loaded, 5 more reaches 100.
        countMoneyByAchiv = countMoney; //первоначальное значение денег

    }

	#endregion

	#region Money and Bolts

	internal static void setMoney(int val)
	{
		countMoney = val;
	}

	internal static int getMoney()
	{
		return countMoney;
	}

	internal static void setCountStrels(int val)
	{
		countBolts = val;
	}

	internal static int getCountStrels()
	{
		return countBolts;
	}

    //Достижения killAll, killMele
    internal static void killEnemy(int c,bool mele = false)
    {
        // Melee kills count toward both totals.
        countKillEnemy += c;
        if(mele)
            countKillEnemyMele += c;

        UnityEngine.Debug.Log("countKillEnemy = " + countKillEnemy + " "+ countKillEnemyMele);

        // The 5th kill can't be the 20th melee kill; the 50th can, so both are reported then.
        if (countKillEnemy == 5)
        {
            getTheAciv(achiv_4);
            return;
        }
        if (countKillEnemy == 50)
        {
            getTheAciv(achiv_5);
        }
        if (countKillEnemyMele == 20)
        {
            getTheAciv(achiv_10);
            return;
        }
    }

    //Достижения за накопленные монеты
    internal static void addMoneyByAchiv(int c)
    {
       

        countMoneyByAchiv+=c;

        // The checks use equality, so a report fires only on the call that lands exactly on a
        // threshold.
        if (countMoneyByAchiv == 10)
        {
            getTheAciv(achiv_1);
            return;
        }
        if (countMoneyByAchiv == 100)
        {
            getTheAciv(achiv_2);
            return;
        }
        if (countMoneyByAchiv == 1000)
        {
            getTheAciv(achiv_3);
            return;
        }
       
    }

    //получить ачивку
    internal static void getTheAciv(string id)
    {
        // 100 percent progress unlocks the achievement; the callback discards the result.
        Social.ReportProgress(id, 100.0f, success => { });
    }
    #endregion

}
