/*
 * Ends the game flow. When IsRunningGameClient is set, the game client manager starts the client
 * directly. Otherwise the main form is reset to a full 100 percent launch state and the client is
 * only marked executable.
 */
using IxvaNia.Classes.ELBEVELGameClientManager;
using IxvaNia.Classes.ELBEVELNetwork;
using IxvaNia.Classes.ELBEVELWindowsForm;
using DraroVia;
using DraroVia.ELBEVELWindowsForm;
using ELBEVELLocalization = DraroVia.ELBEVELLocalization;

namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    internal class CTESApplicationTaskExecuteGameClient : CTESApplicationTaskBase
    {
        public override void BeginTask()
        {
            if (CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
            {
                CTESGenericSingleton<CTESGameClientManager>.Instance.StartGameClient();
            }
            else
            {
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().ResetAll();
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressMainContext(CTESGenericSingleton<ELBEVELLocalization.CTESLocalizationManager>.Instance.GetGlobalString((int)EIxvaNiaGlobalStringIndex.ProgressLaunchGame));
                // The percentage text and the bar are updated by separate calls, so both must
                // receive 100.
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressPercentage(100);
                CTESGenericSingleton<CTESWindowsFormManager>.Instance.GetForm<CTESWFMain>().SetProgressBar(100);
                CTESGenericSingleton<CTESGameClientManager>.Instance.SetExecutableGameClient(true);
            }
        }

        public override void EndTask()
        {
        }
    }
}
