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

        /// <summary>Runs whole seconds of 64 frames each.</summary>
        public static void Seconds(float seconds) => StandIns.Engine.Frames((int)(seconds * 64));
    }
}
