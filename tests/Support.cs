using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a new game with no save, in a scene built by the start (example/).
public abstract class GameTest
{
	protected GameTest(string scene = "mainMenu")
	{
		PlayerPrefs.DeleteAll();
		GameData.loadData();
		GameData.newGame();
		GameData.ProVer = false;
		GameData.WinDemo = false;
		Billing.setBoughtForTests(GameData.kProductIDSubscription, false);
		GooglePlayGames.PlayGamesPlatform.signInFails = false;
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		GooglePlayGames.PlayGamesPlatform.Instance.achievements.Clear();
		UnityEngine.Advertisements.Advertisement.showResult = UnityEngine.Advertisements.ShowResult.Finished;
		Random.InitState(1);
		Host.Start(scene);
	}

	protected static void run(params string[] lines) { foreach (var l in lines) Host.Run(l); }

	// What the lines print to the console while they run.
	protected static string output(params string[] lines)
	{
		var log = new System.IO.StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(log);
		try { run(lines); }
		finally { System.Console.SetOut(console); }
		return log.ToString();
	}
	protected static GameObject find(string path) => utils.Utils.GameObjectFindByName(path);
	protected static T get<T>(string path) => find(path).GetComponent<T>();
	protected static string text(string path) => get<UnityEngine.UI.Text>(path).text;
}
