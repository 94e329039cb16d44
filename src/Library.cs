using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared state. What a player keeps between runs goes through PlayerPrefs.
/// </summary>
public static class Library {
    public static int CoolDownFreeCoins;
    public static bool IsPause;
    public static List<GameObject> Dragonball = new List<GameObject>();
    public static RigidbodyConstraints2D rgbc;
    public static Alert alert;

    public static int Coins {
        get { return PlayerPrefs.GetInt("Coins", 0); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    public static string CurrentCharcter {
        get { return PlayerPrefs.GetString("CurrentCharcter", "Ssj Goku"); }
        set { PlayerPrefs.SetString("CurrentCharcter", value); }
    }

    /// <summary>
    /// False reads whether the character is owned; true grants it.
    /// </summary>
    public static bool ActiveCharacter(string name, bool set) {
        if (set)
            PlayerPrefs.SetInt("Active " + name, 1);
        return PlayerPrefs.GetInt("Active " + name, 0) == 1;
    }

    /// <summary>
    /// -1 reads the level, 1 for a character never upgraded; any other value sets it.
    /// </summary>
    public static int LevelCharacter(string name, int level) {
        if (level != -1)
            PlayerPrefs.SetInt("Level " + name, level);
        return PlayerPrefs.GetInt("Level " + name, 1);
    }

    public static float Music {
        get { return PlayerPrefs.GetFloat("Music", 1f); }
        set { PlayerPrefs.SetFloat("Music", value); }
    }

    public static float SoundFx {
        get { return PlayerPrefs.GetFloat("SoundFx", 1f); }
        set { PlayerPrefs.SetFloat("SoundFx", value); SoundFxVolume = value; }
    }

    public static float SoundFxVolume = SoundFx;

    public static bool ShowLevel {
        get { return PlayerPrefs.GetInt("ShowLevel", 1) == 1; }
        set { PlayerPrefs.SetInt("ShowLevel", value ? 1 : 0); }
    }

    public static bool ShowDamages {
        get { return PlayerPrefs.GetInt("ShowDamages", 1) == 1; }
        set { PlayerPrefs.SetInt("ShowDamages", value ? 1 : 0); }
    }

    public static bool IsLike {
        get { return PlayerPrefs.GetInt("IsLike", 0) == 1; }
        set { PlayerPrefs.SetInt("IsLike", value ? 1 : 0); }
    }

    public static bool IsShare {
        get { return PlayerPrefs.GetInt("IsShare", 0) == 1; }
        set { PlayerPrefs.SetInt("IsShare", value ? 1 : 0); }
    }

    /// <summary>
    /// "#RRGGBBAA" to a colour with its alpha.
    /// </summary>
    public static Color HexToColor(string hex) {
        hex = hex.TrimStart('#');
        byte[] c = new byte[4];
        for (int i = 0; i < 4; i++)
            c[i] = System.Convert.ToByte(hex.Substring(i * 2, 2), 16);
        return new Color32(c[0], c[1], c[2], c[3]);
    }

    /// <summary>
    /// Writes rgbc: rotation is always frozen, plus each axis asked for.
    /// </summary>
    public static void LockRigibody2D(bool lockX, bool lockY) {
        rgbc = RigidbodyConstraints2D.FreezeRotation;
        if (lockX)
            rgbc |= RigidbodyConstraints2D.FreezePositionX;
        if (lockY)
            rgbc |= RigidbodyConstraints2D.FreezePositionY;
    }
}
