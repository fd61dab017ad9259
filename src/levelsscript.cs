using UnityEngine;

/// <summary>
/// Level buttons of the menu's three level lists: stores the chosen 1-based level of that mode and
/// loads its scene. A level past the highest cleared one + 1 (unlock1..unlock3) is locked and shows
/// the menu's locked notice instead.
/// </summary>
public class levelsscript : MonoBehaviour
{
    public static int selectlevel1;
    public static int selectlevel2;
    public static int selectlevel3;

    public menuscript menu;

    public void mode1level(int level)
    {
        if (unlocked(level, "unlock1"))
        {
            selectlevel1 = level;
            Application.LoadLevel("level1");
        }
    }

    public void mode2level(int level)
    {
        if (unlocked(level, "unlock2"))
        {
            selectlevel2 = level;
            Application.LoadLevel("level2");
        }
    }

    public void mode3level(int level)
    {
        if (unlocked(level, "unlock3"))
        {
            selectlevel3 = level;
            Application.LoadLevel("level3");
        }
    }

    bool unlocked(int level, string key)
    {
        if (level > PlayerPrefs.GetInt(key) + 1)
        {
            menu.lockk1();
            return false;
        }
        return true;
    }
}
