/*
 * A coroutine that starts an asynchronous scene load once and yields each frame until the load
 * finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour
{
    public Text loadingText;

    AsyncOperation async_operation;
    private bool IsLoadGame = false;

    void Start()
    {

    }
    public IEnumerator StartLoad(string strSceneName)
    {
        // IsLoadGame is set before loading and never cleared here, so later calls do nothing.
        if (IsLoadGame == false)
        {
            // 비동기식으로 Scene 로딩
            IsLoadGame = true;
            async_operation = SceneManager.LoadSceneAsync(strSceneName);
            // Scene의 로딩이 완료되면 씬을 이동한다.
            while (async_operation.isDone == false)
            {
                yield return true;
            }
        }
    }

}
