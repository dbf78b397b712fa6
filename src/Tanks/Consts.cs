using System;
using System.IO;

namespace Tanks
{
    public class Consts
    {
        // путь к файлам ресурсов игры (танков, текстур, звуков и так далее)
        public static String strResTanksPath
        {
            // Callers append file names directly, so the trailing backslash is required.
            get { return @"Resources\"; }
        }
        public static String strResMapsPath
        {
            get { return @"Resources\Maps\"; }
        }
        public static String strResWorldPath
        {
            get { return @"Resources\World\"; }
        }
        // файл подсказок по командам скрипта, строки вида "КОМАНДА#подсказка"
        public static String strCmdHints
        {
            get { return @"Resources\CmdHints.txt"; }
        }
        public static String strTanksSign
        {
            get { return "TANKFILE"; }
        }
        public static String strMapsSign
        {
            get { return "MAPFILE"; }
        }

        // проверка наличия папки ресурсов и её подпапок
        public static bool POST()
        {
            return Directory.Exists(strResTanksPath) && Directory.Exists(strResMapsPath) && Directory.Exists(strResWorldPath);
        }
    }//end Consts
}
