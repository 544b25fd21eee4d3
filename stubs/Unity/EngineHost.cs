// Stand-in for the host side of the Unity player (Unity is not on this machine): the program that
// embeds the engine loads scenes, runs frames and passes input, screen and network state through here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string persistentDataPath;

        // Raised once per frame after coroutines and Invoke calls (DOTween advances here).
        internal static event Action OnFrame;

        // Where Debug.Log writes (null: Console.Out at the time of the call).
        public static TextWriter LogWriter { get; set; }
        internal static TextWriter Log => LogWriter ?? Console.Out;

        // URLs passed to Application.OpenURL.
        public static List<string> OpenedUrls { get; } = new List<string>();

        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(baseDir)) baseDir = Path.GetTempPath();
                    persistentDataPath = Path.Combine(baseDir, Application.identifier);
                }
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set => persistentDataPath = value;
        }

        // Every object goes (kept ones too, no callbacks), with coroutines, invokes, tweens,
        // registrations, input and time; screen 1080 x 1920, network reachable, volume 1.
        public static void Reset()
        {
            Engine.Clear();
            DG.Tweening.DOTween.ResetAll();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Screen.width = 1080;
            Screen.height = 1920;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            AudioListener.volume = 1f;
            OpenedUrls.Clear();
        }

        public static void UsePrefsFile(string path) => PlayerPrefs.Use(path);

        public static void RegisterScene(int index, string name, Action build)
        {
            Engine.SceneNames[index] = name;
            Engine.SceneBuilders[index] = build;
        }

        public static void RegisterResource(string path, Object asset) => Engine.Resources[path] = asset;

        // An object outside the scene: a prefab, or a part of one when a parent is given.
        public static GameObject NewPrefab(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent == null) go.isPrefabRoot = true;
            else go.transform.SetParent(parent, false);
            return go;
        }

        // Loads at once (the start of the run): old objects not kept go, build(), then Awake / OnEnable.
        public static void LoadScene(int index) => Engine.LoadSceneNow(index);

        public static void Frame(float deltaTime = 1f / 60f) => Engine.Frame(deltaTime);

        public static void RunSeconds(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        public static void MouseDown(Vector3 screenPos) => Input.MouseDown(screenPos);
        public static void MouseMove(Vector3 screenPos) => Input.MouseMove(screenPos);
        public static void MouseUp(Vector3 screenPos) => Input.MouseUp(screenPos);
        public static void KeyDown(KeyCode key) => Input.KeyDown(key);

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetReachability(NetworkReachability reachability) => Application.internetReachability = reachability;

        public static void ApplicationPause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);
        public static void ApplicationQuit() => Engine.Broadcast("OnApplicationQuit");

        // Every live object in the scene (not prefabs), creation order, inactive ones too.
        public static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.Objects)
                if (go.IsLiveInScene) list.Add(go);
            return list;
        }

        internal static void RaiseFrame()
        {
            try
            {
                OnFrame?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report("EngineHost.OnFrame", e);
            }
        }
    }
}
