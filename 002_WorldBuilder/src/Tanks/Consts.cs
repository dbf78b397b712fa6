using System;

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
        public static String strTanksSign
        {
            get { return "TANKFILE"; }
        }
    }//end Consts
}
