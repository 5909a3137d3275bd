/*
 * Loads and unloads scenes through SceneManager while keeping its own list of scene names it
 * treats as loaded, which is used to skip repeat loads. A name is added as soon as its load
 * starts, and a Single load first drops every currently loaded scene from the list. Async loads
 * are polled each frame by a coroutine, which then raises the loaded-scene event or runs a
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneBase : Singleton<SceneBase>
{
    private AsyncOperation _asyncOperation;

    /// <summary>
    ///     list all active scene
    ///     default, always keep main scene
    /// </summary>
    private List<string> _scenes = new List<string>
    {
        "Login"
    };

    public void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single, bool isAsync = true, bool isActiveOnLoad = true)
    {
        if (ContainScene(sceneName)) return;
        // Single mode replaces all loaded scenes, so their names leave the list; for example,
        // loading "Game" over "Login" leaves only "Game".
        if (mode == LoadSceneMode.Single)
            for (var i = 0; i < SceneManager.sceneCount; i++)
                _scenes.Remove(SceneManager.GetSceneAt(i).name);

        if (isAsync)
        {
            _asyncOperation = SceneManager.LoadSceneAsync(sceneName, mode);
            // With activation off, the operation never reports done, so WaitLoaded and its event
            // wait until ActiveScene is called.
            _asyncOperation.allowSceneActivation = isActiveOnLoad;
            StartCoroutine(WaitLoaded(_asyncOperation, sceneName));
        }
        else
        {
            SceneManager.LoadScene(sceneName, mode);

        }

        _scenes.Add(sceneName);
    }

    private IEnumerator WaitLoaded(AsyncOperation async, string sceneName)
    {
        while (!async.isDone)
        {
            yield return null;
        }

        Singleton<EventManager>.Instance.Notify(EventName.OnLoadedScene, sceneName);
    }

    public void ActiveScene()
    {
        // Acts on the last operation started by the async path of the first LoadScene overload; it
        // is null until that path has run.
        _asyncOperation.allowSceneActivation = true;
    }

    public void LoadScene(string sceneName, LoadSceneMode mode, Action onDone, bool isAsync = true)
    {
        if (ContainScene(sceneName))
        {
            // An already tracked scene completes at once, and no event is raised.
            onDone?.Invoke();
            return;
        }

        if (mode == LoadSceneMode.Single)
            for (var i = 0; i < SceneManager.sceneCount; i++)
                _scenes.Remove(SceneManager.GetSceneAt(i).name);

        if (isAsync)
        {
            var async = SceneManager.LoadSceneAsync(sceneName, mode);
            StartCoroutine(WaitLoaded(async, sceneName, onDone));
        }
        else
        {
            SceneManager.LoadScene(sceneName, mode);
        }

        _scenes.Add(sceneName);
    }

    private IEnumerator WaitLoaded(AsyncOperation async, string sceneName, Action onDone)
    {
        while (!async.isDone)
        {
            yield return null;
        }

        onDone?.Invoke();
    }

    public void RemoveScene(string sceneName)
    {
        // The name leaves the list even if no scene was loaded.
        if (IsAnOpenedScene(sceneName)) SceneManager.UnloadSceneAsync(sceneName);
        _scenes.Remove(sceneName);
    }

    /// <summary>
    /// Must be run through StartCoroutine; onUnloaded fires only when a loaded scene was actually
    /// unloaded.
    /// </summary>
    public IEnumerator RemoveScene(string sceneName, Action onUnloaded)
    {
        if (IsAnOpenedScene(sceneName))
        {
            var async = SceneManager.UnloadSceneAsync(sceneName);
            while (!async.isDone)
            {
                yield return null;
            }

            onUnloaded?.Invoke();
        }

        _scenes.Remove(sceneName);
        yield return null;
    }


    public bool IsAnOpenedScene(string name)
    {
        for (var i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name.Equals(name)) return true;
        }

        return false;
    }

    private bool ContainScene(string sceneName)
    {
        foreach (var s in _scenes)
            if (s.Equals(sceneName))
                return true;

        return false;
    }
}
