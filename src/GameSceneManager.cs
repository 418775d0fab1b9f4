/*
 * Loads scenes asynchronously behind a loading panel. The coroutine holds activation until Unity
 * reports 0.9 progress, stepping a shared progress number by one per frame toward the real value.
 * It then jumps the number to 100, activates the scene and hides the panel. Init must run first so
 * there is a MonoBehaviour to host the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景加载管理者
/// </summary>
public class GameSceneManager : Singleton<GameSceneManager>
{

    private MonoBehaviour mono;
    /// <summary>
    /// Static and public so other code can read the 0–100 value; it is reset on every LoadScene.
    /// </summary>
    public static int loadProgressBarNumber;
    /// <summary>
    /// The given MonoBehaviour hosts the load coroutine, so LoadScene fails with a null reference
    /// if Init has not run.
    /// </summary>
    public void Init(MonoBehaviour mMono)
    {
        this.mono = mMono;
        Debug.Log("场景加载管理者初始化完毕......");
    }
    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName"></param>
    public void LoadScene(string sceneName)
    {
        loadProgressBarNumber = 0;
        //显示加载界面
        Singleton<UIManagerTools>.Instance.OpenLoadingPanel();
        mono.StartCoroutine(LoadSceneIE(sceneName));
    }
    /// <summary>
    /// 进行异步加载
    /// </summary>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    IEnumerator LoadSceneIE(string sceneName)
    {
        loadProgressBarNumber = 0;
        int targetProgress = 0;
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        if (null != async && !async.isDone)
        {
            //打断场景的直接跳转
            async.allowSceneActivation = false;
            //进行判定不符合就是死循环等待
            while (async.progress < 0.9f) // 代码块指的是在场景进度加载完毕时的 进度值
            {
                //拿取进度
                targetProgress = (int)(async.progress * 100);
                // 目标进度等于异步加载进度 进度条的取值范围（0-0.9）
                yield return new WaitForEndOfFrame();//表示等到帧结束
                //显示贴图数字
                while (loadProgressBarNumber < targetProgress)
                {
                    // One step per frame makes the number chase the real progress. For example, at
                    // async progress 0.45 the target becomes 45 and the counter climbs from its
                    // current value to 45 over that many frames.
                    loadProgressBarNumber++;
                    yield return new WaitForEndOfFrame();//表示等到帧结束
                }
            }
            // With allowSceneActivation false, Unity stops progress at 0.9, which is why the outer
            // loop ends there. The number is then forced to 100 rather than counted up.
            loadProgressBarNumber = 100;
            async.allowSceneActivation = true;
            //进行界面的隐藏
            Singleton<UIManagerTools>.Instance.HideLoadingPanel();

        }
    }


}
