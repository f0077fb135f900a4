// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): Menu<T> and SimpleMenu<T>, one instance per menu
// type. Open finds it in the scene (inactive too), else instantiates the prefab Resources/<type name>, and shows
// it on top; Close hides it.
using System.Linq;

namespace UnityEngine.UI.Extensions
{
    public abstract class Menu<T> : MonoBehaviour where T : Menu<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        public static void Open()
        {
            if (Instance == null)
                Instance = Engine.AllGameObjects().Select(go => go.GetComponent<T>()).FirstOrDefault(m => m != null);
            if (Instance == null)
            {
                var prefab = Resources.Load<T>(typeof(T).Name);
                if (prefab == null)
                {
                    Debug.LogError("No " + typeof(T).Name + " in the scene or in Resources.");
                    return;
                }
                Instance = Instantiate(prefab);
            }
            Instance.gameObject.SetActive(true);
            Instance.transform.SetAsLastSibling();
        }

        public static void Close()
        {
            if (Instance != null) Instance.gameObject.SetActive(false);
        }
    }

    // A menu opened and closed without arguments.
    public abstract class SimpleMenu<T> : Menu<T> where T : SimpleMenu<T>
    {
    }
}
