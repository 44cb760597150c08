// The host's game: builds the scene, runs the SceneContext and the frame loop, and plays the command
// language (wait, press, release, key, hit, click, show) the way Unity would deliver touches,
// physics messages and button clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf.Host
{
    public class Game
    {
        public const float FrameTime = 1f / 60f;

        readonly SceneContext context;

        // Builds the scene, runs the SceneContext and one frame. Global static state (the engine's
        // objects, PlayerPrefs, the game's static events) is left as it is.
        public Game(string testLevel = null)
        {
            context = SceneBuilder.Build(testLevel);
            context.Run();
            Engine.Step(FrameTime);
        }

        public DiContainer Container { get { return context.Container; } }

        // Runs one command line (at least one frame) and prints its result, if any, to Console.Out.
        public void Execute(string line)
        {
            int hash = line.IndexOf('#');
            var words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            string arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "wait":
                    float seconds;
                    if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        break;
                    for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0; i--)
                        Engine.Step(FrameTime);
                    return;
                case "press":
                    Input.PressMouse(0);
                    Engine.Step(FrameTime);
                    return;
                case "release":
                    Input.ReleaseMouse(0);
                    Engine.Step(FrameTime);
                    return;
                case "key":
                    KeyCode key;
                    if (arg == null || !Enum.TryParse(arg, true, out key))
                        break;
                    Input.PressKey(key);
                    Engine.Step(FrameTime);
                    return;
                case "hit" when arg != null:
                    Hit(arg);
                    Engine.Step(FrameTime);
                    return;
                case "click" when arg != null:
                    Click(arg, words.Length > 2 ? words[2] : "MenuEvent");
                    Engine.Step(FrameTime);
                    return;
                case "show":
                    Console.Out.Write(Show());
                    Engine.Step(FrameTime);
                    return;
            }
            Error("bad command: " + line.Trim());
        }

        // The ball touches the first active collider whose object's name starts with name: the
        // current level first, then the whole scene.
        void Hit(string name)
        {
            var ball = Container.Resolve<Ball>().TransBall.gameObject;
            var level = Container.Resolve<LevelsManager>().CurrentLevel;
            var inLevel = level == null ? new Collider2D[0] : level.LevelTrans.GetComponentsInChildren<Collider2D>();
            var all = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider2D>());
            var target = inLevel.Concat(all).FirstOrDefault(c => c != null && c.gameObject != ball
                && c.gameObject.activeInHierarchy && c.name.StartsWith(name, StringComparison.Ordinal));
            if (target == null)
            {
                Error("nothing active to hit named " + name);
            }
            else if (target.isTrigger)
            {
                ball.SendMessage("OnTriggerEnter2D", target);
            }
            else
            {
                ball.SendMessage("OnCollisionEnter2D", new Collision2D(target));
                ball.SendMessage("OnCollisionExit2D", new Collision2D(target));
            }
        }

        // A button's OnClick: method on the components of the active object named objectName.
        void Click(string method, string objectName)
        {
            var target = GameObject.Find(objectName);
            var buttons = Engine.Objects.Select(o => o.GetComponent<OnClick>()).Where(b => b != null && b.method == method).ToList();
            if (buttons.Count > 0 && !buttons.Any(b => b.gameObject.activeInHierarchy))
                Error("no button shown for " + method);
            else if (target == null)
                Error("no active object named " + objectName);
            else if (!target.GetComponentsInChildren<Component>(true).Any(c => c.gameObject == target && HasMethod(c.GetType(), method)))
                Error(objectName + " has no method " + method);
            else
                target.SendMessage(method);
        }

        static bool HasMethod(Type type, string method)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; type != null; type = type.BaseType)
                if (type.GetMethods(flags).Any(m => m.Name == method && m.GetParameters().Length == 0))
                    return true;
            return false;
        }

        // What the screen shows, one "key: value" line each.
        public string Show()
        {
            var sb = new StringBuilder();
            Action<string, object> line = (key, value) => sb.Append((key + ": " + value).TrimEnd()).Append('\n');
            var shown = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
            Func<GameObject, bool> inThemeItem = o => o.transform.parent != null && o.transform.parent.GetComponent<UITheme>() != null;

            line("menu", Container.Resolve<MenuHandler>().State);
            line("panels", string.Join(" ", shown.Where(o => o.name.StartsWith("Panel")).Select(o => o.name)));
            line("buttons", string.Join(" ", shown.Where(o => o.GetComponent<OnClick>() != null).Select(o => o.name)));
            foreach (var text in shown.Where(o => !inThemeItem(o)).Select(o => o.GetComponent<Text>()).Where(t => t != null))
                line(text.name, text.text);
            foreach (var item in shown.Select(o => o.GetComponent<UITheme>()).Where(t => t != null))
            {
                var texts = item.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != "");
                line(item.name, string.Join(" ", texts) + (item.transform.Find("Lock").gameObject.activeSelf ? " locked" : ""));
            }
            foreach (var image in shown.Select(o => o.GetComponent<Image>()).Where(i => i != null))
                line(image.name, image.sprite != null ? image.sprite.name : F(image.fillAmount));
            if (GameObject.Find("SignNewTheme") != null)
                line("newTheme", "on");
            line("coins", PrefsCenter.CoinsCount);
            line("best", PrefsCenter.LvlBestScore);

            var cursor = Container.Resolve<PunchCursor>();
            var root = Engine.Objects.First(o => o.name == "PunchCursor").transform;
            line("cursor", cursor.CurrentState + " (angle " + F(root.localEulerAngles.z) + ", power " + F(cursor.PowerCoeff) + ")");
            var ball = Container.Resolve<Ball>();
            line("ball", (ball.TransBall.gameObject.activeInHierarchy ? "at " : "hidden at ") + (Vector2)ball.Position
                + " velocity " + ball.RigidBall.velocity);
            var levels = Container.Resolve<LevelsManager>();
            line("level", levels.CurrentLevel == null ? "none" : levels.CurrentLevel.Name);
            line("camera", F(Camera.main.transform.position.x) + " (size " + F(Camera.main.orthographicSize) + ")");
            if (GameObject.Find("Hurt") != null)
                line("hurt", "on");
            var extra = GameObject.Find("ExtraCoins");
            if (extra != null && extra.GetComponent<TextMesh>().color.a > 0)
                line("extra", extra.GetComponent<TextMesh>().text);
            var background = Engine.Objects.First(o => o.name == "Background").GetComponent<SpriteRenderer>();
            line("background", background.sprite == null ? "none" : background.sprite.name);
            return sb.ToString();
        }

        // Destroys the SceneContext object: its IDisposables are disposed.
        public void Quit()
        {
            UnityEngine.Object.Destroy(context.gameObject);
        }

        static string F(float value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        static void Error(string message)
        {
            Console.Out.WriteLine("ERROR: " + message);
        }
    }
}
