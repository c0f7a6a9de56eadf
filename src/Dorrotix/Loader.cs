/*
 * On start, loads the scene whose build index is the stored level from LevelsDATA, so play resumes
 * at the saved level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dorrotix
{
    public class Loader : MonoBehaviour
    {
        [SerializeField] private LevelsDATA levelsDATA;

        private void Start()
        {
            SceneManager.LoadScene(levelsDATA.NextLevel);
        }
    }
}
