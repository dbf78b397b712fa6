/*
 * Builds a random "name surname" string from two optional word lists, Names.txt and Surnames.txt,
 * read once from the working directory when the object is created.
 */
using System;
using System.IO;
namespace Battleground
{
    /// <summary>
    /// Генератор имен
    /// </summary>
    public class NameGenerator
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public NameGenerator()
        {
            if (File.Exists("Names.txt")) m_strNames = File.ReadAllLines("Names.txt");
            if (File.Exists("Surnames.txt")) m_strSurnames = File.ReadAllLines("Surnames.txt");
        }
        /// <summary>
        /// Функция, возвращающая имя и фамилию
        /// </summary>        
        /// <returns>Сгенерированное имя и фамилия</returns>
        public string getName()
        {
            string strRet = null;
            // Appending to null gives just the name and a space, so without Surnames.txt the
            // result ends in a space, and with neither file it stays null.
            if (m_strNames != null) strRet = strRet + m_strNames[m_rnd.Next(0, m_strNames.Length)] + " ";
            if (m_strSurnames != null) strRet += m_strSurnames[m_rnd.Next(0, m_strSurnames.Length)];
            return strRet;
        }

        private string[] m_strNames;
        private string[] m_strSurnames;
        private Random m_rnd = new Random();
    }
}
