/*
 * Declares the shared begin/end contract for application task states.
 */
namespace IxvaNia.Classes.ELBEVELApplicationTasks
{
    public abstract class CTESApplicationTaskBase
    {
        public abstract void BeginTask();
        public abstract void EndTask();
    }
}
