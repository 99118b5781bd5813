// Stand-in for the Unity player on a device: reads typed commands (touches, UI presses, messages,
// waits) and prints the screen as text. Every command runs at least one frame.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        private const int _DRAG_STEPS = 8;

        public static void Print(string line) { Console.WriteLine(line); }

        /// <summary>Runs the first frame, then one command a line until quit or the end of input.</summary>
        public static void Run(TextReader input)
        {
            World.Frame();
            World.Broadcast("OnApplicationFocus", true);
            string line;
            while ((line = input.ReadLine()) != null && Execute(line))
            {
            }
        }

        /// <summary>Forgets every object, scene and coroutine and sets the clock back to zero.</summary>
        public static void Reset() { World.Reset(); }

        public static bool Execute(string command)
        {
            string[] words = command.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            World.StartNew();
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        Frames((int)Math.Max(1, Math.Round(Number(words[1]) * 60)));
                        break;
                    case "tap":
                        Drag(Point(words, 1), Point(words, 1), 0);
                        break;
                    case "drag":
                        Drag(Point(words, 1), Point(words, 3), _DRAG_STEPS);
                        break;
                    case "press":
                        Press(string.Join(" ", words.Skip(1)));
                        break;
                    case "send":
                        Send(words[1], words[2]);
                        break;
                    case "show":
                        Frames(1);
                        Print(Screen());
                        break;
                    default:
                        Print("[error] unknown command: " + command);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Print("[error] usage: wait S | tap X Y | drag X1 Y1 X2 Y2 | press NAME | send NAME MESSAGE | show | quit");
            }
            return true;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                World.Frame();
            }
        }

        /// <summary>Each active object that draws something, and each button, one a line.</summary>
        public static string Screen()
        {
            var screen = new StringBuilder();
            foreach (GameObject go in World.Live())
            {
                Vector3 p = go.transform.position;
                string at = string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.##}, {2:0.##})", go.name, p.x, p.y);
                foreach (Component component in go.components)
                {
                    var image = component as Image;
                    var spriteRenderer = component as SpriteRenderer;
                    var text = component as Text;
                    var button = component as Button;
                    if (image != null && image.enabled)
                    {
                        screen.AppendLine(at + " image " + Describe(image.sprite, image.color));
                    }
                    else if (spriteRenderer != null && spriteRenderer.enabled)
                    {
                        screen.AppendLine(at + " sprite " + Describe(spriteRenderer.sprite, spriteRenderer.color));
                    }
                    else if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    {
                        screen.AppendLine(at + " text \"" + text.text.Replace("\n", " / ") + "\"");
                    }
                    else if (button != null && button.enabled)
                    {
                        screen.AppendLine(go.name + " button " + (button.interactable ? "on" : "off"));
                    }
                }
            }
            return screen.ToString().TrimEnd();
        }

        private static string Describe(Sprite sprite, Color color)
        {
            return (sprite == null ? "none" : sprite.name) + (color == Color.white ? string.Empty : " tinted " + color);
        }

        private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

        private static Vector3 Point(string[] words, int index) { return new Vector3(Number(words[index]), Number(words[index + 1]), 0f); }

        /// <summary>
        /// Down on the nearest collider under the start, moved over the given frames to the end,
        /// released there; no steps is a tap.
        /// </summary>
        private static void Drag(Vector3 from, Vector3 to, int steps)
        {
            Input.mousePosition = from;
            RaycastHit2D hit = Physics2D.RaycastAll(from, Vector2.one).FirstOrDefault();
            GameObject touched = hit.collider == null ? null : hit.collider.gameObject;
            Touch(touched, "OnMouseDown");
            Frames(1);
            for (int i = 1; i <= steps; i++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, (float)i / steps);
                Touch(touched, "OnMouseDrag");
                Frames(1);
            }
            Touch(touched, "OnMouseUp");
            Frames(1);
        }

        private static void Touch(GameObject touched, string message)
        {
            if (touched != null && touched.activeInHierarchy)
            {
                touched.components.OfType<MonoBehaviour>().ToList().ForEach(c => World.Invoke(c, message));
            }
        }

        /// <summary>
        /// A UI press: the Button's onClick when interactable, else the pointer handlers; where the
        /// object has neither, the first descendant that has.
        /// </summary>
        private static void Press(string name)
        {
            GameObject pressed = Named(name);
            GameObject target = pressed == null ? null : pressed.Subtree(true).FirstOrDefault(go =>
                go.GetComponent<Button>() != null || go.GetComponent<IPointerDownHandler>() != null || go.GetComponent<IPointerUpHandler>() != null);
            if (target != null)
            {
                Button button = target.GetComponent<Button>();
                try
                {
                    if (button != null && button.enabled && button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                    else
                    {
                        if (button != null)
                        {
                            Print("[ui] " + target.name + " is not interactable");
                        }
                        var eventData = new PointerEventData { position = target.transform.position };
                        target.components.OfType<IPointerDownHandler>().ToList().ForEach(h => h.OnPointerDown(eventData));
                        target.components.OfType<IPointerUpHandler>().ToList().ForEach(h => h.OnPointerUp(eventData));
                    }
                }
                catch (Exception e)
                {
                    World.LogException(e);
                }
            }
            else if (pressed != null)
            {
                Print("[ui] " + name + " takes no press");
            }
            Frames(1);
        }

        private static void Send(string name, string message)
        {
            GameObject target = Named(name);
            if (target != null)
            {
                target.SendMessage(message);
            }
            Frames(1);
        }

        private static GameObject Named(string name)
        {
            GameObject found = World.Live().FirstOrDefault(go => go.name == name);
            if (found == null)
            {
                Print("[error] nothing active is named " + name);
            }
            return found;
        }
    }
}
