/*
 * On this build, screenshot requests only log a message and no image is written.
 */
using UnityEngine;

public class CScreenshotMaker : MonoBehaviour 
{
    public int resWidth = 2550; 
    public int resHeight = 3300;

    private bool takeHiResShot = false;

	private int _Index = 0;
	private string _Name;

    public void TakeHiResShot(string name) 
	{
		Debug.Log ("ERROR: Screenshots available only for standalone platform!");
    }
}
