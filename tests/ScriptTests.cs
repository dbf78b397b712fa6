/*
 * Tests Script parsing and running. loadFromText checks a list of lines and throws with a message
 * naming the line at fault. A Script built from a file and an OnGameTank acts on that tank as Next
 * is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Battleground;
using Tanks;
using Xunit;

namespace Battleground.Tests
{
    public class ScriptTests
    {
        [Fact]
        public void CompleteScriptPassesTheCheck()
        {
            // Covers comments after #, leading spaces, conditional and backward jumps, a blank
            // line between functions and the routines MAIN, ONDAMAGE and ONENEMY; the test passes
            // if nothing throws.
            List<string> lstText = new List<string> {
                "FUNC MAIN # основная", "# проверка", "  isForwardFree", "JF 2", "MOVE   # вперёд", "JUMP -4", "TURNLEFT", "END.",
                "", "FUNC ONDAMAGE", "TURNRIGHT", "END.",
                "FUNC ONENEMY", "ISENEMYVISIBLE", "JT 1", "SHOOT", "ISLEFTFREE", "ISRIGHTFREE", "END." };

            new Script().loadFromText(lstText, false);
        }

        [Fact]
        public void HeaderWithCommentIsFoundByNameInSavedScript()
        {
            string strFile = Path.GetTempFileName();
            File.WriteAllLines(strFile, new[] { "FUNC MAIN", "MOVE", "END.", "FUNC ONENEMY # враг", "SHOOT", "END." });
            try
            {
                // setRoutine must find ONENEMY even though a comment follows the name on its
                // header line.
                Assert.True(new Script(strFile, null).setRoutine("ONENEMY"));
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        // A tank on no map, with every stat 0: it sees no enemy and its script can only turn it.
        private static OnGameTank idleTank()
        {
            // The direction field is zeroed too, and the asserts below treat that starting
            // direction as North.
            return (OnGameTank)RuntimeHelpers.GetUninitializedObject(typeof(OnGameTank));
        }

        [Fact]
        public void MissingScriptFileLeavesTheTankIdle()
        {
            OnGameTank ogtTank = idleTank();

            // A missing script file throws nothing here, and Next leaves the tank facing the way
            // it started.
            new Script(Path.Combine(Path.GetTempPath(), "нет такого.script"), ogtTank).Next();
            Assert.Equal(ObjDirection.North, ogtTank.odDirection);
        }

        [Fact]
        public void JumpBackPastTheStartLandsOnTheFirstCommand()
        {
            string strFile = Path.GetTempFileName();
            File.WriteAllLines(strFile, new[] { "FUNC MAIN", "TURNLEFT", "JUMP -5", "END." });
            try
            {
                OnGameTank ogtTank = idleTank();
                Script sScript = new Script(strFile, ogtTank);
                // Trace: the first Next turns North to West; the second runs JUMP -5, which would
                // land before the first command, lands on TURNLEFT instead and turns West to
                // South.
                sScript.Next();
                sScript.Next();
                Assert.Equal(ObjDirection.South, ogtTank.odDirection);
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        [Theory]
        [InlineData("FUNC MAIN|MOVE|END.|END.", "\"END.\" должен завершать функцию! Строка: 4")]
        [InlineData("FUNC MAIN|MOVE|END.|MOVE", "Команды нужно размещать внутри функции! Строка: 4")]
        [InlineData("FUNC MAIN|FUNC ONENEMY|MOVE|END.", "Ожидается \"END\". Строка: 2")]
        [InlineData("FUNC MAIN|MOVE|FLY|END.", "Неопознанный символ \"FLY\" Строка: 3")]
        [InlineData("FUNC MAIN|JF X|END.", "Ожидается число. Строка: 2")]
        [InlineData("FUNC MAIN|JZ 2|END.", "Неизвестная командв \"JZ 2\". Строка: 2")]
        [InlineData("FUNC MAIN|JUMP|END.", "Неизвестная командв \"JUMP\". Строка: 2")]
        [InlineData("FUNC", "Ожидается имя. Строка: 1")]
        public void SyntaxErrorNamesTheLineAtFault(string strScript, string strMessage)
        {
            // Each script string is split on | into lines counted from 1, so the expected message
            // names the line where parsing stops.
            Exception ex = Assert.ThrowsAny<Exception>(() => new Script().loadFromText(new List<string>(strScript.Split('|')), false));
            Assert.Equal(strMessage, ex.Message);
        }

        [Fact]
        public void EmptyFunctionFailsEvenWithoutChecks()
        {
            List<string> lstText = new List<string> { "FUNC MAIN", "MOVE", "END.", "FUNC ONENEMY", "# пусто", "END." };

            // Even with true as the second argument, a function holding only a comment line is
            // rejected, and the message names its END. line, 6.
            Exception ex = Assert.ThrowsAny<Exception>(() => new Script().loadFromText(lstText, true));
            Assert.Equal("Пустая функция. Строка: 6", ex.Message);
        }
    }
}
