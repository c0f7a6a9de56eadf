/*
 * Each time the panel is enabled, shows or hides the "more" button from the native ShowBtnMore
 * answer and requests ad slot "25"; clicking "more" forwards to the native side.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject goBtnMore;

    private void OnEnable()
    {
        if (SystemCaller.Instance.ShowBtnMore())
        {
            goBtnMore.SetActive(true);
        }
        else
        {
            goBtnMore.SetActive(false);
        }
        SystemCaller.Instance.DisplayAD2("25");
    }

    public void OnClickMore()
    {
        Debug.Log("OnClickMore");
        SystemCaller.Instance.OnClickBtnMore();
    }
}
