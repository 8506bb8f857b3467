/*
 * Loads one of two gameplay scenes in the background, chosen by screen height, after allowing only
 * portrait auto-rotation. Update shows the load progress on the bar once Start has begun loading.
 */
using UnityEngine;
using System.Collections;

public class SceneLoader : MonoBehaviour
{
    public  FUIProgressBar  _Bar;
    public FUISolidSprite _ProgressSprite;
    public static bool _IsHires;
    private AsyncOperation async = null; 
	
	void Awake()
	{
		PlayerPrefs.SetString ("GameMode", "Normal");
	}
	
	IEnumerator Start()
	{
        Debug.LogError(name);
        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Debug.Log("Screen.height: " + Screen.height);
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
        // A 1920-pixel-high screen loads GamePlay_1, while exactly 1280 loads GamePlay_0.
        if (Screen.height > 1280)
            async = Application.LoadLevelAsync("GamePlay_1");
        else
        async = Application.LoadLevelAsync("GamePlay_0");
		
		 yield return async;
	}

    void Update()
    {
        // Stays null until Start begins the load.
        if (async != null)
        {
            Debug.Log("edewd\t" + async.progress);
           
            _Bar.SetValue(async.progress);
          
        }
    }
}
