/*
 * Sets up the start screen by wiring the start button, hiding the cutter object, requesting ad
 * slot "1" and loading sprites chosen by the native game-name version. Clicking start hides this
 * panel, shows the cutter, asks GameManager for the next level and requests ad slot "21".
 */
using UnityEngine;
using UnityEngine.UI;
using Dorrotix;
using GleyMobileAds;

public class StartPanel : MonoBehaviour
{
    public Image imgBg;
    Button btnStart;
    public Image imgLogo;
    public GameObject goCutter;

    // Start is called before the first frame update
    private void Start()
    {
        // Needs a child named btnStart; if there is none, Find returns null and this line throws.
        btnStart = transform.Find("btnStart").GetComponent<Button>();
        btnStart.onClick.AddListener(() => { OnBtnClick(btnStart.gameObject); });
        goCutter.SetActive(false);

        SystemCaller.Instance.DisplayAD("1");

        UpdateImgWithGameName();
    }

    private void OnBtnClick(GameObject go)
    {
        if (go == btnStart.gameObject)
        {
            gameObject.SetActive(false);
            goCutter.SetActive(true);
            GameManager.Instance.NextLevel();
            SystemCaller.Instance.DisplayAD2("21");
        }
    }

    private void UpdateImgWithGameName()
    {
        //获取图片
        string pathStr = "Image/StartPanel/";
        string strBg = "bj";
        string strBtnStart = "ksPress";
        string strBtnStartPress = "ksShow";
        string strLogo = "logo";
        // Sprite names get the version appended, so version 2 loads Image/StartPanel/bj2 and
        // Image/StartPanel/logo2.
        int version = SystemCaller.Instance.GameNameVersion();
        imgBg.sprite = Resources.Load<Sprite>(pathStr + strBg + version);
        imgLogo.sprite = Resources.Load<Sprite>(pathStr + strLogo + version);
        imgLogo.SetNativeSize();
        // The button's normal image uses the ksShow sprite, and the pressed state set below uses
        // ksPress.
        btnStart.GetComponent<Image>().sprite = Resources.Load<Sprite>(pathStr + strBtnStartPress + version);
        btnStart.GetComponent<Image>().SetNativeSize();
        if (version == 2)
        {
            // For version 2, the button is raised 130 local units.
            btnStart.transform.localPosition += Vector3.up * 130;
        }
        SpriteState spriteState = new SpriteState();
        spriteState.pressedSprite = Resources.Load<Sprite>(pathStr + strBtnStart + version);
        btnStart.spriteState = spriteState;
    }
}
