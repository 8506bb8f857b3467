// Stand-in for UnityEngine.SceneManagement.SceneManager: a scene load replaces the scene at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => EngineLoop.LoadAtFrameEnd(sceneName);
	}
}
