/*
 * Tests the map header readers and the Tank file constructor against files in a Data folder under
 * the test assembly's base directory.
 */
using System;
using System.IO;
using Tanks;
using Xunit;

namespace Battleground.Tests
{
    public class GameMapTests
    {
        private static string data(string strName)
        {
            return Path.Combine(AppContext.BaseDirectory, "Data", strName);
        }

        [Fact]
        public void SampleMapHeadGivesDescriptionAndPlayers()
        {
            Assert.Equal("Учебная карта для двух игроков с несколькими стенами.", GameMap.getDescription(data("Sample.map")));
            Assert.Equal(2, GameMap.getPlayerAmount(data("Sample.map")));
        }

        [Theory]
        [InlineData("Light.tank")]
        [InlineData("missing.map")]
        public void NotAMapGivesEmptyHead(string strName)
        {
            // A tank file and a missing file both give an empty description and zero players
            // rather than throwing.
            Assert.Equal("", GameMap.getDescription(data(strName)));
            Assert.Equal(0, GameMap.getPlayerAmount(data(strName)));
        }

        [Theory]
        [InlineData("Sample.map")]
        [InlineData("missing.tank")]
        public void TankFromAFileThatIsNoTankFails(string strName)
        {
            // Unlike the map readers, the Tank constructor throws for both a map file and a
            // missing file.
            Assert.ThrowsAny<Exception>(() => new Tank(data(strName)));
        }
    }
}
