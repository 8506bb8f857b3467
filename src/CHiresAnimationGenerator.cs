/*
 * Records high-resolution image sequences of gameplay in slow motion. F9 starts a numbered take by
 * slowing Time.timeScale, and F10 restores normal speed. While a take is recording, each new 1/30
 * s of game time requests one shot from CScreenshotMaker.
 */
using UnityEngine;

public class CHiresAnimationGenerator : MonoBehaviour
{
	public CScreenshotMaker _ScreenShotMaker;
	/// <summary>
	/// Game time runs at this fraction of real time while recording, which leaves more real time
	/// for each high-resolution capture.
	/// </summary>
	public float _TimeScale = 0.025f;

	private bool _Recording = false;
	private float _RecordingTime = 0;
	private int _TakeIndex = 0;
	private int _ImageIndex = 0;

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.F9) && !_Recording) {
			Time.timeScale = _TimeScale;
			_Recording = true;
			_RecordingTime = Time.time;
			_TakeIndex++;
			_ImageIndex = 0;
		}

		if (Input.GetKeyDown (KeyCode.F10) && _Recording) {
			Time.timeScale = 1;
			_Recording = false;
		}

		if (_Recording) {
			// Frame number is elapsed game time times 30; for example, 0.1 game seconds gives
			// index 3. Index 0 is never captured, because _ImageIndex starts at 0, so a take
			// begins at frame001.
			int index = (int)((Time.time - _RecordingTime) * 30);
			// A jump of more than one index means a whole game-time step passed between two
			// Updates, so at least one frame was not captured.
			if(index - _ImageIndex > 1)
				Debug.LogError("Error, skipping frames!");

			if(index > _ImageIndex)
			{
				_ImageIndex = index;
				_ScreenShotMaker.TakeHiResShot (string.Format ("Take{0:00}_frame{1:000}", _TakeIndex, _ImageIndex));
			} 
		}
	}
}
