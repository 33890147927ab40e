/*
 * Starts the app and hands it to the next scene. On Start it stores itself in the static Instance
 * and survives scene loads. It then builds a resources manager, forwards the manager's progress to
 * the splash UI, and loads the configured next scene once initialization completes. When that
 * scene arrives it destroys its child canvas and drops the splash reference. On quit it releases
 * the manager, if one was created.
 */
using System;
using System.Collections;
using DrataVia;
using UnityEngine;
using UnityEngine.SceneManagement;

sealed public class Bootstrapper : MonoBehaviour, ICoroutine
{	
    /// <summary>
    /// Set only in Start. ResourcesManager dereferences it, so reading that before Start has run
    /// throws NullReferenceException.
    /// </summary>
    public static Bootstrapper Instance;


    [SerializeField] private UIBootstrapper _splash;
    [SerializeField] private string _nextScene;
    [SerializeField] private TypeResources _typeRersources;

    private IResourcesManager _resourcesManager;

    public static IResourcesManager ResourcesManager
    {
        get { return Instance._resourcesManager; }
    }

    public static ICoroutine Coroutine
    {
        get { return Instance; }
    }
    private void Start()
    {
        Instance = this;

        DontDestroyOnLoad(this);
        _resourcesManager = CreateResManager();
        _resourcesManager.Progress += OnProgress;
        _resourcesManager.Initialize(LoadNextScene);
    }

    private void OnProgress(float progress)
    {
        _splash.SetProgress(progress);
    }

    private void LoadNextScene()
    {
        SceneManager.LoadScene(_nextScene);
        // OnSceneLoaded unsubscribes itself first, so the canvas cleanup runs for this one load
        // only.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;

        var canvas = GetComponentInChildren<Canvas>();
        if (canvas)
        {
            Destroy(canvas.gameObject);
        }

        _splash = null;
    }

    /// <summary>
    /// Quitting before Start has created the manager leaves it null, so there is nothing to
    /// release.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (_resourcesManager == null)
        {
            return;
        }

        _resourcesManager.Release();
    }

    private IResourcesManager CreateResManager() 
    {
        _typeRersources = TypeResources.Bundles;
        switch (_typeRersources) 
        { 
            case TypeResources.Bundles:
                return new ResourcesManagerBundles(this);

			case TypeResources.EditorAssets:
				return new ResourcesManagerBundles(this);

		    default:
			    throw new Exception("Unknown type resources: " + _typeRersources);
        }
    }
		
    /// <summary>
    /// Explicit ICoroutine members forward to the MonoBehaviour methods of the same name, so this
    /// object runs the coroutines.
    /// </summary>
    Coroutine ICoroutine.StartCoroutine(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }

    Coroutine ICoroutine.StartCoroutine(string name)
    {
        return StartCoroutine(name);
    }

    void ICoroutine.StopCoroutine(string name)
    {
        StopCoroutine(name);
    }
}
