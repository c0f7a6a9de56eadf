/*
 * Scene-wide controller for ending and loading levels. Win and Lost show ads and play a sound once
 * per level, using gameOver as the guard. Win then opens the win screen after a delay, and Lost
 * restarts the scene. Loading fades out, loads the scene asynchronously, and calls LevelLoaded to
 * fade back in and reset the state just before the new scene activates. The current level comes
 * from the LevelsDATA asset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Dorrotix
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake with no duplicate check, so the last GameManager to wake is the one callers
        /// reach.
        /// </summary>
        public static GameManager Instance;

        [SerializeField] private Text stageText;
        [SerializeField] private Animator fadeAnim;
        [SerializeField] private LevelsDATA levelsDATA;
        [SerializeField] private GameObject winScreen;
        [SerializeField] private ParticleSystem winEffect;

        private bool gameOver;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
        }

        private IEnumerator DelayedLoad(int sceneID)
        {
            yield return null;

            fadeAnim.ResetTrigger("FadeIn");
            fadeAnim.ResetTrigger("fadeOut");
            fadeAnim.SetTrigger("FadeOut");

            yield return new WaitForSeconds(0.5f);

            AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneID);
            // While activation is held back, Unity keeps progress at 0.9. That makes the 0.9 check
            // below the moment the scene is ready.
            asyncOperation.allowSceneActivation = false;

            while (!asyncOperation.isDone)
            {
                if(asyncOperation.progress >= 0.9f)
                {
                    // This branch can run on more than one frame before isDone turns true, so
                    // LevelLoaded has to be safe to repeat.
                    LevelLoaded();
                    asyncOperation.allowSceneActivation = true;
                }

                yield return null;
            }
        }

        private void LevelLoaded()
        {
            fadeAnim.ResetTrigger("FadeIn");
            fadeAnim.ResetTrigger("FadeOut");
            fadeAnim.SetTrigger("FadeIn");

            // Clearing gameOver lets Win and Lost act again in the new level.
            gameOver = false;

            if (winScreen != null)
            {
                winScreen.SetActive(false);
            }

            if (stageText != null)
            {
                // Shows LastLevel, which Win has already incremented, read through the getter that
                // wraps back to 1.
                stageText.text = "关卡 " + levelsDATA.LastLevel;
            }
        }

        public void Restart()
        {
            // The build index of the active scene is used, so this always reloads the current
            // scene regardless of LevelsDATA.
            SystemCaller.Instance.DisplayAD2("24");

            StartCoroutine(DelayedLoad(SceneManager.GetActiveScene().buildIndex));
        }

        public void NextLevel()
        {
            // The build index comes from LevelsDATA.NextLevel, which equals LastLevel as already
            // incremented by Win.
            StartCoroutine(DelayedLoad(levelsDATA.NextLevel));
            SystemCaller.Instance.CloseAD2("25");
        }

        public void Lost()
        {
            // 播放插屏广告
            Advertisements.Instance.ShowInterstitial();

            // The interstitial is requested before this guard, so every call requests it, even
            // after the level has ended.
            if (gameOver)
            {
                return;
            }

            SoundManager.Instance.Lose();

            // 播放失败广告
            SystemCaller.Instance.DisplayAD("3");
            SystemCaller.Instance.DisplayAD2("22");

            // gameOver is set before Restart, so further Lost or Win calls during the fade do
            // nothing.
            gameOver = true;
            Restart();
        }

        public void Win()
        {
            // 播放插屏广告
            Advertisements.Instance.ShowInterstitial();

            if (gameOver)
            {
                return;
            }

            SoundManager.Instance.Win();

            // 播放赢广告
            SystemCaller.Instance.DisplayAD("2");
            SystemCaller.Instance.DisplayAD2("22");

            gameOver = true;

            winEffect.Play();

            // Only the stored value grows. For example, with levelAmount 3 and LastLevel 3 it
            // stores 4, which the getter then reads back as 1.
            levelsDATA.LastLevel++;

            // Called by name, so the win screen opens 2 seconds after the win effect starts.
            Invoke("DelayWin", 2f);
        }

        private void DelayWin()
        {
            if (winScreen != null)
            {
                winScreen.SetActive(true);
            }
        }
    }
}
