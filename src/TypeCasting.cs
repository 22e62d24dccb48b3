/*
 * Static digit and character helpers, plus a scene singleton.
 */
using Common.Scripts;
using UnityEngine;

public class TypeCasting : MonoBehaviour {

    public static TypeCasting myScript;

    #region Typecasting
    /// <summary>
    /// Subtracts the character code of '0', so '7' gives 7.
    /// </summary>
    public static int CharToInt(char c) { return c - 48; }
    public static char IntToChar(int _int, int _index)
    {
        string st = _int.ToString();
        return st[_index];
    }
    #endregion
    void Awake()
    {
        myScript = this;
    }

}
