/*
 * Starts the updater by waking the application manager and parsing the command line. It exits
 * early if another updater is already running. Otherwise it runs the main form's message loop,
 * with startup deferred to the first idle and teardown tied to application exit.
 */
using System;
using System.Windows.Forms;

using DraroVia;
using DraroVia.ELBEVELWindowsForm;

using IxvaNiaUpdater.Classes;
using IxvaNiaUpdater.Classes.IxvaNia;

namespace IxvaNiaUpdater
{
    static class CTESApplication
    {
        /// <summary>
        /// The updater's entry point, started by the launcher with -CDN.
        /// </summary>
        [STAThread]
        static void Main()
        {
            CTESApplicationManager.Instance.AwakeApplication();

            CTESCommandManager.Instance.ParseCommands();

            // A second updater focuses the running one and exits.
            if (CIxvaNiaManager.Instance.IsAlreadyRunning())
            {
                CIxvaNiaManager.Instance.FocusOnRunningProcess();
                return;
            }

            // StartApplication waits until Application.Run has the message loop going, so anything
            // it posts to the main form finds the form already created.
            Application.Idle += OnEvent_ApplicationStartup;
            Application.ApplicationExit += OnEvent_ApplicationShutdown;

            Application.Run(CTESWindowsFormManager.Instance.GetForm<CTESWFMain>());
        }

        private static void OnEvent_ApplicationStartup(object sender, EventArgs e)
        {
            // Idle fires again and again, so the handler unsubscribes first to make startup run
            // only once.
            Application.Idle -= OnEvent_ApplicationStartup;
            CTESApplicationManager.Instance.StartApplication();
        }

        private static void OnEvent_ApplicationShutdown(object sender, EventArgs e)
        {
            CTESApplicationManager.Instance.FinishApplication();
        }
    }
}
