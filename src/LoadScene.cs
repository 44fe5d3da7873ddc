using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using utils;

// загрузчик сцен
public class LoadScene : MonoBehaviour
{

    // сцена которую надо загрузить
    public string levelName;

    // ссылка на асинхронное подключение
    AsyncOperation asyncOperation;
    // Use this for initialization
    void Start()
    {
        // Loads levelName as soon as this scene starts.
        loadLevel();
    }

    private void loadLevel()
    {
        asyncOperation = Application.LoadLevelAsync(levelName);
        // Holds the new scene at 0.9 until LoadLevelProgress allows activation.
        asyncOperation.allowSceneActivation = false;
        StartCoroutine(LoadLevelProgress(asyncOperation));
    }

    private IEnumerator LoadLevelProgress(AsyncOperation async)
    {
        while (asyncOperation.progress < 0.9f)
        {
            string textProgress = "Loading ..." + Mathf.Round(asyncOperation.progress * 100);

            // Looks up "tProgress" by name on every frame of the load.
            Utils.GameObjectFindByName("tProgress").GetComponent<UnityEngine.UI.Text>().text = textProgress;

            yield return null;
        }

        asyncOperation.allowSceneActivation = true;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
