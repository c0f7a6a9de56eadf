using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    // Start is called before the first frame update
    private void Awake()
    {
        // Keeps this object across scene loads, with no check against duplicates.
        DontDestroyOnLoad(this.gameObject);
    }
}
