/*
 * Runs a new player's scene through the four menu panels and then a short Let Her Go round. It
 * checks that a tile falls, that tapping it scores 1 and that the engine logged no error.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SceneTests
    {
        [Fact]
        public void TheSceneStartsAndRunsTheMenuAndARoundWithoutAnError()
        {
            var scene = Host.Scene();
            Assert.Contains("Heart Count: 0", Host.Do("show"));
            foreach (var panel in new[] { "Songs", "Themes", "Settings", "Home" }) { Host.Do("click " + panel); Host.Do("frames 20"); }
            Assert.True(scene.HomePanel.activeSelf);

            Host.Do("click Let Her Go");
            Host.Do("seconds 1");
            var tile = scene.Tiles.transform.Cast<Transform>().First(t => t.gameObject.activeSelf);
            float y = tile.position.y;
            // Sixteen frames are a quarter second at 64 frames a second.
            Host.Do("frames 16");
            Assert.True(tile.position.y < y);
            Assert.StartsWith("clicked", Host.Do("click Tap Tile"));
            Host.Do("seconds 2");
            Assert.Contains("text: 1", Host.Do("show Score"));
            Assert.Empty(StandIns.Engine.Errors);
        }
    }
}
