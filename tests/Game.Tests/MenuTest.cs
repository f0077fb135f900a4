/*
 * Base for main-menu tests. After the EngineTest constructor, it resets the statics of GameData,
 * InAppsManager, MainMenuManager, InAppsGoldChecker and any extra types passed in. Dialog,
 * DialogShown, Answer and PressOk reach the spawned MessagesManager by private field or by child
 * path. Wired and Wire fill empty UI fields with new child objects, and BuildMainMenu loads the
 * menu scene and returns its manager. Window and Prefabs make inactive window templates for the
 * menu to clone.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using GladiatorMainMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    // Main-menu tests: a fresh GameData and fresh statics of the menu classes, the message box that the game
    // spawns from its prefab, and UI objects wired as their prefabs are.
    public abstract class MenuTest : EngineTest
    {
        protected MenuTest(params Type[] withStatics)
        {
            foreach (var type in new[] { typeof(GameData), typeof(InAppsManager), typeof(MainMenuManager), typeof(InAppsGoldChecker) }.Concat(withStatics))
            {
                // Constant fields are skipped. Value types and collections get a fresh default
                // instance, e.g. 0 for an int or a new empty list; every other field becomes null.
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
                    f.SetValue(null, f.FieldType.IsValueType || typeof(ICollection).IsAssignableFrom(f.FieldType) ? Activator.CreateInstance(f.FieldType) : null);
            }
        }

        protected static Text Dialog(string part)
        {
            // Reads the private Text field named by part, e.g. "_dialogContent", on the first
            // MessagesManager found.
            return (Text)typeof(MessagesManager).GetField(part, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UnityEngine.Object.FindObjectOfType<MessagesManager>());
        }

        protected static bool DialogShown()
        {
            var messages = UnityEngine.Object.FindObjectOfType<MessagesManager>();
            // Returns false while no message manager has been spawned yet.
            return messages != null && messages.transform.Find("Dialog").gameObject.activeSelf;
        }

        protected static void Answer(bool ok)
        {
            var messages = UnityEngine.Object.FindObjectOfType<MessagesManager>();
            // Ok and Cancel live under Dialog/Choose; PressOk uses Dialog/Close/Ok instead.
            messages.transform.Find(ok ? "Dialog/Choose/Ok" : "Dialog/Choose/Cancel").GetComponent<Button>().onClick.Invoke();
        }

        protected static void PressOk()
        {
            UnityEngine.Object.FindObjectOfType<MessagesManager>().transform.Find("Dialog/Close/Ok").GetComponent<Button>().onClick.Invoke();
        }

        // A component whose empty serialized UI fields each get a child object of their type.
        protected static T Wired<T>(Transform parent = null) where T : Component
        {
            var c = Make<T>();
            if (parent != null) c.transform.SetParent(parent);
            Wire(c, c.transform);
            return c;
        }

        protected static void Wire(Component c, Transform under)
        {
            // Climbs from the component's own type up to, but not including, MonoBehaviour,
            // covering private fields of its base classes.
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only GameObject fields and components from the assembly that defines Text
                    // count. A field is skipped when it already holds a live Unity object, which
                    // the cast to UnityEngine.Object tests with Unity's own null check.
                    bool ui = f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(Text).Assembly;
                    if (!ui || f.GetValue(c) as UnityEngine.Object != null) continue;
                    var go = f.FieldType == typeof(GameObject) ? new GameObject(f.Name) : new GameObject(f.Name, f.FieldType);
                    go.transform.SetParent(under);
                    // Each created Button gets a "label" child with a Text component.
                    if (f.FieldType == typeof(Button)) new GameObject("label", typeof(Text)).transform.SetParent(go.transform);
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? go : (object)go.GetComponent(f.FieldType));
                }
        }

        // The main menu as the host's scene holds it, showing its default window.
        protected static MainMenuManager BuildMainMenu()
        {
            // The pref is set before the menu scene loads.
            PlayerPrefs.SetInt("NewGameCheck", 1);
            Host.Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene((int)Scene.MainMenu);
            // Two frames pass before Inst is read.
            Engine.Frames(2);
            return MainMenuManager.Inst;
        }

        // A window prefab of the main menu.
        protected static RectTransform Window(Transform prefabs, string name, PeldaTia.UiManageablePanelType type, Type panel = null)
        {
            return Engine.Build(() =>
            {
                // A plain UiManageablePanel is used unless a subclass is passed as panel.
                var window = (RectTransform)new GameObject(name, typeof(RectTransform), panel ?? typeof(UiManageablePanel)).transform;
                Set(window.GetComponent<UiManageablePanel>(), "panelType", type);
                window.SetParent(prefabs);
                return window;
            });
        }

        protected static PeldaTia.UiManageablePanelType ActiveWindow()
        {
            // Reports the panel type of the window the menu currently shows.
            return MainMenuManager.Inst.ActiveWindow.GetComponent<UiManageablePanel>().PanelType;
        }

        // An inactive holder: what lies under it stands for prefab assets.
        protected static Transform Prefabs()
        {
            // The holder is inactive, so windows placed under it stay dormant until the menu
            // clones them.
            var holder = new GameObject("prefabs");
            holder.SetActive(false);
            return holder.transform;
        }
    }
}
