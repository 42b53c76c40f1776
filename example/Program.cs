/*
 * Drives the game scene from a console. Main reads --save and --seed argument pairs, builds
 * GameScene and runs one frame, then passes each trimmed input line to Run until "quit" or end of
 * input. Run splits off the command word and hands the rest to helpers. These look among active
 * objects in StandIns.Engine.Objects and invoke a Button's onClick, an EventTrigger's PointerDown
 * entries or a Slider's value. When several objects match, an untaken tile is preferred, then the
 * lowest one. Program keeps no state of its own: all of it lives in StandIns.Engine and the scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does the engine's part: builds the scene, runs frames and takes typed commands, one a line.
    /// </summary>
    public static class Program
    {
        public const string Help =
@"commands:
  frames N          run N frames of 1/64 s (also: seconds S)
  click NAME        click the button named NAME, or the button showing the text NAME
                    (several: the lowest on screen)
  press [NAME]      press the mouse, on the hold tile named NAME if given, and run a frame
  release           release the mouse and run a frame
  slide NAME V      drag the slider NAME to the value V
  show              the texts on screen
  show NAME         one object: active, position, sprite, colour, fill, slider, audio,
                    and its children
  help, quit";

        public static void Main(string[] args)
        {
            // Arguments are read as name/value pairs. An unknown name is skipped together with its
            // value, and a last name with no value after it is ignored, so "--seed 5 --save out"
            // sets both.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                // The seed goes through int.Parse, which throws on a value that is not an integer.
                if (args[i] == "--save") StandIns.Engine.SaveFolder = args[i + 1];
                else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
            GameScene.Build();
            StandIns.Engine.Frame();
            Console.WriteLine("Scene ready. Type 'help' for the commands.");
            string line;
            // ReadLine gives null at end of input, which ends the loop the same way quit does.
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit") break;
                // Blank and all-space lines print nothing, so Run always gets at least one word.
                if (line.Length > 0) Console.WriteLine(Run(line));
            }
        }

        /// <summary>Runs one command and returns what it shows.</summary>
        public static string Run(string line)
        {
            // Splits at most once, so "slide Big Slider 0.5" gives "slide" and "Big Slider 0.5",
            // and names containing spaces reach the helpers whole.
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            // The error count is taken before the command runs, so the note added at the end
            // counts only the errors raised during this command.
            int errors = StandIns.Engine.Errors.Count;
            string result;
            switch (words[0])
            {
                // The count goes through int.Parse, so an empty or non-numeric argument throws
                // instead of running frames.
                case "frames": StandIns.Engine.Frames(int.Parse(arg)); result = "t=" + Time.time.ToString("0.000", CultureInfo.InvariantCulture); break;
                // Seconds become whole frames at 64 per second, truncated: 1.5 gives 96 frames,
                // while 0.01 gives 0 frames and leaves the time unchanged.
                case "seconds": StandIns.Engine.Frames((int)(float.Parse(arg, CultureInfo.InvariantCulture) * 64)); result = "t=" + Time.time.ToString("0.000", CultureInfo.InvariantCulture); break;
                case "click": result = Click(arg); break;
                case "press": result = Press(arg); break;
                case "release": StandIns.Engine.Release(); StandIns.Engine.Frame(); result = "released"; break;
                case "slide": result = Slide(arg); break;
                case "show": result = arg.Length == 0 ? ShowTexts() : ShowObject(arg); break;
                case "help": result = Help; break;
                default: result = "unknown command; " + Help; break;
            }
            if (StandIns.Engine.Errors.Count > errors) result += "\n(" + (StandIns.Engine.Errors.Count - errors) + " error(s), see standard error)";
            return result;
        }

        /// <summary>
        /// Re-filtered on every enumeration, so objects switched on or off by a previous command
        /// are seen at once.
        /// </summary>
        static IEnumerable<GameObject> Active => StandIns.Engine.Objects.Where(g => g.activeInHierarchy);

        /// <summary>The lowest on screen; a tile already tapped or held is passed over, as a finger
        /// takes the next tile.</summary>
        static T Lowest<T>(IEnumerable<T> candidates) where T : Component =>
            candidates.OrderBy(c => Taken(c.transform) ? 1 : 0).ThenBy(c => c.transform.position.y).FirstOrDefault();

        /// <summary>Whether the tile holding this object (its topmost Cube) was already tapped or held.</summary>
        static bool Taken(Transform t)
        {
            // The walk climbs all the way to the root and overwrites tile at each Cube it meets,
            // so the topmost Cube decides. Objects with no Cube above them are never taken.
            Cube tile = null;
            for (; t != null; t = t.parent) if (t.GetComponent<Cube>() is Cube c) tile = c;
            return tile != null && tile.isClicked;
        }

        static Button FindButton(string name)
        {
            // Candidates come from two sources: objects named NAME that carry a Button, and Texts
            // showing NAME, each climbed through its parents to the nearest Button. A button found
            // both ways is listed twice, but Lowest still returns just one.
            var byName = Active.Where(g => g.name == name).Select(g => g.GetComponent<Button>()).Where(b => b != null);
            var byText = Active.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text == name)
                .Select(t => { Transform x = t.transform; while (x != null && x.GetComponent<Button>() == null) x = x.parent; return x?.GetComponent<Button>(); })
                .Where(b => b != null);
            return Lowest(byName.Concat(byText));
        }

        public static string Click(string name)
        {
            var button = FindButton(name);
            if (button == null) return "nothing to click named or showing '" + name + "'";
            StandIns.Engine.Guard(button.onClick.Invoke);
            return "clicked " + button.name;
        }

        public static string Press(string name)
        {
            string result = "pressed";
            // With no name, only the engine-level press and frame happen, and no PointerDown
            // callback is invoked.
            if (name.Length > 0)
            {
                var trigger = Lowest(Active.Where(g => g.name == name).Select(g => g.GetComponent<EventTrigger>()).Where(t => t != null));
                if (trigger == null) return "nothing to press named '" + name + "'";
                // Every PointerDown entry on the trigger is invoked, each inside its own Guard
                // call, before the engine press and the frame.
                foreach (var entry in trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerDown)) StandIns.Engine.Guard(() => entry.callback.Invoke(new BaseEventData()));
                result = "pressed " + trigger.name;
            }
            StandIns.Engine.Press();
            StandIns.Engine.Frame();
            return result;
        }

        static string Slide(string arg)
        {
            // The value is the text after the last space and the name is everything before it, so
            // "Big Slider 0.25" targets "Big Slider". With no space at all, cut is -1 and no
            // slider is searched for.
            int cut = arg.LastIndexOf(' ');
            var slider = cut < 0 ? null : Active.Where(g => g.name == arg.Substring(0, cut)).Select(g => g.GetComponent<Slider>()).FirstOrDefault(x => x != null);
            if (slider == null) return "no slider named '" + arg + "'";
            StandIns.Engine.Guard(() => slider.value = float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture));
            return slider.name + " = " + slider.value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A Text object named exactly "Text" is labelled with its parent's name instead, as
        /// happens with a button's label child. Empty texts are left out.
        /// </summary>
        static string ShowTexts() => string.Join("\n", Active.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text.Length > 0)
            .Select(t => (t.name == "Text" ? t.transform.parent.name : t.name) + ": " + t.text));

        static string ShowObject(string name)
        {
            // Active objects sort first because true orders after false, hence the descending
            // sort; ties go to the lowest y. An inactive object is still shown when it is the only
            // match.
            var g = StandIns.Engine.Objects.Where(o => o.name == name).OrderByDescending(o => o.activeInHierarchy).ThenBy(o => o.transform.position.y).FirstOrDefault();
            if (g == null) return "no object named '" + name + "'";
            var lines = new List<string> { g.name + ": " + (g.activeInHierarchy ? "active" : "inactive") + ", position " + g.transform.position };
            if (g.GetComponent<Text>() is Text t) lines.Add("text: " + t.text);
            if (g.GetComponent<Image>() is Image i) lines.Add("sprite: " + (i.sprite ? i.sprite.name : "none") + ", colour " + i.color + ", fill " + i.fillAmount);
            if (g.GetComponent<Slider>() is Slider s) lines.Add("slider: " + s.value);
            foreach (var a in g.GetComponents<AudioSource>())
                lines.Add("audio: " + (a.clip ? a.clip.name : "no clip") + (a.isPlaying ? " playing" : " stopped") + ", volume " + a.volume);
            lines.Add("scale " + g.transform.localScale + ", rotation " + g.transform.eulerAngles);
            // Lists direct children only, one level deep.
            foreach (Transform child in g.transform)
                lines.Add("  " + child.name + (child.gameObject.activeSelf ? "" : " (inactive)")
                    + (child.GetComponent<Image>() is Image ci && ci.sprite ? ", sprite " + ci.sprite.name : "")
                    + (child.GetComponent<Text>() is Text ct && ct.text.Length > 0 ? ": " + ct.text : ""));
            return string.Join("\n", lines);
        }
    }
}
