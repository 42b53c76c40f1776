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

        /// <summary>Runs whole seconds of 64 frames each.</summary>
        public static void Seconds(float seconds) => StandIns.Engine.Frames((int)(seconds * 64));
    }
}
