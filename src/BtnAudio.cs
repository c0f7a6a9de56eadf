/*
 * Toggles a persisted audio on/off flag when the attached button is clicked and shows the matching
 * play or stop child image. The flag is stored under the PlayerPrefs key "IsPlayAudio" and counts
 * as on (1) when it was never set. After setup and after every toggle,
 * SoundManager.Instance.PlayBgMusic is called.
 */
using Dorrotix;
using UnityEngine;
using UnityEngine.UI;

public class BtnAudio : MonoBehaviour
{
    Button btnAudio;
    Image imgPlay, imgStop;

    // Start is called before the first frame update
    void Start()
    {
        btnAudio = transform.GetComponent<Button>();
        btnAudio.onClick.AddListener(() => { OnBtnClick(this.gameObject); });

        // Expects the play image as the first child and the stop image as the second; fewer than
        // two children makes GetChild throw here.
        imgPlay = transform.GetChild(0).GetComponent<Image>();
        imgStop = transform.GetChild(1).GetComponent<Image>();

        ReSetBtnAudio();
    }

    private void OnBtnClick(GameObject go)
    {
        if (go == btnAudio.gameObject)
        {
            if(PlayerPrefs.GetInt("IsPlayAudio", 1) == 1)
            {
                PlayerPrefs.SetInt("IsPlayAudio", 0);
            }
            else
            {
                PlayerPrefs.SetInt("IsPlayAudio", 1);
            }
            ReSetBtnAudio();
        }
    }

    private void ReSetBtnAudio()
    {
        if (PlayerPrefs.GetInt("IsPlayAudio", 1) == 1)
        {
            imgPlay.gameObject.SetActive(true);
            imgStop.gameObject.SetActive(false);
        }
        else
        {
            imgPlay.gameObject.SetActive(false);
            imgStop.gameObject.SetActive(true);
        }
        // Because Start and every click both end here, PlayBgMusic runs once at startup and again
        // after each change of the flag.
        SoundManager.Instance.PlayBgMusic();
    }
}
