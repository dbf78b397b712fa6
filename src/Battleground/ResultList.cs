using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
namespace Battleground
{
    /// <summary>
    /// Результат одного скрипта
    /// </summary>
    class Result
        {
            
            

            /// <summary>
            /// Количество побед
            /// </summary>
            public int nWins { get { return m_nWins; } set { m_nWins = value; } }

            /// <summary>
            /// Количество поражений
            /// </summary>
            public int nDefeats { get { return m_nDefeats; } set { m_nDefeats = value; } }

            /// <summary>
            /// Имя файла скрипта
            /// </summary>
            public string strScriptName { get { return m_strScriptName; } }
            /// <summary>
            /// Количество побед в текстовом формате
            /// </summary>
            public string strWins { get { return nWins.ToString(); } }

            /// <summary>
            /// Количество поражений в текстовом формате
            /// </summary>
            public string strDefeats { get { return nDefeats.ToString(); } }

            private string m_strScriptName;
            private int m_nWins = 0;
            private int m_nDefeats = 0;

            /// <summary>
            /// Конструктор из строки файла
            /// </summary>
            /// <param name="strLine">Строка из файла с сохраненными результатами</param>
            public Result(string strLine)
            {
                // Each line is "name;wins;defeats"; a missing field or a non-number throws, and a
                // script name containing ';' cannot be read back.
                string[] ss = strLine.Split(';');
                m_strScriptName = ss[0];
                m_nWins = Convert.ToInt32(ss[1]);
                m_nDefeats = Convert.ToInt32(ss[2]);
            }

            /// <summary>
            /// Конструктор с заданными значениями
            /// </summary>
            /// <param name="strName">Имя скрипта</param>
            /// <param name="nWins">Количество побед</param>
            /// <param name="nDefeats">Количество проигрышей</param>
            public Result(string strName, int nWins, int nDefeats)
            {
                m_strScriptName = strName;
                this.m_nWins = nWins;

                this.m_nDefeats = nDefeats;
            }

            /// <summary>
            /// Представление объекта в виде строки
            /// </summary>
            /// <returns>Строка с сохраненными результатами</returns>
            public override string ToString()
            {
                // Same "name;wins;defeats" format that the line constructor parses, so Save and
                // load round-trip.
                return strScriptName + ";" + nWins.ToString() + ";" + nDefeats.ToString();
            }
            public void incWins()
            {
                nWins++;
            }
            public void incDefeats()
            {
                nDefeats++;
            }

        }

    /// <summary>
    /// Класс, реализующий список результатов
    /// </summary>
    public class ResultList
    {
        /// <summary>
        /// Конструктор для загрузки сохраненных результатов из файла
        /// </summary>
        public ResultList()
        {
            m_lstResults = new List<Result>();
            // The results file is read from the working directory; when it is absent the list
            // starts empty.
            if (!File.Exists("achievements.bin")) return;

            using (StreamReader srRead = new StreamReader("achievements.bin"))
            {
                string strLine = srRead.ReadLine();
                while (strLine != null)
                {
                    m_lstResults.Add(new Result(strLine));
                    strLine = srRead.ReadLine();
                }
            }

        }

        /// <summary>
        /// Добавить итог игры, как победа
        /// </summary>
        /// <param name="strScriptName">Имя файла скрипта</param>
        public void AddWin(string strScriptName)
        {
            int i = find(strScriptName);
            if (i != (-1))
            {
                m_lstResults[i].incWins();
                return;
            }
            
            // A script with no record is added with one win, so the first result is counted once,
            // not zero.
            m_lstResults.Add(new Result(strScriptName, 1, 0));
            
        }
        /// <summary>
        /// Добавить итог игры, как поражение
        /// </summary>
        /// <param name="strScriptName">Имя файла скрипта</param>
        public void AddDefeat(string strScriptName)
        {
            int i = find(strScriptName);
            if (i != (-1))
            {
                m_lstResults[i].incDefeats();
                return;
            }  
            m_lstResults.Add(new Result(strScriptName, 0, 1));
        }
        //Функция поиска нужного скрипта
        private int find(string strScript)
        {
            int nRes = -1;
            for (int i = 0; i < m_lstResults.Count; i++)
            {
                // Scans the whole list and keeps the last match, so with duplicate names the later
                // entry is the one updated.
                if (strScript.Equals(m_lstResults[i].strScriptName)) nRes = i;
            }
            return nRes;
        }
        /// <summary>
        /// Сохранить список результатов
        /// </summary>
        public void Save()
        {
            using (StreamWriter swWrite = new StreamWriter("achievements.bin"))
            {
                foreach (Result res in m_lstResults) swWrite.WriteLine(res.ToString());
            }
        }
        /// <summary>
        /// Отобразить таблицу результатов
        /// </summary>
        /// <param name="gdTable">Объект вывода - DataGrid</param>
        public void Show(DataGrid gdTable)
        {
            // Sorts the stored list itself, so the order written by a later Save is the ranked
            // order.
            sort();
            // Rows are appended without clearing the grid, so calling Show twice lists every
            // result twice.
            foreach (Result res in m_lstResults) gdTable.Items.Add(res);
        }

        private void sort()
        {
            for (int i = 0; i < m_lstResults.Count; i++)
            {
                int maxpos = i;
                // Selection sort: more wins ranks higher; with equal wins, fewer defeats ranks
                // higher; full ties keep no defined order.
                for (int j = i + 1; j < m_lstResults.Count; j++)
                    if ((m_lstResults[j].nWins > m_lstResults[maxpos].nWins)||((m_lstResults[j].nWins == m_lstResults[maxpos].nWins)&&(m_lstResults[j].nDefeats<m_lstResults[maxpos].nDefeats))) maxpos = j;
                Result tmp = m_lstResults[i];
                m_lstResults[i] = m_lstResults[maxpos];
                m_lstResults[maxpos] = tmp;
            }
        }
        private List<Result> m_lstResults;
    }
}
