/*
 * Runs the background scan and keeps its result. CacheAll starts the worker only when the
 * repository folder exists. The worker's DoWork raises CachingStarted, and its completion stores
 * the returned Function array in Functions and raises CachingStopped. Searches then filter that
 * array by a lowercased substring of each name. Working and HasFunctions let callers tell whether
 * a scan is running and whether any results exist.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace TordeNia
{
    internal class FunctionManager
    {
        #region Variable Declaration

        private FunctionCacherWorker _worker = new FunctionCacherWorker();
        #endregion Variable Declaration

        #region Events and Properties

        public Function[] Functions { get; set; }        
        
        public event EventHandler CachingStopped;
        public event EventHandler CachingStarted;
        #endregion Events and Properties

        #region Constructors and Setup Methods       

        public FunctionManager ()
	    {
            _worker.WorkerSupportsCancellation = true;
                   
            // FunctionCacherWorker's completion override replaces the result with its Function
            // array, which this cast relies on.
            _worker.RunWorkerCompleted += (s, e) => 
            { 
                Functions = (Function[])e.Result; 
                OnCachingStopped(); 
            };
            // FunctionCacherWorker calls base.OnDoWork before scanning, so this fires on the
            // worker thread before any file is read; handlers must marshal to the UI thread
            // themselves.
            _worker.DoWork += (s, e) => { OnCachingStarted(); };
	    }
        #endregion Constructors and Setup Methods

        #region Event Methods

        private void OnCachingStopped()
        {
            if (CachingStopped != null)
            {
                CachingStopped(this, EventArgs.Empty);     
            }
        }

        private void OnCachingStarted()
        {
            if (CachingStarted != null)
            {
                CachingStarted(this, EventArgs.Empty);
            }
        }
        #endregion Event Methods

        #region Public Methods

        public void CacheAll()
        {
            bool repoExists = Directory.Exists(Properties.Settings.Default.Repository);

            if (!repoExists)
            {
                MessageBox.Show("The specified repo does not exist", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A missing folder clears any earlier results, so HasFunctions becomes false.
                Functions = null;
                return;
            }

            // A call made while a scan is running is ignored, not queued.
            if (!_worker.IsBusy)
                _worker.RunWorkerAsync();
        }

        public void StopWorking()
        {
            if (_worker.IsBusy) 
                _worker.CancelAsync();
        }

        public string GetFunctionsFromSearchTerm(string term,bool excludeEvents)
        {
            // Lowered so it matches NameLowerCase, which makes the match case-insensitive.
            term = term.ToLower();

            StringBuilder sb = new StringBuilder();
            int count = 0;  // Used to display a max amount of functions.

            for (int i = 0; i < Functions.Length; i++)
            {
                // Exclude event-handlers.
                if (excludeEvents && Functions[i].IsEventHandler)                
                    continue;
                
                // Only append functions whose name contains the term.             
                if (Functions[i].NameLowerCase.Contains(term))
                {
                    // Each match is followed by a blank line. For example, with
                    // MaxDisplayedResults 2 and the term "load", the loop stops after the second
                    // name containing "load".
                    sb.Append(Functions[i].Code+"\n\n");                        
                    
                    // if we've appended the first (n) amount of functions, stop here.
                    if (++count >= Properties.Settings.Default.MaxDisplayedResults)
                        break;
                }
            }
            return sb.ToString();
        }

        #endregion Public Methods

        #region Properties
        public bool HasFunctions
        {
            get { return Functions != null && Functions.Length > 0; }
        }
        public bool Working
        {
            get { return _worker.IsBusy; }
        }
        #endregion Properties
    }
}
