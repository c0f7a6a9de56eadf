/*
 * Keeps one persistent receiver across scenes, because the first instance survives scene loads and
 * later copies destroy themselves. GamePause and GameContinue set Time.timeScale to 0 and 1 and
 * ignore their string, ADAward only logs it, and Escape (the Android back key) calls the native
 * QuitGame.
 */
using UnityEngine;

public class UICommunicator : MonoBehaviour
{
    public static UICommunicator instance;

    // Start is called before the first frame update
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    #region 广告通信
    public void ADAward(string str)
    {
        Debug.Log("ADAward-str=" + str);
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SystemCaller.Instance.QuitGame();
        }
    }

    #region 暂停-继续
    public void GamePause(string str)
    {
        Time.timeScale = 0;
    }
    public void GameContinue(string str)
    {
        Time.timeScale = 1f;
    }
    #endregion


}
