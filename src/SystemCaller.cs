/*
 * Bridges to the Android activity. The constructor fetches UnityPlayer.currentActivity, and each
 * public call method logs, then invokes the same-named Java method on it. The constructor and
 * every call swallow exceptions, so if the activity could not be obtained or a call fails, nothing
 * happens and ShowBtnMore returns false. The one shared object is reached through Instance.
 */
using UnityEngine;

public class SystemCaller : SingletonNoMono<SystemCaller>
{
    public bool IsPingCe()
    {
        return false;
    }

    AndroidJavaClass mJavaClass;
    AndroidJavaObject mJavaObject;

    public SystemCaller()
    {
        try
        {

            mJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mJavaObject = mJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch
        {
        }
    }

    /// <summary>
    /// Fixed at 2; StartPanel appends this to sprite names and moves its start button when it is 2.
    /// </summary>
    public int GameNameVersion()
    {
        return 2;
    }

    public void DisplayAD(string str)
    {
        Debug.Log("DisplayAD-str=" + str);
        try
        {
            mJavaObject.Call("DisplayAD", str);
        }
        catch
        {
        }

    }
    public void DisplayAD2(string str)
    {
        Debug.Log("DisplayAD-str=" + str);
        try
        {
            mJavaObject.Call("DisplayAD2", str);
        }
        catch
        {
        }
    }

    public void CloseAD2(string str)
    {
        Debug.Log("CloseAD2-str=" + str);
        try
        {
            mJavaObject.Call("CloseAD2", str);
        }
        catch
        {
        }
    }

    public bool ShowBtnMore()
    {
        Debug.Log("ShowBtnMore");
        bool result = false;
        try
        {
            // Any nonzero int from Java counts as true.
            if (mJavaObject.Call<int>("ShowBtnMore") != 0)
            {
                result = true;
            }
        }
        catch
        {
        }
        return result;
    }

    public void OnClickBtnMore()
    {
        Debug.Log("OnClickBtnMore");
        try
        {
            mJavaObject.Call<int>("OnClickBtnMore");
        }
        catch
        {
        }
    }

    public void QuitGame()
    {
        Debug.Log("退出QuitGame");
        try
        {
            mJavaObject.Call("QuitGame");
        }
        catch
        {
        }
    }

}
