/*
 * Holds one scanned method: its source text, its name with a lowercased copy for case-insensitive
 * substring search, and a flag for whether it looks like an event handler. All of these are set
 * once in the constructor and read-only outside. A static helper turns an array of these into an
 * autocomplete list of names.
 */
using System;
using System.Windows.Forms;

namespace TordeNia
{
    public class Function
    {
        #region Variables Declaration

        private bool isEventHandler;
        private string code;
        private string name;
        private string nameLowerCase;
      
        #endregion Variables Declaration

        #region Properties

        public bool IsEventHandler
        {
            get { return isEventHandler; }
            private set { isEventHandler = value; }
        }       
        
        public string Code
        {
            get { return code; }
            private set { code = value; }
        }

        public string Name
        {
            get { return name; }
            private set { name = value; }
        }

        public string NameLowerCase
        {
            get { return nameLowerCase; }
            private set { nameLowerCase = value; }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// The handler test is a plain substring check. For example, "object sender, EventArgs e"
        /// is flagged, and "object sender, MouseEventArgs e" is flagged too, because it also
        /// contains "EventArgs ".
        /// </summary>
        public Function(string code,string name,string parameters)
        {
            Code = code;
            Name = name;
            // Lowercased once here so each search can compare against it without lowering every
            // name again; ToLower uses the current culture.
            NameLowerCase = name.ToLower();
 
            // EventHandlers typically pass EventArgs as param.
            isEventHandler = parameters.Contains("EventArgs ");           
        }                
        #endregion Constructor

        #region Static Methods

        /// <summary>
        /// Names are added in array order, one per function, so a name repeated in the array
        /// appears that many times in the list.
        /// </summary>
        public static AutoCompleteStringCollection GetFunctionNames(Function [] funcs)
        {
            AutoCompleteStringCollection names = new AutoCompleteStringCollection();

            foreach (Function func in funcs)
            {
                names.Add(func.Name);
            }

            return names;
        }
        #endregion Static Methods
    }
}
