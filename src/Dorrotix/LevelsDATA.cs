/*
 * Asset that holds the level count and a current level stored in PlayerPrefs under "LastLevel".
 * The stored level defaults to 1 and reads back as 1 once it exceeds levelAmount. NextLevel
 * returns that same value, and callers use it as a scene build index.
 */
using UnityEngine;

namespace Dorrotix
{
    [CreateAssetMenu(fileName = "Level Data", menuName = "Create Level Data")]
    public class LevelsDATA : ScriptableObject
    {
        public int LastLevel
        {
            get
            {
                int value = PlayerPrefs.GetInt("LastLevel", 1);

                // For example, with levelAmount 5 and a stored value of 6 this returns 1, while
                // PlayerPrefs still holds 6 until the next write.
                if(value > levelAmount)
                {
                    value = 1;
                }

                return value;
            }
            set
            {
                // The value is written without any bounds check; wrapping happens only when it is
                // read.
                PlayerPrefs.SetInt("LastLevel", value);
            }
        }

        public int NextLevel
        {
            get
            {
                return LastLevel;
            }
        }

        public int levelAmount = 1;
    }
}
