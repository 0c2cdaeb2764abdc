/*
 * Drives the A* path finder that AutoRoad hands out, on the map loaded after login. A path must
 * end on its goal and avoid the blocked square. A stop distance shortens the path, and a blocked
 * goal gives null. checkCanGo tests straight walks given in float coordinates, and checkNode looks
 * for an open tile near a given one.
 */
using System.Collections.Generic;
using com.game.autoroad;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Paths on map 1001's grid (Data/Maps/1001.txt): tiles x 12..14 of rows 4..6 are blocked.
    /// </summary>
    public class RoadTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the game starts and logs in again before
        /// every test.
        /// </summary>
        public RoadTests()
        {
            Game.Start();
            WorldTests.LogIn();
        }

        [Fact]
        public void APathGoesAroundTheBlockedTilesAndAStraightWalkThroughThemIsRefused()
        {
            Astar astar = AutoRoad.intance.GetAstar();
            List<Vector2> path = astar.FindPath(new Vector2(11, 5), new Vector2(15, 5), 0);
            Assert.Equal(new Vector2(15, 5), path[path.Count - 1]);
            Assert.DoesNotContain(path, p => p.x >= 12 && p.x <= 14 && p.y >= 4 && p.y <= 6);
            Assert.InRange(path.Count, 6, 8);
            // Stopping within 2 tiles of the goal ends the path sooner.
            Assert.True(astar.FindPath(new Vector2(2, 2), new Vector2(10, 2), 2).Count == 6);
            // The goal (13, 5) is itself a blocked tile, so there is no path and null comes back.
            Assert.Null(astar.FindPath(new Vector2(2, 2), new Vector2(13, 5), 0));

            float unit = 0.62225395f;
            // The same walk along row 5 as above, given as tile positions times unit: a straight
            // line crosses the blocked tiles and is refused, while the line along row 2 is clear.
            Assert.False(astar.checkCanGo(11.5f * unit, 5.5f * unit, 15.5f * unit, 5.5f * unit));
            Assert.True(astar.checkCanGo(11.5f * unit, 2.5f * unit, 15.5f * unit, 2.5f * unit));
            // With 1 as the second argument, blocked tile (12, 5) gives its open neighbour (11,
            // 5). With 0, blocked tile (13, 5) gives null.
            Assert.Equal((11, 5), (astar.checkNode(new Vector2(12, 5), 1).x, astar.checkNode(new Vector2(12, 5), 1).y));
            Assert.Null(astar.checkNode(new Vector2(13, 5), 0));
        }
    }
}
