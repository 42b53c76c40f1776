using System.IO;

namespace Tests
{
    /// <summary>Starts each test as a new player: no objects, rewound time, an empty save folder.</summary>
    public static class Host
    {
        public static void Fresh()
        {
            StandIns.Engine.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "tiles-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            StandIns.Engine.SaveFolder = folder;
            UnityEngine.Random.InitState(1);
        }

        /// <summary>A new player's scene, as the example starts it, after its first frame.</summary>
        public static Example.GameScene Scene()
        {
            Fresh();
            var scene = Example.GameScene.Build();
            StandIns.Engine.Frame();
            return scene;
        }

        /// <summary>Starts the game again on the same save folder.</summary>
        public static Example.GameScene Restart()
        {
            StandIns.Engine.Reset();
            var scene = Example.GameScene.Build();
            StandIns.Engine.Frame();
            return scene;
        }

        /// <summary>Runs a typed command, as the player does in the example.</summary>
        public static string Do(string command) => Example.Program.Run(command);

        /// <summary>The lowest tile of the round not yet tapped or held, or null.</summary>
        public static UnityEngine.Transform NextTile(Example.GameScene scene)
        {
            UnityEngine.Transform next = null;
            foreach (UnityEngine.Transform t in scene.Tiles.transform)
                if (t.gameObject.activeSelf && !t.GetComponent<Cube>().isClicked && (next == null || t.position.y < next.position.y))
                    next = t;
            return next;
        }

        /// <summary>Plays as a player does: taps each tap tile and holds each slide tile for a
        /// quarter second, once it is below the given height.</summary>
        public static void Play(Example.GameScene scene, float seconds, float below = 12)
        {
            for (int frame = 0; frame < seconds * 64; frame++)
            {
                var next = NextTile(scene);
                if (next == null || next.position.y > below) { StandIns.Engine.Frame(); continue; }
                string name = next.GetChild(0).name;
                if (name == "Tap Tile") { Do("click Tap Tile"); StandIns.Engine.Frame(); continue; }
                Do("press " + name);
                Do("frames 15");
                Do("release");
                frame += 16;
            }
        }

        /// <summary>Runs whole seconds of 64 frames each.</summary>
        public static void Seconds(float seconds) => StandIns.Engine.Frames((int)(seconds * 64));
    }
}
