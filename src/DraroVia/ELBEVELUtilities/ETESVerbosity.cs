/*
 * Log severity levels in rising order, bounded by None and Max.
 */
namespace DraroVia.ELBEVELUtilities
{
    public enum ETESVerbosity
    {
        None = 0,

        Display,
        Warning,
        Error,

        Max
    }
}
