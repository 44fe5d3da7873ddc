using game_utils;
using UnityEngine;
using utils;

/// <summary>
/// Holds the level-running flag and the win and lose dialogs, which Start looks up by path.
/// </summary>
public class level_data : MonoBehaviour
{

    // окна сообщений
    private GameObject dlg_esc;
    private GameObject dlg_win;

    // флаг запущен ли уровень
    bool is_level_started = false;


    // Use this for initialization
    void Start()
    {
        dlg_win = Utils.GameObjectFindByName("level_data/Canvas/dlg_win");
        dlg_esc = Utils.GameObjectFindByName("level_data/Canvas/dlg_esc");

    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool level_started()
    {
        return is_level_started;
    }

    public void level_start()
    {
        this.is_level_started = true;
    }

    public void level_stop()
    {
        this.is_level_started = false;
    }


    // уровень пройден - показываем окно
    public void level_win()
    {
        // Win and loss both show a dialog and then clear the flag, so level_started() returns
        // false afterwards.
        dlg_win.SetActive(true);
        level_stop();
    }

    // пройубрын, выводим окно
    public void level_over()
    {
        dlg_esc.SetActive(true);
        level_stop();
    }


}
