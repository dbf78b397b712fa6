using System;
using System.IO;
using System.Collections.Generic;
namespace Battleground
{
    /// <summary>
    /// Представляет класс скрипта
    /// </summary>
    public class Script
    {
        /// <summary>
        /// Tank driven by this script; the parameterless constructor leaves it null, so such an
        /// instance can only be parsed, never run.
        /// </summary>
        private  OnGameTank m_ogtTank;     //Танк, которым будет управлять скрипт
        /// <summary>
        /// Index into the current function's command list; Next advances it after each command and
        /// jumps add their offset to it.
        /// </summary>
        private int m_nIP;                 //Указатель на текущую инструкцию
        private string m_strRoutineName;   //Имя выполняемой функции
        /// <summary>
        /// Holds three entries per call: routine name, instruction pointer, then the check flag;
        /// resetRoutine pops them in reverse order.
        /// </summary>
        private Stack<Object> m_scriptStack; //Стек
        //Словарь функций. Ключ - имя функции, значение - список команд.
        private Dictionary<string, List<string>> m_Code;
        //Список команд
        private List<string> m_lstCommands;
        //Для функции проверок
        private bool m_bTF = false;
        //Массив команд скрипта
        private string[] strCommands = {
                                     "MOVE",
                                     "TURNLEFT",
                                     "TURNRIGHT",
                                     "SHOOT",
                                     "ISFORWARDFREE",
                                     "ISLEFTFREE",
                                     "ISRIGHTFREE",
                                     "ISENEMYVISIBLE",
                                     "JF",
                                     "JT",
                                     "JUMP"};
        //strFileName - имя файла
        public string strFileName { get; set; }

        /// <summary>
        /// Пустой конструктор
        /// </summary>
        public Script()
        {
            // The parser checks command names against this list, so a command added to strCommands
            // becomes valid syntax without other changes.
            m_lstCommands = new List<string>(strCommands);
            m_scriptStack = new Stack<object>();
        }
        /// <summary>
        /// Конструктор - создает экземпляр объекта из файла
        /// </summary>
        /// <param name="strFileName">Имя файла</param>
        /// <param name="ogtTank">Объект танка</param>
        public Script(string strFileName, OnGameTank ogtTank)
        {
            m_ogtTank = ogtTank;
            m_lstCommands = new List<string>(strCommands);
           
            List<string> lstText = new List<string>();        
            m_scriptStack = new Stack<object>();
            m_Code = new Dictionary<string, List<string>>();
            this.strFileName = strFileName;
            // Execution always starts in MAIN; a missing file or one without FUNC MAIN leaves the
            // tank idle.
            m_strRoutineName = "MAIN";
            if (!File.Exists(strFileName)) return;
            using (StreamReader srRead = new StreamReader(File.OpenRead(strFileName)))
            {
                string strLine = srRead.ReadLine();
                while (strLine != null)
                {
                    lstText.Add(strLine);
                    strLine = srRead.ReadLine();
                }
            }
            // noCheck is true here, so most syntax errors in a saved file are skipped instead of
            // thrown; an empty function or a bad jump name still throws.
            loadFromText(lstText, true);
        }
        /// <summary>
        /// Функция, инициализирующая объект из списка
        /// </summary>
        /// <param name="lstText">Список строк</param>
        /// <param name="noCheck">Если True - то ошибки не выводятся</param>
        public void loadFromText(List<string> lstText, bool noCheck = false)
        {
           
            bool bFunc = false;            
            string strFuncName = "";
            
            List<string> lstFunction = new List<string>();
            m_Code = new Dictionary<string, List<string>>();
           
            for (int nLine = 0; nLine < lstText.Count; nLine++)
            {
                string str = lstText[nLine];
                // Lines are upper-cased before matching, so commands and function names are
                // case-insensitive.
                string s = str.Trim(" \t\n\r".ToCharArray()).ToUpper();
                // Everything from # to the end of the line is a comment and goes with the blanks
                // before it; a line holding only a comment then counts as empty and is skipped.
                if(s.IndexOf("#") != -1) s = s.Substring(0,s.IndexOf("#")).TrimEnd(" \t".ToCharArray());
                if (s.Length == 0) continue;
                // Any line containing FUNC anywhere is treated as a header; the name is the text
                // after "FUNC ", e.g. "FUNC ONENEMY" gives "ONENEMY".
                if (s.IndexOf("FUNC", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                        if (!bFunc)
                        {
                            strFuncName = s.Substring(s.IndexOf("FUNC ") + "FUNC ".Length);
                            // Error messages give the 1-based number of the line at fault.
                            if (strFuncName.Length == 0) throw new Exception(String.Format("Ожидается имя. Строка: {0}", nLine + 1));
                            bFunc = true;
                            continue;
                        }
                        else if (!noCheck) throw new Exception(String.Format("Ожидается \"END\". Строка: {0}", nLine + 1));
                }
                if (s.IndexOf("END.") != -1)
                {
                    if (bFunc)
                    {                     
                        bFunc = false;
                        // An empty function throws even with noCheck set, so editor stubs left
                        // unfilled cannot be loaded.
                        if (lstFunction.Count == 0) throw new Exception(String.Format("Пустая функция. Строка: {0}", nLine + 1));
                        // A second function with the same name throws from Dictionary.Add.
                        m_Code.Add(strFuncName, lstFunction);
                        lstFunction = new List<string>();
                        continue;
                    }
                    else if(!noCheck) throw new Exception(String.Format("\"END.\" должен завершать функцию! Строка: {0}", nLine + 1));
                }
                if (bFunc)
                {
                    // Any line containing J is treated as a jump: it must be a known command
                    // followed by a space and an integer offset, e.g. "JF 2".
                    if (s.IndexOf("J") != -1)
                    {
                        if (s.Contains(" "))
                        {
                            if (!m_lstCommands.Contains(s.Substring(0, s.IndexOf(" ")))) throw new Exception(String.Format("Неизвестная командв \"{0}\". Строка: {1}", s, nLine + 1));
                            int n = 0;
                            // The offset keeps its leading space; Int32.TryParse accepts that
                            // whitespace, and the same text is converted again at run time.
                            if (Int32.TryParse(s.Substring(s.IndexOf(' ')), out n)) lstFunction.Add(s);
                            else if(!noCheck) throw new Exception(String.Format("Ожидается число. Строка: {0}", nLine + 1));                            
                        }
                        else throw new Exception(String.Format("Неизвестная командв \"{0}\". Строка: {1}", s, nLine + 1));
                    }
                    else
                    {                         
                        if (m_lstCommands.Contains(s.ToUpper())) lstFunction.Add(s);
                        else if(!noCheck) throw new Exception(String.Format("Неопознанный символ \"{0}\" Строка: {1}", s, nLine + 1));
                    }
                }
                else if (!noCheck) throw new Exception(String.Format("Команды нужно размещать внутри функции! Строка: {0}", nLine + 1));
                
            }           
        }
        /// <summary>
        /// Установка выполняемой подпрограммы
        /// </summary>
        /// <param name="strRouteName">Имя функции</param>
        /// <returns>Возвращает true если успешно и false если функции не существует</returns>
        public bool setRoutine(string strRouteName)
        {
            // Re-entering the routine already running is a no-op, so repeated ONENEMY triggers do
            // not stack frames.
            if (m_strRoutineName.Equals(strRouteName)) return true;
            if (!m_Code.ContainsKey(strRouteName)) return false;
            m_scriptStack.Push(m_strRoutineName);
            m_scriptStack.Push(m_nIP);
            m_scriptStack.Push(m_bTF);
            m_strRoutineName = strRouteName;
            // The called routine starts with a false flag; the caller's flag comes back on return.
            m_bTF = false;
            m_nIP = 0;
            return true;
        }
        /// <summary>
        /// Завершение текущей подпрограммы (выполнение команды RET)
        /// </summary>
        public void resetRoutine()
        {
            // With fewer than three entries there is no saved frame, so the call keeps the current
            // routine and pointer.
            if (m_scriptStack.Count < 3) return;
            m_bTF = Convert.ToBoolean(m_scriptStack.Pop());
            m_nIP = Convert.ToInt32(m_scriptStack.Pop());
            m_strRoutineName = Convert.ToString(m_scriptStack.Pop());            
        }
        //Функция, выполняющая команду перехода
        private bool executeJump(string strCmd)
        {
            // The offset is relative and applied before Next increments the pointer, so "JUMP 2"
            // at index 3 moves to index 6.
            int nShift = Convert.ToInt32(strCmd.Substring(strCmd.IndexOf(" ")));
            string cmd = strCmd.Substring(0, strCmd.IndexOf(" "));
            switch (cmd)
            {
                case "JUMP": m_nIP += nShift; break;
                case "JT":
                    if (m_bTF) m_nIP += nShift;
                    break;
                case "JF":
                    if (!m_bTF) m_nIP += nShift;
                    break;
            }
            // A jump back past the first command lands on it, e.g. "JUMP -9" at index 1.
            if (m_nIP < -1) m_nIP = -1;
            return true;
        }
        //Функция, выполняющая повороты
        private bool executeTurn(string strCmd)
        {
            switch (strCmd)
            {
                case "TURNLEFT": m_ogtTank.turnLeft(); break;
                case "TURNRIGHT": m_ogtTank.turnRight(); break;               
            }
            // Returning false ends the current Next step; actions that move the tank or take time
            // use one step each.
            return false;
        }
        //Функция, выполняющая проверки
        private bool executeCheck(string strCmd)
        {
            switch (strCmd)
            {
                case "ISLEFTFREE": m_bTF = m_ogtTank.isLeftFree();  break;
                case "ISFORWARDFREE": m_bTF = m_ogtTank.isForwardFree(); break;
                case "ISRIGHTFREE": m_bTF = m_ogtTank.isRightFree(); break;
                case "ISENEMYVISIBLE": m_bTF = m_ogtTank.enemyVisible(); break; 
           }
                        
            // Checks and jumps return true so that Next keeps running commands within the same
            // step.
            return true;
        }
        //Функция, выполняющая выстрелы
        private bool executeShoot()
        {
            m_ogtTank.attack();
            return false;
        }
        //Функция, выполняющая движения
        private bool executeMove()
        {
            m_ogtTank.move();
            return false;
        }
        //Функция, определяющая какую команду сейчас нужно выполнить
        //и возвращающая значения, определяющие прекращать ли выполнение функции
        private bool executeCommand()
        {
            string strCmd = m_Code[m_strRoutineName][m_nIP];
            // Dispatch goes by the first two letters; every command in strCommands is at least two
            // characters long.
            switch (strCmd.Substring(0,2))
            {                
                case "JU":
                case "JT":
                case "JF":
                    return executeJump(strCmd);
                case "TU": return executeTurn(strCmd);
                case "IS": return executeCheck(strCmd);
                case "MO": return executeMove();                
                case "SH": return executeShoot();  
            }
            return false;
        }
        /// <summary>
        /// Выполнить команду
        /// </summary>
        public void Next()
        {
            // A visible enemy switches to ONENEMY before any command runs; without such a function
            // setRoutine returns false and the current routine continues.
            if (m_ogtTank.enemyVisible()) setRoutine("ONENEMY");
            if (!m_Code.ContainsKey(m_strRoutineName)) return;
            bool bGo = true;
            int nIterator = 0;
            // At most 10 commands run per step, so a loop made only of checks and jumps cannot
            // hang the game.
            while (bGo && nIterator < 10)
            {
                bGo = executeCommand();
                // The pointer advances even after a jump, so a jump offset of 0 behaves like a
                // plain next command.
                if (m_nIP < m_Code[m_strRoutineName].Count-1) m_nIP++;
                else
                {
                    // MAIN loops from the top forever; other routines return to their caller after
                    // their last command.
                    if (m_strRoutineName.Equals("MAIN")) m_nIP = 0;                   
                    else resetRoutine();
                }
                nIterator++;
            }
        }
    }
    

}
