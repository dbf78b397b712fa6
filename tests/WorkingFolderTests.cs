/*
 * Tests ResultList, which keeps win and defeat counts per script name in achievements.bin, and
 * NameGenerator, which joins a name from Names.txt and a surname from Surnames.txt. xUnit runs the
 * constructor before each test and Dispose after it, so the current directory is switched in and
 * back out around every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Battleground;
using Xunit;

namespace Battleground.Tests
{
    /// <summary>
    /// ResultList and NameGenerator read and write their files in the working folder, so every
    /// test here runs in a fresh folder of its own; no other test class sets the working folder.
    /// </summary>
    public class WorkingFolderTests : IDisposable
    {
        /// <summary>
        /// Captured by the field initializer before the constructor changes the directory, so
        /// Dispose can restore it.
        /// </summary>
        private readonly string m_strOldFolder = Directory.GetCurrentDirectory();

        public WorkingFolderTests()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(strFolder);
            Directory.SetCurrentDirectory(strFolder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(m_strOldFolder);
        }

        [Fact]
        public void ResultsAreSavedAndCountedOnByANewList()
        {
            ResultList rlFirst = new ResultList();
            rlFirst.AddWin("a.script");
            rlFirst.AddDefeat("b.script");
            rlFirst.AddWin("a.script");
            rlFirst.Save();

            ResultList rlSecond = new ResultList();
            rlSecond.AddDefeat("a.script");
            rlSecond.AddWin("c.script");
            rlSecond.Save();

            // Trace: the first list saves a with 2 wins, b with 1 defeat; the second adds a defeat
            // to a and a win for c on top of the saved counts, giving the three lines in
            // first-seen order.
            Assert.Equal(new[] { "a.script;2;1", "b.script;0;1", "c.script;1;0" }, File.ReadAllLines("achievements.bin"));
        }

        [Fact]
        public void NameAndSurnameComeFromTheFilesAndVary()
        {
            File.WriteAllLines("Names.txt", new[] { "Иван", "Пётр", "Олег", "Юрий", "Лев" });
            File.WriteAllLines("Surnames.txt", new[] { "Иванов", "Петров", "Сидоров", "Орлов", "Зайцев" });

            NameGenerator ngGenerator = new NameGenerator();
            HashSet<string> setNames = new HashSet<string>();
            // Six draws from five names and five surnames; at least two different results are
            // required, so a generator that always returned one name would fail.
            for (int i = 0; i < 6; i++)
            {
                string[] arrParts = ngGenerator.getName().Split(' ');
                Assert.Contains(arrParts[0], File.ReadAllLines("Names.txt"));
                Assert.Contains(arrParts[1], File.ReadAllLines("Surnames.txt"));
                setNames.Add(arrParts[0] + " " + arrParts[1]);
            }
            Assert.True(setNames.Count > 1);
        }

        [Fact]
        public void NoNameFilesGiveNull()
        {
            // In the fresh folder neither Names.txt nor Surnames.txt exists, and getName returns
            // null instead of throwing.
            Assert.Null(new NameGenerator().getName());
        }
    }
}
