// The loading scene's script: it loads the scene the game asked for (commonVariables._loadSceneName).
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingScene : MonoBehaviour
{
	void Start () {
		commonVariables._isShowLoading = true;
		SceneManager.LoadScene(commonVariables._loadSceneName);
	}

	void OnDestroy () {
		commonVariables._isShowLoading = false;
	}
}
