/*
 * Keeps a single object alive across scene loads. Any later duplicate is destroyed before it
 * reaches the rest of Awake. Also exposes the saved game count from PlayerPrefs.
 */
using UnityEngine;

public class DontDestroyOnloadObject : MonoBehaviour
{
    private static DontDestroyOnloadObject Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
            return;
        }
		
		// Makes this object's audio ignore the global listener volume.
		this.GetComponent<AudioSource> ().ignoreListenerVolume = true;

        if (isSeasonStart)
        {
            isSeasonStart = false;
        }
    }

    static bool isSeasonStart = true;
    public static bool isMissionTutorial = false;

    /// <summary>
    /// 游戏次数
    /// </summary>
    const string KeyGameCount = "GameCount";
    public static int GameCount
    {
        get
        {
            // Returns 0 when no count has been saved; Countdown treats that as no game played yet.
            return PlayerPrefs.GetInt(KeyGameCount);
        }
        set
        {
            PlayerPrefs.SetInt(KeyGameCount, value);
        }
    }
    
}
