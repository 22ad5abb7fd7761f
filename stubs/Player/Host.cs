// Stand-in for Unity's player (the host's part): runs the game's start and its frames, and plays
// it the way a user would, through the objects on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using GalsaNia.Quatatia;
using GalsaNia.Quatatia.Input.ContextMenu;
using GalsaNia.Quatatia.Modules.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class Host
    {
        private const int MaxFramesPerCommand = 500;

        private readonly GameObject _root;

        /// <summary>
        /// Starts the game as userId, against serverUrl when one is given (else the one in the
        /// game's settings), and runs it until the start is done.
        /// </summary>
        public Host(string userId, string serverUrl = null)
        {
            Environment.SetEnvironmentVariable("GUILD_USER_ID", userId);
            if (serverUrl != null)
            {
                Environment.SetEnvironmentVariable("GUILD_SERVER_URL", serverUrl);
            }

            _root = new GameObject("Game");
            Game = _root.AddComponent<GameStart>();
            RunUntilIdle();
        }

        public GameStart Game { get; private set; }

        /// <summary>
        /// Runs frames until no web call and no coroutine is waiting.
        /// </summary>
        public void RunUntilIdle()
        {
            int frames = 0;
            do
            {
                PlayerLoop.RunFrame();
                frames++;
            }
            while (Game.IsBusy && frames < MaxFramesPerCommand);
        }

        /// <summary>
        /// Ends this game, so that another can start in the same process.
        /// </summary>
        public void Stop()
        {
            UnityEngine.Object.Destroy(_root);
        }

        public string Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "open":
                    Game.Open(FindType(rest));
                    break;
                case "set":
                    string[] pathAndValue = rest.Split(' ', 2);
                    Set(Resolve(pathAndValue[0]), pathAndValue.Length > 1 ? pathAndValue[1] : string.Empty);
                    break;
                case "click":
                    Click(rest);
                    break;
                case "press":
                    Game.PopupManager.Press(rest);
                    break;
                case "menu":
                    if (rest.Length > 0)
                    {
                        Game.ContextMenu.Click(int.Parse(rest));
                    }
                    else
                    {
                        Game.ContextMenu.Show(Game.GuildBuilding);
                    }

                    break;
                case "tasks":
                    break;
                case "task":
                    Game.Tasks[int.Parse(rest)].OnClick();
                    break;
                case "tick":
                    Game.Tick();
                    break;
                case "show":
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }

            RunUntilIdle();
            if (words[0] == "menu" && rest.Length == 0)
            {
                return Menu();
            }

            if (words[0] == "tasks")
            {
                return TaskList();
            }

            return Screen();
        }

        /// <summary>
        /// The shown popup if there is one, else the top window, else the HUD.
        /// </summary>
        public Component Top
        {
            get
            {
                Component popup = Game.PopupManager.Current;
                if (popup != null)
                {
                    return popup;
                }

                IList<BaseWindow> windows = Game.WindowManager.Windows;
                return windows.Count > 0 ? windows[windows.Count - 1] : Huds.FirstOrDefault(h => Print(h.gameObject, 1, new StringBuilder())) ?? Game.Hud;
            }
        }

        /// <summary>
        /// The HUDs of the scene: a guild member's park and an applicant's park.
        /// </summary>
        private Component[] Huds
        {
            get { return new Component[] { Game.Hud, Game.ApplicantHud }; }
        }

        /// <summary>
        /// A field of the top popup or window: "Name", "List[2]" for the third shown item of a
        /// list, dots for deeper fields ("List[0].AcceptButton").
        /// </summary>
        public object Resolve(string path)
        {
            object current = Top;
            foreach (string part in path.Split('.'))
            {
                current = Step(current, part);
            }

            return current;
        }

        public string Screen()
        {
            var screen = new StringBuilder();
            foreach (BaseWindow window in Game.WindowManager.Windows)
            {
                screen.AppendLine("== window " + window.GetType().Name + Actions(window));
                Print(window.gameObject, 1, screen);
            }

            foreach (Component hud in Huds.Where(h => Print(h.gameObject, 1, new StringBuilder())))
            {
                screen.AppendLine("== hud");
                Print(hud.gameObject, 1, screen);
            }

            Component popup = Game.PopupManager.Current;
            if (popup != null)
            {
                screen.AppendLine("== popup " + popup.GetType().Name + Actions(popup));
                Print(popup.gameObject, 1, screen);
            }

            if (Game.LoadingScreen.gameObject.activeSelf)
            {
                screen.AppendLine("== loading");
                Print(Game.LoadingScreen.gameObject, 1, screen);
            }

            return screen.ToString();
        }

        public string Menu()
        {
            var menu = new StringBuilder("== menu\n");
            IList<ContextMenuButton> buttons = Game.ContextMenu.Buttons;
            for (int i = 0; i < buttons.Count; i++)
            {
                menu.AppendLine(string.Format("  {0}: <{1}>", i, buttons[i].Config.Icon));
            }

            return menu.ToString();
        }

        public string TaskList()
        {
            var tasks = new StringBuilder("== tasks\n");
            for (int i = 0; i < Game.Tasks.Count; i++)
            {
                var task = Game.Tasks[i];
                tasks.AppendLine(string.Format("  {0}: {1} <{2}> progress {3} ({4})", i, task.GetTaskText(), task.GetIcon() == null ? string.Empty : task.GetIcon().name, task.Progress, task.GetTooltip()));
            }

            return tasks.ToString();
        }

        private void Click(string rest)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string path = words[0];
            int dot = path.LastIndexOf('.');
            object target = dot < 0 ? Top : Resolve(path.Substring(0, dot));
            string methodName = path.Substring(dot + 1);
            string[] args = words.Skip(1).ToArray();
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new ArgumentException(string.Format("{0} has no public method {1} with {2} arguments", target.GetType().Name, methodName, args.Length));
            }

            ParameterInfo[] parameters = method.GetParameters();
            method.Invoke(target, parameters.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
        }

        private static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }

            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static void Set(object control, string value)
        {
            switch (control)
            {
                case InputField input:
                    input.text = value;
                    break;
                case Dropdown dropdown:
                    int index = dropdown.options.FindIndex(o => o.text == value);
                    dropdown.value = index >= 0 ? index : int.Parse(value);
                    break;
                case Toggle toggle:
                    toggle.isOn = bool.Parse(value);
                    break;
                default:
                    // Text components of the game (KaInputField) and its pagers (AmountPager).
                    MethodInfo setAmount = control.GetType().GetMethod("SetAmount");
                    if (setAmount != null)
                    {
                        setAmount.Invoke(control, new object[] { int.Parse(value) });
                        break;
                    }

                    PropertyInfo text = control.GetType().GetProperty("text");
                    if (text == null)
                    {
                        throw new ArgumentException(control.GetType().Name + " takes no value");
                    }

                    text.SetValue(control, value);
                    break;
            }
        }

        private static object Step(object current, string part)
        {
            int index = -1;
            int bracket = part.IndexOf('[');
            if (bracket >= 0)
            {
                index = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2));
                part = part.Substring(0, bracket);
            }

            FieldInfo field = current.GetType().GetField(part, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            PropertyInfo property = field == null ? current.GetType().GetProperty(part) : null;
            if (field == null && property == null)
            {
                throw new ArgumentException(current.GetType().Name + " has no field " + part);
            }

            object value = field != null ? field.GetValue(current) : property.GetValue(current);
            if (index < 0)
            {
                return value;
            }

            // A list's items are the shown objects under its config.
            Transform list = ((Component)value).transform;
            List<Component> items = list.Cast<Transform>().Where(t => t.gameObject.activeSelf)
                .Select(t => t.gameObject.GetComponents<MonoBehaviour>().FirstOrDefault(c => !(c is Text) && !(c is Image) && !(c is Selectable)))
                .Where(c => c != null).Cast<Component>().ToList();
            if (index >= items.Count)
            {
                throw new ArgumentException(string.Format("{0} shows {1} items", part, items.Count));
            }

            return items[index];
        }

        /// <summary>
        /// The public methods a user can click, as a list after the title.
        /// </summary>
        private static string Actions(Component component)
        {
            IEnumerable<string> names = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => !m.IsSpecialName && m.DeclaringType.IsSubclassOf(typeof(ViewModelBehavior)) && !(m.DeclaringType.IsGenericType && m.Name != "Close")
                    && m.GetBaseDefinition().DeclaringType != typeof(ViewModelBehavior))
                .Select(m => m.Name).Distinct();
            return " (" + string.Join(", ", names) + ")";
        }

        private static Type FindType(string name)
        {
            Type type = typeof(GameStart).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(BaseWindow).IsAssignableFrom(t));
            if (type == null)
            {
                throw new ArgumentException("no window " + name);
            }

            return type;
        }

        /// <summary>
        /// Prints the active objects below gameObject that show something, with what they show.
        /// </summary>
        private static bool Print(GameObject gameObject, int depth, StringBuilder screen)
        {
            var own = new StringBuilder();
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                string shown = Describe(component);
                if (shown != null)
                {
                    own.Append(' ').Append(shown);
                }
            }

            var children = new StringBuilder();
            foreach (Transform child in gameObject.transform)
            {
                // A dropdown's caption is already shown with it.
                if (child.gameObject.activeSelf && gameObject.GetComponent<Dropdown>() == null)
                {
                    Print(child.gameObject, depth + 1, children);
                }
            }

            // An empty object without components stands for art of the prefab (a lock, a marker):
            // it shows by its name while active.
            bool art = gameObject.transform.childCount == 0 && gameObject.GetComponents<Component>().All(c => c is Transform);
            if (own.Length == 0 && children.Length == 0 && !art)
            {
                return false;
            }

            // A list item or part of a window shows what can be clicked on it.
            ViewModelBehavior part = depth > 1 ? gameObject.GetComponent<ViewModelBehavior>() : null;
            string actions = part == null ? string.Empty : Actions(part);
            screen.Append(new string(' ', depth * 2)).Append(gameObject.name).Append(actions == " ()" ? string.Empty : actions).Append(own).AppendLine();
            screen.Append(children);
            return true;
        }

        private static string Describe(Component component)
        {
            string disabled = component is Selectable selectable && (!selectable.interactable || !selectable.enabled) ? " (disabled)" : string.Empty;
            switch (component)
            {
                case Text text:
                    return text.text.Length == 0 ? null : "\"" + text.text + "\"";
                case InputField input:
                    return "[input \"" + input.text + "\"]" + disabled;
                case Toggle toggle:
                    return (toggle.isOn ? "[x]" : "[ ]") + disabled;
                case Dropdown dropdown:
                    return "[dropdown \"" + dropdown.captionText.text + "\"]" + disabled;
                case Button _:
                    return "[button]" + disabled;
                case Selectable _:
                    return disabled.Length == 0 ? null : disabled.Trim();
                case Image image:
                    return image.sprite == null ? null : "<" + image.sprite.name + ">";
                default:
                    PropertyInfo property = component.GetType().GetProperty("text", typeof(string));
                    string value = property == null ? null : (string)property.GetValue(component);
                    return string.IsNullOrEmpty(value) ? null : "\"" + value + "\"";
            }
        }
    }
}
