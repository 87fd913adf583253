/*
 * Declares native entry points for a Game Center bridge, but every public member here is a no-op:
 * isAvailable reports false and the login, score and ranking methods have empty bodies, so calling
 * them has no effect.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class GameCenterPlugin
{
    [DllImport("__Internal",EntryPoint="_initialize")]
    private static extern void _initialize();

    [DllImport("__Internal",EntryPoint="_loginUser")]
    private static extern void _loginUser(int prod);

    [DllImport("__Internal", EntryPoint = "_submitScore")]
    private static extern void _submitScore(int score, ulong context);

    [DllImport("__Internal", EntryPoint = "_getGlobalRanking")]
    private static extern void _getGlobalRanking();

    [DllImport("__Internal", EntryPoint = "_getFriendRanking")]
    private static extern void _getFriendRanking();


    /// <summary>
    /// Hard-coded to false; no native call is made to check availability.
    /// </summary>
    public static bool isAvailable
    {
        get
        {
            return false;
        }
    }


    public static void Initialize()
    {
    }

    public static void LoginUser(int prod)
    {
    }

    public static void LogoutUser()
    {
    }

    /// <summary>
    /// Both SubmitScore overloads, one taking a numeric context and one a string tag, do nothing.
    /// </summary>
    public static void SubmitScore(int score, ulong context)
    {
    }

    public static void SubmitScore(int score, string scoreTag)
    {
    }

    public static void GetGlobalRanking()
    {
    }

    public static void GetFriendRanking()
    {
    }

    public static void StartApiServicesForAndroid()
    {
    }
}
