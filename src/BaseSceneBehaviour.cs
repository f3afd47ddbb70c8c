/*
 * Runs actions queued for a scene once that scene's behaviour starts. AddStartAction stores
 * actions in a static per-scene list that survives scene loads. Start reads the active scene's
 * name, invokes that scene's actions in the order they were added, then drops them so each runs
 * once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Collections;
using System.Collections.Generic;

public class BaseSceneBehaviour : MonoBehaviour
{
    private static Dictionary<string, List<Action>> onStartCallback = new Dictionary<string, List<Action>>();

    public string SceneName
    {
        get; set;
    }

    public virtual void Start()
    {
        SceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        foreach (var item in onStartCallback)
        {
            if (item.Key.Equals(SceneName))
            {
                item.Value.ForEach(t => t.Invoke());
            }
        }
        // Remove on a missing key does nothing, so a scene with no queued actions needs no special
        // case.
        onStartCallback.Remove(SceneName);
    }

    public static void AddStartAction(string sceneName, System.Action action)
    {
        if (!onStartCallback.ContainsKey(sceneName))
        {
            onStartCallback[sceneName] = new List<Action>();
        }

        onStartCallback[sceneName].Add(action);
    }

    IEnumerator SetSceneInfo_Col()
    {
        yield return null;
    }

    public virtual bool OnBackPressed()
    {
        return true;
    }

}
