/*
 * Translates UI strings between two languages with a static table. Each labels row holds one
 * phrase, column 0 in one language and column 1 in the other. getText finds the given text in the
 * source column and returns the same row's cell from the current langIndex column. RevertLang
 * switches that column, and translatePage makes every found textTranslater re-run the lookup. All
 * callers share the static language state.
 */
using UnityEngine;

internal class TextManager {
    /// <summary>
    /// Output column for getText, 0 or 1; it starts at 1, and getText picks a column from the
    /// system language only when this is -1.
    /// </summary>
    private static int langIndex = 1;
    /// <summary>
    /// Records the source column passed to the last translatePage call.
    /// </summary>
    public static int oldLang = 1;

    /// <summary>
    /// Matching is exact string equality, so a UI text is translated only if it equals a cell
    /// character for character, spaces included.
    /// </summary>
    private static string[,] labels = new string[,]
    {
    {
        "Нажимай кнопки влево или в право, чтобы перемещаться в соответствующие стороны.",
        "Push the button left or right to move in diffrent directions."
    },
    {
        "Нажимай кнопку прыжка чтобы прыгать. чем больше зажата кнопка тем выше прыжок.",
        "Push the button «jump» to jump. The more button is pressed, the more higher your jumped"
    },
    {
        "Прыгая по платформам можно преодолевать различные препятствия. Прыгаем вверх!",
        "You can get over diffrent barriers, when you jump on platforms! Jump Up!"
    },
    {
        "Когда главный герой на лестнице кнопка прыжка заменяется на кнопку Вверх нажимая которую герой ползет в верх. И появляется кнопка Вниз для того, чтобы спуститься.",
        "The button «jump» replaced by the button «up/down», when the main character on the ledder,  and the hero is scramble up or scramble down."
    },
    {
        "На лестнице  при двойном нажатии на кнопку Вверх герой будет прыгать. Попробуйте запрыгнать в секретню  комнату.",
        "When hero in the ledder, you can Up the button two times, hero will jump. Try jumping into the secret room."
    },
    {
        "После смерти, игра начитнается или с начала    уровня или с последнего активированного чекпоинта с сохранением всего прогрессе прохождения (цена 100 монет).",
        "Game started from the beggining of the level or from the last activated checkpoint, after death . Price of the resurrection is 100 coins"
    },
    {
        "При нажатии на кнопку  дейсвие   герой начнет атаковать врага ближним оружием. При нажатии на экран герой выстрелит из лука. Убейте своего первого врага!",
        "When you push the button «action», the hero is started atacked enemy in close combat. When you tap on the screenб hero shoots from the bow. Kill your first enemy."
    },
    {
        "В игре действует физика!!! Если ты упал, то можно толкнуть коробки, и запрыгнуть на высоту.",
        "There is a physics in the game!!! If you are fell, you can push the boxes, and jump on the height."
    },
    {
        "При нажатии на кнопку  дейсвие можно взаимодействовать с предметами. Открой сундук!",
        "If you push «action» buttion, you can interact with objects. Open the chest!"
    },
    {
        "На лестинице или на цепи, можно спрыгивать без прыжка. Для этого нажми два раза вниз.",
        "On the ledder or on the chain you can jumping off. To do this press down twice."
    },
    {
        "Молодец ты прошел первый уровень. Выйди через дверь!",
        "Good job! You finished your first level! Go through the door."
    },
    {
        "Новая игра",
        "New game"
    },
    {
        "Продолжить",
        "Continue"
    },
    {
        "Настройки",
        "Settings"
    },
    {
        "О Авторах",
        "About"
    },
    {
        "Достижения",
        "Achivements"
    },
    {
        "Выход",
        "Exit"
    },
    {
        "Дверь закрыта нужен ключ!",
        "The door is closed you need the key!"
    },
    {
        "Очень дорогой брилиант!",
        "Too expensive diamond!"
    },
    {
        "Должен СТАТЬ МОИМ!!!!!",
        "It's going to be mine!"
    },
    {
        "Пусто! Попробуй еще!!!",
        "It's Empty! Try one more time!!!"
    },
    {
        "УРА! НАКОНЕЦ ТО!",
        "HOORAY! AT LAST!"
    },
    {
        "Ру",
        "En"
    },
    {
        "- Звуки +",
        "- Sound +"
    },
    {
        "- Музыка +",
        "- Muzik +"
    },
    {
        "Назад",
        "Back"
    },
    {
        "Переиграть",
        "Restart"
    },
    {
        "Продолжить (100 монет)",
        "Continue (100 coins)"
    },
    {
        "100 монет за рекламу",
        "100 coins for advertising"
    },
    {
        "Снять ограничения",
        "Take off restrictions"
    },
    {
        "Здоровье  монет ",
        "Health coins"
    },
    {
        "Стрелы 50 монет",
        "Arrow 50 coins"
    },
    {
        "Полная Версия",
        "Full version"
    }
    };

    /// <summary>
    /// Example: with langIndex 1, it becomes 0 and 1 is returned, so translatePage(1) reads current
    /// texts as column 1 and getText replaces them with column 0.
    /// </summary>
    internal static int RevertLang() {
        if (langIndex == 1) {
            langIndex = 0;
            return 1;
        } else {
            langIndex = 1;
            return 0;
        }
    }

    internal static void translatePage(int langSource) {
        oldLang = langSource;
        // FindObjectsOfType finds only active objects, so inactive texts are not retranslated by
        // this call.
        textTranslater[] ltt = UnityEngine.Object.FindObjectsOfType<textTranslater>();
        foreach (textTranslater tt in ltt) {
            tt.translate(langSource);
        }
    }

    internal static string getText(string text, int langSource = 0)
    {
        if (langIndex == -1) {
            // English selects column 1 and Russian column 0; any other system language leaves the
            // index unchanged.
            switch (Application.systemLanguage.ToString()) {
                case "English":
                    langIndex = 1;
                    break;
                case "Russian":
                    langIndex = 0;
                    break;
            }
        }


        var aLength = labels.GetLength(0);
        // Linear scan, and the first matching row wins, so if a string appears twice in the source
        // column, the earlier row decides the result.
        for (int i = 0; i < aLength; i++) {
            if (text == labels[i, langSource])
            {
                return labels[i, langIndex];
            }
        }

        // Text with no match comes back unchanged, so strings missing from the table keep their
        // current wording.
        return text;
    }
}
