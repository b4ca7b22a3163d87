/*
 * Wraps a logger for one import command: it prints the command name when created, plus fixed
 * messages for missing, unreadable or unimportable files and for caught exceptions.
 */
using System;

namespace TORSATOR.SHP.Import {
    public class SHP_ImportLog {
        public Library.Logger Log;
        public SHP_ImportLog(Library.Logger log, string cmd) {
            Log = log;
            Print("Command run: " + cmd);
        }
        public void Print(string message) {
            Log.Print(message);
        }

        internal void CantFindFile(string path) {
            Print("Can't find file: " + path);
        }

        internal void Error(Exception ex) {
            Print("Error catched: "+ex.Message);            
        }

        internal void CantReadFile(string path) {
            Print("Can't read file: " + path + " check if file is not opened in other application");
        }

        internal void CantImportFile(string path) {
            Print("failed to import file: " + path);
        }
    }
}
