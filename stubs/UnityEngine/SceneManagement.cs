// Stand-in for the Unity engine: scenes as registered builders, SceneManager and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1 : 0; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        internal readonly string name;
        internal bool loaded;

        internal SceneData(string name) { this.name = name; }
    }

    public struct Scene
    {
        internal SceneData data;

        public string name { get { return data?.name; } }

        public bool isLoaded { get { return data != null && data.loaded; } }

        public bool IsValid() { return data != null; }

        public GameObject[] GetRootGameObjects()
        {
            SceneData d = data;
            return Engine.rootOrder.FindAll(go => go.sceneData == d).ToArray();
        }
    }

    public static class SceneManager
    {
        const int PlaceholderDepth = 3;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<KeyValuePair<AsyncOperation, Action>> pending = new List<KeyValuePair<AsyncOperation, Action>>();

        // Host: a scene is a builder that creates its root objects with the plain Unity API.
        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>
        /// This stub builds the scene at once, inside the call, while Unity's LoadScene loads it in
        /// the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Registered(sceneName)) Load(sceneName, mode);
        }

        // The scene is built at the start of the next frame.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Registered(sceneName)) return null;
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(sceneName, mode)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // This stub lets the last loaded scene be unloaded and reports the operation done at
            // once, while Unity refuses to unload the last loaded scene and finishes the unload
            // later.
            if (!scene.isLoaded) return null;
            foreach (GameObject root in scene.GetRootGameObjects()) Object.Destroy(root);
            scene.data.loaded = false;
            loaded.Remove(scene.data);
            if (Engine.activeScene == scene.data) Engine.activeScene = loaded.Count > 0 ? loaded[0] : null;
            return new AsyncOperation { isDone = true };
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { data = loaded.Find(s => s.name == name) };
        }

        public static Scene GetActiveScene() { return new Scene { data = Engine.activeScene }; }

        // The loaded scenes in the order they were loaded.
        public static int sceneCount { get { return loaded.Count; } }

        public static Scene GetSceneAt(int index) { return new Scene { data = loaded[index] }; }

        static bool Registered(string sceneName)
        {
            if (builders.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
            return false;
        }

        internal static void RunPending()
        {
            var ops = pending.ToArray();
            pending.Clear();
            foreach (var op in ops)
            {
                op.Value();
                op.Key.isDone = true;
            }
        }

        internal static void Clear()
        {
            loaded.Clear();
            pending.Clear();
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in Engine.rootOrder.ToArray())
                    if (root.sceneData != Engine.dontDestroyScene) Engine.DestroyNow(root);
                foreach (SceneData s in loaded) s.loaded = false;
                loaded.Clear();
                Engine.activeScene = null;
            }
            var data = new SceneData(sceneName) { loaded = true };
            loaded.Add(data);
            SceneData outer = Engine.buildingScene;
            Engine.buildingScene = data;
            Engine.building++;
            try
            {
                Engine.Guard(builders[sceneName]);
                foreach (GameObject root in Engine.rootOrder.FindAll(go => go.sceneData == data))
                    foreach (Component c in root.GetComponentsInChildren<Component>(true))
                        Fill(c, 0);
            }
            finally
            {
                Engine.building--;
                Engine.buildingScene = outer;
            }
            if (Engine.activeScene == null) Engine.activeScene = data;
            foreach (GameObject root in Engine.rootOrder.FindAll(go => go.sceneData == data))
                Engine.UpdateTree(root);
        }

        // Gives each unset serialized reference of a project script a blank placeholder named after the field.
        static void Fill(Component c, int depth)
        {
            foreach (FieldInfo f in Object.SerializedFields(c.GetType(), typeof(Object)))
            {
                Type t = f.FieldType;
                // Unity leaves such unset references null, so code that reads them gets a blank
                // object in this stub where Unity would give null.
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract
                    || f.IsDefined(typeof(HideInInspector)) || (Object)f.GetValue(c) != null)
                    continue;
                Object value;
                if (typeof(GameObject).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t))
                {
                    var child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform, false);
                    value = t == typeof(GameObject) ? child : (Object)child.AddComponent(t);
                    if (value is Component added && !(value is Transform) && depth < PlaceholderDepth) Fill(added, depth + 1);
                }
                else
                {
                    value = (Object)Activator.CreateInstance(t, true);
                    value.name = f.Name;
                }
                f.SetValue(c, value);
            }
        }
    }
}
