// Stand-in for Unity's bridge to Java and for the game's Android activity, neither of which can be had here.
// Only the class com.unity3d.player.UnityPlayer exists; its currentActivity is GameActivity, whose methods log
// one line each. Call runs the method of that name, and throws for a name the activity lacks.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName) ?? throw new MissingMethodException(target.GetType().Name, methodName);
            return (T)method.Invoke(target, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)target.GetType().GetField(fieldName, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className == "com.unity3d.player.UnityPlayer" ? new UnityPlayer() : throw new TypeLoadException(className))
        {
        }
    }

    class UnityPlayer
    {
        static AndroidJavaObject currentActivity = new AndroidJavaObject(new GameActivity());
    }

    /// <summary>
    /// The Android activity that hosts the game, as SystemCaller calls it.
    /// </summary>
    public class GameActivity
    {
        /// <summary>
        /// What ShowBtnMore answers: 0 unless a test sets it.
        /// </summary>
        public static int moreAnswer;

        public void DisplayAD(string id) => Debug.Log("Activity: DisplayAD " + id);
        public void DisplayAD2(string id) => Debug.Log("Activity: DisplayAD2 " + id);
        public void CloseAD2(string id) => Debug.Log("Activity: CloseAD2 " + id);

        public int ShowBtnMore()
        {
            Debug.Log("Activity: ShowBtnMore " + moreAnswer);
            return moreAnswer;
        }

        public int OnClickBtnMore()
        {
            Debug.Log("Activity: OnClickBtnMore");
            return 0;
        }

        public void QuitGame()
        {
            Debug.Log("Activity: QuitGame");
            Application.Quit();
        }
    }
}
